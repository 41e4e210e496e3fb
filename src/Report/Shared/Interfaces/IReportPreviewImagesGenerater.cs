/*
 * Turns one ReportInfo into a sequence of preview images, each an ImageInfo.
 */
using System.Collections.Generic;
using Alsaren.miviVel.Report.Shared.Models;
namespace Alsaren.miviVel.Report.Shared.Interfaces
{
	public interface IReportPreviewImagesGenerater
	{
		IEnumerable<ImageInfo> GenerateReportPreviewImages(ReportInfo reportInfo);
	}
}
