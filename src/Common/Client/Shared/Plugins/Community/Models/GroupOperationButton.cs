namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Models
{
    /// <summary>
    /// An operation shown among the members of a group, such as adding or deleting members.
    /// </summary>
    public class GroupOperationButton
    {
        public string Image { get; }

        public string Description { get; }

        public GroupOperationButton(string image, string description)
        {
            Image = image;
            Description = description;
        }
    }
}
