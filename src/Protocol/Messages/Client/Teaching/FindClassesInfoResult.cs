/*
 * Sends a list of classes back to the client as one list element under the Classes tag and reads
 * it back through Convert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    public class FindClassesInfoResult : DictionaryMessage
    {
        public List<ClassMessage> Classes { get; }

        public FindClassesInfoResult(List<ClassMessage> classes)
            : base(TeachingTags.FindClassesInfoResult)
        {
            // The caller's list is kept by reference, but the list element is filled only here, so
            // later changes to that list alter Classes and not the message.
            Classes = classes;
            var listElement = new ListElement();
            foreach (var classInfo in Classes)
            {
                listElement.AddMessage(classInfo);
            }
            AddMessage(TeachingTags.Classes, listElement);
        }

        private FindClassesInfoResult(Message message)
            : base(message)
        {
            // Entries are rebuilt through ClassMessage.Convert in order.
            Classes = GetElement<ListElement>(TeachingTags.Classes).Value.Select(ClassMessage.Convert).ToList();
        }

        public static FindClassesInfoResult Convert(Message message)
        {
            if (message.Tag != TeachingTags.FindClassesInfoResult)
                return null;

            return new FindClassesInfoResult(message);
        }
    }
}
