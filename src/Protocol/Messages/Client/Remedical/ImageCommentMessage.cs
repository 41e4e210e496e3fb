/*
 * Represents one comment on terminal data, always tagged TerminalDataComment, with an optional
 * nested user-info message. The public constructor writes the id, description, score and both
 * times as tagged elements, and appends the user message when one is given. Convert checks the tag
 * and then calls the protected constructor. That constructor reads the same tags back and rebuilds
 * the user only when that entry exists.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical
{
    public class ImageCommentMessage : DictionaryMessage
    {
        public string Id { get; set; }
        public string Description { get; set; }

        public DateTime CreateTime { get; set; }

        public double? Score { get; }
        public DateTime ModifyTime { get; }
        public UserInfoMessage User { get; }

        public ImageCommentMessage(string id, string desc, double? score, DateTime modifyTime, DateTime createTime, UserInfoMessage user)
            : base(RemedicalTags.TerminalDataComment)
        {
            Id = id;
            Description = desc;
            Score = score;
            ModifyTime = modifyTime;
            CreateTime = createTime;
            User = user;

            AddMessage(RemedicalTags.TerminalDataCommentId, new StringElement(id));
            AddMessage(RemedicalTags.TerminalDataCommentDesc, new StringElement(desc));
            // A null score is written as 0, so after decoding Score holds 0 rather than null; for
            // example, a comment built with score null reads back with Score equal to 0.
            AddMessage(RemedicalTags.Score, !score.HasValue ? new DoubleElement(0) : new DoubleElement(score.Value));
            AddMessage(RemedicalTags.ModifyTime, new DateTimeElement(modifyTime));
            AddMessage(RemedicalTags.TerminalDataCommentCreateTime, new DateTimeElement(createTime));

            if (user != null)
            {
                AddMessage(user);
            }
        }

        protected ImageCommentMessage(Message message)
            : base(message)
        {
            Id = GetElement<StringElement>(RemedicalTags.TerminalDataCommentId).Value;
            Description = GetElement<StringElement>(RemedicalTags.TerminalDataCommentDesc).Value;
            Score = GetElement<DoubleElement>(RemedicalTags.Score).Value;
            ModifyTime = GetElement<DateTimeElement>(RemedicalTags.ModifyTime).Value;
            CreateTime = GetElement<DateTimeElement>(RemedicalTags.TerminalDataCommentCreateTime).Value;
            // The user entry is optional on the wire, so User stays null when the tag is absent
            // instead of the lookup failing.
            if (HasTag(RemedicalTags.RemedicalUserInfo))
            {
                User = UserInfoMessage.Convert(GetMessage(RemedicalTags.RemedicalUserInfo));
            }

        }

        public static ImageCommentMessage Convert(Message message)
        {
            // Returns null for any other tag, so callers must check the result before using it.
            if (message.Tag == RemedicalTags.TerminalDataComment)
            {
                return new ImageCommentMessage(message);
            }

            return null;
        }
    }
}
