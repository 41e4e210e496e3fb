// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace miviVel.Server
{
    /// <summary>
    /// An exam record the server holds for an account; CreateTime is UTC.
    /// </summary>
    public class SeedExamRecord
    {
        public string Id { get; set; }

        public string AccountId { get; set; }

        public DateTime CreateTime { get; set; }

        public string PatientId { get; set; }

        public string PatientFirstName { get; set; }

        public string PatientLastName { get; set; }

        public string ExamId { get; set; }

        public string AccessionNumber { get; set; }

        public string OrganizationDescription { get; set; }

        public string TerminalDescription { get; set; }

        public bool Finished { get; set; }

        /// <summary>
        /// The accounts the record was shared with in a chat.
        /// </summary>
        public List<string> SharedAccountIds { get; set; } = new List<string>();

        /// <summary>
        /// Whether the record is the account's or was shared with it.
        /// </summary>
        public bool IsOpenableBy(string accountId)
        {
            lock (SharedAccountIds)
            {
                return AccountId == accountId || SharedAccountIds.Contains(accountId);
            }
        }

        public void ShareWith(IEnumerable<string> accountIds)
        {
            lock (SharedAccountIds)
            {
                SharedAccountIds.AddRange(accountIds.Except(SharedAccountIds).ToList());
            }
        }
    }
}
