/*
 * Models an image-gallery block in a report template: the element stores its grid shape and
 * display flags, its default value is an empty image list, and Clone builds a detached copy with
 * no parent.
 */
using System.Collections.Generic;
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Report.Shared.Models
{
    /// <summary>
    /// 图集元素，指的是一个框内含有多张可以点击放大的图片
    /// </summary>
    public class AtlasElement : Element, IBlockElement, IInputImageListElement
    {
        #region 接口成员

        /// <summary>
        /// Created empty in the constructor and exposed read-only; Clone gives the copy its own new
        /// empty list instead of copying these entries.
        /// </summary>
        public IReadOnlyList<IElement> Elements { get; }

        #endregion

        #region 公共属性

        /// <summary>
        /// 一行几列
        /// </summary>
        public int Column { get; set; }

        /// <summary>
        /// 一列几行
        /// </summary>
        public int Row { get; set; }


        /// <summary>
        /// 是否拥有边框
        /// </summary>
        public bool HasImageBorder { get; set; }

        /// <summary>
        /// 是否可以编辑图片数据
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// 是否需要透明背影，主要为androidpadfileimageview控件服务
        /// </summary>
        public bool TransparentBackground { get; set; }


        /// <summary>
        /// 有没有还有行列间距
        /// </summary>
        public bool HasGap { get; set; }

        #endregion

        #region Construction

        /// <summary>
        /// Replaces the base class's Stretch alignment with horizontal centering and top alignment,
        /// and sets a grid of 2 columns by 4 rows with gaps turned on.
        /// </summary>
        public AtlasElement(IReportElement parent) : base(parent)
        {
            Elements = new List<IElement>();
            ElementType = ElementType.AtlasElement;
            HorizontalAlignment = HorizontalLayout.Center;
            VerticalAlignment = VerticalLayout.Top;
            Column = 2;
            Row = 4;
            HasGap = true;
        }


        #endregion

        #region Override

        /// <summary>
        /// 深度克隆
        /// </summary>
        /// <returns></returns>
        public override IElement Clone()
        {
            // The null parent leaves the copy outside any tree; InitializeCloneElement then copies
            // Id, tags, index, alignment and a new Margin, so the original and the copy share the
            // same Id.
            var element = new AtlasElement(null);
            InitializeCloneElement(element);
            element.Row = Row;
            element.Column = Column;
            element.HasImageBorder = HasImageBorder;
            element.TransparentBackground = TransparentBackground;
            element.HasGap = HasGap;
            return element;
        }


        #endregion

        #region 公共方法
        /// <summary>
        /// 创建空的ReportElementValue
        /// </summary>
        /// <returns></returns>
        public IElementValue GetDefaultValue()
        {
            var elementValuses = new List<IImageElementValue>();
            return new ImageListElementValue(elementValuses);
        }

        #endregion
    }

}
