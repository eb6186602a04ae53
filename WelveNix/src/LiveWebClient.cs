/*
 * Keeps the game's live-service metadata (achievements, statistics, keys, levels) in memory and in
 * JSON cache files, and queues player statistic and achievement values for bulk upload. Each
 * Download call clears its completion flag and asks api.serviceApi for data. The matching
 * HandleResponse callback stores the list, sets the flag and saves the cache file. Lookups match
 * codes case-insensitively against the in-memory lists, and the Set methods queue entries only for
 * codes found there. SendLiveData copies the queues into one upload set and keeps it in
 * bulkUploadSetSent, so the response handler can remove exactly those entries once the service
 * confirms them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace WelveNix
{

    public class LiveWebClient : MonoBehaviour
    {
        /// <summary>
        /// Lazily locates the scene's single LiveWebClient on first access and caches it in
        /// _instance. If none exists it logs and returns null, and the next access searches the
        /// scene again.
        /// </summary>
        public static LiveWebClient instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(LiveWebClient)) as LiveWebClient;
                    if (_instance == null)
                        LogUtil.Log("Could not locate an LiveWebClient object. You have to have exactly one LiveWebClient in the scene.");
                }
                return _instance;
            }
        }

        /// <summary>
        /// Backing field for api. The Download, handler and Send methods all dereference it, so it
        /// must be assigned before any of them run.
        /// </summary>
        private ALRENIA _api;

        public ALRENIA api { get => _api; set => _api = value; }

        /// <summary>
        /// Combined flag, recomputed by the statistics, achievements and keys handlers as the AND
        /// of those three flags. Levels are not part of it.
        /// </summary>
        public bool apiMetaRequestCompleted = false;
        public bool apiStatisticsMetaRequestCompleted = false;
        public bool apiAchievementsMetaRequestCompleted = false;
        public bool apiLevelsMetaRequestCompleted = false;
        public bool apiKeysMetaRequestCompleted = false;

        // CACHES
        public List<AchievementMeta> achievementsMeta = new List<AchievementMeta>();
        public List<StatisticMeta> statisticsMeta = new List<StatisticMeta>();
        public List<KeyMeta> keysMeta = new List<KeyMeta>();
        public List<Level> levelsMeta = new List<Level>();
        /// <summary>
        /// Queue of achievement values waiting for upload. SetAchievementValueByCode appends to it,
        /// and HandleResponseBulkSetLiveData removes only the entries that were sent.
        /// </summary>
        public List<Achievement> currentAchievementsSet = new List<Achievement>();
        /// <summary>
        /// Queue of statistic values waiting for upload, filled by SetStatKeyValueByCodeAndLevel
        /// and trimmed the same way as currentAchievementsSet.
        /// </summary>
        public List<Statistic> currentStatKeysSet = new List<Statistic>();
        // the entries of the last SendLiveData, removed from the queues when the service takes them
        public BulkUploadSet bulkUploadSetSent = new BulkUploadSet();

        public void Init()
        {
            LogUtil.Log("LiveWebClient Init");
        }

        void Awake()
        {
        }

        // Use this for initialization
        void Start()
        {
            Init();
            LogUtil.Log("LiveWebClient Start");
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
            // Clears the cached singleton on quit so that a later access searches the scene again
            // instead of returning a stale reference.
            _instance = null;
        }

        //*************
        // HANDLERS
        //*************

        public void HandleResponseBulkSetLiveData(bool successfullySet, ServiceUtil.ResponseObject responseObject)
        {
            // The entries sent leave both queues only when the response is valid and the service
            // reports success; anything queued since stays. On any failure they are kept, so the
            // next SendLiveData sends the same entries again along with anything queued since.
            if (responseObject.validResponse)
            {
                if (successfullySet)
                {
                    Debug.Log("STATS SUBMITTED SUCCESSFULLY");

                    // Contains compares using the element type's equality, and the sent set was
                    // filled from these same queue elements. So entries queued after the send are
                    // not in the sent set and stay queued.
                    currentStatKeysSet.RemoveAll(statistic => bulkUploadSetSent.statistics.Contains(statistic));
                    currentAchievementsSet.RemoveAll(achievement => bulkUploadSetSent.achievements.Contains(achievement));
                }
                else
                {
                    Debug.Log("VALID RESPONSE, BUT STATS NOT SUBMITTED!");
                }
            }
            else
            {
                Debug.Log("ERROR retrieving profile data");
            }
        }

        /// <summary>
        /// Each meta handler changes state only on a valid response; on an invalid one it logs, and
        /// the flag cleared by the matching Download call stays false.
        /// </summary>
        public void HandleResponseStatisticsMeta(List<StatisticMeta> data, ServiceUtil.ResponseObject responseObject)
        {
            if (responseObject.validResponse)
            {
                api.clientApi.liveClient.statisticsMeta = data;
                api.clientApi.liveClient.apiStatisticsMetaRequestCompleted = true;
                // Recomputes the combined flag after every meta response, so it turns true only
                // once the last of the three responses has arrived, in whatever order they come.
                apiMetaRequestCompleted = apiStatisticsMetaRequestCompleted && apiAchievementsMetaRequestCompleted && apiKeysMetaRequestCompleted;
                // The cache file is written only if the live storage directory already exists, so
                // InitPaths must have run for the download to persist.
                SaveStatisticsMeta();
                LogUtil.Log("SUCCESS internal StatisticMeta retrieved");
            }
            else
            {
                LogUtil.Log("ERROR retrieving data");
            }
        }

        public void HandleResponseAchievementsMeta(List<AchievementMeta> data, ServiceUtil.ResponseObject responseObject)
        {
            if (responseObject.validResponse)
            {
                api.clientApi.liveClient.achievementsMeta = data;
                api.clientApi.liveClient.apiAchievementsMetaRequestCompleted = true;
                apiMetaRequestCompleted = apiStatisticsMetaRequestCompleted && apiAchievementsMetaRequestCompleted && apiKeysMetaRequestCompleted;
                SaveAchievementsMeta();
                LogUtil.Log("SUCCESS internal AchievementMeta retrieved");
            }
            else
            {
                LogUtil.Log("ERROR retrieving data");
            }
        }

        public void HandleResponseLevelsMeta(List<Level> data, ServiceUtil.ResponseObject responseObject)
        {
            if (responseObject.validResponse)
            {
                // Levels are stored and flagged like the others, but they do not feed
                // apiMetaRequestCompleted.
                api.clientApi.liveClient.levelsMeta = data;
                api.clientApi.liveClient.apiLevelsMetaRequestCompleted = true;
                SaveLevelsMeta();
                LogUtil.Log("SUCCESS internal Level retrieved");
            }
            else
            {
                LogUtil.Log("ERROR retrieving data");
            }
        }

        public void HandleResponseKeysMeta(List<KeyMeta> data, ServiceUtil.ResponseObject responseObject)
        {
            if (responseObject.validResponse)
            {
                api.clientApi.liveClient.keysMeta = data;
                api.clientApi.liveClient.apiKeysMetaRequestCompleted = true;
                apiMetaRequestCompleted = apiStatisticsMetaRequestCompleted && apiAchievementsMetaRequestCompleted && apiKeysMetaRequestCompleted;
                SaveKeysMeta();
                LogUtil.Log("SUCCESS internal KeyMeta retrieved");
            }
            else
            {
                LogUtil.Log("ERROR retrieving data");
            }
        }

        // LIVE META

        public bool IsLiveDataInitialized()
        {
            // Needs all five flags, including the levels flag. DownloadLiveMeta never requests
            // levels, so DownloadLevelsMeta must also be called before this can return true.
            // Loading from cache sets no flags at all.
            bool isInitialized = false;
            
            if (apiAchievementsMetaRequestCompleted &&
                apiKeysMetaRequestCompleted &&
                apiLevelsMetaRequestCompleted &&
                apiMetaRequestCompleted &&
                apiStatisticsMetaRequestCompleted)
            {
                isInitialized = true;
            }

            return isInitialized;
        }

        public void InitPaths()
        {
            LogUtil.Log("Checking if path exists BBConfig.STORAGE_BB_LIVE: " + BBConfig.STORAGE_BB_LIVE);

            // Creates the live storage directory if it is missing. Every Save method checks for
            // this directory and silently skips writing when it is absent.
            if (!System.IO.Directory.Exists(BBConfig.STORAGE_BB_LIVE))
            {
                LogUtil.Log("Path does not exist BBConfig.STORAGE_BB_LIVE, creating: " + BBConfig.STORAGE_BB_LIVE);
                System.IO.Directory.CreateDirectory(BBConfig.STORAGE_BB_LIVE);
            }
        }

        /// <summary>
        /// Fills the statistics, achievements and keys lists from their cache files without
        /// touching the completion flags. Levels are not loaded here and need LoadLevelsMeta.
        /// </summary>
        public void LoadLiveMetaFromCache()
        {
            LogUtil.Log("Loading live meta data from cache...");

            LoadStatisticsMeta();
            LoadAchievementsMeta();
            LoadKeysMeta();
        }

        /// <summary>
        /// Starts three independent asynchronous requests. Their handlers may run in any order, and
        /// each one recomputes apiMetaRequestCompleted.
        /// </summary>
        public void DownloadLiveMeta()
        {
            LogUtil.Log("Downloading live meta data from web...");

            DownloadStatisticsMeta();
            DownloadAchievmentsMeta();
            DownloadKeysMeta();
        }

        public void DownloadStatisticsMeta()
        {
            // Clears the flag before the request, so IsLiveDataInitialized reports false until
            // this response has been handled.
            api.clientApi.liveClient.apiStatisticsMetaRequestCompleted = false;
            api.serviceApi.RequestStatisticsMetaByGameId(api.channelId, HandleResponseStatisticsMeta);
        }

        public void DownloadAchievmentsMeta()
        {
            api.clientApi.liveClient.apiAchievementsMetaRequestCompleted = false;
            api.serviceApi.RequestAchievementsMetaByGameId(api.channelId, HandleResponseAchievementsMeta);
        }

        public void DownloadKeysMeta()
        {
            api.clientApi.liveClient.apiKeysMetaRequestCompleted = false;
            api.serviceApi.RequestKeysMetaByGameId(api.channelId, HandleResponseKeysMeta);
        }

        public void DownloadLevelsMeta()
        {
            api.clientApi.liveClient.apiLevelsMetaRequestCompleted = false;
            api.serviceApi.RequestLevelsMetaByGameId(api.channelId, HandleResponseLevelsMeta);
        }

        // * SAVE/LOAD

        // ACHIEVEMENTS META

        public void SaveAchievementsMeta()
        {
            string path = BBConfig.STORAGE_BB_LIVE_ACHIEVEMENTS_META_PATH;

            // Serializes the whole in-memory list with LitJson and overwrites the cache file.
            if (System.IO.Directory.Exists(BBConfig.STORAGE_BB_LIVE))
            {
                FileSystemUtil.WriteString(path, JsonMapper.ToJson(achievementsMeta));
            }
        }

        public List<AchievementMeta> LoadAchievementsMeta()
        {
            string path = BBConfig.STORAGE_BB_LIVE_ACHIEVEMENTS_META_PATH;
            return LoadAchievementsMeta(path);
        }

        public List<AchievementMeta> LoadAchievementsMetaFromDirectory(string directory)
        {
            // Plain concatenation, so the directory must end with a path separator. For example,
            // "cache/" plus the file name gives a path inside cache.
            string path = directory + BBConfig.STORAGE_BB_LIVE_ACHIEVEMENTS_META_FILE;
            return LoadAchievementsMeta(path);
        }

        public List<AchievementMeta> LoadAchievementsMeta(string path)
        {
            // CLEAR FIRST
            ClearAchievementsMeta();

            // A missing file leaves the list empty rather than keeping the previous contents.
            if (System.IO.File.Exists(path))
            {
                achievementsMeta = JsonMapper.ToObject<List<AchievementMeta>>(FileSystemUtil.ReadString(path));
            }

            return achievementsMeta;
        }

        public void ClearAchievementsMeta()
        {
            if (achievementsMeta.Count > 0) achievementsMeta.Clear();
        }

        // STATISTICS META

        public void SaveStatisticsMeta()
        {
            string path = BBConfig.STORAGE_BB_LIVE_STATISTICS_META_PATH;

            if (System.IO.Directory.Exists(BBConfig.STORAGE_BB_LIVE))
            {
                FileSystemUtil.WriteString(path, JsonMapper.ToJson(statisticsMeta));
            }
        }

        public List<StatisticMeta> LoadStatisticsMeta()
        {
            string path = BBConfig.STORAGE_BB_LIVE_STATISTICS_META_PATH;
            return LoadStatisticsMeta(path);
        }

        public List<StatisticMeta> LoadStatisticsMetaFromDirectory(string directory)
        {
            string path = directory + BBConfig.STORAGE_BB_LIVE_STATISTICS_META_FILE;
            return LoadStatisticsMeta(path);
        }

        /// <summary>
        /// Same clear-then-replace pattern as LoadAchievementsMeta(string). A missing file yields
        /// an empty list.
        /// </summary>
        public List<StatisticMeta> LoadStatisticsMeta(string path)
        {
            // CLEAR FIRST
            ClearStatisticsMeta();

            if (System.IO.File.Exists(path))
            {
                statisticsMeta = JsonMapper.ToObject<List<StatisticMeta>>(FileSystemUtil.ReadString(path));
            }

            return statisticsMeta;
        }

        public void ClearStatisticsMeta()
        {
            if (statisticsMeta.Count > 0) statisticsMeta.Clear();
        }

        // LEVELS META

        public void SaveLevelsMeta()
        {
            string path = BBConfig.STORAGE_BB_LIVE_LEVELS_PATH;

            if (System.IO.Directory.Exists(BBConfig.STORAGE_BB_LIVE))
            {
                FileSystemUtil.WriteString(path, JsonMapper.ToJson(levelsMeta));
            }
        }

        public List<Level> LoadLevelsMeta()
        {
            string path = BBConfig.STORAGE_BB_LIVE_LEVELS_PATH;
            return LoadLevelsMeta(path);
        }

        public List<Level> LoadLevelsMetaFromDirectory(string directory)
        {
            string path = directory + BBConfig.STORAGE_BB_LIVE_LEVELS_FILE;
            return LoadLevelsMeta(path);
        }

        /// <summary>
        /// Same clear-then-replace pattern. A missing levels file leaves levelsMeta empty.
        /// </summary>
        public List<Level> LoadLevelsMeta(string path)
        {
            // CLEAR FIRST
            ClearLevelsMeta();

            if (System.IO.File.Exists(path))
            {
                levelsMeta = JsonMapper.ToObject<List<Level>>(FileSystemUtil.ReadString(path));
            }

            return levelsMeta;
        }

        public void ClearLevelsMeta()
        {
            if (levelsMeta.Count > 0) levelsMeta.Clear();
        }

        // KEYS META

        public void SaveKeysMeta()
        {
            string path = BBConfig.STORAGE_BB_LIVE_KEYS_META_PATH;

            if (System.IO.Directory.Exists(BBConfig.STORAGE_BB_LIVE))
            {
                FileSystemUtil.WriteString(path, JsonMapper.ToJson(keysMeta));
            }
        }

        public List<KeyMeta> LoadKeysMeta()
        {
            string path = BBConfig.STORAGE_BB_LIVE_KEYS_META_PATH;
            return LoadKeysMeta(path);
        }

        public List<KeyMeta> LoadKeysMetaFromDirectory(string directory)
        {
            string path = directory + BBConfig.STORAGE_BB_LIVE_KEYS_META_FILE;
            return LoadKeysMeta(path);
        }

        /// <summary>
        /// Same clear-then-replace pattern. A missing keys file leaves keysMeta empty, and then no
        /// statistic can be queued.
        /// </summary>
        public List<KeyMeta> LoadKeysMeta(string path)
        {
            // CLEAR FIRST
            ClearKeysMeta();

            if (System.IO.File.Exists(path))
            {
                keysMeta = JsonMapper.ToObject<List<KeyMeta>>(FileSystemUtil.ReadString(path));
            }

            return keysMeta;
        }

        public void ClearKeysMeta()
        {
            if (keysMeta.Count > 0) keysMeta.Clear();
        }

        // META STATS / FUNCTIONS

        // ACHIEVEMENTS META

        public AchievementMeta GetAchievementMetaByCode(string code)
        {
            // Falls back to a newly constructed object when the code is not found.
            // SetAchievementValueByCode treats a null or empty code on the result as not found.
            AchievementMeta achievementMeta = new AchievementMeta();

            // The list is scanned twice, once by the check and once here. The first
            // case-insensitive match in list order wins, so for duplicate codes the earlier entry
            // is returned.
            if (CheckAchievementMetaByCode(code))
            {
                foreach (AchievementMeta achievement in achievementsMeta)
                {
                    if (achievement.code.ToLower() == code.ToLower())
                    {
                        achievementMeta = achievement;
                        break;
                    }
                }
            }

            return achievementMeta;
        }

        public bool CheckAchievementMetaByCode(string code)
        {
            bool found = false;

            if (achievementsMeta.Count == 0)
            {
                LogUtil.Log("ALERT: No AchievementMeta metadata loaded, please check live metadata paths or load them via file or live directory.");
            }

            foreach (AchievementMeta achievement in achievementsMeta)
            {
                // Both sides are lowercased, so "Boss_Win" and "BOSS_WIN" match. A null code on
                // either side would throw here.
                if (achievement.code.ToLower() == code.ToLower())
                {
                    found = true;
                    break;
                }
            }

            return found;
        }

        public List<AchievementMeta> GetAchievementMetaList()
        {
            if (achievementsMeta.Count == 0)
            {
                LogUtil.Log("ALERT: No AchievementMeta metadata loaded, please check live metadata paths or load them via file or live directory.");
            }

            // Returns the live list itself, not a copy. Later Load or Clear calls change what the
            // caller holds.
            return achievementsMeta;
        }

        // STATISTICS META

        public StatisticMeta GetStatisticMetaByCode(string code)
        {
            // Not-found behavior is the same as for achievements: a fresh object comes back, and
            // callers must check its code.
            StatisticMeta statisticMeta = new StatisticMeta();

            if (CheckStatisticMetaByCode(code))
            {
                foreach (StatisticMeta statistic in statisticsMeta)
                {
                    if (statistic.code.ToLower() == code.ToLower())
                    {
                        statisticMeta = statistic;
                        break;
                    }
                }
            }

            return statisticMeta;
        }

        public bool CheckStatisticMetaByCode(string code)
        {
            bool found = false;

            if (statisticsMeta.Count == 0)
            {
                LogUtil.Log("ALERT: No StatisticMeta metadata loaded, please check live metadata paths or load them via file or live directory.");
            }

            foreach (StatisticMeta statistic in statisticsMeta)
            {
                if (statistic.code.ToLower() == code.ToLower())
                {
                    found = true;
                    break;
                }
            }

            return found;
        }

        public List<StatisticMeta> GetStatisticMetaList()
        {
            if (statisticsMeta.Count == 0)
            {
                LogUtil.Log("ALERT: No StatisticMeta metadata loaded, please check live metadata paths or load them via file or live directory.");
            }

            return statisticsMeta;
        }

        // KEYS META

        public KeyMeta GetKeyMetaByCodeAndLevel(string code, string level)
        {
            // Keys are identified by code and level together. The same code under two levels gives
            // two separate keys.
            KeyMeta keyMeta = new KeyMeta();

            if (CheckKeyMetaByCodeAndLevel(code, level))
            {
                foreach (KeyMeta key in keysMeta)
                {
                    // Both fields must match case-insensitively. For example, code "score" with
                    // level "Level1" matches an entry with "SCORE" and "level1".
                    if (key.code.ToLower() == code.ToLower() && 
                        key.level.ToLower() == level.ToLower())
                    {
                        keyMeta = key;
                        break;
                    }
                }
            }

            return keyMeta;
        }

        public bool CheckKeyMetaByCodeAndLevel(string code, string level)
        {
            bool found = false;

            if (keysMeta.Count == 0)
            {
                LogUtil.Log("ALERT: No KeyMeta metadata loaded, please check live metadata paths or load them via file or live directory.");
            }

            foreach (KeyMeta key in keysMeta)
            {
                if (key.code.ToLower() == code.ToLower() && 
                    key.level.ToLower() == level.ToLower())
                {
                    found = true;
                    break;
                }
            }

            return found;
        }

        public List<KeyMeta> GetKeyMetaList()
        {
            if (keysMeta.Count == 0)
            {
                LogUtil.Log("ALERT: No KeyMeta metadata loaded, please check live metadata paths or load them via file or live directory.");
            }

            return keysMeta;
        }

        // LEVELS META

        public Level GetLevelByCode(string code)
        {
            // Returns a fresh Level when no code matches. Nothing else in this class calls it.
            Level levelMeta = new Level();

            if (CheckLevelByCode(code))
            {
                foreach (Level level in levelsMeta)
                {
                    if (level.code.ToLower() == code.ToLower())
                    {
                        levelMeta = level;
                        break;
                    }
                }
            }

            return levelMeta;
        }

        public List<Level> GetLevelList()
        {
            if (levelsMeta.Count == 0)
            {
                LogUtil.Log("ALERT: No Level metadata loaded, please check live metadata paths or load them via file or live directory.");
            }

            return levelsMeta;
        }

        public bool CheckLevelByCode(string code)
        {
            bool found = false;

            if (levelsMeta.Count == 0)
            {
                LogUtil.Log("ALERT: No Level metadata loaded, please check live metadata paths or load them via file or live directory.");
            }

            foreach (Level level in levelsMeta)
            {
                if (level.code.ToLower() == code.ToLower())
                {
                    found = true;
                    break;
                }
            }

            return found;
        }

        // SET STAT/ACHIEVEMENT KEYS -- MUST BE VALID, SHOULD BE CALLED BY ALRENIA wrappers
        public bool SetStatKeyValueByCodeAndLevel(string code, string level, float statValue)
        {
            bool alreadySuccessfullyPushedToCache = false;

            // LOOK UP INFO FROM META
            KeyMeta key = GetKeyMetaByCodeAndLevel(code, level);

            // IF WE HAVE DATA
            if (!string.IsNullOrEmpty(key.code))
            {
                Statistic statistic = new Statistic();
                statistic.key = key.key;
                statistic.value = statValue;
                // Appends and never replaces. Calling twice for the same key queues two
                // statistics, and both are uploaded in the next send.
                currentStatKeysSet.Add(statistic);

                // True means the value is queued locally, not that the service has received it.
                alreadySuccessfullyPushedToCache = true;
            }

            return alreadySuccessfullyPushedToCache;
        }

        public bool SetAchievementValueByCode(string code, bool completed)
        {
            bool alreadySuccessfullyPushedToCache = false;

            // LOOK UP INFO FROM META
            AchievementMeta achieveMeta = GetAchievementMetaByCode(code);

            // IF WE HAVE DATA
            if (!string.IsNullOrEmpty(achieveMeta.code))
            {
                Achievement achievement = new Achievement();
                achievement.key = achieveMeta.key;
                achievement.value = completed;
                // Repeated calls queue repeated entries, just as for statistics.
                currentAchievementsSet.Add(achievement);

                alreadySuccessfullyPushedToCache = true;
            }

            return alreadySuccessfullyPushedToCache;
        }

        public void SendLiveData()
        {
            // The profile id comes from the rewards client's local profile.
            string uuid = api.clientApi.rewardsClient.profileLocal.uuid;

            if (string.IsNullOrEmpty(uuid))
            {
                // Only logs. The send still goes ahead below with the null or empty id.
                LogUtil.LogError("ERROR: No user logged in to send live data for!");
            }

            SendLiveData(uuid);
        }

        public void SendLiveData(string profileId)
        {
            // The queued entries are copied into the upload set, and the queues themselves are
            // left alone. HandleResponseBulkSetLiveData removes the sent ones on success.
            BulkUploadSet bulkUploadSet = new BulkUploadSet();
            // The upload carries the api channel id as clientId and the given profile id.
            bulkUploadSet.clientId = api.channelId;
            bulkUploadSet.profileId = profileId;

            // References to the queued entries are copied into the set, so the queues keep their
            // contents until a successful response.
            foreach(Achievement achievement in currentAchievementsSet)
            {
                bulkUploadSet.achievements.Add(achievement);
            }

            foreach (Statistic statistic in currentStatKeysSet)
            {
                bulkUploadSet.statistics.Add(statistic);
            }

            // The upload is asynchronous. Entries queued before the response arrives are not part
            // of this set, and a successful response leaves them queued.
            bulkUploadSetSent = bulkUploadSet;
            // Asynchronous. HandleResponseBulkSetLiveData runs later with the service result.
            api.serviceApi.RequestBulkSetLiveData(bulkUploadSet, HandleResponseBulkSetLiveData);
        }

        /// <summary>
        /// Cached singleton used by the instance property and reset on application quit.
        /// </summary>
        private static LiveWebClient _instance = null;

    }
}
