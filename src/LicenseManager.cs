/*
 * Posts license requests to the web service's subscribes, checks and unsubscribes endpoints and
 * returns the reply as a rights object of type T. Each method checks connectivity, reads T's Id
 * from a throwaway instance, packs it with a key and this machine's MAC address into a
 * LicenseRequest, and posts it as JSON through the shared client. Failures surface as a freshly
 * constructed T rather than as exceptions.
 */
namespace Bellabex.LicenseCheck
{
	using System;
	using Bellabex.LicenseCheck.Rights;
	using RestSharp;

	public static class LicenseManager
	{
		public const string WebServiceUrl = "http://license-server.example/api/";
		/// <summary>
		/// One client, created when the class is initialized, serves every request against the base
		/// URL.
		/// </summary>
		private static readonly RestClient RestClient = new RestClient(WebServiceUrl);

		/// <summary>
		/// Deserializes the reply into T. A transport error, or any exception, including the one
		/// thrown here, yields new T(), so a failed call carries the T constructor's defaults, such
		/// as ErrorNumber -1 or -2 for the rights classes.
		/// </summary>
		private static T Execute<T>(RestRequest request) where T : new()
		{
			try
			{
				var response = RestClient.Execute<T>(request);

				if (response.ErrorException != null)
				{
					const string message = "Error retrieving response.  Check inner details for more info.";
					throw new ApplicationException(message, response.ErrorException);
				}

				return response.Data;
			}
			catch (Exception)
			{
				return new T();
			}
		}

		/// <summary>
		/// With no connection it returns new T() without contacting the service; otherwise it posts
		/// to subscribes.
		/// </summary>
		public static T SubscribeTo<T>(string authenticationKey) where T : new()
		{
			if (!Utils.CheckForInternetConnection(WebServiceUrl))
                return new T();

            // T is built only to read its Id, so T needs a public int property named Id; otherwise
            // the reflection call throws here, outside Execute's catch. For rights classes this
            // constructor also runs a connectivity check and reads stored defaults.
            var request = new T();
			var applicationId = (int) request.GetType().GetProperty("Id").GetValue(request);

			var licenseRequest = new LicenseRequest
			{
				key = authenticationKey,
				application_id = applicationId,
				terminal = new LicenseRequest.TerminalData
				{
					mac = Utils.GetMacAddress()
						.ToString()
				}
			};

			var restRequest = new RestRequest("subscribes", Method.POST);
			restRequest.RequestFormat = DataFormat.Json;
			// AddBody serializes as JSON because RequestFormat is set first.
			restRequest.AddBody(licenseRequest);

			return Execute<T>(restRequest);
		}

		/// <summary>
		/// Same flow as SubscribeTo, posting to checks.
		/// </summary>
		public static T CheckRights<T>(string authenticationKey) where T : new()
		{
			if (!Utils.CheckForInternetConnection(WebServiceUrl)) return new T();

            var request = new T();
			var applicationId = (int) request.GetType().GetProperty("Id").GetValue(request);

			var licenseRequest = new LicenseRequest
			{
				key = authenticationKey,
				application_id = applicationId,
				terminal = new LicenseRequest.TerminalData
				{
					mac = Utils.GetMacAddress()
						.ToString()
				}
			};

			var restRequest = new RestRequest("checks", Method.POST);
			restRequest.RequestFormat = DataFormat.Json;
			restRequest.AddBody(licenseRequest);

			return Execute<T>(restRequest);
		}

		public static T UnSubscribeTo<T>(string authenticationKey) where T : new()
		{
			if (!Utils.CheckForInternetConnection(WebServiceUrl))
                return new T();

            var request = new T();
			var applicationId = (int) request.GetType().GetProperty("Id").GetValue(request);

			var licenseRequest = new LicenseRequest
			{
				key = authenticationKey,
				application_id = applicationId,
				terminal = new LicenseRequest.TerminalData
				{
					mac = Utils.GetMacAddress()
						.ToString()
				}
			};

			var restRequest = new RestRequest("unsubscribes", Method.POST);
			restRequest.RequestFormat = DataFormat.Json;
			restRequest.AddBody(licenseRequest);

			return Execute<T>(restRequest);
		}

		/// <summary>
		/// Uses the key Utils decrypts for this application instead of a caller-supplied one.
		/// </summary>
		public static T UnSubscribeTo<T>() where T : new()
        {
            if (!Utils.CheckForInternetConnection(WebServiceUrl))
                return new T();

            var request = new T();
			var applicationId = (int) request.GetType().GetProperty("Id").GetValue(request);
			var licenseRequest = new LicenseRequest
			{
				application_id = applicationId,
				terminal = new LicenseRequest.TerminalData
				{
					mac = Utils.GetMacAddress()
						.ToString()
				}
			};

			// The literals match AppId: MediaScene 1, Launcher 2, LauncherV2 4. A null or empty
			// stored key returns new T() before any request.
			switch (applicationId)
			{
				case 1: // MediaScene
					licenseRequest.key = Utils.DecryptAndGetMediaSceneKey();
					if (string.IsNullOrEmpty(licenseRequest.key))
						return new T();
					break;
				case 2: // Launcher
					licenseRequest.key = Utils.DecryptAndGetLauncherKey();
					if (string.IsNullOrEmpty(licenseRequest.key))
						return new T();
					break;
				case 4: // Launcher V2
					licenseRequest.key = Utils.DecryptAndGetLauncherV2Key();
					if (string.IsNullOrEmpty(licenseRequest.key))
						return new T();
					break;
				// Ids 3, 5 and 6 fall through and post with key left null.
				default:
					break;
			}

			var restRequest = new RestRequest("unsubscribes", Method.POST);
			restRequest.RequestFormat = DataFormat.Json;
			restRequest.AddBody(licenseRequest);

			return Execute<T>(restRequest);
		}

		/// <summary>
		/// Same key lookup and early returns as the keyless UnSubscribeTo, then posts to checks.
		/// </summary>
		public static T CheckRights<T>() where T : new()
		{
			if (!Utils.CheckForInternetConnection(WebServiceUrl)) return new T();

            var request = new T();
			var applicationId = (int) request.GetType().GetProperty("Id").GetValue(request);

			var licenseRequest = new LicenseRequest
			{
				application_id = applicationId,
				terminal = new LicenseRequest.TerminalData()
				{
					mac = Utils.GetMacAddress()
						.ToString()
				}
			};

			switch (applicationId)
			{
				case 1: // MediaScene
					licenseRequest.key = Utils.DecryptAndGetMediaSceneKey();
					if (string.IsNullOrEmpty(licenseRequest.key))
						return new T();
					break;
				case 2: // Launcher
					licenseRequest.key = Utils.DecryptAndGetLauncherKey();
					if (string.IsNullOrEmpty(licenseRequest.key))
						return new T();
					break;
				case 4: // Launcher V2
					licenseRequest.key = Utils.DecryptAndGetLauncherV2Key();
					if (string.IsNullOrEmpty(licenseRequest.key))
						return new T();
					break;
				default:
					break;
			}

			var restRequest = new RestRequest("checks", Method.POST);
			restRequest.RequestFormat = DataFormat.Json;
			restRequest.AddBody(licenseRequest);

			return Execute<T>(restRequest);
		}
	}
}
