/*
 * Rights for Launcher, seeded from stored default details when they exist.
 */
namespace Bellabex.LicenseCheck.Rights
{
	public class LauncherRights : GenericRights
	{
		public Detail RightDetail { get; set; }
		public LauncherRights()
		{
			this.Id = AppId.Launcher;

			this.ErrorNumber = Utils.CheckForInternetConnection("http://license-server.example/api/") ? -1 : -2;

			var details = Utils.DecryptAndGetLauncherDefault();
			// Example: no stored details gives ProgramLimit 5 and Success false; stored details
			// keep their values and set Success true.
			this.RightDetail = details ?? new Detail { ProgramLimit = 5 };
			this.Success = details != null;
		}

		/// <summary>
		/// Initializer values replace what the constructor loaded, and connectivity is checked
		/// twice, once in each.
		/// </summary>
		public static LauncherRights GetDefault() =>
			new LauncherRights
			{
				ErrorNumber = Utils.CheckForInternetConnection("http://license-server.example/api/") ? -1 : -2,
				RightDetail = new Detail { ProgramLimit = 5 },
				Success = false
			};

		public class Detail
		{
			public bool Use { get; set;	}
			public int ProgramLimit { get; set; }
		}
	}
}
