/*
 * Extension methods that walk a template's block tree and yield every item of type T, searching
 * the header, body and footer in that order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Alsaren.miviVel.Report.Shared.Interfaces;

namespace Alsaren.miviVel.Report.Shared.Models
{
    public static class ReportTemplateDocumentHelper
    {
        public static IEnumerable<T> GetLogicalDescendants<T>(this IReportTemplateDocument template)
        {
            // ToArray turns the concatenated sections into an array so the IReadOnlyCollection
            // overload below handles them.
            return template.Header.Concat(template.Blocks).Concat(template.Footer).ToArray().GetLogicalDescendants<T>();
        }

        public static IEnumerable<T> GetLogicalDescendants<T>(this IReportTemplateBody body)
        {
            return body.Blocks.ToArray().GetLogicalDescendants<T>();
        }

        /// <summary>
        /// Matches among these blocks come first, followed by the matches found inside each block,
        /// so results are grouped by level rather than in document order.
        /// </summary>
        public static IEnumerable<T> GetLogicalDescendants<T>(this IReadOnlyCollection<IBlockElement> blocks)
        {
            var first = blocks.OfType<T>();
            var blockChildren = blocks.SelectMany(x => x.GetLogicalDescendants<T>());
            return first.Concat(blockChildren);
        }

        /// <summary>
        /// Grids recurse into each cell through a cast to IReportTemplateBody, which throws if a
        /// cell does not implement it. Image lists yield nothing. Any other block yields its
        /// matching direct Elements, then descends into its child blocks.
        /// </summary>
        public static IEnumerable<T> GetLogicalDescendants<T>(this IBlockElement element)
        {
            switch (element)
            {
                case IGrid grid:
                    return grid.Cells.Values.SelectMany(x => ((IReportTemplateBody)x).GetLogicalDescendants<T>());
                case InputImageList _:
                    return Enumerable.Empty<T>();
            }

            var first = element.Elements.OfType<T>();
            var elementChildren = element.Elements
                .OfType<IBlockElement>()
                .SelectMany(x => x.GetLogicalDescendants<T>());
            return first.Concat(elementChildren);
        }
    }
}
