namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// Which devices a microphone test plays through: the training ones or the live talking ones.
    /// </summary>
    public enum MicPlaySource
    {
        Training,
        LiveTalking
    }
}
