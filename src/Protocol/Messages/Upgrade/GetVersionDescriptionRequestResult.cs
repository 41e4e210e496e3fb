/*
 * Defines the request for the description of one version of a platform and upgrade type, and the
 * result that returns that description as a string. The request writes both enums as integers and
 * the version in its string form. It reads them back by casting and by Version.Parse. Each Convert
 * returns null for another tag, and it turns any exception raised while reading a matching message
 * into a logged error and null.
 */
using System;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Statistics;

namespace Alsaren.miviVel.Protocol.Messages.Upgrade
{
    internal class GetVersionDescriptionRequest : ClientRequestMessage
    {
        public UpgradePlatform Platform { get; }

        public UpgradeType Type { get; }

        public Version Version { get; }
        
        public GetVersionDescriptionRequest(UpgradePlatform platform, UpgradeType type, Version version)
            : base(UpgradeTags.GetVersionDescription)
        {
            Platform = platform;
            Type = type;
            Version = version;

            AddMessage(UpgradeTags.UpgradePlatform, new IntegerElement((int)platform));
            AddMessage(UpgradeTags.UpgradeType, new IntegerElement((int)type));
            // The version uses the same string form as in the version result, so a version
            // received there can be sent back here unchanged; version must not be null.
            AddMessage(UpgradeTags.Version, new StringElement(version.ToString()));
        }

        public GetVersionDescriptionRequest(Message message)
            : base(message)
        {
            Platform = (UpgradePlatform)GetElement<IntegerElement>(UpgradeTags.UpgradePlatform).Value;
            Type = (UpgradeType)GetElement<IntegerElement>(UpgradeTags.UpgradeType).Value;
            // A version string that Version.Parse rejects throws here, and Convert catches the
            // exception.
            Version = Version.Parse(GetElement<StringElement>(UpgradeTags.Version).Value);
        }

        public new static GetVersionDescriptionRequest Convert(Message message)
        {
            try
            {
                if (message.Tag != UpgradeTags.GetVersionDescription)
                {
                    return null;
                }

                return new GetVersionDescriptionRequest(message);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"The message is not a { nameof(GetVersionDescriptionRequest) }, error:{ ex }");
            }

            return null;
        }
    }

    internal class GetVersionDescriptionResult : DictionaryMessage
    {
        public string Description { get; }

        public GetVersionDescriptionResult(string description)
            : base(UpgradeTags.GetVersionDescriptionResult)
        {
            Description = description;

            AddMessage(UpgradeTags.VersionDescription, new StringElement(description));
        }

        public GetVersionDescriptionResult(Message message)
            : base(message)
        {
            Description = GetElement<StringElement>(UpgradeTags.VersionDescription).Value;
        }

        public new static GetVersionDescriptionResult Convert(Message message)
        {
            try
            {
                // Only the result tag is accepted here; passing a GetVersionDescription request
                // gives null.
                if (message.Tag != UpgradeTags.GetVersionDescriptionResult)
                {
                    return null;
                }

                return new GetVersionDescriptionResult(message);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"The message is not a {nameof(GetVersionDescriptionResult)}, error:{ex}");
            }

            return null;
        }
    }
}
