/*
 * Describes one 3D model of a carotid examination record: the record id, the data id, and two file
 * tokens, one for the surface file and one for the model file. The public constructor writes the
 * four strings under CarotidTags keys, and the private constructor reads them back. Convert is the
 * only way in from a received Message and returns null for other tags. GetCarotid3DModelSuccess
 * uses Convert to turn each entry of its list back into this type.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.Carotid;

namespace Alsaren.miviVel.Protocol.Messages.Client.Carotid
{
    // 3D 模型基础模型
    internal class Carotid3DModelMessage : DictionaryMessage
    {
        public string TerminalRecordId { get; }

        public string TerminalDataId { get; }

        public string SurfaceFileToken { get; }

        public string MdlFileToken { get; }

        public Carotid3DModelMessage(string terminalRecordId, string terminalDataId, string surfaceFileToken, string modelFileToken)  : base(CarotidTags.Carotid3DModelMessage)
        {
            this.TerminalRecordId = terminalRecordId;
            base.AddMessage(CarotidTags.TerminalRecordId, new StringElement(terminalRecordId));
            this.TerminalDataId = terminalDataId;
            base.AddMessage(CarotidTags.TerminalDataId, new StringElement(terminalDataId));
            this.SurfaceFileToken = surfaceFileToken;
            base.AddMessage(CarotidTags.SurfaceFileToken, new StringElement(surfaceFileToken));
            // The modelFileToken parameter is kept in MdlFileToken and written under
            // CarotidTags.ModelFileToken; the reader uses the same key.
            this.MdlFileToken = modelFileToken;
            base.AddMessage(CarotidTags.ModelFileToken, new StringElement(modelFileToken));
        }

        private Carotid3DModelMessage(Message message)
            :base(message)
        {
            this.TerminalRecordId = base.GetElement<StringElement>(CarotidTags.TerminalRecordId).Value;
            this.TerminalDataId = base.GetElement<StringElement>(CarotidTags.TerminalDataId).Value;
            this.SurfaceFileToken = base.GetElement<StringElement>(CarotidTags.SurfaceFileToken).Value;
            this.MdlFileToken = base.GetElement<StringElement>(CarotidTags.ModelFileToken).Value;
        }
               
        /// <summary>
        /// Returns null for any tag other than Carotid3DModelMessage, so a list entry of another
        /// kind becomes a null item for callers that map entries through this method.
        /// </summary>
        public static Carotid3DModelMessage Convert(Message message)
        {
            if (message.Tag == CarotidTags.Carotid3DModelMessage)
            {
                return new Carotid3DModelMessage(message);
            }
            return null;
        }

    }
}
