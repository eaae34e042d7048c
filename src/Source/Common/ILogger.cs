/*
 * Logging contract: write plain or categorized lines, flush buffered output, close.
 */
namespace Keysight.IINA.CommFabric.Logging
{
    public interface ILogger
    {
        void Flush();
        void Close();
        void WriteLine(string message);
        void WriteLine(string category, string message);
    }
}
