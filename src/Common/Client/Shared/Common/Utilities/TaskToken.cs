/*
 * Immutable pair of a task's description and numeric id, both set once in the constructor.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Common.Utilities
{
    public class TaskToken
    {
        public string Description { get; }
        public int TaskId { get; }
        public TaskToken(string description, int taskId)
        {
            Description = description;
            TaskId = taskId;
        }
    }
}
