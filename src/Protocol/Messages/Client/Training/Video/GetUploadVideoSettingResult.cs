/*
 * Carries two strings, StorageProvide and SettingInfo, each under its own VideoTags key. One
 * constructor writes them and the other reads them back from the same keys. Convert returns null
 * for any tag other than GetUploadVideoSettingResult.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training.Video
{
    public class GetUploadVideoSettingResult : ClientRequestMessage
    {
        public string StorageProvide { get; }

        public String SettingInfo { get; }

        public GetUploadVideoSettingResult(String storageProvide,String settingInfo) : base(VideoTags.GetUploadVideoSettingResult)
        {
            this.StorageProvide = storageProvide;
            this.SettingInfo = settingInfo;

            // Both values are written as StringElements and read back with the same tags and
            // types. Their content is not checked here.
            this.AddMessage(VideoTags.StorageProvide, new StringElement(storageProvide));
            this.AddMessage(VideoTags.SettingInfo, new StringElement(settingInfo));
        }

        public GetUploadVideoSettingResult(Message message) : base(message)
        {
            this.StorageProvide = this.GetElement<StringElement>(VideoTags.StorageProvide).Value;
            this.SettingInfo = this.GetElement<StringElement>(VideoTags.SettingInfo).Value;
           
        }

        public static GetUploadVideoSettingResult Convert(Message message)
        {
            if (message.Tag != VideoTags.GetUploadVideoSettingResult)
            {
                return null;
            }

            return new GetUploadVideoSettingResult(message);
        }
    }
}
