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
	}
}
