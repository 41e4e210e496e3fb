/*
 * Keeps one category's applications in a list keyed by name. Adding merges into a same-named
 * application, inserting skips a name already present, renaming carries the items along, and
 * removing drops every match. Each application that joins the list gets this category's name as
 * ParentName, so lookups rely on names staying unique within the list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Term
{
    /// <summary>
    /// A category of a template and its applications, matched by name.
    /// </summary>
    public class TermCategory : Term
    {
        public override TermType TermType => TermType.Category;

        public List<TermApplication> Applications { get; set; } = new List<TermApplication>();

        public TermCategory()
        {
        }

        public TermCategory(string name, TermElementLevel level)
        {
            Name = name;
            Level = level;
        }

        /// <summary>
        /// An application whose name is already there takes over the other's items and undefined
        /// summaries; a new one is appended.
        /// </summary>
        public void AddApplication(TermApplication application, TermElementLevel level)
        {
            // Name is the only key. Adding a second "Liver", for example, finds the first one and
            // merges into it rather than creating a duplicate entry.
            var existing = Applications.FirstOrDefault(a => a.Name == application.Name);
            if (existing == null)
            {
                application.Level = level;
                application.ParentName = Name;
                Applications.Add(application);
                return;
            }
            // The existing application keeps its own Level; only the merged items are added at the
            // given level.
            foreach (var item in application.Items)
            {
                existing.AddItem(item, level);
            }
            foreach (var summary in application.UnDefinedSummaries)
            {
                existing.AddUnfinedSummary(summary);
            }
        }

        /// <summary>
        /// A new user application goes to the front.
        /// </summary>
        public void InsertApplication(TermApplication application)
        {
            // A name already present leaves the list unchanged.
            if (Applications.Any(a => a.Name == application.Name))
            {
                return;
            }
            application.ParentName = Name;
            Applications.Insert(0, application);
        }

        public void UpdateApplication(TermApplication oldApplication, TermApplication newApplication)
        {
            var existing = Applications.FirstOrDefault(a => a.Name == oldApplication.Name);
            if (existing != null)
            {
                existing.Name = newApplication.Name;
                // Items refer to their parent by name, so without this step they would still point
                // at the old name after the rename.
                foreach (var item in existing.Items)
                {
                    item.ParentName = newApplication.Name;
                }
            }
        }

        public void RemoveApplication(TermApplication application)
        {
            Applications.RemoveAll(a => a.Name == application.Name);
        }
    }
}
