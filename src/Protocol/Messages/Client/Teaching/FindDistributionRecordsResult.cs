/*
 * Returns a list of distribution records as one ListElement of DistributionMessage entries under
 * the DistributionRecords tag, and rebuilds the list on receipt by passing each entry to
 * DistributionMessage.Convert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
	public class FindDistributionRecordsResult:DictionaryMessage

	{
		public List<DistributionMessage> DistributionRecords
		{
			get;
		}
		public FindDistributionRecordsResult(IEnumerable<DistributionMessage> distributionRecords):base(TeachingTags.FindDistributionRecordsResult)
		{
			// The argument is copied into a list first and the loop reads that copy, so the
			// sequence is enumerated only once; a null argument throws from ToList.
			this.DistributionRecords=distributionRecords.ToList();
			ListElement listElement=new ListElement();
			foreach (DistributionMessage item in DistributionRecords)
			{
				listElement.AddMessage(item);
			}
			this.AddMessage(TeachingTags.DistributionRecords,listElement);
		}
		private FindDistributionRecordsResult(Message message):base(message)

		{
			this.DistributionRecords=this.GetElement<ListElement>(TeachingTags.DistributionRecords).Value.Select(Alsaren.miviVel.Protocol.Messages.Client.Teaching.DistributionMessage.Convert).ToList();
		}
		public static FindDistributionRecordsResult Convert(Message message)
		{
			if (message.Tag != TeachingTags.FindDistributionRecordsResult)
			{
				return null;
			}
			return new FindDistributionRecordsResult(message);
		}
	}
}
