namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Parameter
{
    /// <summary>
    /// The disk an account keeps its data on.
    /// </summary>
    public class StorageDiskInfo
    {
        public string AccountId { get; set; }

        public string Disk { get; set; }
    }
}
