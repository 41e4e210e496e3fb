/*
 * An empty client request that carries only the GetUploadVideoSettingRequest tag. The message
 * constructor reads nothing from the message. Convert wraps the message for that tag and returns
 * null for any other.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training.Video
{
    public class GetUploadVideoSettingRequest : ClientRequestMessage
    {
        public GetUploadVideoSettingRequest() : base(VideoTags.GetUploadVideoSettingRequest)
        {
            
        }

        public GetUploadVideoSettingRequest(Message message) : base(message)
        {
            
        }

        public static GetUploadVideoSettingRequest Convert(Message message)
        {
            if (message.Tag != VideoTags.GetUploadVideoSettingRequest)
            {
                return null;
            }

            return new GetUploadVideoSettingRequest(message);
        }
    }
}
