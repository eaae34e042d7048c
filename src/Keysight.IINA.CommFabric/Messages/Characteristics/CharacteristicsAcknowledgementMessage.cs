/*
 * Reply carrying characteristics as string key/value pairs. Under opt-in serialization only
 * Characteristics is written, and MessageType stays out of the JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class CharacteristicsAcknowledgementMessage : IMessagePayload
{
    [JsonProperty]
    public Dictionary<string, string> Characteristics { get; set; }

    public eMessageType MessageType { get; } = eMessageType.CharacteristicsAcknowledgement;
}
