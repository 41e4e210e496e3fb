using System.Collections.Generic;

namespace Alsaren.miviVel.Common.Client.Shared.Common
{
    /// <summary>
    /// The Ids of the report templates the program brings: the Chinese default (Default.json) and
    /// the English one (Default_en.json). Each language lists only its own.
    /// </summary>
    public static class CommonConst
    {
        public const string DefaultChineseReportTemplateId = "Default";

        public const string DefaultEnglishReportTemplateId = "Default_en";

        public static readonly IReadOnlyList<string> lstChineseIds = new[] { DefaultChineseReportTemplateId };

        public static readonly IReadOnlyList<string> lstEnglishIds = new[] { DefaultEnglishReportTemplateId };
    }
}
