// Stand-ins for Unity's SystemInfo (read from this machine, which has no graphics device), UnityException, StackTraceUtility, Caching and AssetBundle.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }

	public static class SystemInfo
	{
		static string ReadFirst(string path, string prefix)
		{
			try
			{
				foreach (string line in File.ReadLines(path))
					if (line.StartsWith(prefix))
						return line.Substring(prefix.Length).Trim(' ', '\t', ':');
			}
			catch (Exception)
			{
			}
			return null;
		}

		public static string deviceModel { get { return ReadFirst("/sys/class/dmi/id/product_name", "") ?? "Unknown"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string processorType { get { return ReadFirst("/proc/cpuinfo", "model name") ?? RuntimeInformation.ProcessArchitecture.ToString(); } }

		// Unity's own answers when it runs without a graphics device.
		public static int graphicsDeviceID { get { return 0; } }
		public static string graphicsDeviceName { get { return "Null Device"; } }
		public static string graphicsDeviceVendor { get { return "Unity Technologies"; } }

		// A SHA-1 of the machine id, in the 40 hex digits Unity gives on desktops.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string id = ReadFirst("/etc/machine-id", "") ?? Environment.MachineName;
				byte[] hash = System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(id));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}

	public static class StackTraceUtility
	{
		public static string ExtractStackTrace() { return new System.Diagnostics.StackTrace(1, true).ToString(); }
	}

	public static class Caching
	{
		// Nothing is ever cached here, so there is always nothing to clean.
		public static bool CleanCache() { return true; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	// No bundle file can be read by this stand-in, so a bundle holds nothing.
	public sealed class AssetBundle : Object
	{
		public AssetBundleRequest LoadAsync(string name, Type type)
		{
			AssetBundleRequest r = new AssetBundleRequest();
			r.m_Done = true;
			return r;
		}

		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
