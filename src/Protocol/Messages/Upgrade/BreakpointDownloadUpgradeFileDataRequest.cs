/*
 * Defines the request for upgrade file data from a given integer position, for one platform and
 * upgrade type, and the result that returns a data buffer with an integer size. The enums are sent
 * as their integer values and cast back on read. Both Convert methods return null for a wrong tag.
 * They also log and return null when reading a correctly tagged message throws, so callers need
 * only a null check.
 */
using System;

using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Upgrade
{
    internal class BreakpointDownloadUpgradeFileDataRequest : DictionaryMessage
    {
        public UpgradePlatform Platform { get; }

        public UpgradeType Type { get; }

        public int FilePosition { get; }

        #region Ctor
        public BreakpointDownloadUpgradeFileDataRequest(UpgradePlatform platform, UpgradeType type, int filePosition)
            : base(UpgradeTags.BreakpointDownloadUpgradeFileData)
        {
            Platform = platform;
            Type = type;
            FilePosition = filePosition;
            
            // Platform and type go over the wire as integers, and a value outside the enum still
            // casts back on read without error.
            AddMessage(UpgradeTags.UpgradePlatform, new IntegerElement((int)platform));
            AddMessage(UpgradeTags.UpgradeType, new IntegerElement((int)type));
            AddMessage(UpgradeTags.FilePosition, new IntegerElement(filePosition));
        }

        public BreakpointDownloadUpgradeFileDataRequest(Message message) 
            : base(message)
        {
            Platform = (UpgradePlatform) GetElement<IntegerElement>(UpgradeTags.UpgradePlatform).Value;
            Type = (UpgradeType) GetElement<IntegerElement>(UpgradeTags.UpgradeType).Value;
            FilePosition = GetElement<IntegerElement>(UpgradeTags.FilePosition).Value;
        }

        public static BreakpointDownloadUpgradeFileDataRequest Convert(Message message)
        {
            // The try also covers the constructor, so any exception raised while reading the
            // elements ends in a logged error and null.
            try
            {
                if (message.Tag != UpgradeTags.BreakpointDownloadUpgradeFileData)
                {
                    return null;
                }

                return new BreakpointDownloadUpgradeFileDataRequest(message);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"The message is not a {nameof(BreakpointDownloadUpgradeFileDataRequest)}, error:{ex}");
            }

            return null;
        }
        #endregion
    }

    internal class BreakpointDownloadUpgradeFileDataResult : DictionaryMessage
    {
        #region Properties

        /// <summary>
        /// Data and size are separate fields: FileSize is whatever the sender passed and is not
        /// derived from FileData.
        /// </summary>
        public IBuffer FileData { get; }

        public int FileSize { get; }

        #endregion

        #region Ctor
        
        public BreakpointDownloadUpgradeFileDataResult(IBuffer fileData, int fileSize)
            : base(UpgradeTags.BreakpointDownloadUpgradeFileDataResult)
        {
            FileData = fileData;
            FileSize = fileSize;

            AddMessage(UpgradeTags.FileData, new BufferElement(fileData));
            AddMessage(UpgradeTags.FileSize, new IntegerElement(fileSize));
        }

        public BreakpointDownloadUpgradeFileDataResult(Message message) 
            : base(message)
        {
            FileData = GetElement<BufferElement>(UpgradeTags.FileData).Value;
            FileSize = GetElement<IntegerElement>(UpgradeTags.FileSize).Value;
        }

        /// <summary>
        /// Uses the same tag check and exception handling as the request's Convert.
        /// </summary>
        public static BreakpointDownloadUpgradeFileDataResult Convert(Message message)
        {
            try
            {
                if (message.Tag != UpgradeTags.BreakpointDownloadUpgradeFileDataResult)
                {
                    return null;
                }

                return new BreakpointDownloadUpgradeFileDataResult(message);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"The message is not a {nameof(BreakpointDownloadUpgradeFileDataResult)}, error:{ex}");
            }

            return null;
        }
        #endregion
    }
}
