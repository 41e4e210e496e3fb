namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Term
{
    /// <summary>
    /// A summary text of an application that no item defines.
    /// </summary>
    public class TermElement : Term
    {
        public override TermType TermType => TermType.UndefinedSummary;

        public TermElement()
        {
        }

        public TermElement(string name)
        {
            Name = name;
        }
    }
}
