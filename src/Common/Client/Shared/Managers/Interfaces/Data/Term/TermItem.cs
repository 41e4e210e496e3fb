/*
 * One term item: a description with its summary, plus the names of its category and its
 * application. The full constructor also uses the description as Name, so Name and Description
 * match until one of them is set separately.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Term
{
    /// <summary>
    /// A description and its summary. RootName is the category, ParentName the application.
    /// </summary>
    public class TermItem : Term
    {
        public override TermType TermType => TermType.Item;

        public string Description { get; set; }

        public string Summary { get; set; }

        public string RootName { get; set; }

        public TermItem()
        {
        }

        public TermItem(string description, string summary, string rootName, string parentName, TermElementLevel level)
        {
            Name = description;
            Description = description;
            Summary = summary;
            RootName = rootName;
            ParentName = parentName;
            Level = level;
        }
    }
}
