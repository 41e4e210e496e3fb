/*
 * A text element whose value is picked from a list of string options, with settings for whether
 * only listed items may be chosen and how the selection is shown.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Report.Shared.Models
{
    /// <summary>
    /// 多選選項，多選一
    /// </summary>
    public class MultiSelected:TextElement, IMultiSelected
    {
        /// <summary>
        /// 是否僅限選擇項目
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// 選項的項目
        /// </summary>
        public List<string> Items { get; set; } 

        /// <summary>
        /// 選擇的選項要如何顯示
        /// </summary>
        public SelectorDisplayStyle DisplayStyle { get; set; }

        /// <summary>
        /// New instances start with no options and show only the selected item.
        /// </summary>
        public MultiSelected(IElement parent) : base(parent)
        {
            DisplayStyle=SelectorDisplayStyle.OnlyShowSelectedItem;
            this.ElementType = ElementType.MultiSelected;
            Items=new List<string>();
        }

        /// <summary>
        /// 取得預設值
        /// </summary>
        /// <returns></returns>
        public IElementValue GetDefaultValue()
        {
            // The default value is an empty list of text values, meaning nothing is selected.
            return new StringListElementValue(new  List< TextElementValue  >());
        }


        public override IElement Clone()
        {
            var cloneElement=new MultiSelected(null);
            this.InitializeCloneTextElement(cloneElement);
            cloneElement.IsReadOnly = this.IsReadOnly;
            // ToList gives the clone its own list, so adding or removing options on one copy
            // leaves the other unchanged; the clone's parent stays null.
            cloneElement.Items=this.Items.ToList();
            cloneElement.DisplayStyle = this.DisplayStyle;
            return cloneElement;
        }
    }
}
