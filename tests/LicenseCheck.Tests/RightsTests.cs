/*
 * Checks the rights that LicenseManager and the rights types build without a licence server: the
 * built-in limits when offline, and the values of stored default files. Tests run one at a time
 * because they set the process-wide default proxy and write shared files.
 */
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Bellabex.LicenseCheck.Tests
{
	using System;
	using System.Net;
	using System.Text.Json;
	using Bellabex.LicenseCheck.Rights;
	using Xunit;

	public class RightsTests
	{
		/// <summary>
		/// Takes the first public LicenseManager method with that name and argument count, closes
		/// it over the rights type and invokes it as static.
		/// </summary>
		internal static GenericRights Call(Type type, string method, params object[] arguments) =>
			(GenericRights) Array.Find(typeof(LicenseManager).GetMethods(), m => m.Name == method && m.GetParameters().Length == arguments.Length)
				.MakeGenericMethod(type).Invoke(null, arguments);

		internal static string Detail(GenericRights rights) =>
			JsonSerializer.Serialize(rights.GetType().GetProperty("RightDetail")?.GetValue(rights));

		[Theory]
		[InlineData(typeof(MediasceneRights), "{\"Use\":false,\"PoiPerScene\":3,\"SceneLimit\":1}")]
		[InlineData(typeof(LauncherRights), "{\"Use\":false,\"ProgramLimit\":5}")]
		[InlineData(typeof(LauncherV2Rights), "{\"Use\":false,\"ProgramLimit\":5,\"CategoryLimit\":2}")]
		[InlineData(typeof(HotelyRights), "{\"Use\":false,\"ProgramLimit\":6}")]
		[InlineData(typeof(DysplayRights), "null")]
		public void Offline_GivesTheBuiltInLimits(Type type, string detail)
		{
			// No request leaves the machine: the proxy is a closed loopback port.
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");

			// The constructor, GetDefault and an offline CheckRights must all give ErrorNumber -2
			// and the same built-in detail, provided no default file is stored.
			var made = (GenericRights) Activator.CreateInstance(type);
			var byDefault = (GenericRights) type.GetMethod("GetDefault").Invoke(null, null);
			var checkedRights = Call(type, "CheckRights", "ABC-123");

			foreach (var rights in new[] { made, byDefault, checkedRights })
			{
				Assert.IsType(type, rights);
				Assert.Equal(-2, rights.ErrorNumber);
				Assert.False(rights.Success);
				Assert.Equal(detail, Detail(rights));
			}
		}

		[Theory]
		[InlineData(typeof(MediasceneRights), "MediaScene.default", "{\"Use\":true,\"PoiPerScene\":7,\"SceneLimit\":4}")]
		[InlineData(typeof(LauncherRights), "Launcher.default", "{\"Use\":true,\"ProgramLimit\":8}")]
		[InlineData(typeof(LauncherV2Rights), "LauncherV2.default", "{\"Use\":true,\"ProgramLimit\":9,\"CategoryLimit\":3}")]
		[InlineData(typeof(HotelyRights), "Hotely.default", "{\"Use\":true,\"ProgramLimit\":10}")]
		public void StoredDefaults_GiveTheirValues_ElseTheBuiltInLimits(Type type, string fileName, string detail)
		{
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");
			// The built-in detail is read while no file exists, so it can be compared once the
			// file is deleted again.
			var builtIn = Detail((GenericRights) type.GetMethod("GetDefault").Invoke(null, null));

			using (new StoredFile(fileName, detail))
			{
				var stored = (GenericRights) Activator.CreateInstance(type);
				Assert.True(stored.Success);
				// The stored JSON must come back unchanged, property order included, because the
				// comparison is on serialized text.
				Assert.Equal(detail, Detail(stored));
			}

			var withoutFile = (GenericRights) Activator.CreateInstance(type);
			Assert.False(withoutFile.Success);
			Assert.Equal(builtIn, Detail(withoutFile));
		}
	}
}
