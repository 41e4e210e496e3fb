/*
 * Describes one student with an id, a name, no-speaking and assistant flags, and a small avatar
 * image. The strings use string elements, the flags use BoolElement, and the avatar bytes go
 * through a ByteBuffer inside a BufferElement. Convert rebuilds the same values from a Message
 * tagged StudentMessage.
 */
using System;
using System.Text;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    class StudentMessage : DictionaryMessage
    {
        /// <summary>
        /// The setters change only the properties. Elements added in the constructor keep the
        /// values they were built with.
        /// </summary>
        public string StudentId { get; set; }
        public string Name { get; set; }
        public bool IsNoSpeaking { get; set; }
        public bool IsAssistant { get; set; }
        public byte[] SmallAvatar { get; set; }

        public StudentMessage(string studentId,string name, bool isNoSpeaking, bool isAssistant, byte[] smallAvatar):base(TrainingTags.StudentMessage)
        {
            StudentId = studentId;
            Name = name;
            IsNoSpeaking = isNoSpeaking;
            IsAssistant = isAssistant;
            // A null avatar becomes an empty array, so ByteBuffer always receives an array and
            // SmallAvatar never holds null after this constructor.
            SmallAvatar = smallAvatar ?? new byte[0];

            AddMessage(TrainingTags.StudentId, new StringElement(StudentId));
            AddMessage(TrainingTags.Name, new StringElement(Name));
            AddMessage(TrainingTags.IsNoSpeaking, new BoolElement(IsNoSpeaking));
            AddMessage(TrainingTags.IsAssistant, new BoolElement(IsAssistant));
            AddMessage(TrainingTags.SmallAvatar, new BufferElement(new ByteBuffer(SmallAvatar)));
        }
        StudentMessage(Message message):base(message)
        {
            StudentId = GetElement<StringElement>(TrainingTags.StudentId).Value;
            Name = GetElement<StringElement>(TrainingTags.Name).Value;
            IsNoSpeaking = GetElement<BoolElement>(TrainingTags.IsNoSpeaking).Value;
            IsAssistant = GetElement<BoolElement>(TrainingTags.IsAssistant).Value;
            // The avatar is recovered by calling GetBytes on the decoded buffer.
            SmallAvatar = GetElement<BufferElement>(TrainingTags.SmallAvatar).Value.GetBytes();
        }

        /// <summary>
        /// Returns null for any other tag.
        /// </summary>
        public static StudentMessage Convert(Message message)
        {
            if (message.Tag != TrainingTags.StudentMessage)
                return null;
            return new StudentMessage(message);
        }
    }
}
