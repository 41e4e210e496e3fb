using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient;
using Alsaren.miviVel.Common.Storage;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// An image message: "IMAGE:previewPath;imagePath;previewToken;imageToken". The paths are
    /// relative to the account folder, where the sender keeps its copies; the tokens name the
    /// files on the chat storage server, where the receivers fetch them. The files are uploaded
    /// when the content is first read.
    /// </summary>
    public class ImageMessageParameter : ChatMessageParameter
    {
        private const string Kind = "IMAGE:";

        private readonly string _relativePreviewImagePath;
        private readonly string _relativeImagePath;
        private readonly string _absolutePreviewImagePath;
        private readonly string _absoluteImagePath;
        private string _content;

        /// <summary>
        /// Throws when a file can't be uploaded.
        /// </summary>
        public override string Content => _content ?? (_content = CreateContent());

        public ImageMessageParameter(string messageId, string tableId, string relativePreviewImagePath, string relativeImagePath,
            string absolutePreviewImagePath, string absoluteImagePath)
            : base(messageId, tableId)
        {
            _relativePreviewImagePath = relativePreviewImagePath;
            _relativeImagePath = relativeImagePath;
            _absolutePreviewImagePath = absolutePreviewImagePath;
            _absoluteImagePath = absoluteImagePath;
        }

        private string CreateContent()
        {
            var clientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            var accountId = AppManager.Instance.GetManager<ILocalDataManager>().AccountId;
            var tcpCreator = new TcpCreator(StorageUrlHelper.GetChatStorageServerUrl(clientManager.Leaf));
            var previewToken = StorageHelper.UploadFile(tcpCreator, _absolutePreviewImagePath, accountId, null);
            var imageToken = StorageHelper.UploadFile(tcpCreator, _absoluteImagePath, accountId, null);
            if (string.IsNullOrEmpty(previewToken) || string.IsNullOrEmpty(imageToken))
            {
                throw new System.InvalidOperationException($"Upload of image {_absoluteImagePath} failed");
            }
            return $"{Kind}{_relativePreviewImagePath};{_relativeImagePath};{previewToken};{imageToken}";
        }

        /// <summary>
        /// The sender's own copies of a sent image.
        /// </summary>
        public static bool TryParseSendContent(string content, out string relativeImagePath, out string relativePreviewImagePath)
        {
            string[] fields;
            var parsed = TryParseFields(content, out fields);
            relativePreviewImagePath = parsed ? fields[0] : null;
            relativeImagePath = parsed ? fields[1] : null;
            return parsed;
        }

        /// <summary>
        /// The storage tokens of a received image.
        /// </summary>
        public static bool TryParseContent(string content, out string previewImageToken, out string imageToken)
        {
            string[] fields;
            var parsed = TryParseFields(content, out fields);
            previewImageToken = parsed ? fields[2] : null;
            imageToken = parsed ? fields[3] : null;
            return parsed;
        }

        private static bool TryParseFields(string content, out string[] fields)
        {
            string payload;
            fields = null;
            if (TryGetPayload(content, Kind, out payload))
            {
                fields = payload.Split(';');
            }
            return fields != null && fields.Length == 4;
        }
    }
}
