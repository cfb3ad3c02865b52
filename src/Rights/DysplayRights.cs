/*
 * Rights result for Dysplay, which carries no detail payload and always starts with Success false.
 */
namespace Bellabex.LicenseCheck.Rights
{
	public class DysplayRights : GenericRights
	{
		public DysplayRights()
		{
			this.Id = AppId.Dysplay;

			// -1 if the service is reachable, -2 if not; Execute's fallback returns this value.
			this.ErrorNumber = Utils.CheckForInternetConnection("http://license-server.example/api/") ? -1 : -2;
			this.Success = false;
        }

		public static DysplayRights GetDefault()
		{
			return new DysplayRights()
			{
				ErrorNumber = Utils.CheckForInternetConnection("http://license-server.example/api/") ? -1 : -2,
				Success = false
			};
		}
	}
}
