/*
 * Runs LicenseManager against a local licence server that refuses every request, and reads from
 * its error text which job, key, application and terminal the client sent.
 */
namespace Bellabex.LicenseCheck.Tests
{
	using System;
	using System.Diagnostics;
	using System.IO;
	using System.Net;
	using System.Net.Sockets;
	using System.Threading;
	using Bellabex.LicenseCheck.Rights;
	using Bellabex.LicenseCheck.Stubs;
	using Xunit;
	using static RightsTests;

	// Starts the licence server stand-in, built beside the tests, on 127.0.0.1:5080.
	public sealed class LicenseServerFixture : IDisposable
	{
		/// <summary>
		/// Field initializers run before the constructor body, so the server process is already
		/// starting when polling begins.
		/// </summary>
		private readonly Process server = Process.Start("dotnet", Path.Combine(AppContext.BaseDirectory, "LicenseServer.dll"));

		public LicenseServerFixture()
		{
			// Tries to connect up to 101 times, 200 ms apart (about 20 seconds), and the last
			// SocketException escapes the filter and fails the fixture.
			for (var attempt = 0; ; attempt++)
			{
				try
				{
					new TcpClient("127.0.0.1", 5080).Dispose();
					return;
				}
				catch (SocketException) when (attempt < 100)
				{
					Thread.Sleep(200);
				}
			}
		}

		/// <summary>
		/// Kill(true) ends the server together with any child processes it started.
		/// </summary>
		public void Dispose() => this.server.Kill(true);
	}

	public class LicenseServerTests : IClassFixture<LicenseServerFixture>
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test first points the default proxy
		/// at the server's port, which RightsTests may have set elsewhere.
		/// </summary>
		public LicenseServerTests() => WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:5080");

		[Theory]
		[InlineData("SubscribeTo", "subscribes")]
		[InlineData("CheckRights", "checks")]
		[InlineData("UnSubscribeTo", "unsubscribes")]
		public void KeyJobs_AreRefused(string method, string action)
		{
			var rights = Call(typeof(LauncherV2Rights), method, "ABC-123");

			Assert.IsType<LauncherV2Rights>(rights);
			Assert.False(rights.Success);
			Assert.Equal(Program.KeyNotAccepted, rights.ErrorNumber);
			Assert.StartsWith($"{action}: key ABC-123 is not accepted for application {AppId.LauncherV2} on terminal {Utils.GetMacAddress()}", rights.ErrorMessage);
		}

		[Theory]
		[InlineData(typeof(MediasceneRights), "MediaScene.key")]
		[InlineData(typeof(LauncherRights), "Launcher.key")]
		[InlineData(typeof(LauncherV2Rights), "LauncherV2.key")]
		public void StoredKeyJobs_SendTheStoredKey(Type type, string fileName)
		{
			using (new StoredFile(fileName, "STORED-7"))
			{
				// The trailing space checks that exactly the stored key was sent, not some longer
				// key that starts with it.
				Assert.StartsWith("checks: key STORED-7 ", Call(type, "CheckRights").ErrorMessage);
				Assert.StartsWith("unsubscribes: key STORED-7 ", Call(type, "UnSubscribeTo").ErrorMessage);
			}
		}

		/// <summary>
		/// MediasceneRights gives -1, a number the server never sends, so its message is left
		/// unchecked; the other two reach the server without a key. All three cases expect no key
		/// file to be stored.
		/// </summary>
		[Theory]
		[InlineData(typeof(MediasceneRights), -1, null)]
		[InlineData(typeof(HotelyRights), Program.NoKey, "checks: no key was sent")]
		[InlineData(typeof(DysplayRights), Program.NoKey, "checks: no key was sent")]
		public void StoredKeyCheck_WithoutAStoredKey(Type type, int errorNumber, string message)
		{
			var rights = Call(type, "CheckRights");

			Assert.False(rights.Success);
			Assert.Equal(errorNumber, rights.ErrorNumber);
			Assert.StartsWith(message ?? string.Empty, rights.ErrorMessage ?? string.Empty);
		}
	}
}
