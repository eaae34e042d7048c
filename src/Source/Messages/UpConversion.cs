/*
 * Up-conversion payload: identifiers, frequency, level and rms, all serialized, plus a
 * field-by-field equality check.
 */
using Newtonsoft.Json;
using System;

namespace Keysight.IINA.CommFabric.Messages
{
    [JsonObject(MemberSerialization.OptIn)]
    public class UpConversion : IMessagePayload
    {
        [JsonProperty]
        public string Id { get; set; }

        [JsonProperty]
        public string Path { get; set; }

        [JsonProperty]
        public Double Frequency { get; set; }

        [JsonProperty]
        public double Level { get; set; }

        [JsonProperty]
        public double Rms { get; set; }

        /// <summary>
        /// Compares every field with exact ==, so doubles that differ in the last bit are unequal
        /// and NaN never matches; a null argument throws NullReferenceException.
        /// </summary>
        public bool AreEqual(UpConversion that)
        {
            return (Id == that.Id) &&
            (Path == that.Path) &&
            (Frequency == that.Frequency) &&
            (Level == that.Level) &&
            (Rms == that.Rms);
        }
        public eMessageType MessageType { get; } = eMessageType.UpConversion;
    }
}
