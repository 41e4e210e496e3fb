namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// Outcome of an application (to be a friend or to join a group) and its id.
    /// </summary>
    public class ApplyResultInfo
    {
        public string ApplyId { get; }

        public ApplyResult Result { get; }

        public ApplyResultInfo(string applyId, ApplyResult result)
        {
            ApplyId = applyId;
            Result = result;
        }
    }
}
