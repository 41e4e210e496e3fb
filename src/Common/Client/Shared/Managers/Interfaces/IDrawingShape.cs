namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// A measuring shape drawn by touch between a start and an end cross.
    /// </summary>
    public interface IDrawingShape : ISimpleShape
    {
        /// <summary>
        /// Makes the start cross the one that moves next.
        /// </summary>
        void ActiveStartCrossGuider();
    }
}
