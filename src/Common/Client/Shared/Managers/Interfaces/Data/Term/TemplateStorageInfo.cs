using System.Collections.Generic;
using Alsaren.IUS.Common.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Term
{
    /// <summary>
    /// The user's categories of one template in one language, kept by TermTemplateStorage. The Id
    /// is the template name, the key Delete uses.
    /// </summary>
    public class TemplateStorageInfo : IStorage
    {
        public string Id => TemplateName;

        public List<TermCategory> TermCategories { get; }

        public string TemplateName { get; }

        public string Language { get; }

        public TemplateStorageInfo(List<TermCategory> termCategories, string templateName, string language = null)
        {
            TermCategories = termCategories;
            TemplateName = templateName;
            Language = language;
        }
    }
}
