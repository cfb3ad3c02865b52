/*
 * Rights for LauncherV2, whose detail adds a category limit alongside the program limit.
 */
namespace Bellabex.LicenseCheck.Rights
{
	public class LauncherV2Rights : GenericRights
	{
		public Detail RightDetail { get; set; }
		public LauncherV2Rights()
		{
			this.Id = AppId.LauncherV2;

			this.ErrorNumber = Utils.CheckForInternetConnection("http://license-server.example/api/") ? -1 : -2;

			var details = Utils.DecryptAndGetLauncherV2Default();
			// Fallback limits are 5 programs and 2 categories; Success is true only when Utils
			// returned stored details.
			this.RightDetail = details ?? new Detail { ProgramLimit = 5, CategoryLimit = 2 };
			this.Success = details != null;
		}

		/// <summary>
		/// The constructor's stored details and Success are discarded by the initializer, so the
		/// result is always 5 programs, 2 categories, Success false.
		/// </summary>
		public static LauncherV2Rights GetDefault() =>
			new LauncherV2Rights
			{
				ErrorNumber = Utils.CheckForInternetConnection("http://license-server.example/api/") ? -1 : -2,
				RightDetail = new Detail { ProgramLimit = 5, CategoryLimit = 2 },
				Success = false
			};

		public class Detail
		{
			public bool Use { get; set; }
			public int ProgramLimit { get; set; }
			public int CategoryLimit { get; set; }
		}
	}
}
