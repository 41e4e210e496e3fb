/*
 * Describes one teaching image file: its id, file name, quality level and creation time. The
 * public constructor sets each property and immediately adds the matching element, using the
 * TerminalDataFileId and TerminalDataFileName keys for the id and name. Convert builds an instance
 * through the private constructor only when the tag is TeachingImageFileMessage.
 * TeachingTerminalDataInfoMessage collects these instances in its file list.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    /// <summary>
    /// 教学图片文件
    /// </summary>
    public class TeachingImageFileMessage : DictionaryMessage
    {
        /// <summary>
        /// 图片ID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 图片绝对路径名
        /// </summary>
        public string FileName { get; }
        /// <summary>
        /// 图片的质量
        /// </summary>
        public ImageQuality ImageQuality { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        #region 构造方法
        /// <summary>
        /// 教学图片文件
        /// </summary>
        /// <param name="id"></param>
        /// <param name="fileName"></param>
        /// <param name="imageQuality"></param>
        /// <param name="createTime"></param>
        public TeachingImageFileMessage(string id, string fileName, ImageQuality imageQuality, DateTime createTime)
            : base(TeachingTags.TeachingImageFileMessage)
        {
            // Setting Id, ImageQuality or CreateTime after construction changes only the property.
            // The elements added here were built from the constructor arguments and do not follow
            // later changes.
            Id = id;
            AddMessage(TeachingTags.TerminalDataFileId, new StringElement(id));
            FileName = fileName;
            AddMessage(TeachingTags.TerminalDataFileName, new StringElement(fileName));
            ImageQuality = imageQuality;
            AddMessage(TeachingTags.ImageQuality, new IntegerElement((int)imageQuality));
            CreateTime = createTime;
            AddMessage(TeachingTags.CreateTime, new DateTimeElement(CreateTime));

        }
#endregion 
        #region 反向转换支持.
        /// <summary>
        /// 构造实例.
        /// </summary>
        /// <param name="message">实例支持的通讯消息.</param>
        private TeachingImageFileMessage(Message message):base(message)
        {
            Id = GetElement<StringElement>(TeachingTags.TerminalDataFileId).Value;
            FileName = GetElement<StringElement>(TeachingTags.TerminalDataFileName).Value;
            // Casting an integer to an enum accepts values outside the defined ImageQuality
            // members. An unknown number yields an undefined value rather than an error.
            ImageQuality = (ImageQuality) GetElement<IntegerElement>(TeachingTags.ImageQuality).Value;
            CreateTime = GetElement<DateTimeElement>(TeachingTags.CreateTime).Value;
        }

        /// <summary>
        /// 不同类型Message的转换.
        /// </summary>
        /// <param name="message">原始Message</param>
        /// <returns>实例</returns>
        public static TeachingImageFileMessage Convert(Message message)
        {
            // The tag test here is written as a match rather than a mismatch, but the outcome is
            // the same: an instance for this tag and null for any other.
            if (message.Tag == TeachingTags.TeachingImageFileMessage)
            {
                return new TeachingImageFileMessage(message);
            }
            return null;
        }
        #endregion 
    }
}
