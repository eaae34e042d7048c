/*
 * Acknowledges a sequence step and reports CurrentStep as an int, the single serialized field.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class SequenceStepAcknowledgement : IMessagePayload
{
    [JsonProperty]
    public int CurrentStep { get; set; }
    public eMessageType MessageType { get; } = eMessageType.SequenceStepAcknowledgement;
}
