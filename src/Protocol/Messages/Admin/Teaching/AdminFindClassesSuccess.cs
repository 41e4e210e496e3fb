/*
 * Returns one page of classes together with the total number of matches, encoded as a list under
 * UltrasonicClasses and an integer under TotalCount.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Teaching
{
    internal class AdminFindClassesSuccess : DictionaryMessage
    {
        public IReadOnlyList<AdminClassMessage> Classes { get; }

        public int TotalCount { get; }

		public AdminFindClassesSuccess(IEnumerable<AdminClassMessage> classes, int totalCount)
			: base(AdminTags.AdminFindClassesSuccess)
		{
			var classList = new ListElement();
		    foreach (var classMessage in classes)
		    {
		        classList.AddMessage(classMessage);
		    }

		    // Classes is rebuilt by converting the entries of the list element rather than copying
		    // the input, so it reflects what was encoded.
		    Classes = new List<AdminClassMessage>(classList.Value.Select(AdminClassMessage.Convert).ToList());
		    AddMessage(AdminTags.UltrasonicClasses, classList);

            // TotalCount is stored as given and not checked against Classes.Count; for example, a
            // page of 10 classes may carry a total of 45.
            TotalCount = totalCount;
            AddMessage(AdminTags.TotalCount, new IntegerElement(totalCount));
		}

		private AdminFindClassesSuccess(Message message)
			: base(message)
		{
			Classes = new List<AdminClassMessage>(GetElement<ListElement>(AdminTags.UltrasonicClasses).Value.Select(AdminClassMessage.Convert).ToList());
			TotalCount = GetElement<IntegerElement>(AdminTags.TotalCount).Value;
		}

		public static new AdminFindClassesSuccess Convert(Message message)
		{
			if (message.Tag != AdminTags.AdminFindClassesSuccess)
			{
				return null;
			}

			return new AdminFindClassesSuccess(message);
		}
	}
}
