namespace Bellabex.LicenseCheck
{
	using System.Linq;
	using System.Net;
	using System.Net.NetworkInformation;
	using Bellabex.LicenseCheck.Rights;

	public static class Utils
	{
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
				return exception.Response != null;
			}
		}

		public static PhysicalAddress GetMacAddress()
		{
			return NetworkInterface.GetAllNetworkInterfaces()
				.Where(networkInterface => networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback)
				.Select(networkInterface => networkInterface.GetPhysicalAddress())
				.FirstOrDefault() ?? PhysicalAddress.None;
		}

		public static string DecryptAndGetMediaSceneKey() => null;

		public static string DecryptAndGetLauncherKey() => null;

		public static string DecryptAndGetLauncherV2Key() => null;

		public static MediasceneRights.Detail DecryptAndGetMediaSceneDefault() => null;

		public static LauncherRights.Detail DecryptAndGetLauncherDefault() => null;

		public static LauncherV2Rights.Detail DecryptAndGetLauncherV2Default() => null;

		public static HotelyRights.Detail DecryptAndGetHotelyDefault() => null;
	}
}
