/*
 * Kinds of term nodes; Term subclasses report theirs through the TermType override.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Term
{
    public enum TermType
    {
        Category,
        Application,
        Item,
        UndefinedSummary
    }
}
