/*
 * Reads PNG images embedded in this assembly from the platform's image folder and caches some as
 * byte arrays in a shared static dictionary. The four default-image getters always cache;
 * LoadImageBytes returns any cached copy first and caches new ones only when asked. A missing
 * resource is logged and yields an empty stream, so callers get zero bytes rather than an
 * exception.
 */
using System.Collections.Generic;
using System.IO;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Utilities
{
	public class LoadImageHelper
	{
		private const string DefaultUserAvatar = "DefaultUserAvatar";
		private const string DefaultGroupAvatar = "DefaultGroupAvatar";
		private const string DefaultTerminalPoster = "DefaultTerminalPoster";
		private const string DefaultCoursePoster = "DefaultCoursePoster";
		private static readonly Dictionary<string, byte[]> CachedImages = new Dictionary<string, byte[]>();


		public static byte[] LoadDefaultUserAvatar()
		{
			return LoadCachedImage(DefaultUserAvatar);
		}

		public static byte[] LoadDefaultGroupAvatar()
		{
			return LoadCachedImage(DefaultGroupAvatar);
		}

		public static byte[] LoadDefaultTerminalAvatar()
		{
			return LoadCachedImage(DefaultTerminalPoster);
		}

		public static byte[] LoadDefaultCoursePoster()
		{

			return LoadCachedImage(DefaultCoursePoster);
		}

		public static Stream LoadImageStream(string imageName)
		{
			var platformManager = AppManager.Instance.GetManager<IPlatformManager>();
			var type = typeof(LoadImageHelper);
			var assemblyName = type.Assembly.GetName().Name;
			// With assembly App and folder Images, the resource name for Logo is
			// App.Images.Logo.png.
			var name = $"{assemblyName}.{platformManager.ImageResourceFolder}.{imageName}.png";
			var imageStream = type.Assembly.GetManifestResourceStream(name);
			if (imageStream != null)
			{
				return imageStream;
			}
			Logger.WriteLineError($"Can't load image with name {imageName}");
			return new MemoryStream();
		}

		public static byte[] LoadImageBytes(string imageName, bool cacheImage = false)
		{
			if (CachedImages.ContainsKey(imageName))
			{
				return CachedImages[imageName];
			}
			var bytes = StreamToBytes(LoadImageStream(imageName));
			if (cacheImage)
			{
				CachedImages[imageName] = bytes;
			}
			return bytes;
		}

		private static byte[] StreamToBytes(Stream stream)
		{
			var array = new byte[stream.Length];
			// Reads once into an array sized to stream.Length, then rewinds the stream to its
			// start.
			stream.Read(array, 0, array.Length);
			stream.Seek(0, SeekOrigin.Begin);
			return array;
		}

		private static byte[] LoadCachedImage(string imageName)
		{
			// The check is needed because Add throws on an existing key; LoadImageBytes is called
			// here without caching, so this Add is the only store.
			if (!CachedImages.ContainsKey(imageName))
			{
				CachedImages.Add(imageName, LoadImageBytes(imageName));
			}
			return CachedImages[imageName];
		}
	}
}
