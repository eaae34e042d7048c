/*
 * Reports whether the sequencer is running as one bool, the only serialized field.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class SequenceRunningAcknowledgement : IMessagePayload
{
    [JsonProperty]
    public bool IsSequencerRunning { get; set; }
    public eMessageType MessageType { get; } = eMessageType.SequenceRunningAcknowledgement;
}
