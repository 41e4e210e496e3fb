using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.IUS.Common.Utilities;

namespace Alsaren.miviVel.ReportTemplate.ViewModel.Shared.ViewModels
{
    /// <summary>
    /// Describes one report template entry for selection. A null document stands for a user-defined
    /// entry with a translated name, an empty Id and IsCustom false.
    /// </summary>
    public class ReportTemplateViewModel : Alsaren.IUS.Common.Client.ViewModels.ViewModel
    {
        public string Id
        {
            get
            {
                // Id is read live, so replacing ReportTemplateDocument changes it.
                if (ReportTemplateDocument == null)
                {
                    return string.Empty;
                }
                return ReportTemplateDocument.Id;
            }
        }

        public bool IsCustom { get; set; }

        public string Name { get; }

        public ReportTemplateDocument ReportTemplateDocument { get; set; }

        public ReportTemplateViewModel(ReportTemplateDocument reportTemplateDocument)
        {
            if (reportTemplateDocument != null)
            {
                // Copied once; replacing ReportTemplateDocument later does not update IsCustom or
                // Name.
                IsCustom = reportTemplateDocument.IsCustom;
            }
            ReportTemplateDocument = reportTemplateDocument;

            Name = reportTemplateDocument == null ? TranslateHelper.Translate("UserDefined") : reportTemplateDocument.Name;
            // The base Description mirrors Name.
            Description = Name;
        }
    }
}
