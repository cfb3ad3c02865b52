/*
 * Rights for Hotely; the constructor preloads stored default details when Utils can supply them.
 */
namespace Bellabex.LicenseCheck.Rights
{
	public class HotelyRights : GenericRights
	{
		public Detail RightDetail { get; set; }
		public HotelyRights()
		{
			this.Id = AppId.Hotely;

			this.ErrorNumber = Utils.CheckForInternetConnection("http://license-server.example/api/") ? -1 : -2;

			var details = Utils.DecryptAndGetHotelyDefault();
			// With no stored details, ProgramLimit is 6 and Success is false; with them, Success
			// is true.
			this.RightDetail = details ?? new Detail { ProgramLimit = 6 };
			this.Success = details != null;
		}

		/// <summary>
		/// The initializer runs after the constructor, overwriting stored details, so this always
		/// returns ProgramLimit 6 with Success false.
		/// </summary>
		public static HotelyRights GetDefault() => 
			new HotelyRights
			{
				ErrorNumber = Utils.CheckForInternetConnection("http://license-server.example/api/") ? -1 : -2,
				RightDetail = new Detail { ProgramLimit = 6 },
				Success = false
			};

		public class Detail
		{
			public bool Use { get; set; }
			public int ProgramLimit { get; set; }
		}
	}
}
