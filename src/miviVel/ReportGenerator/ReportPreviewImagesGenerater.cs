/*
 * Implements the report preview image generator by returning a new, empty list for any report, so
 * callers always receive no images.
 */
using System.Collections.Generic;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;

namespace miviVel.ReportGenerator
{
    public class ReportPreviewImagesGenerater : IReportPreviewImagesGenerater
    {
        public IEnumerable<ImageInfo> GenerateReportPreviewImages(ReportInfo reportInfo)
        {
            var imgs = new List<ImageInfo>();

            return imgs;
        }
    }
}
