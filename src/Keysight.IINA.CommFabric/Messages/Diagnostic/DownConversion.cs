/*
 * Describes a down conversion by Id, Path, Frequency, Level, Papr and a Terminate flag, and can
 * compare two instances field by field.
 */
using Newtonsoft.Json;

namespace Keysight.IINA.CommFabric.Messages;

[JsonObject(MemberSerialization.OptIn)]
public class DownConversion : IMessagePayload
{
    [JsonProperty]
    public string Id { get; set; }

    [JsonProperty]
    public string Path { get; set; }

    [JsonProperty]
    public double Frequency { get; set; }

    [JsonProperty]
    public double Level { get; set; }

    [JsonProperty]
    public double Papr { get; set; }

    [JsonProperty]
    public bool Terminate { get; set; }

    public eMessageType MessageType { get; } = eMessageType.DownConversion;

    /// <summary>
    /// Compares all six serialized fields exactly, so doubles must match bit for bit in value and
    /// NaN never matches. Two null strings count as equal, and a null argument throws
    /// NullReferenceException.
    /// </summary>
    public bool AreEqual(DownConversion that)
    {
        return Id == that.Id
               && Path == that.Path
               && Frequency == that.Frequency
               && Level == that.Level
               && Papr == that.Papr
               && Terminate == that.Terminate;
    }
}
