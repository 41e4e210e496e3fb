/*
 * Packs the result of a carotid 3D scan (its scan type, scan direction and two file tokens) into a
 * dictionary message tagged RemedicalTags.Carotid3DInfo. The public constructor sets each property
 * and adds the matching element. The private constructor reads the same four tags back from a
 * received message, and Convert takes that path only when the tag matches.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDatas
{
    internal class Carotid3DInfoMessage : DictionaryMessage
    {

        public CarotidScanType CarotidScanType
        {
            get;
        }

        /// <summary>
        /// 扫查方向
        /// </summary>
        public CarotidScanDirection CarotidScanDirection
        {
            get;
        }

        public string Carotid3DSurfaceFileToken
        {
            get;
        }

        public string Carotid3DMdlFileToken
        {
            get;
        }

        /// <summary>
        /// Both enums are sent as IntegerElement through an int cast, so their numeric values are
        /// what crosses the wire; renumbering either enum changes what a receiver decodes.
        /// </summary>
        public Carotid3DInfoMessage(CarotidScanType carotidScanType, string surfaceFileToken, string mdlFileToken, CarotidScanDirection scanDirection)
          : base(RemedicalTags.Carotid3DInfo)
        {
            Carotid3DSurfaceFileToken = surfaceFileToken;
            AddMessage(RemedicalTags.Carotid3DSurfaceFileToken, new StringElement(surfaceFileToken));
            Carotid3DMdlFileToken = mdlFileToken;
            AddMessage(RemedicalTags.Carotid3DMdlFileToken, new StringElement(mdlFileToken));
            CarotidScanDirection = scanDirection;
            AddMessage(RemedicalTags.CarotidScanDirection, new IntegerElement((int)scanDirection));
            CarotidScanType = carotidScanType;
            AddMessage(RemedicalTags.CarotidScanType, new IntegerElement((int)carotidScanType));
        }

        Carotid3DInfoMessage(IUS.Common.Transfer.Message message)
          : base(message)
        {
            // Each value is looked up by its tag, so reading in a different order from the writer
            // is fine; an integer with no matching enum member still casts without error.
            CarotidScanType = (CarotidScanType)GetElement<IntegerElement>(RemedicalTags.CarotidScanType).Value;
            Carotid3DSurfaceFileToken = GetElement<StringElement>(RemedicalTags.Carotid3DSurfaceFileToken).Value;
            Carotid3DMdlFileToken = GetElement<StringElement>(RemedicalTags.Carotid3DMdlFileToken).Value;
            CarotidScanDirection = (CarotidScanDirection)GetElement<IntegerElement>(RemedicalTags.CarotidScanDirection).Value;
        }

        public static Carotid3DInfoMessage Convert(IUS.Common.Transfer.Message message)
        {
            // Returns null rather than throwing for any other tag, so callers must check for null.
            return message.Tag != RemedicalTags.Carotid3DInfo ? null : new Carotid3DInfoMessage(message);
        }
    }
}
