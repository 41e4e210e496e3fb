/*
 * Carries two optional numbers, PPSACoefficient and PSA, as a tagged dictionary message in which a
 * missing value leaves no entry at all. Each constructor handles the two values independently, so
 * either, both or neither may be present.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Report
{

    public class ReportPatientURInfoMessage : DictionaryMessage
    {
        public float? PPSACoefficient { get; }

        public float? PSA { get; }

        /// <summary>
        /// Example: (1.5f, null) writes only a PPSACoefficient float element; after conversion
        /// PPSACoefficient is 1.5 and PSA stays null.
        /// </summary>
        public ReportPatientURInfoMessage(float? _PPSACoefficient, float? _PSA) : base(ReportTags.PatientURInfo)
        {
            if (_PPSACoefficient.HasValue)
            {
                PPSACoefficient = _PPSACoefficient;
                AddMessage(ReportTags.PPSACoefficient, new FloatElement(_PPSACoefficient.Value));
            }
            if (_PSA.HasValue)
            {
                PSA = _PSA;
                AddMessage(ReportTags.PSA, new FloatElement(_PSA.Value));
            }
        }

        private ReportPatientURInfoMessage(Message message) : base(message)
        {
            // HasTag is checked first, so an absent value stays null instead of being read.
            if (HasTag(ReportTags.PPSACoefficient))
            {
                PPSACoefficient = GetElement<FloatElement>(ReportTags.PPSACoefficient).Value;
            }

            if (HasTag(ReportTags.PSA))
            {
                PSA = GetElement<FloatElement>(ReportTags.PSA).Value;
            }
        }

        public static ReportPatientURInfoMessage Convert(Message message)
        {
            if (message.Tag == ReportTags.PatientURInfo)
            {
                return new ReportPatientURInfoMessage(message);
            }
            return null;
        }
    }
}
