/*
 * Stores one filled-in report: its template, the values entered for each element tag, per-fetus
 * measurement values keyed by measure tag, and preview images. Clone produces a deep copy that
 * keeps the same Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Interfaces;
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public class ReportInfo : IFileStorage
    {
        public string Id { get; set; }
        public IReportTemplateDocument Template { get; set; }

        public Dictionary<ElementTag, IElementValue> ElementValues { get; set; }

        public Dictionary<ElementTag, Dictionary<MeasureTag, TextElementValue>> MeasureElementValues { get; set; }

        public List<ImageInfo> PreviewImages { get; set; }

        public ReportInfo()
        {
            // A new report gets a fresh GUID as its Id, and the measurement map starts with empty
            // entries for fetuses A to D, so lookups on those keys find a dictionary.
            this.Id = Guid.NewGuid().ToString();
            this.ElementValues = new Dictionary<ElementTag, IElementValue>();
            this.MeasureElementValues = new Dictionary<ElementTag, Dictionary<MeasureTag, TextElementValue>>
            {
                {ElementTag.FetusA,new Dictionary<MeasureTag, TextElementValue>() },
                {ElementTag.FetusB,new Dictionary<MeasureTag, TextElementValue>() },
                {ElementTag.FetusC,new Dictionary<MeasureTag, TextElementValue>() },
                {ElementTag.FetusD,new Dictionary<MeasureTag, TextElementValue>() },
            };
            this.PreviewImages = new List<ImageInfo>();
        }

        /// <summary>
        /// 取得所有檔案影像値,包含imagelist中的檔案値
        /// </summary>
        /// <returns></returns>
        public IEnumerable<FileImageValue> GetAllFileImageValues()
        {
            // Collects image values stored directly on elements, then appends those nested inside
            // image list values; other value types are ignored.
            var elementValues = this.ElementValues.Values.OfType<FileImageValue>().ToList();
            var subElements = this.ElementValues.Values.OfType<ImageListElementValue>().SelectMany(v => v.Value).OfType<FileImageValue>();
            elementValues.AddRange(subElements);
            return elementValues;
        }

        public ReportInfo Clone()
        {
            var info=new ReportInfo {Id = this.Id};
            if (this.Template != null)
            {
                // The template is cloned through the concrete ReportTemplateDocument type, so any
                // other implementation of the interface makes this cast throw.
                info.Template = ((ReportTemplateDocument)this.Template).Clone();
            }
            foreach (var value in this.ElementValues)
            {
                info.ElementValues.Add(value.Key, value.Value.Clone());
            }
            // Replaces the pre-seeded fetus map entirely, so the copy has exactly the source's
            // keys, each with its own cloned values.
            info.MeasureElementValues = this.MeasureElementValues.ToDictionary(x => x.Key, x => Clone(x, x.Value));
            return info;
        }

        private static Dictionary<MeasureTag, TextElementValue> Clone(KeyValuePair<ElementTag, Dictionary<MeasureTag, TextElementValue>> pair, Dictionary<MeasureTag, TextElementValue> value)
        {
            return value.ToDictionary(x => x.Key, y => (TextElementValue)y.Value.Clone());
        }
    }
}
