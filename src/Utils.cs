/*
 * Reads licence files kept under the local application-data folder and turns them into key strings
 * or rights details. Each file is Base64 text of AES-encrypted UTF-8. The class also probes a URL
 * to see whether it can be reached, and picks a MAC address for this machine.
 */
namespace Bellabex.LicenseCheck
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Net;
	using System.Net.NetworkInformation;
	using System.Security.Cryptography;
	using System.Text;
	using Bellabex.LicenseCheck.Rights;
	using RestSharp;

	public static class Utils
	{
		// Key and IV of the stored files' AES encryption.
		internal static readonly byte[] FileKey = Encoding.ASCII.GetBytes("BellabexLicense!");
		internal static readonly byte[] FileIv = Encoding.ASCII.GetBytes("LicenseCheckIV!!");

		public static bool CheckForInternetConnection(string url)
		{
			try
			{
				using (WebRequest.Create(url).GetResponse())
					return true;
			}
			catch (WebException exception)
			{
				// A server that answers with an error status is still reachable.
				exception.Response?.Dispose();
				// Failures that carry no response, such as a refused connection or an unresolved
				// host, give false, while exceptions other than WebException propagate.
				return exception.Response != null;
			}
		}

		public static PhysicalAddress GetMacAddress()
		{
			// Takes whichever non-loopback interface the system lists first, whether or not it is
			// up, and falls back to PhysicalAddress.None when there is none.
			return NetworkInterface.GetAllNetworkInterfaces()
				.Where(networkInterface => networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback)
				.Select(networkInterface => networkInterface.GetPhysicalAddress())
				.FirstOrDefault() ?? PhysicalAddress.None;
		}

		public static string DecryptAndGetMediaSceneKey() => DecryptFile("MediaScene.key");

		public static string DecryptAndGetLauncherKey() => DecryptFile("Launcher.key");

		public static string DecryptAndGetLauncherV2Key() => DecryptFile("LauncherV2.key");

		/// <summary>
		/// A missing file gives null rather than a detail, and the other default readers below
		/// behave the same way.
		/// </summary>
		public static MediasceneRights.Detail DecryptAndGetMediaSceneDefault() => DecryptFile("MediaScene.default") is string json ? SimpleJson.DeserializeObject<MediasceneRights.Detail>(json) : null;

		public static LauncherRights.Detail DecryptAndGetLauncherDefault() => DecryptFile("Launcher.default") is string json ? SimpleJson.DeserializeObject<LauncherRights.Detail>(json) : null;

		public static LauncherV2Rights.Detail DecryptAndGetLauncherV2Default() => DecryptFile("LauncherV2.default") is string json ? SimpleJson.DeserializeObject<LauncherV2Rights.Detail>(json) : null;

		public static HotelyRights.Detail DecryptAndGetHotelyDefault() => DecryptFile("Hotely.default") is string json ? SimpleJson.DeserializeObject<HotelyRights.Detail>(json) : null;

		// The text of a stored file, or null when there is none.
		private static string DecryptFile(string fileName)
		{
			var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LicenseCheck", fileName);
			if (!File.Exists(path))
				return null;

			// Malformed Base64 or a failed decryption throws here instead of returning null.
			var encrypted = Convert.FromBase64String(File.ReadAllText(path));
			// Uses the Aes default mode and padding with the fixed 16-byte key and IV, so
			// StoredFile must encrypt the same way for the text to round-trip.
			using (var aes = Aes.Create())
			using (var decryptor = aes.CreateDecryptor(FileKey, FileIv))
				return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(encrypted, 0, encrypted.Length));
		}
	}
}
