/*
 * Date-time field of a report template, built on TextElement: it keeps a display format, a
 * real-time flag and enablement flags, supplies a default value that is either the current time or
 * empty, and clones into a copy with no parent.
 */
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Report.Shared.Models
{
    /// <summary>
    /// 日期时间元素
    /// </summary>
    public class DateTimeElement : TextElement, IDateTimeElement
    {
        #region 公共属性

        /// <summary>
        /// 日期格式
        /// </summary>
        public string DateTimeFormat { get; set; }

        /// <summary>
        /// 日期是否为系统时间
        /// </summary>
        public bool IsRealTime { get; set; }

        /// <summary>
        /// 控件是否显示可用
        /// </summary>
        public bool ShowEnabled { get; set; }

        public bool IsReadOnly { get; set; }

        #endregion

        #region 构造

        public DateTimeElement(IElement parent) : base(parent)
        {
            ElementType = ElementType.DateTime;
            // Default display format. IsRealTime starts false, so GetDefaultValue returns an empty
            // value unless a caller turns that flag on.
            DateTimeFormat = "yyyy-MM-dd";
            ShowEnabled = true;

        }

        #endregion

        #region 公共方法

        /// <summary>
        /// 创建空的ReportElementValue
        /// </summary>
        /// <returns></returns>
        public IElementValue GetDefaultValue()
        {
            // DateTime.Now is read at the moment of the call, so each call made with IsRealTime
            // set gets a fresh local time.
            return IsRealTime ? new DateTimeElementValue(System.DateTime.Now) : new DateTimeElementValue(null);
        }
        #endregion

        #region Override

        public override IElement Clone()
        {
            var dateTimeElement = new DateTimeElement(null);
            InitializeCloneTextElement(dateTimeElement);
            dateTimeElement.IsReadOnly = IsReadOnly;
            dateTimeElement.DateTimeFormat = DateTimeFormat;
            dateTimeElement.IsRealTime = IsRealTime;
            dateTimeElement.ShowEnabled = ShowEnabled;
            return dateTimeElement;
        }

        #endregion


    }
}
