namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Guide
{
    /// <summary>
    /// One step of the terminal guide.
    /// </summary>
    public class StepItem
    {
        public StepType StepType { get; }

        public StepItem(StepType stepType)
        {
            StepType = stepType;
        }
    }
}
