/*
 * Describes a teacher: an id, several name fields, an introduction and a small avatar. The text
 * fields use string elements, and the avatar bytes go through a ByteBuffer inside a BufferElement.
 * The value constructor writes seven elements, and the private constructor reads the same seven
 * tags back. Any field added on one side must be added on the other.
 */
using System;
using System.Text;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    class TeacherMessage : DictionaryMessage
    {
        /// <summary>
        /// The setters change only the properties. Elements already added in the constructor keep
        /// their original values.
        /// </summary>
        public string TeacherId { get; set; }
        public string TeacherName { get; set; }
        public string NickName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Introduction { get; set; }
        public byte[] SmallAvatar { get; set; }

        /// <summary>
        /// Only teacherId is required. The other strings default to empty, and smallAvatar defaults
        /// to null, which the body turns into an empty array. An explicit null string argument is
        /// not replaced.
        /// </summary>
        public TeacherMessage(string teacherId, string teacherName="", string nickName="", string firstName="", string lastName="", string introduction="", byte[] smallAvatar = null) : base(TrainingTags.TeacherMessage)
        {
            TeacherId = teacherId;
            TeacherName = teacherName;
            NickName = nickName;
            FirstName = firstName;
            LastName = lastName;
            Introduction = introduction;
            SmallAvatar = smallAvatar ?? new byte[0];
        
            AddMessage(TrainingTags.TeacherId, new StringElement(TeacherId));
            AddMessage(TrainingTags.TeacherName, new StringElement(TeacherName));
            AddMessage(TrainingTags.NickName, new StringElement(NickName));
            AddMessage(TrainingTags.FirstName, new StringElement(FirstName));
            AddMessage(TrainingTags.LastName, new StringElement(LastName));
            AddMessage(TrainingTags.Introduction, new StringElement(Introduction));
            AddMessage(TrainingTags.SmallAvatar, new BufferElement(new ByteBuffer(SmallAvatar)));

        }

        TeacherMessage(Message message) : base(message)
        {
            TeacherId = GetElement<StringElement>(TrainingTags.TeacherId).Value;
            TeacherName = GetElement<StringElement>(TrainingTags.TeacherName).Value;
            NickName = GetElement<StringElement>(TrainingTags.NickName).Value;
            FirstName = GetElement<StringElement>(TrainingTags.FirstName).Value;
            LastName = GetElement<StringElement>(TrainingTags.LastName).Value;
            Introduction = GetElement<StringElement>(TrainingTags.Introduction).Value;
            // The avatar is taken from the decoded buffer through GetBytes.
            SmallAvatar = GetElement<BufferElement>(TrainingTags.SmallAvatar).Value.GetBytes();
        }
        /// <summary>
        /// Returns null for any tag other than TeacherMessage.
        /// </summary>
        public static TeacherMessage Convert(Message message)
        {
            if (message.Tag != TrainingTags.TeacherMessage)
                return null;
            return new TeacherMessage(message);
        }

    }
}
