/*
 * Field-less status message; it serializes as an empty JSON object.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class SystemStatus : IMessagePayload
{
    public eMessageType MessageType => eMessageType.SystemStatus;
}
