/*
 * Image value identified by a string, with an optional in-memory buffer and an ExamDataId;
 * equality and conversion work on the string only, and Json.NET serialization leaves ImageBuffer
 * out.
 */
using Newtonsoft.Json;
using Alsaren.IUS.Common.IO;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public class FileImageValue : ImageElementValue<string>
    {
        #region 公共属性

        /// <summary>
        /// 二进制图片
        /// </summary>
        [JsonIgnore]
        public IBuffer ImageBuffer { get; set; }

        /// <summary>
        /// 图片回顾ID
        /// </summary>
        public string ExamDataId { get; set; }

        #endregion

        #region 构造函数

        public FileImageValue(string value) : base(value)
        {
            ValueType = ValueType.FileImage;
        }

        #endregion

        #region Override

        public override IElementValue Clone()
        {
            // The clone gets the same ImageBuffer reference, not a copy of the bytes, along with
            // ExamDataId.
            var file = new FileImageValue(Value)
            {
                ExamDataId = ExamDataId,
                ImageBuffer = ImageBuffer
            };
            return file;
        }

        protected override bool ValueEquals(string value)
        {
            return value == Value;
        }

        protected override string ConvertValue(object value)
        {
            // Any object becomes its ToString text; null stays null.
            return value?.ToString();
        }

        #endregion
    }
}
