/*
 * Maps system icons to PNG files under Resources/Images in the app's base directory. Initialize
 * registers only DefaultUser and must run once before CreateIcon. A second call throws, because
 * Dictionary.Add rejects a duplicate key. CreateIcon reads the file from disk on every call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Alsaren.miviVel.Common.Client.Shared.Common.Enums;
using IoDirectory = System.IO.Directory;
using IoPath = System.IO.Path;

namespace miviVel.Mac.Manager
{
    internal static class SystemIconContainer
    {
        public static void Initialize()
        {
            var resourceRoot = IoPath.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources","Images");
            _systemIconDirectory.Add(SystemIcon.DefaultUser, IoPath.Combine(resourceRoot, "DefaultUserIcon.PNG"));
        }

        public static byte[] CreateIcon(SystemIcon systemIcon)
        {
            if (!_systemIconDirectory.ContainsKey(systemIcon))
            {
                // Any icon without a registered path throws NoNullAllowedException, so every icon
                // must be added in Initialize.
                throw new NoNullAllowedException("SystemIcon");
            }

            // File.ReadAllBytes throws if the registered file is missing.
            return File.ReadAllBytes(_systemIconDirectory[systemIcon]);
        }

        private static readonly Dictionary<SystemIcon, string> _systemIconDirectory = new Dictionary<SystemIcon, string>();
    }
}
