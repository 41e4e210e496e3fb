/*
 * Internal tag numbers for upgrade messages and their fields, 190001 to 190018. They cover version
 * lookup, whole-file downloads and breakpoint downloads, and the MD5, size and position fields.
 */
using System;

namespace Alsaren.miviVel.Protocol
{
	internal enum UpgradeTagId {
		GetUpgradeVersion = 190001,
		GetUpgradeVersionResult = 190002,
		GetUpgradeFileData = 190003,
		GetUpgradeFileDataResult = 190004,
		UpgradePlatform = 190005,
		UpgradeType = 190006,
		UpgradeUrl = 190007,
		Version = 190008,
		FileData = 190009,
		FileMD5 = 190010,
		GetVersionDescription = 190011,
		GetVersionDescriptionResult = 190012,
		VersionDescription = 190013,
		ServerTime = 190014,
		BreakpointDownloadUpgradeFileData = 190015,
		FilePosition = 190016,
		BreakpointDownloadUpgradeFileDataResult = 190017,
		FileSize = 190018,

	}
}
