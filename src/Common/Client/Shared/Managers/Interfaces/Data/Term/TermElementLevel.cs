namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Term
{
    /// <summary>
    /// Where a term comes from: shipped with the program, or added by the user. Templates are
    /// listed by level descending, so user templates come first.
    /// </summary>
    public enum TermElementLevel
    {
        System,
        User
    }
}
