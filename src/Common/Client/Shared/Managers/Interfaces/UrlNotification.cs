/*
 * Mutable notification about a live URL, with public fields and no constructor, so each field
 * starts at its default.
 */
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    public class UrlNotification
    {
        public string Id;

        public string LiveUrl;

        public OpenVideoStatus OpenStatus;

        public ChannelDescription Description;

        public LoginSource TerminalSource;
    }
}
