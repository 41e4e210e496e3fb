/*
 * Defines the request for a whole upgrade file for one platform and upgrade type, and the result
 * that returns the file as a single buffer. The request carries the two enums as integer elements,
 * and the result carries a buffer element under FileData. Each Convert returns null for a
 * non-matching tag. It also catches and logs any exception thrown while parsing a matching
 * message, then returns null.
 */
using System;

using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Statistics;

namespace Alsaren.miviVel.Protocol.Messages.Upgrade
{
    internal class GetUpgradeFileDataRequest : DictionaryMessage
    {
        public UpgradePlatform Platform { get; }
        
        public UpgradeType Type { get; }

        #region Ctor
        
        public GetUpgradeFileDataRequest(UpgradePlatform platform, UpgradeType type)
            : base(UpgradeTags.GetUpgradeFileData)
        {
            Platform = platform;
            Type = type;

            // These values are written under the same UpgradePlatform and UpgradeType tags as the
            // other upgrade requests, as integer elements that are cast back on read.
            AddMessage(UpgradeTags.UpgradePlatform, new IntegerElement((int) platform));
            AddMessage(UpgradeTags.UpgradeType, new IntegerElement((int)type));
        }

        public GetUpgradeFileDataRequest(Message message)
            : base(message)
        {
            Platform = (UpgradePlatform)GetElement<IntegerElement>(UpgradeTags.UpgradePlatform).Value;
            Type = (UpgradeType)GetElement<IntegerElement>(UpgradeTags.UpgradeType).Value;
        }

        public new static GetUpgradeFileDataRequest Convert(Message message)
        {
            try
            {
                // A wrong tag is an expected case and returns null without logging; only failures
                // inside the constructor are logged.
                if (message.Tag != UpgradeTags.GetUpgradeFileData)
                {
                    return null;
                }

                return new GetUpgradeFileDataRequest(message);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"The message is not a {nameof(GetUpgradeFileDataRequest)}, error:{ex}");
            }

            return null;
        }

        #endregion
    }

    internal class GetUpgradeFileDataResult : DictionaryMessage
    {
        #region Properties

        public IBuffer FileData { get; }

        #endregion

        #region Ctor
        
        public GetUpgradeFileDataResult(IBuffer fileData)
            : base(UpgradeTags.GetUpgradeFileDataResult)
        {
            FileData = fileData;

            AddMessage(UpgradeTags.FileData, new BufferElement(fileData));
        }

        public GetUpgradeFileDataResult(Message message)
            : base(message)
        {
            // The buffer is taken as the element's value, and no file size is sent alongside it,
            // unlike the breakpoint result.
            FileData = GetElement<BufferElement>(UpgradeTags.FileData).Value;
        }

        public new static GetUpgradeFileDataResult Convert(Message message)
        {
            try
            {
                if (message.Tag != UpgradeTags.GetUpgradeFileDataResult)
                {
                    return null;
                }

                return new GetUpgradeFileDataResult(message);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"The message is not a {nameof(GetUpgradeFileDataResult)}, error:{ex}");
            }

            return null;
        }
        #endregion
    }
}
