namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Training.Models
{
    /// <summary>
    /// A microphone or speaker the platform's device manager lists; the MIC setting holds its Id.
    /// </summary>
    public class AudioDeviceInfo
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
