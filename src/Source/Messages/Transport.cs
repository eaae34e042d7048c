/*
 * Enumerations shared across the message layer: directions, message type tags, reference sources,
 * sequence modes and triggers, and server states. None sets explicit values, so each member's
 * number is its position counted from zero, and that number is what Newtonsoft writes for an enum
 * under its default settings.
 */
namespace Keysight.IINA.CommFabric.Messages
{
    public enum eDirection
    {
        Tx,
        Rx,
        Aux
    }

    /// <summary>
    /// Members are numbered by position: ErrorMessage 0, Ping 1, RegisterClient 3, SystemStatus 25.
    /// Inserting or reordering members shifts every later number, so peers built with different
    /// orders would misread tags; new members belong at the end, each with a matching case in
    /// MessageHandler.InterpretMessage.
    /// </summary>
    public enum eMessageType
    {
        ErrorMessage,
        Ping,
        PingAck,
        RegisterClient,
        RegisterAcknowledgement,
        GetPortConfiguration,
        PortConfiguration,

        UpConversion,
        DownConversion,
        ConversionInformation,

        SelectPath,
        GetPortFlatness,
        PortFlatness,
        SelectPathAcknowledgement,

        SetAttModOffset,
        SetAttModOffsetAck,
        DetectorTargetVoltage,
        DetectorCalibratedPower,
        DetectorVoltagePower,
        TargetVoltagePower,
        MeasureDetector,
        SetIfLoopback,
        SetIfLoopbackAck,
        SetMaximumInputPower,
        SetMaximumInputPowerAcknowledgement,
        SystemStatus,

        SystemStatusE7770Acknowledgement,
        SystemStatusAcknowledgement,

        SetDiagnosticProperty,
        SetDiagnosticPropertyAcknowledgement,
        GetDiagnosticProperty,
        GetDiagnosticPropertyAcknowledgement,

        GetLatchNames,                          
        GetLatchNamesAcknowledgement,

        WriteLatchLock,                         
        WriteLatchLockAcknowledgement,

        WriteLatch,                             
        WriteLatchAcknowledgement,

        ReadLatchLock,                          
        ReadLatchLockAcknowledgement,
        ReadLatch,                              
        ReadLatchAcknowledgement,

        GetAnalogTestPointNames,
        GetAnalogTestPointNamesAcknowledgement,
        MeasureAnalogTestPoint,                 
        MeasureAnalogTestPointAcknowledgement,

        ReadCalTable,                           
        ReadCalTableAcknowledgement,
        WriteCalTable,                          
        WriteCalTableAcknowledgement,
        ManageCalTableMessage,
        ManageCalTableAcknowledgement,

        ResynchronizeClocksRequest,
        ResynchronizeClocksAcknowledgement,

        SetReferenceSource,
        GetReferenceSource,
        ReferenceSourceAck,
        ReferenceLocked,
        ReferenceLockedAck,
        CharacteristicsRequest,
        CharacteristicsAcknowledgement,

        BandDefinitionRequest,
        BandDefinitionAcknowledgement,

        DdsConfigurationRequest,
        DdsLimitsRequest,
        DdsConfigurationAcknowledgement,
        DdsLimitsAcknowledgement,

        SequenceBeginRequest,
        SequenceBeginAcknowledgement,
        SequenceEndRequest,
        SequenceEndAcknowledgement,
        SequenceStartRequest,
        SequenceStartAcknowledgement,
        SequenceStopRequest,
        SequenceStopAcknowledgement,
        SequenceRunningRequest,
        SequenceRunningAcknowledgement,
        SequenceStepRequest,
        SequenceStepAcknowledgement
    }

    /// <summary>
    /// Unknown is 0, so an unset field or default(eReferenceSource) reads as Unknown.
    /// </summary>
    public enum eReferenceSource
    {
        Unknown,
        Internal,
        External_10MHz,
        External_100MHz,
    }

    /// <summary>
    /// Separate from eMessageType: UpConversion is 0 here but 7 there, so the two enums must not be
    /// cast into each other.
    /// </summary>
    public enum eSequenceConversionMode
    {
        UpConversion,
        DownConversion
    }

    /// <summary>
    /// Six trigger sources with four variants each, in the order rising, falling, high, low, so a
    /// member's value is 4 x source index + variant; Ext2FallingEdge is 4 x 1 + 1 = 5.
    /// </summary>
    public enum eSequenceTrigger
    {
        Ext1RisingEdge,
        Ext1FallingEdge,
        Ext1LevelHigh,
        Ext1LevelLo,
        Ext2RisingEdge,
        Ext2FallingEdge,
        Ext2LevelHigh,
        Ext2LevelLo,
        DConnector1RisingEdge,
        DConnector1FallingEdge,
        DConnector1LevelHigh,
        DConnector1LevelLo,
        DConnector2RisingEdge,
        DConnector2FallingEdge,
        DConnector2LevelHigh,
        DConnector2LevelLo,
        Ask1RisingEdge,
        Ask1FallingEdge,
        Ask1LevelHigh,
        Ask1LevelLo,
        Ask2RisingEdge,
        Ask2FallingEdge,
        Ask2LevelHigh,
        Ask2LevelLo,
    }

    /// <summary>
    /// Initializing is 0 and thus the value of any status that was never set.
    /// </summary>
    public enum eServerStatus
    {
        Initializing,
        Busy,
        Operational,
        Faulted
    }
}
