/*
 * Field-less request to resynchronize clocks; it serializes as an empty JSON object.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class ResynchronizeClocksRequest : IMessagePayload
{
    public eMessageType MessageType => eMessageType.ResynchronizeClocksRequest;
}
