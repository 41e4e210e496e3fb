namespace Alsaren.miviVel.Common.Client.Shared.Common.Interfaces
{
    /// <summary>
    /// The platform's cameras.
    /// </summary>
    public interface ICameraHelper
    {
        /// <summary>
        /// Turns to the other camera (front or back).
        /// </summary>
        void SwitchCamera();
    }
}
