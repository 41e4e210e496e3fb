/*
 * Describes a terminal assigned to the account. Identity, online state, model, live support and
 * creation time are fixed at construction, while the description and the two live-enabled flags
 * stay settable. The shorter constructor forwards to the full one with DateTime.MinValue as
 * CreateTime, so a MinValue marks an instance built without a creation time.
 */
using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// A terminal (ultrasound machine) assigned to the account.
    /// </summary>
    public class TerminalInfo
    {
        public string Id { get; }

        /// <summary>
        /// Settable so the display name can change later. Example: with Description "" and Name
        /// "T1", TerminalDisplayName is "T1". Once Description is set to "Room 2", it returns "Room
        /// 2".
        /// </summary>
        public string Description { get; set; }

        public bool IsOnline { get; }

        public string Name { get; }

        public string Model { get; }

        public string FileToken { get; }

        public bool SupportLive { get; }

        public DateTime CreateTime { get; }

        public bool IsRecommendedPoster { get; }

        /// <summary>
        /// Neither constructor sets TerminalLiveEnabled or CameraLiveEnabled, so both start false
        /// until assigned.
        /// </summary>
        public bool TerminalLiveEnabled { get; set; }

        public bool CameraLiveEnabled { get; set; }

        /// <summary>
        /// The description when there is one, else the terminal name.
        /// </summary>
        public string TerminalDisplayName => string.IsNullOrEmpty(Description) ? Name : Description;

        /// <summary>
        /// Takes the same arguments as the full constructor except createTime, which it fills with
        /// DateTime.MinValue.
        /// </summary>
        public TerminalInfo(string id, string description, bool isOnline, string name, string model, string organizationId,
            string organizationDescription, string fileToken, string organizationName, string creatorUserId, bool supportLive,
            bool isRecommendedPoster)
            : this(id, description, isOnline, name, model, organizationId, organizationDescription, fileToken, organizationName,
                creatorUserId, supportLive, DateTime.MinValue, isRecommendedPoster)
        {
        }

        public TerminalInfo(string id, string description, bool isOnline, string name, string model, string organizationId,
            string organizationDescription, string fileToken, string organizationName, string creatorUserId, bool supportLive,
            DateTime createTime, bool isRecommendedPoster)
        {
            Id = id;
            Description = description;
            IsOnline = isOnline;
            Name = name;
            Model = model;
            FileToken = fileToken;
            SupportLive = supportLive;
            CreateTime = createTime;
            IsRecommendedPoster = isRecommendedPoster;
        }
    }
}
