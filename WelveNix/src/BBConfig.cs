/*
 * Holds the program's remote endpoints and local file paths as public static strings, and exposes
 * a singleton found in the scene. The strings fall into three groups: service URLs under two hosts
 * that share API_PATH, format templates whose {n} placeholders callers fill, and storage paths
 * under two platform folders. Most of them are built by joining earlier fields. Those joined
 * values are computed once, when the static fields are first initialized, so assigning a new value
 * to a base field later does not change the fields built from it.
 */
using UnityEngine;

public class BBConfig : MonoBehaviour{
	//-----------------------------------------------------------------------------
	// Remote Paths
	//-----------------------------------------------------------------------------

	public static string API_REWARDS_HOST = "http://rw.service-host.example/";
	public static string API_LIVE_HOST = "http://lv.service-host.example/";

	public static string API_PATH = "api/v1/";
	
	/// <summary>
	/// Static fields initialize in declaration order, so each joined field must come after the
	/// fields it uses. If it were moved above them, the reference would read null and the join
	/// would silently drop that part.
	/// </summary>
	public static string API_REWARDS_PATH = API_REWARDS_HOST + API_PATH;
	public static string API_LIVE_PATH = API_LIVE_HOST + API_PATH;

	/// <summary>
	/// A template for string.Format with four placeholders, filled in query order as cid, pid, ca
	/// and pkg; the version parameter is fixed.
	/// </summary>
	public static string BBAD_AD_ITEM_PATH = "http://www.ad-vendor.example/Members/ATVLite.ashx?cid={0}&pid={1}&ca={2}&pkg={3}&version=2";

	/// <summary>
	/// Starts with an ampersand so it can be appended after the formatted item URL's existing query
	/// string; its four placeholders are formatted separately from those of the item path.
	/// </summary>
	public static string BBAD_AD_GEO_PARAMS = "&geolat={0}&geolong={1}&geoha={2}&geova={3}";

	public static string DATA_FILE_EXT = ".json";
	public static string META_FILE_EXT = ".admeta";


	public static string API_REWARDS_SERVICE = "service/";
	public static string API_REWARDS_PROFILE = "profile-public/";
	public static string API_LIVE_ACHIEVEMENT_META = "achievement-meta/";
	public static string API_LIVE_STATISTIC_META = "statistic-meta/";
	public static string API_LIVE_LEVEL_META = "level/";
	public static string API_LIVE_KEY_META = "key-meta/";
	public static string API_LIVE_ACHIEVEMENT = "achievement/";
	public static string API_LIVE_STATISTIC_LEADERBOARD = "statistic-leaderboard/";
	public static string API_LIVE_STATISTIC = "statistic/";


	public static string API_REWARDS_PROFILE_GET_BY_USERNAME = API_REWARDS_PATH + API_REWARDS_PROFILE + "get/%40username/{0}/";
	public static string API_REWARDS_PROFILE_GET_BY_UUID = API_REWARDS_PATH + API_REWARDS_PROFILE + "get/%40uuid/{0}/";
	
	public static string API_REWARDS_PROFILE_CHECK_EXISTS_BY_USERNAME = API_REWARDS_PATH + API_REWARDS_PROFILE + "check/%40username/{0}/";
	public static string API_REWARDS_PROFILE_CHECK_EXISTS_BY_UUID = API_REWARDS_PATH + API_REWARDS_PROFILE + "check/%40uuid/{0}/";
	
	/// <summary>
	/// Both login constants resolve to the same URL ending in profile-public/login/, with no
	/// placeholder, so the URL carries no identifier.
	/// </summary>
	public static string API_REWARDS_PROFILE_LOGIN_BY_USERNAME_BY_HASH = API_REWARDS_PATH + API_REWARDS_PROFILE + "login/";
	public static string API_REWARDS_PROFILE_LOGIN_BY_UUID_BY_HASH = API_REWARDS_PATH + API_REWARDS_PROFILE + "login/";
	
	public static string API_REWARDS_PROFILE_SET_BY_UUID = API_REWARDS_PATH + API_REWARDS_PROFILE + "set/%40uuid/{0}/";
	
	/// <summary>
	/// The bulk upload endpoints take no placeholders; the ad-tracking one is under the rewards
	/// host and the live one under the live host.
	/// </summary>
	public static string API_PROFILE_AD_TRACKING_BULK_SET = API_REWARDS_PATH + "profile-ad-tracking/set/";
	public static string API_LIVE_BULK_SET = API_LIVE_PATH + "live-bulk-upload/set/";

	public static string API_LIVE_ACHIEVEMENT_META_GET = API_LIVE_PATH + API_LIVE_ACHIEVEMENT_META + "get/by-game-id/%40game_id/{0}/";
	/// <summary>
	/// The only live template with two placeholders: {0} takes the game id and {1} the profile id,
	/// in that order.
	/// </summary>
	public static string API_LIVE_ACHIEVEMENT_GET = API_LIVE_PATH + API_LIVE_ACHIEVEMENT+ "get/by-game-id/%40game_id/{0}/%40profile_id/{1}/";
	public static string API_LIVE_STATISTIC_META_GET = API_LIVE_PATH + API_LIVE_STATISTIC_META + "get/by-game-id/%40game_id/{0}/";
	public static string API_LIVE_LEVEL_META_GET = API_LIVE_PATH + API_LIVE_LEVEL_META + "get/by-game-id/%40game_id/{0}/";

	public static string API_LIVE_KEY_META_GET = API_LIVE_PATH + API_LIVE_KEY_META + "get/by-game-id/%40game_id/{0}/";



	//-----------------------------------------------------------------------------
	//-----------------------------------------------------------------------------

	// Local Storage Paths


	public static string STORAGE_DATA_PATH = WelveNix.UnityUtil.GetPlatformAppStorageLocalFolder() + "/";
	/// <summary>
	/// There are two storage roots. The local-storage folder holds the ship-cache tree and the
	/// persistence folder holds the bb tree. Each root gets a trailing slash so the folder names
	/// below can be appended directly.
	/// </summary>
	public static string STORAGE_PERSISTANCE_PATH = WelveNix.UnityUtil.GetPlatformAppPersistenceFolder() + "/";

	public static string STORAGE_DATA_BB = STORAGE_DATA_PATH + "bb/";
	public static string STORAGE_DATA_BB_SHIP_CACHE = STORAGE_DATA_BB + "ship-cache/";
	public static string STORAGE_DATA_BB_SHIP_CACHE_CONFIG = STORAGE_DATA_BB_SHIP_CACHE + "config/";
	public static string STORAGE_DATA_BB_SHIP_CACHE_LIVE = STORAGE_DATA_BB_SHIP_CACHE + "live/";
	public static string STORAGE_DATA_BB_SHIP_CACHE_REWARDS = STORAGE_DATA_BB_SHIP_CACHE + "rewards/";
	public static string STORAGE_DATA_BB_SHIP_CACHE_LOCAL = STORAGE_DATA_BB_SHIP_CACHE + "local/";
	public static string STORAGE_DATA_BB_SHIP_CACHE_ADS = STORAGE_DATA_BB_SHIP_CACHE + "ads/";




	public static string STORAGE_BB = STORAGE_PERSISTANCE_PATH + "bb/";

	public static string STORAGE_BB_ADS = STORAGE_BB + "ads/";
	public static string STORAGE_BB_LIVE = STORAGE_BB + "live/";
	public static string STORAGE_BB_REWARDS = STORAGE_BB + "rewards/";
	public static string STORAGE_BB_LOCAL = STORAGE_BB + "local/";

	public static string STORAGE_BB_LOCAL_CONFIG = STORAGE_BB_LOCAL + "local-config.json";
	/// <summary>
	/// The same placeholder-list file name appears in both trees: one copy in the ship-cache config
	/// folder and one directly in the persistence bb folder.
	/// </summary>
	public static string STORAGE_BB_DATA_AD_PLACHOLDER_LIST = STORAGE_DATA_BB_SHIP_CACHE_CONFIG + "bb-ad-placeholder-list.json";
	public static string STORAGE_BB_AD_PLACHOLDER_LIST = STORAGE_BB + "bb-ad-placeholder-list.json";

	/// <summary>
	/// Bare file names, reused below to build matching paths in the persistence live folder and in
	/// the ship-cache live folder.
	/// </summary>
	public static string STORAGE_BB_LIVE_ACHIEVEMENTS_META_FILE = "achievements-meta.json";
	public static string STORAGE_BB_LIVE_STATISTICS_META_FILE = "statistics-meta.json";
	public static string STORAGE_BB_LIVE_LEVELS_FILE = "levels.json";
	public static string STORAGE_BB_LIVE_KEYS_META_FILE = "keys-meta.json";

	public static string STORAGE_BB_LIVE_ACHIEVEMENTS_META_PATH = STORAGE_BB_LIVE + STORAGE_BB_LIVE_ACHIEVEMENTS_META_FILE;
	public static string STORAGE_BB_LIVE_STATISTICS_META_PATH = STORAGE_BB_LIVE + STORAGE_BB_LIVE_STATISTICS_META_FILE;
	/// <summary>
	/// Example: with a persistence folder P, this becomes P + "/bb/live/levels.json".
	/// </summary>
	public static string STORAGE_BB_LIVE_LEVELS_PATH = STORAGE_BB_LIVE + STORAGE_BB_LIVE_LEVELS_FILE;
	public static string STORAGE_BB_LIVE_KEYS_META_PATH = STORAGE_BB_LIVE + STORAGE_BB_LIVE_KEYS_META_FILE;

	public static string STORAGE_BB_DATA_LIVE_ACHIEVEMENTS_META_PATH = STORAGE_DATA_BB_SHIP_CACHE_LIVE + STORAGE_BB_LIVE_ACHIEVEMENTS_META_FILE;
	public static string STORAGE_BB_DATA_LIVE_STATISTICS_META_PATH = STORAGE_DATA_BB_SHIP_CACHE_LIVE + STORAGE_BB_LIVE_STATISTICS_META_FILE;
	/// <summary>
	/// The counterpart of the persistence levels path: the local-storage root +
	/// "/bb/ship-cache/live/levels.json".
	/// </summary>
	public static string STORAGE_BB_DATA_LIVE_LEVELS_PATH = STORAGE_DATA_BB_SHIP_CACHE_LIVE + STORAGE_BB_LIVE_LEVELS_FILE;
	public static string STORAGE_BB_DATA_LIVE_KEYS_META_PATH = STORAGE_DATA_BB_SHIP_CACHE_LIVE + STORAGE_BB_LIVE_KEYS_META_FILE;

	//-----------------------------------------------------------------------------
	//-----------------------------------------------------------------------------

	private static BBConfig _instance = null;
	/// <summary>
	/// On first access, finds the scene's BBConfig with FindObjectOfType and caches it. If there is
	/// none, it logs a message and returns null, and the search runs again on the next access.
	/// </summary>
	public static BBConfig instance {
		get {
			if( _instance == null ) {
				_instance = FindObjectOfType( typeof( BBConfig ) ) as BBConfig;
				if( _instance == null )
					WelveNix.LogUtil.Log( "Could not locate an BBConfig object. You have to have exactly one BBConfig in the scene." );
			}
			return _instance;
		}
	}


	#region methods
	public void Init () {
		WelveNix.LogUtil.Log("BBConfig Init");
	}
	
	void Awake () {
		
	}
	
	// Use this for initialization
	void Start () {
		// Init runs from Start, so it happens after Awake, and it only logs.
		Init ();
		WelveNix.LogUtil.Log("BBConfig Start");
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	void FixedUpdate () {
	}
	
	void OnApplicationQuit() {
		// Clearing the cache makes any later access run a fresh scene search.
		_instance=null;
	}
	
	#endregion
}
