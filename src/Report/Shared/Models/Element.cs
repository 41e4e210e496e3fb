/*
 * Abstract base shared by report elements: it gives each element a fresh GUID Id, a zero margin
 * and Stretch alignment, and walks up the Parent chain to find the owning report document, the
 * nearest fetus-tagged table, and whether a ReportInfo holds a value for the element. Subclasses
 * implement Clone and call InitializeCloneElement to copy the shared fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public abstract class Element : IElement
    {
        #region 公共属性

        /// <summary>
        /// A new GUID string by default; clones reuse it, so Id alone does not tell a copy from its
        /// source.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        ///     索引号。如果是表格元素类里面的列，则是列的索引号，如果不是，默认为0
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        ///     父级。
        ///     最顶级元素的父级是报告文档本身。
        /// </summary>
        public IReportElement Parent { get; set; }

        /// <summary>
        /// 医学标尺
        /// </summary>
        public ElementTag Tag { get; set; }

        /// <summary>
        /// 标识符，
        /// </summary>
        public MeasureTag MeasureTag { get; set; }

        /// <summary>
        /// 布局。控件横向展示的方式
        /// </summary>
        public HorizontalLayout HorizontalAlignment { get; set; }

        /// <summary>
        /// 布局。控件竖向展示的方式
        /// </summary>
        public VerticalLayout VerticalAlignment { get; set; }

        /// <summary>
        /// 边距。
        /// </summary>
        public RTThickness Margin { get; set; }

        /// <summary>
        ///     元素类型
        /// </summary>
        public ElementType ElementType { get; protected set; }

        #endregion

        #region 构造

        protected Element(IReportElement parent)
        {
            Id = Guid.NewGuid().ToString();
            Margin = new RTThickness(0);
            Parent = parent;
            HorizontalAlignment = HorizontalLayout.Stretch;
            VerticalAlignment = VerticalLayout.Stretch;
        }

        #endregion

        #region 公共方法

        /// <summary>
        /// 获取该元素所在的报告文档
        /// </summary>
        /// <returns></returns>
        public ReportTemplateDocument GetReportTemplateDocument()
        {
            return GetReportTemplateDocument(this);
        }

        /// <summary>
        /// 获取该元素的第一个胎号
        /// </summary>
        /// <returns></returns>
        public ElementTag GetFetusTag()
        {
            // Ancestry runs from the nearest parent outward, so the closest RTTable whose Tag name
            // begins with "Fetus" wins; if there is no such table, the result falls back to
            // ElementTag.FetusA.
            return GetLogicalAncestry().OfType<RTTable>().Select(x => x.Tag).
                FirstOrDefault(x => x != null && x.Name?.StartsWith("Fetus") == true) ?? ElementTag.FetusA;
        }

        /// <summary>
        /// 获取元素的逻辑树分支，从直接上一级开始，到报告文档
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IElement> GetLogicalAncestry()
        {
            // The walk ends at the first parent that is not an IElement, and that parent is not
            // yielded; because this is an iterator, it re-reads the Parent links each time it is
            // enumerated.
            var parent = Parent as IElement;
            while (parent != null)
            {
                yield return parent;
                parent = parent.Parent as IElement;
            }
        }
        
        #endregion

        #region 保护方法

        /// <summary>
        /// 深度克隆Element
        /// </summary>
        /// <param name="element">克隆的对象</param>
        protected void InitializeCloneElement(IElement element)
        {
            element.Id = Id;
            element.Tag = Tag;
            element.MeasureTag = MeasureTag;
            element.Index = Index;
            element.HorizontalAlignment = HorizontalAlignment;
            element.VerticalAlignment = VerticalAlignment;
            // Margin is rebuilt as a new RTThickness, so changing the clone's margin leaves the
            // source untouched, while Tag and MeasureTag are assigned as the same references;
            // Parent is left to the caller.
            element.Margin = new RTThickness(Margin.Left,Margin.Top,Margin.Right,Margin.Bottom);
        }

        #endregion

        #region 私有方法

        private ReportTemplateDocument GetReportTemplateDocument(IElement element)
        {
            if (element == null)
                return null;

            // Checks the parent rather than the element itself; each recursive call moves one
            // level up and returns null once a parent is neither the document nor an IElement.
            var reportTemplateDocument = element.Parent as ReportTemplateDocument;
            if (reportTemplateDocument != null)
                return reportTemplateDocument;

            return GetReportTemplateDocument(element.Parent as IElement);
        }

        #endregion

        public virtual bool HasTagIn(ReportInfo reportInfo)
        {
            // A direct Tag match in ElementValues wins first; otherwise the MeasureTag is looked
            // up under the fetus tag. For example, with a table tagged FetusA above the element,
            // MeasureElementValues[FetusA] must contain the MeasureTag.
            if (Tag != null && reportInfo.ElementValues.ContainsKey(Tag))
                return true;
            if (MeasureTag == null)
                return false;
            var fetusTag = GetFetusTag();
            // A missing entry for the fetus tag in MeasureElementValues yields false.
            return reportInfo.MeasureElementValues.ContainsKey(fetusTag) &&
                   reportInfo.MeasureElementValues[fetusTag].ContainsKey(MeasureTag);
        }

        #region 抽象方法

            /// <summary>
            /// 深度克隆元素
            /// </summary>
            /// <returns>元素</returns>
            public abstract IElement Clone();


        #endregion
    }
}
