/*
 * Holds one application's term items and undefined summaries, and keeps each list free of
 * duplicates by key: items by Description, summaries by Name. Adding or updating a child stamps it
 * with this application's current Name as ParentName. Items also get a Level, either the one
 * passed in or the one of the entry they replace.
 */
using System.Collections.Generic;
using System.Linq;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Term
{
    /// <summary>
    /// An application of a category with its items (matched by description) and undefined
    /// summaries (matched by name).
    /// </summary>
    public class TermApplication : Term
    {
        public override TermType TermType => TermType.Application;

        public List<TermItem> Items { get; set; } = new List<TermItem>();

        public List<TermElement> UnDefinedSummaries { get; set; } = new List<TermElement>();

        public TermApplication()
        {
        }

        public TermApplication(string name, TermElementLevel level)
        {
            Name = name;
            Level = level;
        }

        /// <summary>
        /// An item whose description is already there is not added again.
        /// </summary>
        public void AddItem(TermItem item, TermElementLevel level)
        {
            // Example: if an item with Description "A" is already here, adding another "A" returns
            // at once, and the new item's Level and ParentName stay as they were.
            if (Items.Any(i => i.Description == item.Description))
            {
                return;
            }
            item.Level = level;
            item.ParentName = Name;
            Items.Add(item);
        }

        public void UpdateItem(TermItem oldItem, TermItem newItem)
        {
            // The replacement keeps the old entry's slot and Level and ignores newItem's own
            // Level. Nothing happens when no item matches oldItem's Description.
            var index = Items.FindIndex(i => i.Description == oldItem.Description);
            if (index >= 0)
            {
                newItem.Level = Items[index].Level;
                newItem.ParentName = Name;
                Items[index] = newItem;
            }
        }

        public void RemoveItem(TermItem item)
        {
            // Removal goes by Description, so every item with that description is dropped,
            // whichever instance is passed in.
            Items.RemoveAll(i => i.Description == item.Description);
        }

        public void AddUnfinedSummary(TermElement element)
        {
            // A summary is added only if no existing one has the same Name. A duplicate is ignored
            // and its ParentName is left untouched, and unlike items, summaries get no Level here.
            if (UnDefinedSummaries.All(s => s.Name != element.Name))
            {
                element.ParentName = Name;
                UnDefinedSummaries.Add(element);
            }
        }

        public void RemoveUnfinedSummary(TermElement element)
        {
            UnDefinedSummaries.RemoveAll(s => s.Name == element.Name);
        }
    }
}
