namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// Outcome of creating a group; Id is the new group's with Success.
    /// </summary>
    public class CreateGroupOutcome
    {
        public CreateGroupStatus CreateGroupStatus { get; }

        public string Id { get; }

        public CreateGroupOutcome(CreateGroupStatus createGroupStatus, string id = "")
        {
            CreateGroupStatus = createGroupStatus;
            Id = id;
        }
    }
}
