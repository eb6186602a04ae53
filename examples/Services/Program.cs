// Runs every job of the WelveNix services library against the service stand-in:
//   dotnet run --project stubs/Server -- 8790 &
//   http_proxy=http://127.0.0.1:8790 dotnet run --project examples/Services [-- PERSISTENT_FOLDER]
// The library's .example hosts reach the stand-in through http_proxy. Input: two profiles, a wrong
// password once, two stats, two achievements, two ads (the placeholder list shipped in
// WelveNix/Data). It prints what each job gives back.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using WelveNix;

/// <summary>
/// Main runs the jobs in a fixed order, and later jobs lean on earlier state: the logins need the
/// profiles stored just before them, and alice's achievements are asked for only after the live
/// data upload.
/// </summary>
static class Program
{
	const string Game = "game-1";
	const string AliceUuid = "0a11ce00-0000-4000-8000-00000000a11c";
	const string BobUuid = "0b0b0000-0000-4000-8000-000000000b0b";

	/// <summary>
	/// Returns 2 when http_proxy is missing and 0 after the last job; a job whose answer never
	/// comes ends the run with the TimeoutException thrown by Until.
	/// </summary>
	static int Main(string[] args)
	{
		// Checked first, so nothing is created on disk before the run gives up with exit code 2.
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("http_proxy")))
		{
			Console.Error.WriteLine("set http_proxy to stubs/Server, e.g. http_proxy=http://127.0.0.1:8790");
			return 2;
		}
		// Both Application paths are assigned before the first StartServices call, whose folders
		// and copied seed files are checked right after it.
		Application.dataPath = Path.Combine(RepoRoot(), "WelveNix", "Data");
		// Without an argument each run gets a fresh temp folder named with a 32 hex digit GUID
		// (format N has no dashes), so it starts with nothing saved; passing the same folder again
		// keeps what earlier runs stored.
		Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "welvenix-" + Guid.NewGuid().ToString("N"));
		LogUtil.logEnabled = false;

		Job("start");
		ALRENIA api = StartServices();
		Say("persistence folder " + Application.persistentDataPath);
		// Substring cuts the STORAGE_BB prefix off each folder so only its trailing part prints,
		// which needs every one of these paths to start with STORAGE_BB.
		foreach (string dir in new[] { BBConfig.STORAGE_BB_LIVE, BBConfig.STORAGE_BB_REWARDS, BBConfig.STORAGE_BB_ADS, BBConfig.STORAGE_BB_LOCAL })
			Say("folder " + dir.Substring(BBConfig.STORAGE_BB.Length) + " made: " + Directory.Exists(dir));
		Say("seed files copied: " + string.Join(", ", Directory.GetFiles(BBConfig.STORAGE_BB_LIVE).Select(Path.GetFileName)) + ", " + Path.GetFileName(BBConfig.STORAGE_BB_AD_PLACHOLDER_LIST) + ": " + File.Exists(BBConfig.STORAGE_BB_AD_PLACHOLDER_LIST));
		Say("local config saved: " + File.Exists(BBConfig.STORAGE_BB_LOCAL_CONFIG) + ", current profile '" + api.localConfig.profileCurrentUsername + "'");

		Job("profiles");
		SetProfile(api, AliceUuid, "alice", "alice-secret", "Lyon");
		SetProfile(api, BobUuid, "bob", "bob-secret", "Oslo");
		Wait<ProfileCheck>(cb => api.serviceApi.RequestProfileCheckByUsername("alice", cb.Invoke), c => Say("check username alice: exists " + c.exists + " uuid " + c.uuid));
		Wait<ProfileCheck>(cb => api.serviceApi.RequestProfileCheckByUuid(BobUuid, cb.Invoke), c => Say("check uuid of bob: exists " + c.exists + " username " + c.username));
		Wait<ProfileCheck>(cb => api.serviceApi.RequestProfileCheckByUsername("nobody", cb.Invoke), c => Say("check username nobody: exists " + c.exists));
		// The wrong password goes first, so the username printed with it shows whether a refused
		// login changed profileLocal; the two good logins after it switch to alice and then to
		// bob.
		Wait<ProfileCheck>(cb => api.LoginByUsernameAndPassword("alice", "wrong-password", cb.Invoke), c => Say("login alice, wrong password: accepted " + c.exists + ", logged in as '" + api.clientApi.rewardsClient.profileLocal.username + "'"));
		Wait<ProfileCheck>(cb => api.LoginByUsernameAndPassword("alice", "alice-secret", cb.Invoke), c => Say("login alice by username: accepted " + c.exists + ", logged in as '" + api.clientApi.rewardsClient.profileLocal.username + "'"));
		Wait<ProfileCheck>(cb => api.LoginByUuidAndPassword(BobUuid, "bob-secret", cb.Invoke), c => Say("login bob by uuid: accepted " + c.exists + ", logged in as '" + api.clientApi.rewardsClient.profileLocal.username + "'"));
		// LoginProfileLocal takes the password already hashed by CalculateBase64SHA1TrimASCII and
		// no callback, and the next line reads its result at once.
		api.LoginProfileLocal(AliceUuid, "alice", api.CalculateBase64SHA1TrimASCII("alice-secret"));
		Say("local login alice: logged in as '" + api.clientApi.rewardsClient.profileLocal.username + "', config '" + api.localConfig.profileCurrentUsername + "'");
		Wait<ProfilePublic>(cb => api.serviceApi.RequestProfileByUsername("bob", cb.Invoke), p => Say("public profile by username bob: " + p.first_name + " from " + p.city + ", uuid " + p.uuid));
		Wait<ProfilePublic>(cb => api.serviceApi.RequestProfileByUuid(AliceUuid, cb.Invoke), p => Say("public profile by uuid of alice: " + p.first_name + " from " + p.city));
		// EngineLoop.Reset and a second StartServices build a new component over the same
		// persistence folder, so the profile printed next is the one the earlier instance left
		// saved.
		EngineLoop.Reset();
		api = StartServices();
		Say("after a restart: logged in as '" + api.clientApi.rewardsClient.profileLocal.username + "' (" + api.clientApi.rewardsClient.profileLocal.uuid + ")");

		Job("live meta");
		// Counted before any download, these numbers come from the seed files alone.
		Say("from the shipped seed files: " + Counts(api));
		// Both downloads start without callbacks; Until steps the loop until IsLiveDataInitialized
		// is true.
		api.DownloadLiveMeta();
		api.clientApi.liveClient.DownloadLevelsMeta();
		Until(() => api.clientApi.liveClient.IsLiveDataInitialized(), "live meta");
		Say("downloaded: " + Counts(api) + "; cached " + string.Join(", ", Directory.GetFiles(BBConfig.STORAGE_BB_LIVE).Select(f => Path.GetFileName(f) + " " + new FileInfo(f).Length + " B")));
		// Clearing first makes the next count come only from the seed folder; the two Load calls
		// after it refill achievements and levels from the cache.
		api.ClearAchievementsMeta();
		api.LoadAchievementsMetaFromDirectory(BBConfig.STORAGE_DATA_BB_SHIP_CACHE_LIVE);
		Say("achievements loaded from the seed folder: " + api.GetAchievementMetaList().Count);
		api.LoadAchievementsMeta();
		api.LoadLevelsMeta();
		Say("loaded back from the cache: " + Counts(api));
		Say("GetAchievementMetaByCode(Ten-Shots): key " + api.GetAchievementMetaByCode("Ten-Shots").key + ", points " + api.GetAchievementMetaByCode("Ten-Shots").points);
		Say("GetKeyMetaByCodeAndLevel(points, level-2): key " + api.GetKeyMetaByCodeAndLevel("points", "level-2").key);
		Say("GetStatisticMetaByCode(shots): order " + api.GetStatisticMetaByCode("shots").order + "; GetLevelByCode(level-2): key " + api.GetLevelByCode("level-2").key);
		Say("CheckAchievementMetaByCode(no-such-code): " + api.CheckAchievementMetaByCode("no-such-code"));

		Job("live data");
		Say("stat points/level-1 = 42 queued: " + api.SetStatKeyValueByCodeAndLevel("points", "level-1", 42));
		Say("stat shots/level-1 = 7 queued: " + api.SetStatKeyValueByCodeAndLevel("shots", "level-1", 7));
		Say("stat points/level-9 queued: " + api.SetStatKeyValueByCodeAndLevel("points", "level-9", 1));
		Say("achievement first-basket queued: " + api.SetAchievementValueByCode("first-basket", true));
		Say("achievement ten-shots queued: " + api.SetAchievementValueByCode("ten-shots", true));
		api.SendLiveData();
		// The library's handler is saved and wrapped: the wrapper prints the service's answer and
		// then calls the saved handler, so the library's own handling still runs. It is swapped in
		// after SendLiveData but before Until steps the loop.
		BBServiceAPI.HandleBulkSetLiveDataCallback liveHandler = api.serviceApi.callbackBulkSetLiveData;
		api.serviceApi.callbackBulkSetLiveData = (ok, response) => { Say("service's answer: " + response.dataValue.ToJson()); liveHandler(ok, response); };
		// Waits on the stat queue alone; the achievement queue size is only printed afterwards.
		Until(() => api.clientApi.liveClient.currentStatKeysSet.Count == 0, "bulk set");
		Say("queues after the upload: " + api.clientApi.liveClient.currentStatKeysSet.Count + " stats, " + api.clientApi.liveClient.currentAchievementsSet.Count + " achievements");
		// The generic List is spelled out because System.Collections.Generic is not among the
		// usings.
		Wait<System.Collections.Generic.List<AchievementMeta>>(cb => api.serviceApi.RequestAchievementsByGameIdByProfileId(Game, AliceUuid, cb.Invoke), l => Say("alice's completed achievements on the service: " + string.Join(", ", l.Select(a => a.code))));

		Job("ads");
		AdClient ads = api.clientApi.adClient;
		Say("placeholder queue: " + string.Join(", ", ads.placeholderQueue.Select(q => "pid " + q.placeholderId + " " + q.type)));
		api.DownloadAds();
		// Both conditions must hold: the placeholder queue is empty and placeholder 2 has a
		// non-empty adid, which the GetAdItem and texture calls below read.
		Until(() => ads.placeholderQueue.Count == 0 && ads.GetAdMetaInfoByPlaceholderId(2).adid != "", "ad downloads");
		Say("cached: " + string.Join(", ", Directory.GetFiles(BBConfig.STORAGE_BB_ADS).Select(f => Path.GetFileName(f) + " " + new FileInfo(f).Length + " B")));
		AdItem item1 = ads.GetAdItem(1);
		Say("GetAdItem(1): adid " + item1.meta.adid + ", " + item1.dataLength + " B image");
		Say("GetAdTextureMeta(2): adid " + ads.GetAdTextureMeta(2).adid + ", type " + ads.GetAdTextureMeta(2).type);
		Texture2D t2 = ads.GetAdTextureAsTexture2D(2);
		Say("GetAdTextureAsTexture2D(2): " + t2.width + "x" + t2.height);
		Wait<AdItem>(cb => ads.ProcessAdRequest(Game, 2, 80, "jpg", cb.Invoke), a => Say("requested one ad, pid 2: adid " + a.meta.adid + ", " + a.dataLength + " B " + a.meta.type));
		Wait<AdItemTexture>(cb => api.serviceApi.RequestAdAsTexture2D(Game, 1, cb.Invoke), a => Say("requested one ad as a texture, pid 1: " + a.texture2D.width + "x" + a.texture2D.height + ", adid " + a.meta.adid));
		api.PushProfileAdTrackingItem(1, 3.5f);
		api.PushProfileAdTrackingItem(2, 1.25f);
		// Each queued usage entry prints as placeholder id, ad id and seconds on screen, e.g. pid
		// 1 with 3.5 s from the first push.
		Say("tracking queued: " + string.Join(", ", ads.profileAdTracking.usage.Select(u => "pid " + u.pid + " ad " + u.id + " " + u.timeOnScreen + " s")));
		api.SendProfileAdTracking();
		// Same wrapping as for the live data callback; Until then waits for the usage list to
		// empty.
		BBServiceAPI.HandleBulkSetProfileAdTrackingCallback trackingHandler = api.serviceApi.callbackBulkSetProfileAdTracking;
		api.serviceApi.callbackBulkSetProfileAdTracking = (ok, response) => { Say("service's answer for profile " + ads.profileAdTracking.profileId + ": " + response.dataValue.ToJson()); trackingHandler(ok, response); };
		Until(() => ads.profileAdTracking.usage.Count == 0, "tracking");

		Job("geolocation");
		// Printed while Application.platform still holds the value the run started with, before it
		// is changed below.
		Say("platform " + Application.platform + ": location not read, ad URL gets" + api.serviceApi.AppendGeolocationParams(""));
		// Application.platform is assignable here, so InitGeolocation runs as on an iPhone; Until
		// steps its coroutine until the location service status reads Stopped.
		Application.platform = RuntimePlatform.IPhonePlayer;
		api.StartCoroutine(api.InitGeolocation());
		Until(() => iPhoneSettings.locationServiceStatus == LocationServiceStatus.Stopped, "geolocation");
		Say("platform IPhonePlayer: location service asked (the stand-in denies it), ad URL gets" + api.serviceApi.AppendGeolocationParams(""));
		return 0;
	}

	/// <summary>
	/// Each call makes a new GameObject with a new ALRENIA on it, initializes it with Game as the
	/// channel id and steps the loop once.
	/// </summary>
	static ALRENIA StartServices()
	{
		ALRENIA api = new GameObject("WelveNix").AddComponent<ALRENIA>();
		api.InitAutoWithChannelId(Game, true, true, true, true, false, false);
		// One 0.02 s step lets the component run a frame before callers read localConfig or
		// profileLocal.
		EngineLoop.Step(0.02f);
		return api;
	}

	/// <summary>
	/// first_name is the username with its first letter upper-cased, e.g. alice gives Alice, so an
	/// empty username throws at username[0].
	/// </summary>
	static void SetProfile(ALRENIA api, string uuid, string username, string password, string city)
	{
		Profile profile = new Profile();
		profile.uuid = uuid;
		profile.username = username;
		profile.first_name = char.ToUpper(username[0]) + username.Substring(1);
		profile.city = city;
		profile.password = password;
		// The plain password is hashed on the profile before it is sent; the login calls later
		// pass the plain password.
		profile.HashPasswordSHA1OneWay();
		Wait<ProfileSet>(cb => api.serviceApi.RequestProfileSetByUuid(profile, cb.Invoke), s => Say("set profile " + username + ": stored " + s.successfulSet));
	}

	static string Counts(ALRENIA api)
	{
		LiveWebClient live = api.clientApi.liveClient;
		// Formats the sizes of liveClient's four meta lists as one line.
		return live.statisticsMeta.Count + " statistics, " + live.achievementsMeta.Count + " achievements, " + live.keysMeta.Count + " keys, " + live.levelsMeta.Count + " levels";
	}

	// Makes a request whose callback is (T, ResponseObject) and runs the loop until it answers.
	static void Wait<T>(Action<Action<T, ServiceUtil.ResponseObject>> request, Action<T> show)
	{
		bool done = false;
		// The ResponseObject is ignored: show runs with whatever data the callback hands over,
		// success or not, and only the flag tells Until to stop.
		request((data, response) => { show(data); done = true; });
		// The type name labels a timeout, e.g. no answer for ProfileCheck.
		Until(() => done, typeof(T).Name);
	}

	static void Until(Func<bool> done, string what)
	{
		// The condition is asked before each step, so one already true runs no step; otherwise at
		// most 1000 steps of 0.02 s, i.e. 20 s of loop time, each with a 5 ms sleep, about 5 s of
		// real time plus the steps themselves.
		for (int i = 0; i < 1000 && !done(); i++)
		{
			EngineLoop.Step(0.02f);
			Thread.Sleep(5);
		}
		// Asked once more after the loop, so a condition met by the very last step still counts.
		if (!done()) throw new TimeoutException("no answer for " + what);
	}

	static void Job(string name) { Console.WriteLine("== " + name); }
	static void Say(string line) { Console.WriteLine("   " + line); }

	static string RepoRoot()
	{
		// Walks up from the build output folder until one holds Game.slnx; if none does,
		// GetDirectoryName reaches null and Path.Combine throws ArgumentNullException.
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Game.slnx"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}
}
