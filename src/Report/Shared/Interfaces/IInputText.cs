namespace Alsaren.miviVel.Report.Shared.Interfaces
{
    /// <summary>
    /// A text the user fills in.
    /// </summary>
    public interface IInputText : ITextElement, IInputElement
    {
    }
}
