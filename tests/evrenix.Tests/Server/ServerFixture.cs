/*
 * Starts the replacement sync server in-process for a test class and swaps the engine's device
 * services for in-memory ones. The constructor copies the seed folder into a fresh temp data
 * folder, starts the server on a free loopback port, and installs DeviceApp and
 * DeviceConfiguration. Both are DispatchProxy classes that answer interface calls by method name.
 * Dispose stops the server and puts back the app, configuration and session captured when the
 * fixture was built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using BinarySyncServer;
using core;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace evrenix.Tests.Server
{
	/// <summary>
	/// The replacement server started in-process on a loopback port, with a copy of the seed
	/// folder, and the device services the engine reads (IApp, configuration) as the app wires
	/// them: BinaryFormatter for DeserializeObject, a good signal, folders under the temp folder.
	/// The data managers are the engine tests' (set once per process); the device is swapped in
	/// for the class and the engine tests' one put back after it.
	/// </summary>
	public class ServerFixture : IDisposable
	{
		public WebApplication App { get; }
		public string Url { get; }
		public string DataFolder { get; }
		public string DeviceFolder { get; }

		/// <summary>
		/// Field initializers run before the constructor body, so these hold the managers and the
		/// session in place before the swap.
		/// </summary>
		readonly IApp _previousApp = AppManagerAccess.Manager;
		readonly IConfigurationManager _previousConfiguration = ConfigurationManagerAccess.Manager;
		readonly data.SessionUserState _previousSession = service.EvrenixServices.SessionUser;

		public ServerFixture()
		{
			string root = Path.Combine(Path.GetTempPath(), "srvtest" + Guid.NewGuid().ToString("N"));
			DataFolder = Path.Combine(root, "data");
			DeviceFolder = Path.Combine(root, "device");
			Directory.CreateDirectory(DataFolder);
			Directory.CreateDirectory(DeviceFolder);
			// Tests write to the copy, so the seed stays unchanged for the next fixture.
			foreach (string file in Directory.GetFiles(SeedFolder()))
				File.Copy(file, Path.Combine(DataFolder, Path.GetFileName(file)));

			// Port 0 lets the OS pick a free port. The real address is known from App.Urls only
			// once StartAsync has returned.
			App = SyncServer.Create(new[] { "--urls", "http://127.0.0.1:0", "--data", DataFolder });
			App.StartAsync().GetAwaiter().GetResult();
			Url = App.Urls.First();

			AppManagerAccess.Manager = DeviceApp.Create(DeviceFolder);
			ConfigurationManagerAccess.Manager = DeviceConfiguration.Create();
			// An online data manager is created only when none is set yet, so one made earlier in
			// the process is reused.
			if (data.DataManager.Online == null) data.DataManager.SetOnlineDataManager(new Service.ServiceDataManager());
		}

		static string SeedFolder()
		{
			string dir = AppContext.BaseDirectory;
			// Walks up from the test binaries to the first folder holding stubs/server/data. If
			// none does, dir ends up null and Path.Combine throws.
			while (dir != null && !Directory.Exists(Path.Combine(dir, "stubs", "server", "data")))
				dir = Path.GetDirectoryName(dir);
			return Path.Combine(dir, "stubs", "server", "data");
		}

		public string ReadData(string file)
		{
			return File.ReadAllText(Path.Combine(DataFolder, file));
		}

		public void Dispose()
		{
			App.StopAsync().GetAwaiter().GetResult();
			AppManagerAccess.Manager = _previousApp;
			ConfigurationManagerAccess.Manager = _previousConfiguration;
			service.EvrenixServices.SessionUser = _previousSession;
			// Back to the engine tests' SQLite file.
			data.DataManager.Offline.ResetCache();
		}
	}

	/// <summary>The device side of IApp the engine's sync client and stores read.</summary>
	public class DeviceApp : DispatchProxy
	{
		string _folder;

		public static IApp Create(string folder)
		{
			// Create returns a generated proxy that derives from DeviceApp, so the cast through
			// object reaches the instance to set its folder.
			IApp app = Create<IApp, DeviceApp>();
			((DeviceApp)(object)app)._folder = folder;
			return app;
		}

		protected override object Invoke(MethodInfo method, object[] args)
		{
			// Property getters arrive as their get_ accessor methods, so properties and methods
			// are both matched by name here.
			switch (method.Name)
			{
				case "get_DeviceId": case "get_PlatformId": return "test-device";
				case "get_NotificationClientType": return "test";
				case "get_Version": return "1.0.0";
				case "get_ApplicationName": case "get_Name": return "EVRENIXTouch";
				case "SignalStrenght": return service.ESignalStrength.Excellent;
				case "Encode": case "Decode": case "EncodeUserData": case "DecodeUserData": return args[0];
				case "SerializeObject":
					using (var ms = new MemoryStream())
					{
						new BinaryFormatter().Serialize(ms, args[0]);
						return ms.ToArray();
					}
				case "DeserializeObject":
					return new BinaryFormatter().Deserialize(new MemoryStream((byte[])args[0]));
				case "CloseServices":
					// As the app's AbstractAppManager does before a sign-in.
					service.EvrenixServices.ResetResources();
					service.EvrenixServices.Licence = null;
					service.EvrenixServices.DateExpirationToken = DateTime.UtcNow.AddHours(1);
					service.EvrenixServices.PublicKey = null;
					data.DataManager.Online.InitProx();
					return null;
				case "BackgroundWork":
				case "NativeBackgroundWork":
				case "ServiceWork":
					((Action)args[0])?.Invoke();
					((Action)args[1])?.Invoke();
					return null;
			}
			// Any string getter named get_...Directory gets a folder of that name under the device
			// folder, created on demand: get_XDirectory returns <folder>/XDirectory.
			if (method.Name.StartsWith("get_") && method.ReturnType == typeof(string) && method.Name.EndsWith("Directory"))
			{
				string dir = Path.Combine(_folder, method.Name.Substring(4));
				Directory.CreateDirectory(dir);
				return dir;
			}
			// Anything else returns the type's default: 0 or false for value types, and null for
			// reference types and void.
			return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
		}
	}

	/// <summary>The device's configuration: keys and personalisations kept in memory.</summary>
	public class DeviceConfiguration : DispatchProxy
	{
		readonly Dictionary<string, string> _values = new Dictionary<string, string>();

		public static IConfigurationManager Create()
		{
			return Create<IConfigurationManager, DeviceConfiguration>();
		}

		protected override object Invoke(MethodInfo method, object[] args)
		{
			// The key is the first argument when that is a string. The value is what is stored for
			// that key, or null.
			string key = args?.Length > 0 ? args[0] as string : null;
			string value = key != null && _values.TryGetValue(key, out string v) ? v : null;
			switch (method.Name)
			{
				case "ApplyConfiguration":
				case "ApplyPersonnalisation":
					foreach (string kv in (string[])args[0])
						_values[kv.Substring(0, kv.IndexOf('='))] = kv.Substring(kv.IndexOf('=') + 1);
					return null;
				case "SetValue":
				case "SetPersonnalisation":
					_values[key] = (string)args[1];
					return true;
				case "GetValue":
				case "GetPersonnalisation":
					// A stored value wins, then the default passed as the second argument, then
					// the empty string.
					return value ?? (args.Length > 1 ? args[1] : null) ?? "";
				case "GetIntValue":
				case "GetIntPersonnalisation":
					// A stored value that does not parse as an int falls back to the default
					// argument, as a missing one does.
					return int.TryParse(value, out int i) ? i : args.Length > 1 ? Convert.ToInt32(args[1]) : 0;
				case "GetBoolValue":
				case "GetBoolPersonnalisation":
					return bool.TryParse(value, out bool b) ? b : args.Length > 1 && (bool)args[1];
				case "GetEnumValue":
					// Parses the stored text case-insensitively into the method's enum return
					// type, and otherwise returns the default argument.
					return value != null && Enum.TryParse(method.ReturnType, value, true, out object e) ? e : args[1];
			}
			return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
		}
	}
}
