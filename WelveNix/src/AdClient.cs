/*
 * Downloads ads for a queue of placeholders one at a time and caches each ad's image and JSON meta
 * on disk under BBConfig.STORAGE_BB_ADS, then reads them back as textures, bytes or meta.
 * ProcessAdRequestQueue moves the head of placeholderQueue into currentAdQueueItem and requests
 * it. HandleResponseAdQueue writes the files, records the meta in adMetaInfoItems and calls
 * ProcessAdRequestQueue again, so the queue drains as a chain of responses that an invalid
 * response ends. It also collects ad view times in profileAdTracking.usage, sends a snapshot and
 * removes only that snapshot on success. api must be assigned before Start, because Init reads the
 * profile and channel through it.
 */
#region using directives

using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

using WelveNix;

#endregion

namespace WelveNix
{
    public class AdClient : MonoBehaviour
    {
        #region START Singleton
        /// <summary>
        /// Cached instance; OnApplicationQuit clears it so the next access searches the scene
        /// again.
        /// </summary>
        private static AdClient _instance = null;

        public static AdClient instance {
            get {
                // The scene is searched only while nothing is cached; if no AdClient exists the
                // getter logs and returns null, so callers must check.
                if( _instance == null ) {
                    _instance = FindObjectOfType( typeof( AdClient ) ) as AdClient;

                    if( _instance == null )
                        LogUtil.Log( "Could not locate an AdClient object. You have to have exactly one AdClient in the scene." );
                }

                return _instance;
            }
        }

        /// <summary>
        /// Placeholders waiting for download, consumed from the front by ProcessAdRequestQueue.
        /// </summary>
        public List<AdQueueItem>  placeholderQueue                = new List<AdQueueItem>();
        /// <summary>
        /// The item whose request is pending; HandleResponseAdQueue builds its file paths from
        /// this, not from the response, so only one queued request may be in flight at a time.
        /// </summary>
        public AdQueueItem        currentAdQueueItem              = new AdQueueItem();

        public GeolocationData    locationData                    = new GeolocationData();

        public ProfileAdTracking  profileAdTracking               = new ProfileAdTracking();

        /// <summary>
        /// Meta keyed by placeholder id, filled by SetAdMetaInfo and by disk reads in
        /// GetAdMetaInfoByPlaceholderId.
        /// </summary>
        public Dictionary<int, AdMeta> adMetaInfoItems            = new Dictionary<int, AdMeta>();

        // the records of the last send, removed when the service takes them
        public List<ProfileAdTrackingItem> profileAdTrackingSent  = new List<ProfileAdTrackingItem>();

        #endregion

        #region Properties
        private ALRENIA _api;
        public ALRENIA api                             { get { return _api; } set { _api = value; } }
        #endregion

        #region Default Handlers

        public  void HandleResponseAdQueue(AdItem adItem, ServiceUtil.ResponseObject responseObject) {
            if ( responseObject.validResponse ) {
                LogUtil.Log("SUCCESS retrieving ad data");
                LogUtil.Log("CURRENT AD DOWNLOADED:" + currentAdQueueItem.placeholderId);

                //check if it is html (server down)
                if (responseObject.www.text.IndexOf("<html") > -1 && responseObject.www.text.IndexOf("<head") > -1) {
                    // A page containing both markers is treated as an error page: nothing is
                    // written, but the chain still moves on to the next placeholder below.
                    LogUtil.LogError("ERROR: AD SERVER did not serve up ad placeholderId (possibly server down):" + currentAdQueueItem.placeholderId);
                } else {
                    AdMeta adMeta = adItem.meta;
                    LogUtil.Log("adMeta.adid:" + adMeta.adid);
                    LogUtil.Log("adMeta.compression:" + adMeta.compression);
                    LogUtil.Log("adMeta.HasReward:" + adMeta.HasReward);
                    LogUtil.Log("adMeta.height:" + adMeta.height);
                    LogUtil.Log("adMeta.width:" + adMeta.width);
                    LogUtil.Log("adMeta.type:" + adMeta.type);

                    // For placeholderId 7 with type png this gives STORAGE_BB_ADS + "7.png", and
                    // the meta file is STORAGE_BB_ADS + "7" + META_FILE_EXT.
                    string filePathImage = BBConfig.STORAGE_BB_ADS + currentAdQueueItem.placeholderId.ToString() + "." + currentAdQueueItem.type.ToString();
                    string filePathMeta = BBConfig.STORAGE_BB_ADS + currentAdQueueItem.placeholderId.ToString() + BBConfig.META_FILE_EXT;

                    LogUtil.Log("filePathImage:" + filePathImage);
                    LogUtil.Log("filePathMeta:" + filePathMeta);

                    // With null or empty data no image is written, yet the meta below still is, so
                    // readers can find meta without an image.
                    if (adItem.data != null && adItem.data.Length > 0) {
                        FileSystemUtil.WriteAllBytes(filePathImage, adItem.data);
                    }
                    FileSystemUtil.WriteString(filePathMeta, JsonMapper.ToJson(adMeta));
                    SetAdMetaInfo(currentAdQueueItem.placeholderId, adMeta);
                }

                // Requests the next placeholder, which makes the whole download a sequence of
                // callbacks.
                ProcessAdRequestQueue();
            } else {
                // The chain stops here; this placeholder was already removed from the queue and is
                // not retried, and the rest wait until ProcessAdRequestQueue is called again.
                LogUtil.Log("ERROR retrieving ad data for placeholder: " + currentAdQueueItem.placeholderId);
            }
        }

        /// <summary>
        /// Only a valid response that reports success removes the records sent; otherwise every
        /// record stays for the next send. Records pushed while the request was pending stay.
        /// </summary>
        public void HandleResponseBulkSetProfileAdTracking(bool successfullySet, ServiceUtil.ResponseObject responseObject) {
            if (responseObject.validResponse)
            {
                if (successfullySet)
                {
                    Debug.Log("TRACKING SUBMITTED SUCCESSFULLY");
                    // The snapshot holds the same item objects that were in usage at send time, so
                    // only those are removed.
                    profileAdTracking.usage.RemoveAll(item => profileAdTrackingSent.Contains(item));
                } else {
                    Debug.Log("VALID RESPONSE, BUT TRACKING NOT SUBMITTED!");
                }
            } else {
                Debug.Log("ERROR SUBMITTING TRACKING");
            }
        }
        #endregion


        #region Public Methods

        public void Init()
        {
            LogUtil.Log("AdClient Init");

            InitProfileAdTracking();
        }

        public void InitDefaultAds() {
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Replaces profileAdTracking outright, dropping any usage not yet sent; the reads through
        /// api throw a NullReferenceException if api or the rewards profile is not set yet.
        /// </summary>
        public void InitProfileAdTracking()
        {
            profileAdTracking = new ProfileAdTracking();
            profileAdTracking.profileId = api.clientApi.rewardsClient.profileLocal.uuid;
            profileAdTracking.clientId = api.channelId;
        }

        void Awake()
        {
        }

	    void Start()
        {
		    Init();
            LogUtil.Log("AdClient Start");
        }
        void Update()
        {
        }
        void FixedUpdate()
        {
        }
        void OnApplicationQuit()
        {
            _instance = null;
        }

        /// <summary>
        /// Creates the ad storage folder when it is missing; CreateDirectory also creates any
        /// missing parent folders.
        /// </summary>
        public void InitPaths() {
            LogUtil.Log("Checking if path exists BBConfig.STORAGE_BB_ADS: " + BBConfig.STORAGE_BB_ADS);
            if (!Directory.Exists(BBConfig.STORAGE_BB_ADS)) {
                LogUtil.Log("Path does not exist BBConfig.STORAGE_BB_ADS, creating: " + BBConfig.STORAGE_BB_ADS);
                Directory.CreateDirectory(BBConfig.STORAGE_BB_ADS);
            }
        }

        /**
         * Retrieves a Ad item (image texture, metadata).
         *
         * @type method
         * @param  int          placeholderId the integer id of the ad placement.  When registering Ad Placements with WelveNix you are given this number to use in your game.
         * @param  string       imageType the type of image to retrieve (jpg, gif, png, etc.)
         * @return AdItemTexture    metadata and an image ready to use in a sprite
         */
        public AdItemTexture GetAdItemTexture(int placeholderId, string imageType = "png") {
            AdItemTexture output = new AdItemTexture();

            string filePathImage = BBConfig.STORAGE_BB_ADS + placeholderId.ToString() + "." + imageType;
            string filePathMeta = BBConfig.STORAGE_BB_ADS + placeholderId.ToString() + BBConfig.META_FILE_EXT;

            // Without the meta file the result keeps its default meta and texture; without the
            // image (an empty download) the texture stays blank at the meta size. LoadImage
            // resizes the texture to the decoded image, so the meta size is only a starting size.
            if (File.Exists(filePathMeta)) {
                output.meta = JsonMapper.ToObject<AdMeta>(FileSystemUtil.ReadString(filePathMeta));
                // When no file exists for the requested type, it falls back to the type stored in
                // the meta, e.g. "7.jpg" instead of "7.png".
                if (!File.Exists(filePathImage)) filePathImage = BBConfig.STORAGE_BB_ADS + placeholderId.ToString() + "." + output.meta.type;
                Texture2D texture = new Texture2D(output.meta.width, output.meta.height);
                if (File.Exists(filePathImage)) texture.LoadImage(FileSystemUtil.ReadAllBytes(filePathImage));

                output.texture2D = texture;
            }

            return output;
        }

        /// <summary>
        /// Same lookup as GetAdItemTexture but returns raw bytes; without a meta file the result
        /// keeps its default meta and data.
        /// </summary>
        public AdItem GetAdItem(int placeholderId, string imageType = "png") {
            AdItem output = new AdItem();

            string filePathImage = BBConfig.STORAGE_BB_ADS + placeholderId.ToString() + "." + imageType;
            string filePathMeta = BBConfig.STORAGE_BB_ADS + placeholderId.ToString() + BBConfig.META_FILE_EXT;

            if (File.Exists(filePathMeta)) {
                output.meta = JsonMapper.ToObject<AdMeta>(FileSystemUtil.ReadString(filePathMeta));
                if (!File.Exists(filePathImage)) filePathImage = BBConfig.STORAGE_BB_ADS + placeholderId.ToString() + "." + output.meta.type;
                if (File.Exists(filePathImage)) {
                    output.data = FileSystemUtil.ReadAllBytes(filePathImage);
                    // dataLength is set only when an image was read.
                    output.dataLength = output.data.Length;
                }
            }

            return output;
        }


        public Texture2D GetAdTextureAsTexture2D(int placeholderId, string imageType = "png") {
            return GetAdItemTexture(placeholderId, imageType).texture2D;
        }

        public byte[] GetAdTextureAsBytes(int placeholderId, string imageType = "png") {
            return GetAdItem(placeholderId, imageType).data;
        }

        public AdMeta GetAdTextureMeta(int placeholderId) {
            // Reads the meta file directly, bypassing adMetaInfoItems, and also loads the image
            // bytes through GetAdItem.
            return GetAdItem(placeholderId, "png").meta;
        }

        /// <summary>
        /// Replaces the queue with the stored placeholder list, or with an empty list when the file
        /// is missing.
        /// </summary>
        public void FillPlaceholderCacheQueueFromLocalData(){
            List<AdQueueItem> placeholderStorageQueue = new List<AdQueueItem>();

            LogUtil.Log("PLACEHOLDER BBConfig.STORAGE_BB_AD_PLACHOLDER_LIST:" + BBConfig.STORAGE_BB_AD_PLACHOLDER_LIST);

            if (File.Exists(BBConfig.STORAGE_BB_AD_PLACHOLDER_LIST)) {
                placeholderStorageQueue = JsonMapper.ToObject<List<AdQueueItem>>(FileSystemUtil.ReadString(BBConfig.STORAGE_BB_AD_PLACHOLDER_LIST));
            }

            LogUtil.Log("PLACEHOLDER COUNT:" + placeholderStorageQueue.Count);

            placeholderQueue = placeholderStorageQueue;

            foreach(AdQueueItem placeholder in placeholderQueue) {
                // Each listed placeholder gets an empty AdMeta, overwriting any cached one, so
                // GetAdMetaInfoByPlaceholderId returns that empty meta instead of the disk file
                // until a download sets it.
                SetAdMetaInfo(placeholder.placeholderId, new AdMeta());
            }
        }

        public void SetPlaceholdersCacheQueue(List<AdQueueItem> placeholderIdsToFetch) {
            // Keeps the caller's list itself, so the removals in ProcessAdRequestQueue also shrink
            // the caller's list.
            placeholderQueue = placeholderIdsToFetch;
        }

        public void DownloadAllAds(bool forceOverCache) {

            LogUtil.Log("PLACEHOLDER COUNT (internal):" + placeholderQueue.Count);

            bool shouldDownloadAd = true;
            string autoAdDownloadCacheKey = "auto-ad-dl-datetime";

            // Caching applies only when enabled with a non-zero length. For example, with 24 hours
            // and a stored time of 09:00 yesterday, the expiry is 09:00 today: at 08:00 the
            // download is skipped, and at 10:00 it runs and 10:00 is stored.
            if (api.enableAutoAdDownloadCaching && api.autoAdCacheLengthHours != 0) {
                DateTime adDownloadCacheExpireDateTime = UnityUtil.GetLocalSettingDateTime(autoAdDownloadCacheKey).AddHours(api.autoAdCacheLengthHours);
                DateTime dateTimeNow = DateTime.Now;

                if (adDownloadCacheExpireDateTime >= dateTimeNow) {
                    shouldDownloadAd = false;
                } else {
                    // The time is stored before the download starts, so a failed download still
                    // counts as done for the cache period.
                    UnityUtil.SetLocalSettingDateTime(autoAdDownloadCacheKey, dateTimeNow);
                }
            }

            // A forced run downloads even within the cache period, without storing a new time.
            if (forceOverCache) {
                shouldDownloadAd = true;
            }

            if (shouldDownloadAd) {
                ProcessAdRequestQueue();
            }
        }

        /// <summary>
        /// Starts at most one request per call; an empty queue does nothing.
        /// </summary>
        public void ProcessAdRequestQueue() {
            if (placeholderQueue.Count > 0) {
                currentAdQueueItem = placeholderQueue[0];
                placeholderQueue.RemoveAt(0);
                LogUtil.Log("CURRENT AD DOWNLOADING:" + currentAdQueueItem.placeholderId);
                api.serviceApi.RequestAd(api.channelId, currentAdQueueItem, HandleResponseAdQueue);
            }
        }

        /**
         * Requests a Ad item (image, metadata) from the service.
         *
         * @param  string       channelId the channel to request the ad for.
         * @param  int          placeholderId the integer id of the ad placement.  When registering Ad Placements with WelveNix you are given this number to use in your game.
         * @param  int          compression the requested compression.
         * @param  string       type the type of image to retrieve (jpg, gif, png, etc.)
         * @param  callback     callback invoked with the retrieved ad item.
         */
        public void ProcessAdRequest(string channelId, int placeholderId, int compression, string type, BBServiceAPI.HandleAdItemCallback callback) {
            api.serviceApi.RequestAd(channelId, placeholderId, compression, type, callback);
        }


        /// <summary>
        /// Adds or replaces, so the latest meta for a placeholder wins.
        /// </summary>
        public void SetAdMetaInfo(int pid, AdMeta adMeta) {
            if (adMetaInfoItems.ContainsKey(pid)) {
                adMetaInfoItems[pid] = adMeta;
            } else {
                adMetaInfoItems.Add(pid, adMeta);
            }
        }

        /// <summary>
        /// When neither the cache nor a meta file has the id, a fresh empty AdMeta is returned and
        /// not cached.
        /// </summary>
        public AdMeta GetAdMetaInfoByPlaceholderId(int pid) {
            AdMeta adMeta = new AdMeta();

            if (adMetaInfoItems.ContainsKey(pid)) {
                adMeta = adMetaInfoItems[pid];
            } else if (File.Exists(BBConfig.STORAGE_BB_ADS + pid.ToString() + BBConfig.META_FILE_EXT)) {
                // A cache miss reads the meta file from disk, when there is one, and caches it, so
                // later changes to that file are not seen.
                string jsonString = FileSystemUtil.ReadString(BBConfig.STORAGE_BB_ADS + pid.ToString() + BBConfig.META_FILE_EXT);
                adMeta = JsonMapper.ToObject<AdMeta>(jsonString);
                // Add cannot meet an existing key here, since the first branch handled that case.
                adMetaInfoItems.Add(pid, adMeta);
            }
            return adMeta;
        }

        /// <summary>
        /// Appends without checking for duplicates; every call adds one record.
        /// </summary>
        public void PushProfileAdTrackingItem(string id, int pid, float timeOnScreen) {
            ProfileAdTrackingItem trackingItem = new ProfileAdTrackingItem();
            trackingItem.id = id;
            trackingItem.pid = pid;
            trackingItem.timeOnScreen = timeOnScreen;
            profileAdTracking.usage.Add(trackingItem);
        }

        public void PushProfileAdTrackingItem(int placeholderId, float timeOnScreen) {
            // Constant id used when the placeholder's meta has no adid, for example after
            // FillPlaceholderCacheQueueFromLocalData stored an empty AdMeta.
            string adidDefault = "22222222-2222-2222-2222-222222222222";

            AdMeta adMeta = GetAdMetaInfoByPlaceholderId(placeholderId);

            if (!string.IsNullOrEmpty(adMeta.adid)) {
                adidDefault = adMeta.adid;
            }

            PushProfileAdTrackingItem(adidDefault, placeholderId, timeOnScreen);
        }

        /// <summary>
        /// Does nothing when usage is empty. Calling again before the response replaces
        /// profileAdTrackingSent, so the earlier response would remove the later snapshot's items.
        /// </summary>
        public void SendProfileAdTracking() {
            if (profileAdTracking.usage.Count > 0) {
                profileAdTrackingSent = new List<ProfileAdTrackingItem>(profileAdTracking.usage);
                api.serviceApi.RequestBulkSetProfileAdTracking(profileAdTracking, HandleResponseBulkSetProfileAdTracking);
            }
        }

        public void ClearProfileAdTracking() {
            // Also discards records that are unsent; profileAdTrackingSent is left as it is.
            profileAdTracking.usage.Clear();
        }


        #endregion
    }
}
