namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Term
{
    /// <summary>
    /// A node of a diagnosis term template: a category holds applications, an application holds
    /// items and undefined summaries. ParentName names the node it belongs to.
    /// </summary>
    public abstract class Term
    {
        public string Name { get; set; }

        public string ParentName { get; set; }

        public TermElementLevel Level { get; set; }

        public abstract TermType TermType { get; }
    }
}
