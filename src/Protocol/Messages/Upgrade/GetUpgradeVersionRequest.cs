/*
 * Defines the request for the current upgrade version of a platform and upgrade type. Its result
 * carries a URL string, a version, a buffer stored as FileMD5 and the server time. The version is
 * sent in its string form and parsed back with Version.Parse. Each Convert returns null on a wrong
 * tag, and it also logs and returns null when parsing a matching message throws, which covers a
 * version string that does not parse.
 */
using System;

using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Statistics;

namespace Alsaren.miviVel.Protocol.Messages.Upgrade
{
    internal class GetUpgradeVersionRequest : ClientRequestMessage
    {
        public UpgradePlatform Platform { get; }

        public UpgradeType Type { get; }

        public GetUpgradeVersionRequest(UpgradePlatform platform, UpgradeType type)
            : base(UpgradeTags.GetUpgradeVersion)
        {
            Platform = platform;
            Type = type;

            AddMessage(UpgradeTags.UpgradePlatform, new IntegerElement((int) platform));
            AddMessage(UpgradeTags.UpgradeType, new IntegerElement((int) type));
        }

        public GetUpgradeVersionRequest(Message message)
            : base(message)
        {
            Platform = (UpgradePlatform) GetElement<IntegerElement>(UpgradeTags.UpgradePlatform).Value;
            Type = (UpgradeType)GetElement<IntegerElement>(UpgradeTags.UpgradeType).Value;
        }

        public new static GetUpgradeVersionRequest Convert(Message message)
        {
            try
            {
                if (message.Tag != UpgradeTags.GetUpgradeVersion)
                {
                    return null;
                }

                return new GetUpgradeVersionRequest(message);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"The message is not a {nameof(GetUpgradeVersionRequest)}, error:{ex}");
            }

            return null;
        }
    }

    internal class GetUpgradeVersionResult : DictionaryMessage
    {
        #region Properties

        public string UpgradeUrl { get; }

        public Version Version { get; }

        /// <summary>
        /// Kept as a raw buffer and written and read under FileMD5 without conversion.
        /// </summary>
        public IBuffer FileMD5 { get; }

        public DateTime ServerTime { get; }

        #endregion

        /// <summary>
        /// version must not be null, since its ToString is called to build the element.
        /// </summary>
        public GetUpgradeVersionResult(string upgradeUrl, Version version, IBuffer fileMd5, DateTime serverTime)
            : base(UpgradeTags.GetUpgradeVersionResult)
        {
            UpgradeUrl = upgradeUrl;
            Version = version;
            FileMD5 = fileMd5;
            ServerTime = serverTime;

            AddMessage(UpgradeTags.UpgradeUrl, new StringElement(upgradeUrl));
            // For example, new Version(2, 1, 5) is written as "2.1.5" and parses back to 2.1.5,
            // and components left undefined stay undefined after the round trip.
            AddMessage(UpgradeTags.Version, new StringElement(version.ToString()));
            AddMessage(UpgradeTags.FileMD5, new BufferElement(fileMd5));
            AddMessage(UpgradeTags.ServerTime, new DateTimeElement(serverTime));
        }

        public GetUpgradeVersionResult(Message message)
            : base(message)
        {
            UpgradeUrl = GetElement<StringElement>(UpgradeTags.UpgradeUrl).Value;
            // Version.Parse throws on a malformed string, and the exception reaches the catch in
            // Convert, which yields null.
            Version = Version.Parse(GetElement<StringElement>(UpgradeTags.Version).Value);
            FileMD5 = GetElement<BufferElement>(UpgradeTags.FileMD5).Value;
            ServerTime = GetElement<DateTimeElement>(UpgradeTags.ServerTime).Value;
        }

        public new static GetUpgradeVersionResult Convert(Message message)
        {
            try
            {
                // A wrong tag returns null before any element is read.
                if (message.Tag != UpgradeTags.GetUpgradeVersionResult)
                {
                    return null;
                }

                return new GetUpgradeVersionResult(message);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"The message is not a {nameof(GetUpgradeVersionResult)}, error:{ex}");
            }

            return null;
        }
    }
}
