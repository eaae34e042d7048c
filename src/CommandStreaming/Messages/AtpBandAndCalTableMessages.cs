namespace Keysight.IINA.CommFabric.Messages
{
  /// <summary>
  /// Represents a request to the IINA for the names of its analog test points
  /// </summary>
  [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
  public class GetAnalogTestPoints : IMessagePayload
  {
    /// <summary>
    /// Under OptIn serialization only members marked JsonProperty are written, so this type tag
    /// never enters the JSON payload; RequestChannel copies it into the message envelope instead.
    /// </summary>
    public eMessageType MessageType { get;  } = eMessageType.GetAnalogTestPointNames;
  }
  /// <summary>
  /// Represents an acknowledgment response from the IINA for a GetAnalogTestPointsMessage
  /// </summary>
  [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
  public class GetAnalogTestPointsAcknowledgement : IMessagePayload

  {
    public eMessageType MessageType { get; } = eMessageType.GetAnalogTestPointNamesAcknowledgement;
    /// <summary>
    /// Stays null when the incoming JSON has no Names field, which is different from an empty
    /// array.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    public string[] Names { get; set; }
  }
  /// <summary>
  /// Represents a command for the IINA to measure an ATP
  /// </summary>
  [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
  public class MeasureAnalogTestPoint : IMessagePayload
  {
    public eMessageType MessageType { get; } = eMessageType.MeasureAnalogTestPoint;
    /// <summary>
    /// The name is expected to match one of the names returned in
    /// GetAnalogTestPointsAcknowledgement.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    public string Name { get; set; }
  }
  /// <summary>
  /// Represents the acknowledgment response from the IINA for a MeasureAnalogTestPointMessage
  /// </summary>
  [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
  public class MeasureAnalogTestPointAcknowledgement : IMessagePayload
  {
    public eMessageType MessageType { get; } = eMessageType.MeasureAnalogTestPointAcknowledgement;
    [Newtonsoft.Json.JsonProperty]
    public double Value { get; set; }
  }
  /// <summary>
  /// Represents a command for the IINA to get the definition of a band
  /// </summary>
  [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
  public class BandDefinitionRequest : IMessagePayload
  {
    /// <summary>
    /// Expression-bodied rather than initialized, but it has no JsonProperty either, so it is
    /// serialized the same way as the other payloads.
    /// </summary>
    public eMessageType MessageType => eMessageType.BandDefinitionRequest;

    /// <summary>
    /// The id of the band to retrieve the definition for
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    public string Id { get; set; }
  }

  /// <summary>
  /// Represents an acknowledgment response from the IINA for a <see cref="BandDefinitionRequest"/>
  /// </summary>
  [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
  public class BandDefinitionAcknowledgement : IMessagePayload
  {
    /// <summary>
    /// Header and Values are parallel: Header[i] titles Values[i], so both arrays are expected to
    /// have the same length.
    /// </summary>
    public eMessageType MessageType => eMessageType.BandDefinitionAcknowledgement;

    /// <summary>
    /// String representations of each of the column titles for the parameters supplied in <see cref="Values"/>
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    public string[] Header { get; set; }

    /// <summary>
    /// A vector containing the band definition
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    public double[] Values { get; set; }
  }
  /// <summary>
  /// Represents a command for the IINA to service a read of a calibration table
  /// </summary>
  [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
  public class ReadCalTableMessage : IMessagePayload
  {
    /// <summary>
    /// StartIndex and EndIndex are both 0-based and inclusive, so StartIndex 0 with EndIndex 9 asks
    /// for 10 rows.
    /// </summary>
    public eMessageType MessageType { get; } = eMessageType.ReadCalTable;

    /// <summary>
    /// The ID of the cal table to read, as documented in the table TOC. 
    /// (Enum value <see cref="CommandStreaming.Commands.Control._CalTableId"/>)
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    public int Table { get; set; }

    /// <summary>
    /// The 0-indexed number of the row to start reading
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    public int StartIndex { get; set; }

    /// <summary>
    /// The 0-indexed number of the last row to read.
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    public int EndIndex { get; set; }
  }

  /// <summary>
  /// Represents a response to the IINA for a command to read a calibration table
  /// </summary>
  public class ReadCalTableAcknowledgement : IMessagePayload
  {
    /// <summary>
    /// Only the start row comes back. The row count follows from Values.Length and the values per
    /// row given by the table header. For example, 3 values per row and 30 values mean 10 rows from
    /// StartIndex.
    /// </summary>
    public eMessageType MessageType { get; } = eMessageType.ReadCalTableAcknowledgement;

    /// <summary>
    /// ThE ID of the calibration table being read. 
    /// (Enum value <see cref="CommandStreaming.Commands.Control._CalTableId"/>)
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    public int Table { get; set; }

    /// <summary>
    /// The number of the row that the requested read started with
    /// </summary>
    [Newtonsoft.Json.JsonProperty]
    public int StartIndex { get; set; }

    /// <summary>
    /// An array of doubles representing all reals, imaginaries, and booleans from the requested cells,
    /// strung together and cast to doubles row-wise.
    /// </summary>
    /// <remarks>
    /// The receiver is responsible for interpreting the type of value based on the calibration table's
    /// header metadata.<br/>
    /// Since doubles cannot represent all 64-bit numbers, any sensitive IDs must be mapped 1:1 with
    /// a number that can.
    /// </remarks>
    [Newtonsoft.Json.JsonProperty]
    public double[] Values { get; set; }
  }
}
