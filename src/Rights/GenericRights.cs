/*
 * Result fields shared by every rights class; LicenseManager reads Id by reflection to pick the
 * application.
 */
namespace Bellabex.LicenseCheck.Rights
{
	public abstract class GenericRights
	{
		protected GenericRights()
		{
		}

		public int Id { get; set; }

		public bool Success { get; set; }

		public int ErrorNumber { get; set; }

		public int ApplicationRight { get; set; }

		public string ErrorMessage { get; set; }
	}
}
