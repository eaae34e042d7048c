/*
 * Translates between typed payload objects and the generic message envelope. CreateMessage
 * serializes a payload to a JSON string and stamps the envelope with the payload's own type tag;
 * InterpretMessage reads that tag back and deserializes the string into the matching class. The
 * two sides agree only because each payload class's MessageType and the switch case pair the same
 * tag with the same class, so adding a message type means adding the enum member, the class and a
 * case here. Nothing is cached or shared between calls.
 */
using Newtonsoft.Json;
using System;

namespace Keysight.IINA.CommFabric.Messages
{
    public static class MessageHandler
    {
        /// <summary>
        /// Returns the decoded payload typed as object; callers test its runtime type, for example
        /// with is or a type switch, to act on it. A null message throws NullReferenceException
        /// when the tag is read.
        /// </summary>
        public static object InterpretMessage(IMessage message)
        {
            // The tag alone chooses the class; the payload text is never inspected to pick one. By
            // default Newtonsoft ignores JSON properties the class lacks and leaves absent ones at
            // their default values, so a payload sent under the wrong tag usually decodes without
            // error into a partly empty object.
            switch (message.MessageType)
            {
                // Example: the payload {"Id":"c1","Heads":2} yields a RegisterClient with Id "c1"
                // and Heads 2, while {} yields Id null and Heads 0.
                case eMessageType.RegisterClient: return JsonConvert.DeserializeObject<RegisterClient>(message.Payload);
                // The tag is RegisterAcknowledgement but the class is
                // RegisterClientAcknowledgement; tag and class names don't always match, so this
                // switch is the reference for the pairing.
                case eMessageType.RegisterAcknowledgement: return JsonConvert.DeserializeObject<RegisterClientAcknowledgement>(message.Payload);
                case eMessageType.GetPortConfiguration: return JsonConvert.DeserializeObject<GetPortConfiguration>(message.Payload);
                // Ports is a list of string dictionaries, so {"Ports":[{"a":"1"},{"b":"2"}]}
                // yields two dictionaries with one entry each; a missing Ports leaves the list
                // null, not empty.
                case eMessageType.PortConfiguration: return JsonConvert.DeserializeObject<PortConfiguration>(message.Payload);
                case eMessageType.ConversionInformation: return JsonConvert.DeserializeObject<ConversionInformation>(message.Payload);
                // Frequency, Level and Rms decode as doubles, so a JSON integer such as 5 becomes
                // 5.0.
                case eMessageType.UpConversion: return JsonConvert.DeserializeObject<UpConversion>(message.Payload);
                case eMessageType.DownConversion: return JsonConvert.DeserializeObject<DownConversion>(message.Payload);
                case eMessageType.GetPortFlatness: return JsonConvert.DeserializeObject<GetPortFlatness>(message.Payload);
                case eMessageType.PortFlatness: return JsonConvert.DeserializeObject<PortFlatness>(message.Payload);
                case eMessageType.SelectPath: return JsonConvert.DeserializeObject<SelectPath>(message.Payload);
                case eMessageType.SelectPathAcknowledgement: return JsonConvert.DeserializeObject<SelectPathAcknowledgement>(message.Payload);
                case eMessageType.ErrorMessage: return JsonConvert.DeserializeObject<ErrorMessage>(message.Payload);
                case eMessageType.SetAttModOffset: return JsonConvert.DeserializeObject<SetAttModOffset>(message.Payload);
                // Acknowledgement tags and classes may spell the suffix differently, as here with
                // the tag SetAttModOffsetAck and the class SetAttModOffsetAcknowledgement.
                case eMessageType.SetAttModOffsetAck: return JsonConvert.DeserializeObject<SetAttModOffsetAcknowledgement>(message.Payload);
                case eMessageType.DetectorTargetVoltage: return JsonConvert.DeserializeObject<DetectorTargetVoltage>(message.Payload);
                case eMessageType.DetectorCalibratedPower: return JsonConvert.DeserializeObject<DetectorCalibratedPower>(message.Payload);
                case eMessageType.TargetVoltagePower: return JsonConvert.DeserializeObject<DetectorVoltagePower>(message.Payload);
                case eMessageType.SetIfLoopback: return JsonConvert.DeserializeObject<SetIfLoopback>(message.Payload);
                case eMessageType.SetIfLoopbackAck: return JsonConvert.DeserializeObject<SetIfLoopbackAck>(message.Payload);
                case eMessageType.MeasureDetector: return JsonConvert.DeserializeObject<MeasureDetector>(message.Payload);
                case eMessageType.DetectorVoltagePower: return JsonConvert.DeserializeObject<DetectorVoltagePower>(message.Payload);
                case eMessageType.SetMaximumInputPower: return JsonConvert.DeserializeObject<SetMaximumInputPower>(message.Payload);
                // Here the pattern flips: the tag spells out Acknowledgement and the class uses
                // Ack.
                case eMessageType.SetMaximumInputPowerAcknowledgement: return JsonConvert.DeserializeObject<SetMaximumInputPowerAck>(message.Payload);
                case eMessageType.Ping: return JsonConvert.DeserializeObject<Ping>(message.Payload);
                case eMessageType.PingAck: return JsonConvert.DeserializeObject<PingAcknowledgement>(message.Payload);
                case eMessageType.SystemStatus: return JsonConvert.DeserializeObject<SystemStatus>(message.Payload);
                // Both status acknowledgement classes hold a single Status string, so the same
                // payload text decodes into either; only the tag decides which one the caller
                // receives.
                case eMessageType.SystemStatusE7770Acknowledgement: return JsonConvert.DeserializeObject<SystemStatusE7770Acknowledgement>(message.Payload);
                case eMessageType.SystemStatusAcknowledgement: return JsonConvert.DeserializeObject<SystemStatusAcknowledgement>(message.Payload);
                case eMessageType.GetLatchNames: return JsonConvert.DeserializeObject<GetLatchNames>(message.Payload);
                // Response is the class suffix here, not Acknowledgement.
                case eMessageType.GetLatchNamesAcknowledgement: return JsonConvert.DeserializeObject<GetLatchNamesResponse>(message.Payload);
                case eMessageType.WriteLatch: return JsonConvert.DeserializeObject<WriteLatch>(message.Payload);
                case eMessageType.WriteLatchAcknowledgement: return JsonConvert.DeserializeObject<WriteLatchAcknowledgement>(message.Payload);
                case eMessageType.WriteLatchLock: return JsonConvert.DeserializeObject<WriteLatchLock>(message.Payload);
                case eMessageType.WriteLatchLockAcknowledgement: return JsonConvert.DeserializeObject<WriteLatchLockAcknowledgement>(message.Payload);
                case eMessageType.ReadLatch: return JsonConvert.DeserializeObject<ReadLatch>(message.Payload);
                case eMessageType.ReadLatchAcknowledgement: return JsonConvert.DeserializeObject<ReadLatchAcknowledgement>(message.Payload);
                case eMessageType.ReadLatchLock: return JsonConvert.DeserializeObject<ReadLatchLock>(message.Payload);
                case eMessageType.ReadLatchLockAcknowledgement: return JsonConvert.DeserializeObject<ReadLatchLockAcknowledgement>(message.Payload);
                case eMessageType.SetDiagnosticProperty: return JsonConvert.DeserializeObject<SetDiagnosticProperty>(message.Payload);
                case eMessageType.SetDiagnosticPropertyAcknowledgement: return JsonConvert.DeserializeObject<SetDiagnosticPropertyAcknowledgement>(message.Payload);
                case eMessageType.GetDiagnosticProperty: return JsonConvert.DeserializeObject<GetDiagnosticProperty>(message.Payload);
                case eMessageType.GetDiagnosticPropertyAcknowledgement: return JsonConvert.DeserializeObject<GetDiagnosticPropertyAcknowledgement>(message.Payload);
                // The tag says TestPointNames but the class is GetAnalogTestPoints, and its
                // acknowledgement class likewise drops Names.
                case eMessageType.GetAnalogTestPointNames: return JsonConvert.DeserializeObject<GetAnalogTestPoints>(message.Payload);
                case eMessageType.GetAnalogTestPointNamesAcknowledgement: return JsonConvert.DeserializeObject<GetAnalogTestPointsAcknowledgement>(message.Payload);
                case eMessageType.MeasureAnalogTestPoint: return JsonConvert.DeserializeObject<MeasureAnalogTestPoint>(message.Payload);
                case eMessageType.MeasureAnalogTestPointAcknowledgement: return JsonConvert.DeserializeObject<MeasureAnalogTestPointAcknowledgement>(message.Payload);
                // Cal table requests decode into classes with a Message suffix, while their
                // acknowledgements keep the tag's name.
                case eMessageType.ReadCalTable: return JsonConvert.DeserializeObject<ReadCalTableMessage>(message.Payload);
                case eMessageType.ReadCalTableAcknowledgement: return JsonConvert.DeserializeObject<ReadCalTableAcknowledgement>(message.Payload);
                case eMessageType.WriteCalTable: return JsonConvert.DeserializeObject<WriteCalTableMessage>(message.Payload);
                case eMessageType.WriteCalTableAcknowledgement: return JsonConvert.DeserializeObject<WriteCalTableAcknowledgement>(message.Payload);
                case eMessageType.ManageCalTableMessage: return JsonConvert.DeserializeObject<ManageCalTableMessage>(message.Payload);
                case eMessageType.ManageCalTableAcknowledgement: return JsonConvert.DeserializeObject<ManageCalTableAcknowledgement>(message.Payload);
                case eMessageType.ResynchronizeClocksRequest: return JsonConvert.DeserializeObject<ResynchronizeClocksRequest>(message.Payload);
                case eMessageType.ResynchronizeClocksAcknowledgement: return JsonConvert.DeserializeObject<ResynchronizeClocksAcknowledgement>(message.Payload);
                // Both characteristics classes add a Message suffix to the tag name.
                case eMessageType.CharacteristicsRequest: return JsonConvert.DeserializeObject<CharacteristicsRequestMessage>(message.Payload);
                case eMessageType.CharacteristicsAcknowledgement: return JsonConvert.DeserializeObject<CharacteristicsAcknowledgementMessage>(message.Payload);
                case eMessageType.SetReferenceSource: return JsonConvert.DeserializeObject<SetReferenceSource>(message.Payload);
                case eMessageType.GetReferenceSource: return JsonConvert.DeserializeObject<GetReferenceSource>(message.Payload);
                case eMessageType.ReferenceSourceAck: return JsonConvert.DeserializeObject<ReferenceSourceAcknowledgement>(message.Payload);
                case eMessageType.ReferenceLocked: return JsonConvert.DeserializeObject<ReferenceLocked>(message.Payload);
                case eMessageType.ReferenceLockedAck: return JsonConvert.DeserializeObject<ReferenceLockedAcknowledgement>(message.Payload);
                case eMessageType.BandDefinitionRequest: return JsonConvert.DeserializeObject<BandDefinitionRequest>(message.Payload);
                case eMessageType.BandDefinitionAcknowledgement: return JsonConvert.DeserializeObject<BandDefinitionAcknowledgement>(message.Payload);
                // The four Dds cases follow the enum's order, both requests before both
                // acknowledgements; the switch matches by value, so the order of cases has no
                // effect.
                case eMessageType.DdsConfigurationRequest: return JsonConvert.DeserializeObject<DdsConfigurationRequest>(message.Payload);
                case eMessageType.DdsLimitsRequest: return JsonConvert.DeserializeObject<DdsLimitsRequest>(message.Payload);
                case eMessageType.DdsConfigurationAcknowledgement: return JsonConvert.DeserializeObject<DdsConfigurationAcknowledgement>(message.Payload);
                case eMessageType.DdsLimitsAcknowledgement: return JsonConvert.DeserializeObject<DdsLimitsAcknowledgement>(message.Payload);
                // The sequence messages come in six request and acknowledgement pairs (Begin, End,
                // Start, Stop, Running, Step), each decoding into a class named exactly after its
                // tag.
                case eMessageType.SequenceBeginRequest:  return JsonConvert.DeserializeObject<SequenceBeginRequest>(message.Payload);
                case eMessageType.SequenceBeginAcknowledgement: return JsonConvert.DeserializeObject<SequenceBeginAcknowledgement>(message.Payload);
                case eMessageType.SequenceEndRequest: return JsonConvert.DeserializeObject<SequenceEndRequest>(message.Payload);
                case eMessageType.SequenceEndAcknowledgement: return JsonConvert.DeserializeObject<SequenceEndAcknowledgement>(message.Payload);
                case eMessageType.SequenceStartRequest: return JsonConvert.DeserializeObject<SequenceStartRequest>(message.Payload);
                case eMessageType.SequenceStartAcknowledgement: return JsonConvert.DeserializeObject<SequenceStartAcknowledgement>(message.Payload);
                case eMessageType.SequenceStopRequest: return JsonConvert.DeserializeObject<SequenceStopRequest>(message.Payload);
                case eMessageType.SequenceStopAcknowledgement: return JsonConvert.DeserializeObject<SequenceStopAcknowledgement>(message.Payload);
                case eMessageType.SequenceRunningRequest: return JsonConvert.DeserializeObject<SequenceRunningRequest>(message.Payload);
                case eMessageType.SequenceRunningAcknowledgement: return JsonConvert.DeserializeObject<SequenceRunningAcknowledgement>(message.Payload);
                case eMessageType.SequenceStepRequest: return JsonConvert.DeserializeObject<SequenceStepRequest>(message.Payload);
                case eMessageType.SequenceStepAcknowledgement: return JsonConvert.DeserializeObject<SequenceStepAcknowledgement>(message.Payload);
            }
            // Every declared eMessageType member has a case above, so this is reached only for a
            // value outside the declared members, such as an integer cast to the enum, or for a
            // member added later without a case. It throws the base Exception type, so only a
            // catch of Exception intercepts it.
            throw new Exception(string.Format("Unhandled message type {0}", message.MessageType));
        }

        /// <summary>
        /// Wraps a payload object in an envelope ready for ToBytes. Sequence is left at 0, so any
        /// numbering is up to the caller. A null payload throws NullReferenceException when its tag
        /// is read.
        /// </summary>
        public static IMessage CreateMessage(IMessagePayload payload)
        {
            return new Message
            {
                MessageType = payload.MessageType,
                Payload = JsonConvert.SerializeObject(payload, Formatting.None)
            };
        }
    }
}
