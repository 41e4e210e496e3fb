namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    /// <summary>
    /// One line of the patient details of an image: a translation key and its value.
    /// </summary>
    public class PatienInfoProperty
    {
        public string Name { get; }

        public string Value { get; }

        public PatienInfoProperty(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
