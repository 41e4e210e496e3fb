/*
 * Declares a report template document: page size and padding, header and footer block lists, tags,
 * author and name details, and saving through a serializer the caller passes in. Header and Footer
 * are exposed as read-only lists, so callers change them through the Add, Insert and Remove block
 * methods. The interface also declares HeadersCollectionChanged and FootersCollectionChanged for
 * those lists. The Raise methods let code outside the document fire CurrentElementChanged,
 * PageSizeChanged and HeightChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Alsaren.IUS.Common.Args;

namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	public interface IReportTemplateDocument : IReportElement, IReportTemplateBody
    {

        event EventHandler PageSizeChanged;
        event EventHandler HeightChanged;
        event EventHandler<IElement> CurrentElementChanged;
        event EventHandler<CollectionChangedArgs<IBlockElement>> HeadersCollectionChanged;
        event EventHandler<CollectionChangedArgs<IBlockElement>> FootersCollectionChanged;
        DateTime UpdateTime { get; set; }
        bool IsCustom { get; set; }
        string Author { get; }
        string Name { get; set; }
        RTThickness PagePadding { get; set; }
        RTPageSize PageSize { get; set; }
        double HeaderDistance { get; set; }
        double FooterDistance { get; set; }
        /// <summary>
        /// These heights are nullable, so null means no height is set, unlike the distances above,
        /// which always hold a number.
        /// </summary>
        double? HeaderHeight { get; set; }
        double? FooterHeight { get; set; }
        Dictionary<string,ElementTag> Tags { get; }
        IReadOnlyList<IBlockElement> Header { get; }
        IReadOnlyList<IBlockElement> Footer { get; }
        double BaseFontSize { get; set; }
        bool InvertColor { get; set; }
        /// <summary>
        /// Both Save overloads take the serializer as an argument, so the caller chooses the output
        /// format.
        /// </summary>
        void Save(string filePath,IReportTemplateSerializer reportTemplateSerializer);
        void Save(Stream stream,IReportTemplateSerializer reportTemplateSerializer);
        void AddFooterBlock(IBlockElement block);
        void RemoveFooterBlock(IBlockElement block);
        void AddHeaderBlock(IBlockElement block);
        void RemoveHeaderBlock(IBlockElement block);
        void AddTag(ElementTag tag);
        void RemoveTag(ElementTag tag);
        IEnumerable<ElementTag> GetAllTags();
        void RaiseCurrentElementChanged(IElement element);
        void RaisePageSizeChanged();
        void RaiseHeightChanged();

        void InsertHeaderBlock(IBlockElement block,int index);
        void InsertFooterBlock(IBlockElement block,int index);
        double GetPageClientWidth();
        double GetPageClientHeight();
    }
}
