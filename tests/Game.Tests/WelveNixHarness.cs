using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using ServiceStandIn;
using UnityEngine;
using WelveNix;

namespace Game.Tests
{
	/// <summary>
	/// What the WelveNix tests share: one service stand-in on 127.0.0.1 that the library's .example
	/// hosts reach as the HTTP proxy, the library's folders (shipped seeds in WelveNix/Data, a
	/// fresh persistence folder per test) and the frame loop.
	/// </summary>
	public static class WelveNixHarness
	{
		public const string GameId = "game-1";
		static readonly int port = FreePort();
		static ServiceServer server;
		static readonly string persistent = Path.Combine(Path.GetTempPath(), "welvenix-tests-" + Environment.ProcessId);

		// The stand-in WWW's HttpClient takes the default proxy at its first request, so it is set
		// when the test assembly loads; the server itself starts on that port when first needed.
		[ModuleInitializer]
		internal static void UseServiceAsProxy()
		{
			HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
		}

		public static ServiceServer Server
		{
			get
			{
				lock (typeof(WelveNixHarness))
				{
					if (server == null) server = ServiceServer.Start(port);
					return server;
				}
			}
		}

		static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int free = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return free;
		}

		/// <summary>A first start on a device: empty persistence folder, empty scene.</summary>
		public static ALRENIA FreshStart(bool enableAdAutoDownload = false)
		{
			EmptyDevice();
			return Start(enableAdAutoDownload);
		}

		public static void EmptyDevice()
		{
			_ = Server;
			SetPaths();
			if (Directory.Exists(persistent)) Directory.Delete(persistent, true);
			EngineLoop.Reset();
			Debug.history.Clear();
		}

		/// <summary>The app started again: new scene, same persistence folder.</summary>
		public static ALRENIA Restart()
		{
			SetPaths();
			EngineLoop.Reset();
			return Start(false);
		}

		static void SetPaths()
		{
			string dir = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "Game.slnx"))) dir = Path.GetDirectoryName(dir);
			Application.dataPath = Path.Combine(dir, "WelveNix", "Data");
			Application.persistentDataPath = persistent;
			Application.platform = RuntimePlatform.LinuxPlayer;
			LogUtil.logEnabled = false;
		}

		static ALRENIA Start(bool enableAdAutoDownload)
		{
			ALRENIA api = new GameObject("WelveNix").AddComponent<ALRENIA>();
			api.InitAutoWithChannelId(GameId, true, true, true, true, false, enableAdAutoDownload);
			EngineLoop.Step(0.02f);
			return api;
		}

		public static void Until(Func<bool> done, string what)
		{
			for (int i = 0; i < 1000 && !done(); i++)
			{
				EngineLoop.Step(0.02f);
				Thread.Sleep(5);
			}
			if (!done()) throw new TimeoutException("no answer for " + what);
		}

		// Runs the loop for a while, for answers that must not come.
		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				EngineLoop.Step(0.02f);
				Thread.Sleep(5);
			}
		}

		/// <summary>Makes a request whose callback is (T, ResponseObject) and waits for it.</summary>
		public static T Wait<T>(Action<Action<T, ServiceUtil.ResponseObject>> request)
		{
			bool done = false;
			T result = default(T);
			request((data, response) => { result = data; done = true; });
			Until(() => done, typeof(T).Name);
			return result;
		}

		/// <summary>Stores a profile on the service with its password hashed, as a client would.</summary>
		public static string SetProfile(ALRENIA api, string username, string password)
		{
			Profile profile = new Profile();
			profile.uuid = api.CreateUUID();
			profile.username = username;
			profile.city = "Lyon";
			profile.password = password;
			profile.HashPasswordSHA1OneWay();
			ProfileSet set = Wait<ProfileSet>(cb => api.serviceApi.RequestProfileSetByUuid(profile, cb.Invoke));
			if (!set.successfulSet) throw new InvalidOperationException("profile not stored: " + username);
			return profile.uuid;
		}

		public static bool Logged(string part)
		{
			return Debug.history.Exists(line => line.Contains(part));
		}

		public static string Unique(string name)
		{
			return name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
		}
	}
}
