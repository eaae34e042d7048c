/*
 * Names four calibration table operations; Load is 0, the default value.
 */
namespace Keysight.IINA.CommFabric.Messages
{
    public enum CalTableOp
    {
        Load,
        Store,
        Default,
        Import
    }
}
