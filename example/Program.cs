/*
 * Runs one licence request from the command line: the first argument picks a LicenseManager
 * method, the second a rights type, and any third is passed on to the call; the rights returned
 * are printed as indented JSON.
 */
namespace Bellabex.LicenseCheck.Example
{
	using System;
	using System.Linq;
	using System.Text.Json;

	// dotnet run --project example -- ACTION APP [KEY]: asks the licence server and prints the rights it returns.
	public static class Program
	{
		public static int Main(string[] args)
		{
			var method = args.Length < 2 ? null : args[0] switch { "subscribe" => "SubscribeTo", "check" => "CheckRights", "unsubscribe" => "UnSubscribeTo", _ => null };
			// APP "Hotely" becomes Bellabex.LicenseCheck.Rights.HotelyRights, and the lookup is
			// case-sensitive, so "hotely" gives null and the usage text.
			var type = args.Length < 2 ? null : typeof(LicenseManager).Assembly.GetType($"Bellabex.LicenseCheck.Rights.{args[1]}Rights");
			// The overload is chosen by parameter count, so "check Hotely" needs one with no
			// parameters and "check Hotely KEY" one with a single parameter.
			var call = typeof(LicenseManager).GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length - 2);
			if (type == null || call == null)
			{
				Console.Error.WriteLine("usage: ACTION APP [KEY], ACTION subscribe|check|unsubscribe, APP Mediascene|Launcher|LauncherV2|Hotely|Dysplay; subscribe needs KEY");
				return 2;
			}

			var rights = call.MakeGenericMethod(type).Invoke(null, args.Skip(2).ToArray<object>());
			Console.WriteLine(JsonSerializer.Serialize(rights, type, new JsonSerializerOptions { WriteIndented = true }));
			return 0;
		}
	}
}
