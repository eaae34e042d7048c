/*
 * Parameterless request for characteristics; it is opt-in with no marked properties, so it
 * serializes as an empty JSON object.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class CharacteristicsRequestMessage : IMessagePayload
{
    public eMessageType MessageType { get; } = eMessageType.CharacteristicsRequest;
}
