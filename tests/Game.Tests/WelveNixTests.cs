/*
 * Tests the WelveNix client against the Server class: ALRENIA together with its BBClientAPI
 * clients and its BBServiceAPI. The statically imported WelveNixHarness helpers set up and restart
 * the device, create profiles and make names unique. Requests answer asynchronously. Tests either
 * pass the callback from Wait<T>, which returns the value given to it, or poll with Until on a
 * condition and a label, and Frames steps a set number of frames. Server keeps what it received in
 * liveUploads, adRequests and adTracking, so a test can compare what actually reached the service.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using WelveNix;
using Xunit;
using static Game.Tests.WelveNixHarness;

namespace Game.Tests
{
	// The jobs of WelveNix against stubs/Server. They share the frame loop with
	// every other engine test, so they run in one collection.
	[Collection("EngineLoop")]
	public class WelveNixTests
	{
		[Fact]
		public void Start_MakesFolders_CopiesSeeds_SavesLocalConfig()
		{
			ALRENIA api = FreshStart();

			// All four storage folders must exist after start.
			foreach (string dir in new[] { BBConfig.STORAGE_BB_LIVE, BBConfig.STORAGE_BB_REWARDS, BBConfig.STORAGE_BB_ADS, BBConfig.STORAGE_BB_LOCAL })
				Assert.True(Directory.Exists(dir), dir);
			Assert.True(File.Exists(BBConfig.STORAGE_BB_LIVE_KEYS_META_PATH));
			Assert.True(File.Exists(BBConfig.STORAGE_BB_AD_PLACHOLDER_LIST));
			// The copied seed placeholder list queues two placeholders for download.
			Assert.Equal(2, api.clientApi.adClient.placeholderQueue.Count);
			// The seeds give three key metas before any download.
			Assert.Equal(3, api.GetKeyMetaList().Count);
			// SaveLocalConfig writes though no ship-cache local folder is shipped
			Assert.True(File.Exists(BBConfig.STORAGE_BB_LOCAL_CONFIG));
		}

		// the wiring of ALRENIA's Awake and BBClientAPI, before the game calls InitAutoWithChannelId
		[Fact]
		public void Awake_EveryClientHasTheApi_AndOneServiceApi()
		{
			EmptyDevice();
			// AddComponent runs Awake, which points every client of clientApi at this instance.
			ALRENIA api = new GameObject("WelveNix").AddComponent<ALRENIA>();
			Assert.Same(api, api.clientApi.liveClient.api);
			Assert.Same(api, api.clientApi.rewardsClient.api);
			Assert.Same(api, api.clientApi.adClient.api);
			BBClientAPI clients = new GameObject("clients").AddComponent<BBClientAPI>();
			clients.api = api; // assigned after AddComponent, as a caller must
			Assert.Same(api, clients.liveClient.api);
			Assert.Same(api, clients.adClient.api);

			EngineLoop.Step(0.02f); // every Start runs (AdClient's reads the api)
			Assert.False(Logged("Exception"));
			Assert.NotNull(api.clientApi.adClient.profileAdTracking);
			// Exactly one BBServiceAPI is added, and clientApi shares it.
			Assert.Single(api.gameObject.GetComponents(typeof(BBServiceAPI)));
			Assert.Same(api.serviceApi, api.clientApi.bbServiceApi);
		}

		[Fact]
		public void Profiles_SetCheckLoginPublic_AndTheLoginSurvivesARestart()
		{
			ALRENIA api = FreshStart();
			// "+", "%" and a space in a name reach the service escaped and are decoded there once
			string alice = Unique("a+l %ice"), bob = Unique("b+o b%");
			string aliceUuid = SetProfile(api, alice, "alice-secret");
			string bobUuid = SetProfile(api, bob, "bob-secret");

			// A check by name finds the new profile, a check by uuid returns its username, and an
			// unknown name reports that it does not exist.
			Assert.True(Wait<ProfileCheck>(cb => api.serviceApi.RequestProfileCheckByUsername(alice, cb.Invoke)).exists);
			Assert.Equal(bob, Wait<ProfileCheck>(cb => api.serviceApi.RequestProfileCheckByUuid(bobUuid, cb.Invoke)).username);
			Assert.False(Wait<ProfileCheck>(cb => api.serviceApi.RequestProfileCheckByUsername(Unique("nobody"), cb.Invoke)).exists);

			// A wrong password fails and leaves the local profile's uuid empty, so nobody is
			// logged in.
			Assert.False(Wait<ProfileCheck>(cb => api.LoginByUsernameAndPassword(alice, "wrong", cb.Invoke)).exists);
			Assert.Equal("", api.clientApi.rewardsClient.profileLocal.uuid);
			Assert.True(Wait<ProfileCheck>(cb => api.LoginByUuidAndPassword(bobUuid, "bob-secret", cb.Invoke)).exists);
			Assert.Equal(bob, api.clientApi.rewardsClient.profileLocal.username);
			ProfileCheck login = Wait<ProfileCheck>(cb => api.LoginByUsernameAndPassword(alice, "alice-secret", cb.Invoke));
			// The login returns the password hash made by CalculateBase64SHA1TrimASCII.
			Assert.Equal(api.CalculateBase64SHA1TrimASCII("alice-secret"), login.hash);
			Assert.Equal(aliceUuid, api.clientApi.rewardsClient.profileLocal.uuid);
			// A successful login also records the current username in localConfig.
			Assert.Equal(alice, api.localConfig.profileCurrentUsername);

			Assert.Equal(bobUuid, Wait<ProfilePublic>(cb => api.serviceApi.RequestProfileByUsername(bob, cb.Invoke)).uuid);
			Assert.Equal("Lyon", Wait<ProfilePublic>(cb => api.serviceApi.RequestProfileByUuid(aliceUuid, cb.Invoke)).city);

			// The profile logged in locally here must be the one that Restart brings back, both in
			// rewardsClient and in localConfig.
			api.LoginProfileLocal(bobUuid, bob, api.CalculateBase64SHA1TrimASCII("bob-secret"));
			api = Restart();
			Assert.Equal(bob, api.clientApi.rewardsClient.profileLocal.username);
			Assert.Equal(bobUuid, api.localConfig.profileCurrentUuid);
		}

		[Fact]
		public void Profiles_TakenUsernameIsRefused_UnknownProfileIsAnError()
		{
			ALRENIA api = FreshStart();
			string name = Unique("carol");
			SetProfile(api, name, "one");
			Profile other = new Profile();
			other.uuid = api.CreateUUID();
			// The same name in upper case with a new uuid is refused, so the taken check does not
			// depend on case.
			other.username = name.ToUpper();
			other.password = "two";
			// The password is hashed before the profile is sent.
			other.HashPasswordSHA1OneWay();
			Assert.False(Wait<ProfileSet>(cb => api.serviceApi.RequestProfileSetByUuid(other, cb.Invoke)).successfulSet);

			// an error envelope: the handler logs it and does not call back
			bool called = false;
			api.serviceApi.RequestProfileByUsername(Unique("nobody"), (p, r) => called = true);
			// The wait ends on the logged error or on the callback, whichever comes first, so a
			// callback would not go unnoticed.
			Until(() => Logged("problem with data") || called, "error");
			Assert.False(called);
		}

		[Fact]
		public void LiveMeta_FromSeeds_Download_Cache_AndLookups()
		{
			ALRENIA api = FreshStart();
			// Before any download the seeds give two achievement metas, and live data is not yet
			// initialized.
			Assert.Equal(2, api.GetAchievementMetaList().Count);
			Assert.False(api.clientApi.liveClient.IsLiveDataInitialized());

			// Both the live meta and the levels meta are requested before the test waits.
			api.DownloadLiveMeta();
			api.clientApi.liveClient.DownloadLevelsMeta();
			Until(() => api.clientApi.liveClient.IsLiveDataInitialized(), "live meta");
			Assert.True(api.clientApi.liveClient.apiMetaRequestCompleted);
			// The download raises the achievement metas from 2 to 3 and the key metas from 3 to 4.
			Assert.Equal(3, api.GetAchievementMetaList().Count);
			Assert.Equal(4, api.GetKeyMetaList().Count);

			api = Restart();
			Assert.Equal(3, api.GetAchievementMetaList().Count); // the cache, not the seed again
			Assert.Equal(2, api.LoadLevelsMeta().Count);
			// The ship cache folder still holds only the two seed achievements.
			Assert.Equal(2, api.LoadAchievementsMetaFromDirectory(BBConfig.STORAGE_DATA_BB_SHIP_CACHE_LIVE).Count);
			api.LoadAchievementsMeta();
			Assert.Equal(50, api.GetAchievementMetaByCode("ALL-Levels").points);
			// The level "Level-2" matches the key for level-2, so the level lookup does not depend
			// on case.
			Assert.Equal("shots-level-2", api.GetKeyMetaByCodeAndLevel("shots", "Level-2").key);
			// An unknown level returns an empty meta with an empty code, not null.
			Assert.Equal("", api.GetKeyMetaByCodeAndLevel("shots", "level-3").code);
			Assert.Equal("asc", api.GetStatisticMetaByCode("shots").order);
			Assert.Equal("level-2", api.GetLevelByCode("level-2").key);
		}

		[Fact]
		public void LiveData_SetByCode_SendsOneBulkSet()
		{
			ALRENIA api = FreshStart();
			string uuid = SetProfile(api, Unique("dave"), "pw");
			Wait<ProfileCheck>(cb => api.LoginByUuidAndPassword(uuid, "pw", cb.Invoke));

			Assert.True(api.SetStatKeyValueByCodeAndLevel("points", "level-1", 42));
			Assert.True(api.SetStatKeyValueByCodeAndLevel("shots", "level-1", 7));
			// Setters return false for an unknown level or code and queue nothing.
			Assert.False(api.SetStatKeyValueByCodeAndLevel("points", "level-9", 1));
			Assert.True(api.SetAchievementValueByCode("first-basket", true));
			Assert.False(api.SetAchievementValueByCode("no-such", true));
			api.SendLiveData();
			Assert.True(api.SetAchievementValueByCode("ten-shots", true)); // queued while the upload is pending
			// The stat queue empties once the upload is done. The achievement queued during the
			// upload stays behind.
			Until(() => api.clientApi.liveClient.currentStatKeysSet.Count == 0, "bulk set");
			Assert.Equal("ach-ten-shots", Assert.Single(api.clientApi.liveClient.currentAchievementsSet).key);
			// It is cleared here, so the next SendLiveData does not send it.
			api.clientApi.liveClient.currentAchievementsSet.Clear();

			// Only this profile's uploads are counted, since the server also holds uploads from
			// other profiles.
			var uploads = Server.liveUploads.Where(u => u["profileId"].ToString() == uuid).ToList();
			Assert.Single(uploads); // one bulk set
			// Keys are built as code-level, in the order they were set.
			Assert.Equal(new[] { "points-level-1", "shots-level-1" }, uploads[0]["statistics"].AsArray().Select(s => s["key"].ToString()));
			Assert.Equal(42.0, (double)uploads[0]["statistics"][0]["value"]);
			Assert.Empty(api.clientApi.liveClient.currentAchievementsSet);

			// the service keeps the best value per key: highest points, fewest shots (order asc)
			api.SetStatKeyValueByCodeAndLevel("points", "level-1", 10);
			api.SetStatKeyValueByCodeAndLevel("shots", "level-1", 5);
			api.SendLiveData();
			JsonData answer = null;
			// The callback is wrapped so the response can be captured while the original handler
			// still runs.
			BBServiceAPI.HandleBulkSetLiveDataCallback handler = api.serviceApi.callbackBulkSetLiveData;
			api.serviceApi.callbackBulkSetLiveData = (ok, response) => { answer = response.dataValue; handler(ok, response); };
			Until(() => answer != null, "second bulk set");
			// Points keep 42 over the lower 10, and shots take 5 over 7.
			Assert.Equal("42", answer["statistics"]["points-level-1"].ToString());
			Assert.Equal("5", answer["statistics"]["shots-level-1"].ToString());

			List<AchievementMeta> done = Wait<List<AchievementMeta>>(cb => api.serviceApi.RequestAchievementsByGameIdByProfileId(GameId, uuid, cb.Invoke));
			// Only first-basket reached the service, because ten-shots was cleared before the
			// second send.
			Assert.Equal(new[] { "first-basket" }, done.Select(a => a.code));
		}

		[Fact]
		public void LiveData_RefusedUpload_KeepsTheQueues()
		{
			ALRENIA api = FreshStart(); // nobody logged in
			Assert.True(api.SetStatKeyValueByCodeAndLevel("points", "level-2", 5));
			api.SendLiveData();
			// The service refuses the upload, the refusal is logged, and the stat stays queued for
			// a later send.
			Until(() => Logged("problem with data"), "refusal");
			Assert.Single(api.clientApi.liveClient.currentStatKeysSet);
		}

		[Fact]
		public void Ads_DownloadCache_ReadBack_Request_AndTracking()
		{
			ALRENIA api = FreshStart();
			AdClient ads = api.clientApi.adClient;
			api.DownloadAds();
			// The download is done once the queue is empty and the meta file of placeholder 2
			// exists.
			Until(() => ads.placeholderQueue.Count == 0 && File.Exists(BBConfig.STORAGE_BB_ADS + "2.admeta"), "ads");

			Assert.True(File.Exists(BBConfig.STORAGE_BB_ADS + "2.jpg"));
			AdItem jpg = ads.GetAdItem(2); // saved as 2.jpg, read back without naming the type
			// The read-back data length equals the size of the saved file.
			Assert.Equal(new FileInfo(BBConfig.STORAGE_BB_ADS + "2.jpg").Length, jpg.dataLength);
			Assert.Equal("jpg", ads.GetAdTextureMeta(2).type);
			Assert.Equal(24, ads.GetAdTextureAsTexture2D(2).width);
			Assert.Equal(16, ads.GetAdItemTexture(1).texture2D.height);

			// A request for placeholder 1 returns the same ad id that is cached for it.
			AdItem one = Wait<AdItem>(cb => ads.ProcessAdRequest(GameId, 1, 0, "png", cb.Invoke));
			Assert.Equal(ads.GetAdTextureMeta(1).adid, one.meta.adid);
			AdItemTexture texture = Wait<AdItemTexture>(cb => api.serviceApi.RequestAdAsTexture2D(GameId, 1, cb.Invoke));
			Assert.Equal(32, texture.texture2D.width);

			// Tracking by placeholder number records the cached ad id, while the string form
			// records the id as given.
			api.PushProfileAdTrackingItem(2, 1.5f);
			api.PushProfileAdTrackingItem("direct-id", 1, 2f);
			Assert.Equal(ads.GetAdTextureMeta(2).adid, ads.profileAdTracking.usage[0].id);
			// The count is taken first, so the tracking upload sent by this test is found at that
			// index.
			int before = Server.adTracking.Count;
			api.SendProfileAdTracking();
			api.PushProfileAdTrackingItem("while-sending", 1, 3f);
			// Only the item pushed during the send is left for the next upload.
			Until(() => ads.profileAdTracking.usage.Count == 1, "tracking");
			var sent = Server.adTracking[before]["usage"].AsArray();
			Assert.Equal(new[] { ads.GetAdTextureMeta(2).adid, "direct-id" }, sent.Select(u => u["id"].ToString()));
			Assert.Equal("while-sending", ads.profileAdTracking.usage[0].id);
		}

		[Fact]
		public void Ads_AnEmptyDownloadReadsBack_AnUnknownPlaceholderTracksTheDefaultId()
		{
			ALRENIA api = FreshStart();
			AdClient ads = api.clientApi.adClient;
			// An empty placeholder queue keeps a download from interfering with the response
			// handled by hand.
			ads.SetPlaceholdersCacheQueue(new List<AdQueueItem>());
			AdItem empty = null;
			ServiceUtil.ResponseObject answer = null;
			ads.ProcessAdRequest(GameId, 1, 0, "png", (item, response) => { empty = item; answer = response; });
			Until(() => answer != null, "ad");
			empty.data = new byte[0]; // the service sent the meta and no image
			// HandleResponseAdQueue takes the placeholder id for the file names from
			// currentAdQueueItem.
			ads.currentAdQueueItem = new AdQueueItem { placeholderId = 1 };
			ads.HandleResponseAdQueue(empty, answer);
			Assert.True(File.Exists(BBConfig.STORAGE_BB_ADS + "1.admeta"));
			// With no image data, only the meta file is written.
			Assert.False(File.Exists(BBConfig.STORAGE_BB_ADS + "1.png"));
			Assert.Equal(0, ads.GetAdItem(1).dataLength);
			Assert.Equal(empty.meta.adid, ads.GetAdTextureMeta(1).adid);
			// With no image saved, the texture still takes its width from the meta.
			Assert.Equal(empty.meta.width, ads.GetAdItemTexture(1).texture2D.width);

			api.PushProfileAdTrackingItem(7, 1f); // never downloaded, not in the placeholder list
			// The usage falls back to the default ad id.
			Assert.Equal("22222222-2222-2222-2222-222222222222", ads.profileAdTracking.usage[0].id);
		}

		[Fact]
		public void Ads_CachedDownloadWaitsADay_AndAMissingAdStopsTheQueue()
		{
			ALRENIA api = FreshStart(true); // downloads at start and stamps the time
			AdClient ads = api.clientApi.adClient;
			Until(() => ads.placeholderQueue.Count == 0 && File.Exists(BBConfig.STORAGE_BB_ADS + "2.admeta"), "ads");

			// The request count is taken first, so new requests can be counted.
			int requests = Server.adRequests.Count;
			ads.SetPlaceholdersCacheQueue(new List<AdQueueItem> { new AdQueueItem { placeholderId = 9 }, new AdQueueItem { placeholderId = 1 } });
			// Passing false right after the stamped download requests nothing within the 20
			// frames.
			ads.DownloadAllAds(false);
			Frames(20);
			Assert.Equal(requests, Server.adRequests.Count);

			ads.DownloadAllAds(true);
			Until(() => Logged("Request failed"), "no ad");
			Frames(20);
			// Passing true forces the download. Placeholder 9 fails after one request, and the
			// queue stops with placeholder 1 still waiting.
			Assert.Equal(requests + 1, Server.adRequests.Count);
			Assert.Single(ads.placeholderQueue);
		}

		[Fact]
		public void Geolocation_OnlyAnIPhoneAsksForIt_TheAdUrlCarriesIt()
		{
			ALRENIA api = FreshStart();
			iPhoneSettings.locationServiceStatus = LocationServiceStatus.Running;
			api.StartCoroutine(api.InitGeolocation());
			Frames(2);
			// On a platform other than iPhone, InitGeolocation leaves the status untouched.
			Assert.Equal(LocationServiceStatus.Running, iPhoneSettings.locationServiceStatus); // not touched

			// The platform is restored in finally, so later tests do not run as iPhone.
			Application.platform = RuntimePlatform.IPhonePlayer;
			try
			{
				api.StartCoroutine(api.InitGeolocation());
				Until(() => iPhoneSettings.locationServiceStatus == LocationServiceStatus.Stopped, "location");
				Assert.True(Logged("User denied access to device location"));
				// After the denial, the location stays at 0.
				Assert.Equal(0f, api.clientApi.adClient.locationData.latitude);
			}
			finally
			{
				Application.platform = RuntimePlatform.LinuxPlayer;
			}

			api.clientApi.adClient.locationData.latitude = 45.75f;
			int before = Server.adRequests.Count;
			Wait<AdItem>(cb => api.clientApi.adClient.ProcessAdRequest(GameId, 1, 0, "png", cb.Invoke));
			// The ad request carries the stored latitude and longitude as geolat and geolong.
			Assert.Equal("45.75", Server.adRequests[before]["geolat"]);
			Assert.Equal("0", Server.adRequests[before]["geolong"]);
		}
	}
}
