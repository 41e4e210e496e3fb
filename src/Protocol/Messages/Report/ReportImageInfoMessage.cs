/*
 * Carries an image's name, numeric type and exam data id as a dictionary message, tagged
 * ReportImageInfo by default or with a caller-supplied tag. Reading it back recovers all three
 * fields from their tags, with no presence checks.
 */
using Alsaren.IUS.Common.Interfaces;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Report
{
    /// <summary>
	/// 表示报告图像信息消息
	/// </summary>
	public class ReportImageInfoMessage : DictionaryMessage
	{
		/// <summary>
		/// 获取或设置检查数据记录ID
		/// </summary>
		public string ExamDataId { get; set; }

		/// <summary>
		/// 获取图像名称
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// 获取图像类型
		/// </summary>
		public ImageType Type { get; }

		/// <summary>
		/// The int is cast to ImageType without validation, so any number is accepted. The raw int
		/// is what gets written.
		/// </summary>
		public ReportImageInfoMessage(string name, int type, string examDataId) : base(ReportTags.ReportImageInfo)
		{
			// ExamDataId has a setter, but it only changes the property. The element added below
			// keeps the value passed here.
			ExamDataId = examDataId;
			Name = name;
			Type = (ImageType) type;
			AddMessage(ReportTags.ImageName, new StringElement(name));
			AddMessage(ReportTags.ImageType, new IntegerElement(type));
			AddMessage(ReportTags.ExamDataId, new StringElement(examDataId));
		}

		/// <summary>
		/// Same fields under a caller-chosen tag. Convert only accepts ReportImageInfo, so messages
		/// built with any other tag must be rebuilt some other way.
		/// </summary>
		public ReportImageInfoMessage(string name, int type, string examDataId, MessageTag messageTag) : base(messageTag)
		{
			ExamDataId = examDataId;
			Name = name;
			Type = (ImageType) type;
			AddMessage(ReportTags.ImageName, new StringElement(name));
			AddMessage(ReportTags.ImageType, new IntegerElement(type));
			AddMessage(ReportTags.ExamDataId, new StringElement(examDataId));
		}

		/// <summary>
		/// Protected, so it is reached through Convert or a subclass. All three entries are read
		/// unguarded.
		/// </summary>
		protected ReportImageInfoMessage(Message message) : base(message)
		{
			ExamDataId = GetElement<StringElement>(ReportTags.ExamDataId).Value;
			Name = GetElement<StringElement>(ReportTags.ImageName).Value;
			Type = (ImageType) GetElement<IntegerElement>(ReportTags.ImageType).Value;
		}

		public static ReportImageInfoMessage Convert(Message message)
		{
			if (message.Tag == ReportTags.ReportImageInfo)
				return new ReportImageInfoMessage(message);
			return null;
		}
	}
}
