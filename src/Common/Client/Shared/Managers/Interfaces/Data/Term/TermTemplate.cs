/*
 * Collects term categories under a template and merges incoming categories by name. AddCategory
 * either adopts a new category, setting its Level and stamping each application and item with
 * parent and root names, or folds its applications into the existing category of that name through
 * AddApplication. InsertCategory puts a new category at the front without any stamping.
 * UpdateCategory renames a category and restamps its children, and RemoveCategory drops categories
 * by name.
 */
using System.Collections.Generic;
using System.Linq;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Term
{
    /// <summary>
    /// A named set of term categories; system and user categories are merged by name.
    /// </summary>
    public class TermTemplate
    {
        public string Name { get; set; }

        public TermElementLevel Level { get; set; }

        /// <summary>
        /// The list is get-only, so its instance is never replaced. Category Name acts as the key
        /// in every method, compared with ordinal, case-sensitive string equality.
        /// </summary>
        public List<TermCategory> Categories { get; } = new List<TermCategory>();

        public TermTemplate()
        {
        }

        public TermTemplate(string name, TermElementLevel level)
        {
            Name = name;
            Level = level;
        }

        public void AddCategories(IEnumerable<TermCategory> categories, TermElementLevel level)
        {
            // Categories are handled in input order, so the first one with a given name is kept
            // and later ones with that name merge into it.
            foreach (var category in categories)
            {
                AddCategory(category, level);
            }
        }

        /// <summary>
        /// A category whose name is already there takes over the other's applications.
        /// </summary>
        public void AddCategory(TermCategory category, TermElementLevel level)
        {
            // Example: adding "Abdomen" when "Abdomen" exists takes the merge path below, while
            // "abdomen" is a different name and is added as a new category.
            var existing = Categories.FirstOrDefault(c => c.Name == category.Name);
            if (existing == null)
            {
                category.Level = level;
                foreach (var application in category.Applications)
                {
                    application.ParentName = category.Name;
                    foreach (var item in application.Items)
                    {
                        item.RootName = category.Name;
                        item.ParentName = application.Name;
                    }
                }
                Categories.Add(category);
                return;
            }
            // In the merge path this method restamps only each item's RootName and passes the
            // level on to AddApplication. The incoming category object itself is never stored.
            foreach (var application in category.Applications)
            {
                foreach (var item in application.Items)
                {
                    item.RootName = existing.Name;
                }
                existing.AddApplication(application, level);
            }
        }

        /// <summary>
        /// A new user category goes to the front.
        /// </summary>
        public void InsertCategory(TermCategory category)
        {
            // A name that is already present is ignored. Unlike AddCategory, this path sets no
            // Level and stamps no parent or root names on the children.
            if (Categories.Any(c => c.Name == category.Name))
            {
                return;
            }
            Categories.Insert(0, category);
        }

        public void UpdateCategory(TermCategory oldCategory, TermCategory newCategory)
        {
            var existing = Categories.FirstOrDefault(c => c.Name == oldCategory.Name);
            if (existing != null)
            {
                // Only the Name is taken from newCategory. Example: renaming "A" to "B" sets every
                // application's ParentName and every item's RootName to "B", and nothing happens
                // if no category is named "A".
                existing.Name = newCategory.Name;
                foreach (var application in existing.Applications)
                {
                    application.ParentName = newCategory.Name;
                    foreach (var item in application.Items)
                    {
                        item.RootName = newCategory.Name;
                    }
                }
            }
        }

        public void RemoveCategory(TermCategory category)
        {
            // Every category with that name is removed, whichever instance is passed in.
            Categories.RemoveAll(c => c.Name == category.Name);
        }
    }
}
