/*
 * Returns the storage server address. The constructor stores it in ServerUrl and writes it under
 * TrainingTags.StorageServerUrl, and the private Message constructor reads that tag back. Convert
 * returns null for other tags.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    using Alsaren.IUS.Common.Transfer;

    internal class GetCourseStorageServerResult : DictionaryMessage
    {
        public string ServerUrl { get; }


        public GetCourseStorageServerResult(string serverUrl)
            : base(TrainingTags.GetCourseStorageServerResult)
        {
            ServerUrl = serverUrl;
            // The value is sent as a plain string element with no format check.
            AddMessage(TrainingTags.StorageServerUrl, new StringElement(ServerUrl));
        }

        GetCourseStorageServerResult(Message message)
            : base(message)
        {
            ServerUrl = GetElement<StringElement>(TrainingTags.StorageServerUrl).Value;
        }

        public new static GetCourseStorageServerResult Convert(Message message)
        {
            if (message.Tag != TrainingTags.GetCourseStorageServerResult)
                return null;

            return new GetCourseStorageServerResult(message);
        }
    }
}
