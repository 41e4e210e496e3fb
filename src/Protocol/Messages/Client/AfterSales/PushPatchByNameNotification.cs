/*
 * Notification to apply a patch by name, tagged PushPatchByNameNotification. It carries a file
 * token and a patch name as string elements. The private Message constructor reads both back, and
 * Convert reaches it only on the matching tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
	public class PushPatchByNameNotification : DictionaryMessage
	{
		public string FileToken { get; }
		public string PatchName { get; }

		/// <summary>
		/// The fileTokon argument is stored as FileToken and written under the FileToken key.
		/// </summary>
		public PushPatchByNameNotification(string fileTokon, string patchName) : base(AfterSalesTags.PushPatchByNameNotification)
		{
			FileToken = fileTokon;
			AddMessage(AfterSalesTags.FileToken, new StringElement(FileToken));
			PatchName = patchName;
			AddMessage(AfterSalesTags.PatchName, new StringElement(PatchName));
		}

		private PushPatchByNameNotification(Message message) : base(message)
		{
			FileToken = GetElement<StringElement>(AfterSalesTags.FileToken).Value;
			PatchName = GetElement<StringElement>(AfterSalesTags.PatchName).Value;
		}

		public static PushPatchByNameNotification Convert(Message message)
		{
			if (message.Tag == AfterSalesTags.PushPatchByNameNotification)
			{
				return new PushPatchByNameNotification(message);
			}
			return null;
		}
	}
}
