using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;

using WelveNix;
using WelveNix.Api;
using WelveNix.Api.Rest.Service.Request.Profile;
using WelveNix.Api.Rest.Service.Response.Profile;

namespace WelveNix
{
	/// <summary>
	/// Facade over the service and client APIs that the game calls. Awake adds BBServiceAPI and
	/// BBClientAPI to this same GameObject, so exactly one ALRENIA should exist in the scene.
	/// </summary>
	public class ALRENIA : MonoBehaviour
	{
		
		private static ALRENIA _instance = null;
		
		public static ALRENIA instance
		{
			get
			{
			   	// Looked up lazily and cached. If no ALRENIA is in the scene, this only logs and
			   	// returns null, so callers must handle null.
			   	if (_instance == null)
				{
					_instance = FindObjectOfType(typeof(ALRENIA)) as ALRENIA;
					
					if (_instance == null)
						LogUtil.Log("Could not locate an ALRENIA object. You have to have exactly one ALRENIA in the scene.");
				}
				return _instance;
			}
		}
		
		public string               channelId;
		
		public LocalConfig          localConfig;
		
		public BBServiceAPI         serviceApi;
		public BBClientAPI          clientApi; 
		
		private bool                initialized;
		
		private bool                _enableAutoGeolocation;
		public bool enableAutoGeolocation { 
			get { return _enableAutoGeolocation; } 
			set { _enableAutoGeolocation = value; } 
		}
		
		private bool                _enableAutoAdApi;
		public bool enableAutoAdApi { 
			get { return _enableAutoAdApi; } 
			set { _enableAutoAdApi = value; } 
		}
		
		private bool                _enableAutoRewardsApi;
		public bool enableAutoRewardsApi { 
			get { return _enableAutoRewardsApi; } 
			set { _enableAutoRewardsApi = value; } 
		}
		
		private bool                _enableAutoLiveApi;
		public bool enableAutoLiveApi { 
			get { return _enableAutoLiveApi; } 
			set { _enableAutoLiveApi = value; } 
		}
		
		private bool                _enableAutoLiveDownloads;
		public bool enableAutoLiveDownloads { 
			get { return _enableAutoLiveDownloads; } 
			set { _enableAutoLiveDownloads = value; } 
		}
		
		private bool                _enableAutoAdDownloads;
		public bool enableAutoAdDownloads { 
			get { return _enableAutoAdDownloads; } 
			set { _enableAutoAdDownloads = value; } 
		}

		private bool                _enableAutoAdDownloadCaching;
		public bool enableAutoAdDownloadCaching { 
			get { return _enableAutoAdDownloadCaching; } 
			set { _enableAutoAdDownloadCaching = value; } 
		}

		private int                 _autoAdCacheLengthHours;
		public int autoAdCacheLengthHours { 
			get { return _autoAdCacheLengthHours; } 
			set { _autoAdCacheLengthHours = value; } 
		}
		
		
		public void Init()
		{
			LogUtil.Log("ALRENIA Init");
		}
		
		
		// Use this for initialization
		void Awake()
		{
			LogUtil.Log("ALRENIA Awake");
			
			// Both components must exist before the api back-references below are assigned. The
			// wiring also expects clientApi to expose liveClient, rewardsClient and adClient straight
			// after AddComponent.
			this.serviceApi             = gameObject.AddComponent<BBServiceAPI>();
			this.clientApi              = gameObject.AddComponent<BBClientAPI>();
			
			this.localConfig            = new LocalConfig();
			
			this.serviceApi.api         = this;
			this.clientApi.api          = this;
			this.clientApi.liveClient.api   = this;
			this.clientApi.rewardsClient.api   = this;
			this.clientApi.adClient.api   = this;
			
			// important to initialize these before ALRENIA start body,
			// so it can possibly override the class defaults given
			// whatever user parameters were passed in
			this.initialized            = false;             
			
			// set defaults for API
			this._enableAutoAdApi				= true; 
			// These defaults are set in Awake, before any Start or init call, so the flag-less
			// InitAutoWithChannelId overload reads them unless a caller changes the properties
			// first.
			this._enableAutoRewardsApi			= true; 
			this._enableAutoLiveApi				= true; 
			this._enableAutoGeolocation			= true; 
			
			// Live downloads are off by default. Cached live meta is still loaded, but nothing is
			// fetched until DownloadLiveMeta is called.
			this._enableAutoLiveDownloads		= false; 
			this._enableAutoAdDownloads			= true; 
			this._enableAutoAdDownloadCaching	= true; 
			// Not read anywhere in this class. Only enableAutoAdDownloadCaching affects the ad
			// download call.
			this._autoAdCacheLengthHours		= 24; 
			
		}
		
		// Use this for initialization
		void Start()
		{
			// Init only logs. The real setup happens in InitAutoWithChannelId, which the game has
			// to call itself.
			Init();
			LogUtil.Log("ALRENIA Start");
		}
		
		// Update is called once per frame
		void Update()
		{
			
		}
		
		void FixedUpdate()
		{
			
		}
		
		
		void OnApplicationQuit()
		{
			// release static reference on quit
			_instance = null; 
		}
		
		public string CalculateBase64SHA1TrimASCII(string text)
		{
			return CryptoUtil.CalculateBase64SHA1TrimASCII(text);
		}
		
		public string CreateUUID()
		{
			// Returns a new random GUID on every call, in the 36-character hyphenated form.
			return System.Guid.NewGuid().ToString();
		}
		
		
		// init directory paths
		public void InitPaths()
		{
			LogUtil.Log("InitPaths...");

			// main location
			LogUtil.Log("Checking if path exists BBConfig.STORAGE_BB: " + BBConfig.STORAGE_BB);
			// Directory.CreateDirectory also creates any missing parent folders.
			if (!Directory.Exists(BBConfig.STORAGE_BB))
			{
				LogUtil.Log("Path does not exist BBConfig.STORAGE_BB, creating: " + BBConfig.STORAGE_BB);
				Directory.CreateDirectory(BBConfig.STORAGE_BB);
			}
			
			// local filing location
			LogUtil.Log("Checking if path exists BBConfig.STORAGE_BB_LOCAL: " + BBConfig.STORAGE_BB_LOCAL);
			if (!Directory.Exists(BBConfig.STORAGE_BB_LOCAL))
			{
				LogUtil.Log("Path does not exist BBConfig.STORAGE_BB_LOCAL, creating: " + BBConfig.STORAGE_BB_LOCAL);
				Directory.CreateDirectory(BBConfig.STORAGE_BB_LOCAL);
			}
			
			// init live path
			if (this.enableAutoLiveApi) {
				// Feature folders are created only for enabled features. InitDefaultFileCopy skips
				// a feature when its target folder is absent, so this must run first.
				this.clientApi.liveClient.InitPaths();
			}
			
			// init rewards path
			if (this.enableAutoRewardsApi) {
				this.clientApi.rewardsClient.InitPaths();
			}
			
			// init ad path
			if (this.enableAutoAdApi) {
				this.clientApi.adClient.InitPaths();
			}

		}
		
		// copy deafult and seed files, this copies whatever is pre-packaged with the app
		// we then should auto-update the data with whatever we download from the server
		public void InitDefaultFileCopy()
		{
			LogUtil.Log("InitDefaultFileCopy");
			
			// Unlike the folder copies below, this single file is copied without checking that its
			// source or target directory exists.
			if (this.enableAutoAdApi)
			{
				// copy ad placehoder list
				FileSystemUtil.CopyFile( BBConfig.STORAGE_BB_DATA_AD_PLACHOLDER_LIST, BBConfig.STORAGE_BB_AD_PLACHOLDER_LIST );
			}
			
			// process copying ship cache folders if they exist and target directories exist
			if (this.enableAutoLiveApi) {
				LogUtil.Log("BBConfig.STORAGE_DATA_BB_SHIP_CACHE_LIVE: " + Directory.Exists(BBConfig.STORAGE_DATA_BB_SHIP_CACHE_LIVE));
				LogUtil.Log("BBConfig.STORAGE_BB_LIVE: " + Directory.Exists(BBConfig.STORAGE_BB_LIVE));
				// Both the bundled source folder and the target folder must exist. Otherwise the
				// live defaults are skipped without an error.
				if (Directory.Exists(BBConfig.STORAGE_DATA_BB_SHIP_CACHE_LIVE) && Directory.Exists(BBConfig.STORAGE_BB_LIVE)) {
                    LogUtil.Log("Copying live meta data files to documents/data folders...");
					
					FileSystemUtil.CopyFile(BBConfig.STORAGE_BB_DATA_LIVE_ACHIEVEMENTS_META_PATH, BBConfig.STORAGE_BB_LIVE_ACHIEVEMENTS_META_PATH);
					FileSystemUtil.CopyFile(BBConfig.STORAGE_BB_DATA_LIVE_STATISTICS_META_PATH, BBConfig.STORAGE_BB_LIVE_STATISTICS_META_PATH);
					FileSystemUtil.CopyFile(BBConfig.STORAGE_BB_DATA_LIVE_KEYS_META_PATH, BBConfig.STORAGE_BB_LIVE_KEYS_META_PATH);
					FileSystemUtil.CopyFile(BBConfig.STORAGE_BB_DATA_LIVE_LEVELS_PATH, BBConfig.STORAGE_BB_LIVE_LEVELS_PATH);
					
	                // GetFiles lists only top-level files, so subfolders of the ship cache are not
	                // copied.
	                string[] files = Directory.GetFiles(BBConfig.STORAGE_DATA_BB_SHIP_CACHE_LIVE);
	                foreach (string sourcefile in files)
	                {
	                    // FileInfo is built from the source path and used only for its file name.
	                    // The target path is plain concatenation, so STORAGE_BB_LIVE must end with
	                    // a directory separator: "…/live/" + "levels.json".
	                    FileInfo sourceInfo = new FileInfo(sourcefile);
						if (File.Exists(sourcefile))
	                        FileSystemUtil.CopyFile(sourcefile, BBConfig.STORAGE_BB_LIVE+sourceInfo.Name);
	                }
				}
			}
			
			// process copying ship cache folders if they exist and target directories exist
			if (this.enableAutoRewardsApi) {
				LogUtil.Log("BBConfig.STORAGE_DATA_BB_SHIP_CACHE_REWARDS: " + Directory.Exists(BBConfig.STORAGE_DATA_BB_SHIP_CACHE_REWARDS));
				LogUtil.Log("BBConfig.STORAGE_BB_REWARDS: " + Directory.Exists(BBConfig.STORAGE_BB_REWARDS));
				if (Directory.Exists(BBConfig.STORAGE_DATA_BB_SHIP_CACHE_REWARDS) && Directory.Exists(BBConfig.STORAGE_BB_REWARDS)) {
                    {
					
	                    string[] files = Directory.GetFiles(BBConfig.STORAGE_DATA_BB_SHIP_CACHE_REWARDS);
	                    foreach (string sourcefile in files)
	                    {
	                        FileInfo sourceInfo = new FileInfo(sourcefile);
							if (File.Exists(sourcefile))
	                            FileSystemUtil.CopyFile(sourcefile, BBConfig.STORAGE_BB_REWARDS+sourceInfo.Name);
	                    }
					}
				}
			}
			
			
			// copy local defaults
			LogUtil.Log("BBConfig.STORAGE_DATA_BB_SHIP_CACHE_LOCAL: " + Directory.Exists(BBConfig.STORAGE_DATA_BB_SHIP_CACHE_LOCAL));
			LogUtil.Log("BBConfig.STORAGE_BB_LOCAL: " + Directory.Exists(BBConfig.STORAGE_BB_LOCAL));
			// Local defaults are copied whatever the feature flags are. InitAutoWithChannelId runs
			// this before LoadLocalConfig.
			if (Directory.Exists(BBConfig.STORAGE_DATA_BB_SHIP_CACHE_LOCAL) && Directory.Exists(BBConfig.STORAGE_BB_LOCAL)) {
				{
					
					string[] files = Directory.GetFiles(BBConfig.STORAGE_DATA_BB_SHIP_CACHE_LOCAL);
					foreach (string sourcefile in files)
					{
						FileInfo sourceInfo = new FileInfo(sourcefile);
						FileSystemUtil.CopyFile(sourcefile, BBConfig.STORAGE_BB_LOCAL+sourceInfo.Name);
					}
				}
			}
			
			// process copying ship cache folders if they exist and target directories exist
			if (this.enableAutoAdApi) {
				LogUtil.Log("BBConfig.STORAGE_DATA_BB_SHIP_CACHE_ADS: " + Directory.Exists(BBConfig.STORAGE_DATA_BB_SHIP_CACHE_ADS));
				LogUtil.Log("BBConfig.STORAGE_BB_ADS: " + Directory.Exists(BBConfig.STORAGE_BB_ADS));
				if (Directory.Exists(BBConfig.STORAGE_DATA_BB_SHIP_CACHE_ADS) && Directory.Exists(BBConfig.STORAGE_BB_ADS)) {
					{
					
	                    string[] files = Directory.GetFiles(BBConfig.STORAGE_DATA_BB_SHIP_CACHE_ADS);
	                    foreach (string sourcefile in files)
	                    {
	                        FileInfo sourceInfo = new FileInfo(sourcefile);
	                        FileSystemUtil.CopyFile(sourcefile, BBConfig.STORAGE_BB_ADS+sourceInfo.Name);
	                    }
					}
				}
			}
			
		}
		
		/// <summary>
		/// Uses the current property values, which are the Awake defaults unless they were changed.
		/// </summary>
		public void InitAutoWithChannelId(string channelId)
		{
			InitAutoWithChannelId(channelId,
								  this.enableAutoAdApi,
								  this.enableAutoGeolocation,
			                      this.enableAutoRewardsApi,
			                      this.enableAutoLiveApi,
			                      this.enableAutoLiveDownloads,
			                      this.enableAutoAdDownloads);
		}
		
		/// <summary>
		/// enableAutoAdDownloadCaching cannot be set through this overload. Set the property before
		/// calling.
		/// </summary>
		public void InitAutoWithChannelId(string channelId, bool enableAds, bool enableGeolocation, bool enableRewards, bool enableLive, bool enableLiveAutoDownload, bool enableAdAutoDownload)
		{
			// The flags are assigned even on a repeat call. After the first init they change
			// state, but the setup below does not run again.
			this.enableAutoAdApi = enableAds;
			this.enableAutoGeolocation = enableGeolocation;
			this.enableAutoRewardsApi = enableRewards;
			this.enableAutoLiveApi = enableLive;
			this.enableAutoLiveDownloads = enableLiveAutoDownload;
			this.enableAutoAdDownloads = enableAdAutoDownload;
			
			LogUtil.Log("InitAutoWithChannelId");
			LogUtil.Log("channelId:" + channelId);
			LogUtil.Log("enableAutoAdApi:" + this.enableAutoAdApi);			
			LogUtil.Log("enableAutoGeolocation:" + this.enableAutoGeolocation);
			LogUtil.Log("enableAutoRewardsApi:" + this.enableAutoRewardsApi);
			LogUtil.Log("enableAutoLiveApi:" + this.enableAutoLiveApi);
			LogUtil.Log("enableAutoLiveDownloads:" + this.enableAutoLiveDownloads);
			LogUtil.Log("enableAutoAdDownloads:" + this.enableAutoAdDownloads);
			
			// One-time guard. channelId and all setup steps apply only on the first call.
			if (!this.initialized)
			{
				this.channelId = channelId;
				
				// set the API object on the APIs
				this.clientApi.adClient.api = this;
				this.clientApi.liveClient.api = this;
				this.clientApi.rewardsClient.api = this;
				
				// have to do init folder paths before we can do any comma path
				InitPaths();
				InitDefaultFileCopy();
				LoadLocalConfig();
				
				
				if ( this.enableAutoGeolocation )
				{
					// do it before anything for auto init state
					StartCoroutine(InitGeolocation());
				}

				if (this.enableAutoLiveApi) {
					// load live meta immediately, because gameplay can't continue until
					// live data is prepared (ie: generally online games)
					this.clientApi.liveClient.LoadLiveMetaFromCache();
					if ( this.enableAutoLiveDownloads )
					{
						this.clientApi.liveClient.DownloadLiveMeta();
					}
				}			
				
				if (this.enableAutoRewardsApi) {
					this.clientApi.rewardsClient.InitProfile();			
					this.clientApi.rewardsClient.LoginProfileLocalCached();
				}

				if (this.enableAutoAdApi) {
					// if user wants to immediately fill placholder cache so it populates automatically when the first ad slot is created
					this.clientApi.adClient.FillPlaceholderCacheQueueFromLocalData();
					
					// if we start auto fetching new ads to display into placeholders
					if ( this.enableAutoAdDownloads )
					{
						// fetch in placeholder mode
						this.clientApi.adClient.DownloadAllAds( (this.enableAutoAdDownloadCaching==false) );
					}	
				}
				
				// Set only after every step returns. If a step throws, the next call runs the
				// whole setup again.
				this.initialized = true;
			}
		}
		
		// cross platform location retrieval
		public IEnumerator InitGeolocation()
		{
			
			// Only the iPhone player reads location. On every other platform the coroutine ends at
			// once and locationData is left unchanged.
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				bool iPhoneGPSon = true;
				 
				//start location uaing iPhoneSettings
				iPhoneSettings.StartLocationServiceUpdates();
				 
				//prep timeout loop
				var gpsLoopCounter = 20;
				//start loop while service is started but not running
				while(iPhoneSettings.locationServiceStatus == LocationServiceStatus.Initializing && gpsLoopCounter > 0) {
					//wait 1 second
					yield return new WaitForSeconds(1);
					//remove a second from the timeout TICK
					gpsLoopCounter--;
				}
				 
				//timeout debug
				if(gpsLoopCounter < 1)
				{
					print("Timed out");
					iPhoneGPSon = false;
				}
				 
				//if device location service is denied by user
				if(iPhoneSettings.locationServiceStatus == LocationServiceStatus.Failed)
				{
					print("User denied access to device location");
					iPhoneGPSon = false;
				} else {
					//if location service is running
					if(iPhoneGPSon)
					{
						  
						//debug print of location data and status
						print("Location: " + iPhoneInput.lastLocation.latitude + " " + iPhoneInput.lastLocation.longitude + " " + iPhoneInput.lastLocation.altitude + " " + iPhoneInput.lastLocation.horizontalAccuracy + " " + iPhoneInput.lastLocation.timestamp);
						  
						//if location data is empty
						if(iPhoneInput.lastLocation.latitude == 0)
						{
							
						} else {
							this.clientApi.adClient.locationData.latitude = iPhoneInput.lastLocation.latitude;
							this.clientApi.adClient.locationData.longitude = iPhoneInput.lastLocation.longitude;
							this.clientApi.adClient.locationData.altitude = iPhoneInput.lastLocation.altitude;
							this.clientApi.adClient.locationData.horizontalAccuracy = iPhoneInput.lastLocation.horizontalAccuracy;
							this.clientApi.adClient.locationData.verticalAccuracy = iPhoneInput.lastLocation.verticalAccuracy;
							this.clientApi.adClient.locationData.timestamp = iPhoneInput.lastLocation.timestamp;
							
							// set inital after polling location once
							iPhoneGPSon = false;
						}
					}
				}
				//stop location tracking
				iPhoneSettings.StopLocationServiceUpdates();
				
			}
		}
		
		

		//// localconfig

		public void SaveLocalConfig () {
			string cacheFile = BBConfig.STORAGE_BB_LOCAL_CONFIG;
			
			// check path exists before writing a file
			if (Directory.Exists(BBConfig.STORAGE_BB_LOCAL)) {
				FileSystemUtil.WriteString (cacheFile, JsonMapper.ToJson(localConfig));
			}
		}
		
		public void LoadLocalConfig () {
			string cacheFile = BBConfig.STORAGE_BB_LOCAL_CONFIG;
			LogUtil.Log("LOCAL CONFIG FILE:" + cacheFile);
			// check file exists before reading it
			if (File.Exists(cacheFile)) {
				// Replaces the Awake instance completely. If the file is missing, the current
				// localConfig is kept.
				localConfig = JsonMapper.ToObject<LocalConfig> ( FileSystemUtil.ReadString (cacheFile) );
			}
		}
		
		//// ## live
		// data directory managers
		
		// Achievement Meta
		
		public void SaveAchievementsMeta () {
			clientApi.liveClient.SaveAchievementsMeta();
		}
		
		public List<AchievementMeta> LoadAchievementsMeta () {
			return clientApi.liveClient.LoadAchievementsMeta();
		}
		
		public List<AchievementMeta> LoadAchievementsMeta (string path) {
			return clientApi.liveClient.LoadAchievementsMeta(path);
		}
		
		public List<AchievementMeta> LoadAchievementsMetaFromDirectory(string directory) {
			return clientApi.liveClient.LoadAchievementsMetaFromDirectory(directory);
		}
		
		public void ClearAchievementsMeta () {
			clientApi.liveClient.ClearAchievementsMeta();
		}
		
		// Statistic Meta
		
		public void SaveStatisticsMeta () {
			clientApi.liveClient.SaveStatisticsMeta();
		}
		
		public List<StatisticMeta> LoadStatisticsMeta () {
			return clientApi.liveClient.LoadStatisticsMeta();
		}
		
		public List<StatisticMeta> LoadStatisticsMeta (string path) {
			return clientApi.liveClient.LoadStatisticsMeta(path);
		}
		
		public List<StatisticMeta> LoadStatisticsMetaFromDirectory(string directory) {
			return clientApi.liveClient.LoadStatisticsMetaFromDirectory(directory);
		}

		public void ClearStatisticsMeta () {
			clientApi.liveClient.ClearStatisticsMeta();
		}
		
		// Level Meta
		
		public void SaveLevelsMeta () {
			clientApi.liveClient.SaveLevelsMeta();
		}
		
		public List<Level> LoadLevelsMeta () {
			return clientApi.liveClient.LoadLevelsMeta();
		}
		
		public List<Level> LoadLevelsMeta (string path) {
			return clientApi.liveClient.LoadLevelsMeta(path);
		}
		
		public List<Level> LoadLevelsMetaFromDirectory(string directory) {
			return clientApi.liveClient.LoadLevelsMetaFromDirectory(directory);
		}

		public void ClearLevelsMeta () {
			clientApi.liveClient.ClearLevelsMeta();
		}
		
		// Key Meta
		
		public void SaveKeysMeta () {
			clientApi.liveClient.SaveKeysMeta();
		}
		
		public List<KeyMeta> LoadKeysMeta () {
			return clientApi.liveClient.LoadKeysMeta();
		}
		
		public List<KeyMeta> LoadKeysMeta (string path) {
			return clientApi.liveClient.LoadKeysMeta(path);
		}
		
		public List<KeyMeta> LoadKeysMetaFromDirectory(string directory) {
			return clientApi.liveClient.LoadKeysMetaFromDirectory(directory);
		}

		public void ClearKeysMeta () {
			clientApi.liveClient.ClearKeysMeta();
		}
		
		
		
		// accessors
		
		public AchievementMeta GetAchievementMetaByCode(string code) {
			return clientApi.liveClient.GetAchievementMetaByCode(code);
		}

		public List<AchievementMeta> GetAchievementMetaList() {
			return clientApi.liveClient.GetAchievementMetaList();
		}
		
		public bool CheckAchievementMetaByCode(string code) {
			return clientApi.liveClient.CheckAchievementMetaByCode(code);
		}

		public StatisticMeta GetStatisticMetaByCode(string code) {
			return clientApi.liveClient.GetStatisticMetaByCode(code);
		}

		public List<StatisticMeta> GetStatisticMetaList() {
			return clientApi.liveClient.GetStatisticMetaList();
		}
		
		public bool CheckStatisticMetaByCode(string code) {
			return clientApi.liveClient.CheckStatisticMetaByCode(code);
		}
		
		public KeyMeta GetKeyMetaByCodeAndLevel(string code, string level) {
			return clientApi.liveClient.GetKeyMetaByCodeAndLevel(code, level);
		}
		
		public List<KeyMeta> GetKeyMetaList() {
			return clientApi.liveClient.GetKeyMetaList();
		}
		
		public bool CheckKeyMetaByCodeAndLevel(string code, string level) {
			return clientApi.liveClient.CheckKeyMetaByCodeAndLevel(code, level);
		}

		public Level GetLevelByCode(string code) {
			return clientApi.liveClient.GetLevelByCode(code);
		}
		
		public List<Level> GetLevelList() {
			return clientApi.liveClient.GetLevelList();
		}
		
		public bool CheckLevelByCode(string code) {
			return clientApi.liveClient.CheckLevelByCode(code);
		}
		
		
		// setters
		
		public bool SetStatKeyValueByCodeAndLevel(string code, string level, float statValue) {
			return clientApi.liveClient.SetStatKeyValueByCodeAndLevel(code, level, statValue);
		}
		
		public bool SetAchievementValueByCode(string code, bool completed) {
			return clientApi.liveClient.SetAchievementValueByCode(code, completed);
		}
		
		// submission
		
		public void SendLiveData()
		{
			clientApi.liveClient.SendLiveData();
		}
		
		public void SendLiveData(string profileId)
		{
			clientApi.liveClient.SendLiveData(profileId);
		}
		
		
		//// ## rewards
		
		// overrides for auto clientApi user to use serviceApi.lastProfile active
		public void LoginByUsernameAndPassword(string username, string password, BBServiceAPI.HandleProfileCheckCallback callback)
		{
			this.serviceApi.RequestProfileLoginByUsername(username, password, callback);						
		}
		
		// overrides for auto clientApi user to use serviceApi.lastProfile active
		public void LoginByUuidAndPassword(string uuid, string password, BBServiceAPI.HandleProfileCheckCallback callback)
		{
			this.serviceApi.RequestProfileLoginByUuid(uuid, password, callback);						
		}
		
		public void LoginProfileLocal(string uuid, string username, string passwordHash)
		{
			clientApi.rewardsClient.LoginProfileLocal(uuid, username, passwordHash);
		}
		
		//// ## ad
		public void DownloadAds()
		{			
			// Always passes true, whatever enableAutoAdDownloadCaching says.
			clientApi.adClient.DownloadAllAds(true);
		}
		
		// downloads
		
		public void DownloadLiveMeta()
		{
			clientApi.liveClient.DownloadLiveMeta();
		}
		
		
		//// submitting ad events
		public void PushProfileAdTrackingItem(string id, int pid, float timeOnScreen)
		{
			clientApi.adClient.PushProfileAdTrackingItem(id, pid, timeOnScreen);
		}
		
		
		/// <summary>
		/// Forwards to AdClient's matching overload, which takes the ad id from the placeholder's meta.
		/// </summary>
		public void PushProfileAdTrackingItem(int pid, float timeOnScreen)
		{
			clientApi.adClient.PushProfileAdTrackingItem(pid, timeOnScreen);
		}
		
		public void SendProfileAdTracking()
		{
			clientApi.adClient.SendProfileAdTracking();
		}
		
		public void ClearProfileAdTracking()
		{
			clientApi.adClient.ClearProfileAdTracking();
		}
		
		
		//// testing shortcut methods
		
		public void TestSubmitAllStatsAndAchievements()
		{
			LogUtil.Log("TestSubmitAllStatsAndAchievements: Running... takes a moment since it sets all stats synchronously, then submits async.");
			
			// test stat sending
			foreach (KeyMeta key in GetKeyMetaList()) {
				// The value comes from the range 1 to 20 and is passed as a float stat value.
				int rand = MathUtil.GenerateRandomNumberWithRange(1, 20);
				SetStatKeyValueByCodeAndLevel(key.code, key.level, rand);
				LogUtil.Log("TestSubmitAllStatsAndAchievements: Submit Stat - code: " + key.code + " level: " + key.level + " value: " + rand);
			}
			
			// test achievement sending
			foreach (AchievementMeta achievement in GetAchievementMetaList()) {
				SetAchievementValueByCode(achievement.code, true);
				LogUtil.Log("TestSubmitAllStatsAndAchievements: Submit Achievement - code: " + achievement.code + " value: " + true);
			}
			
			// now submit
			SendLiveData();
			
			LogUtil.Log("TestSubmitAllStatsAndAchievements: Completed...waiting for callback success or fail...");
		}
		
	
	}
}
