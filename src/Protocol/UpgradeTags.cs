/*
 * Builds a registry of upgrade message tags, each pairing a numeric UpgradeTagId value and its
 * enum name with the TransferType its value is carried as. UpgradeTag only forwards these three
 * pieces to the MessageTag base constructor, and UpgradeTags exposes one static property per tag.
 * The properties stay null until InitializeTags runs; the _initialized flag makes later calls
 * return without creating new instances, so every caller after the first sees the same tag
 * objects.
 */
using System;
using System.Collections.Generic;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
    class UpgradeTag : MessageTag
    {
        /// <summary>
        /// Casts the enum to int for the tag's numeric id and uses ToString for its name, so a
        /// defined member such as UpgradeTagId.Version yields the name "Version", while a value
        /// with no matching member would yield its digits instead.
        /// </summary>
        public UpgradeTag(UpgradeTagId id, TransferType type)
            : base((int)id, id.ToString(), type)
        { 
        }
    }
    class UpgradeTags
    {
        /// <summary>
        /// Becomes true only at the end of InitializeTags; while it is false, every property below
        /// reads null.
        /// </summary>
        static bool _initialized;
        /// <summary>
        /// Private setters leave InitializeTags as the only writer of these properties.
        /// </summary>
        public static MessageTag GetUpgradeVersion { get; private set; }
        public static MessageTag GetUpgradeVersionResult { get; private set; }
        public static MessageTag GetUpgradeFileData { get; private set; }
        public static MessageTag GetUpgradeFileDataResult { get; private set; }
        public static MessageTag UpgradePlatform { get; private set; }
        public static MessageTag UpgradeType { get; private set; }
        public static MessageTag UpgradeUrl { get; private set; }
        public static MessageTag Version { get; private set; }
        public static MessageTag FileData { get; private set; }
        public static MessageTag GetVersionDescription { get; private set; }
        public static MessageTag GetVersionDescriptionResult { get; private set; }
        public static MessageTag VersionDescription { get; private set; }
        public static MessageTag FileMD5 { get; private set; }
        public static MessageTag ServerTime { get; private set; }
        public static MessageTag BreakpointDownloadUpgradeFileData { get; private set; }
        public static MessageTag BreakpointDownloadUpgradeFileDataResult { get; private set; }
        public static MessageTag FileSize { get; private set; }
        public static MessageTag FilePosition { get; private set; }
        internal static void InitializeTags()
        {
            if (!_initialized)
            {
                // The request and result tags in this group are all typed as Dictionary, unlike
                // the scalar tags assigned after them.
                GetUpgradeVersion = new UpgradeTag(UpgradeTagId.GetUpgradeVersion, TransferType.Dictionary);
                GetUpgradeVersionResult = new UpgradeTag(UpgradeTagId.GetUpgradeVersionResult, TransferType.Dictionary);
                GetUpgradeFileData = new UpgradeTag(UpgradeTagId.GetUpgradeFileData, TransferType.Dictionary);
                GetUpgradeFileDataResult = new UpgradeTag(UpgradeTagId.GetUpgradeFileDataResult, TransferType.Dictionary);

                UpgradePlatform = new UpgradeTag(UpgradeTagId.UpgradePlatform, TransferType.Integer);
                UpgradeType = new UpgradeTag(UpgradeTagId.UpgradeType, TransferType.Integer);
                UpgradeUrl = new UpgradeTag(UpgradeTagId.UpgradeUrl, TransferType.String);
                
                Version = new UpgradeTag(UpgradeTagId.Version, TransferType.String);
                // Both the file contents and its MD5 value are typed Binary rather than String.
                FileData = new UpgradeTag(UpgradeTagId.FileData, TransferType.Binary);
                FileMD5 = new UpgradeTag(UpgradeTagId.FileMD5, TransferType.Binary);

                GetVersionDescription = new UpgradeTag(UpgradeTagId.GetVersionDescription, TransferType.Dictionary);
                GetVersionDescriptionResult = new UpgradeTag(UpgradeTagId.GetVersionDescriptionResult, TransferType.Dictionary);
                VersionDescription = new UpgradeTag(UpgradeTagId.VersionDescription, TransferType.String);
                // ServerTime is the only DateTime tag in this registry.
                ServerTime = new UpgradeTag(UpgradeTagId.ServerTime, TransferType.DateTime);

                BreakpointDownloadUpgradeFileData = new UpgradeTag(UpgradeTagId.BreakpointDownloadUpgradeFileData, TransferType.Dictionary);
                BreakpointDownloadUpgradeFileDataResult = new UpgradeTag(UpgradeTagId.BreakpointDownloadUpgradeFileDataResult, TransferType.Dictionary);
                // Position and size are both Integer; they are assigned in a different order than
                // they are declared, which has no effect because no assignment reads another.
                FilePosition = new UpgradeTag(UpgradeTagId.FilePosition, TransferType.Integer);
                FileSize = new UpgradeTag(UpgradeTagId.FileSize, TransferType.Integer);
                // Setting the flag last means a constructor that throws before this point leaves
                // it false, so a later call runs the whole block again.
                _initialized = true;
            }
        }
    }
}
