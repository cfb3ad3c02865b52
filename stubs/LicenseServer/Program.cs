// Stand-in for the licence server, which can't be had here: it always refuses and stores nothing.
// Clients reach it as their HTTP proxy, so LicenseManager's own URL stays as it is.
namespace Bellabex.LicenseCheck.Stubs
{
	using System.Text.Json.Nodes;
	using Microsoft.AspNetCore.Builder;
	using Microsoft.AspNetCore.Http;

	public static class Program
	{
		public const int NoKey = 1;
		public const int KeyNotAccepted = 2;

		public static void Main()
		{
			var app = WebApplication.Create();
			app.MapGet("/api/", () => "licence server stand-in");
			foreach (var action in new[] { "subscribes", "checks", "unsubscribes" })
				app.MapPost("/api/" + action, (JsonNode body) => Refuse(action, body));
			app.Run("http://127.0.0.1:5080");
		}

		private static IResult Refuse(string action, JsonNode body)
		{
			var key = (string) body["key"];
			var applicationId = (int) body["application_id"];
			var mac = (string) body["terminal"]?["mac"];
			return Results.Json(new
			{
				Id = applicationId,
				Success = false,
				ErrorNumber = string.IsNullOrEmpty(key) ? NoKey : KeyNotAccepted,
				ErrorMessage = string.IsNullOrEmpty(key)
					? $"{action}: no key was sent for application {applicationId} on terminal {mac}"
					: $"{action}: key {key} is not accepted for application {applicationId} on terminal {mac}"
			});
		}
	}
}
