/*
 * Rights for MediaScene, limiting points per scene and scene count, seeded from stored default
 * details when present.
 */
namespace Bellabex.LicenseCheck.Rights
{
	public class MediasceneRights : GenericRights
	{
		public MediasceneRights()
		{
			this.Id = AppId.MediaScene;

			this.ErrorNumber = Utils.CheckForInternetConnection("http://license-server.example/api/") ? -1 : -2;

			var details = Utils.DecryptAndGetMediaSceneDefault();
			// Without stored details: 3 points per scene, 1 scene, Success false; with them,
			// Success is true.
			this.RightDetail = details ?? new Detail { PoiPerScene = 3, SceneLimit = 1 };
			this.Success = details != null;
		}

		public Detail RightDetail { get; set; }

		/// <summary>
		/// The constructor still decrypts stored details and checks connectivity, but the
		/// initializer then forces the 3 and 1 fallback with Success false.
		/// </summary>
		public static MediasceneRights GetDefault()
		{
			return new MediasceneRights()
			{
				ErrorNumber = Utils.CheckForInternetConnection("http://license-server.example/api/") ? -1 : -2,
				RightDetail = new Detail { PoiPerScene = 3, SceneLimit = 1 },
				Success = false
			};
		}

		public class Detail
		{
			public bool Use { get; set; }
			public int PoiPerScene { get; set; }
			public int SceneLimit { get; set; }
		}
	}
}
