/*
 * Envelope that turns itself into ASCII JSON bytes and back, with the payload kept as an inner
 * JSON string.
 */
using Newtonsoft.Json;
using System.Text;

namespace Keysight.IINA.CommFabric.Messages
{
    public class Message : IMessage
    {
        public Message() { }
        public Message(eMessageType messageType, string payload)
        {
            MessageType = messageType;
            Payload = payload;
        }
        public eMessageType MessageType { get; set; }
        public int Sequence { get; set; }
        public string Payload { get; set; }

        public byte[] ToBytes()
        {
            string jsonEncoded = JsonConvert.SerializeObject(this, Formatting.None);
            // ASCII encoding replaces any non-ASCII character, even inside Payload, with a
            // question mark.
            return Encoding.ASCII.GetBytes(jsonEncoded);
        }

        public static IMessage FromBytes(byte[] data, int validBytes)
        {
            // Only the first validBytes bytes are decoded, so a larger receive buffer can be
            // passed as is.
            string json = Encoding.ASCII.GetString(data, 0, validBytes);
            return JsonConvert.DeserializeObject<Message>(json);
        }
    }
}
