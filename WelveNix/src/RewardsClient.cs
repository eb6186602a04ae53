/*
 * Keeps the current player's locally cached profile and ties it to the logged-in user recorded in
 * the api object's local config. Logging in copies the credentials into profileLocal, records the
 * uuid and username in that config and saves it, then writes profileLocal as JSON to a file in the
 * rewards folder named after that uuid. Loading reads the same file back. api must be assigned
 * before any of these methods run, and InitPaths creates the rewards folder that holds the file.
 */
using UnityEngine;
using System;
using System.IO;
using LitJson;
using System.Security.Cryptography;
using WelveNix;
using WelveNix.CoreClasses;

namespace WelveNix {
	public class RewardsClient : MonoBehaviour {
		// bottomhalf - core engine that handles all the essential wire-level communications

		private ALRENIA _api;

		// Our one and only instance of RewardsClient
		private static RewardsClient _instance = null;
		/// <summary>
		/// Works the same way as BBConfig.instance: the component is cached after the first search,
		/// and the getter returns null with a log message if no RewardsClient is in the scene.
		/// </summary>
		public static RewardsClient instance {
			get {
				if( _instance == null ) {
					_instance = FindObjectOfType( typeof( RewardsClient ) ) as RewardsClient;
					if( _instance == null )
						LogUtil.Log( "Could not locate an RewardsClient object. You have to have exactly one RewardsClient in the scene." );
				}
				return _instance;
			}
		}

		public ALRENIA api {
			get { return _api; }
			set { _api = value;}
		}


		private Profile profileCurrent = new Profile ();
		private ProfilePublic profilePublicCurrent = new ProfilePublic ();
		public ProfileLocal profileLocal = new ProfileLocal ();


		// Use this for initialization
		public void Init () {
			LogUtil.Log("RewardsClient Init");
		}

		void Awake () {

		}

		// Use this for initialization
		void Start () {
			Init ();
			LogUtil.Log("RewardsClient Start");


		}

		// Update is called once per frame
		void Update () {
		}


		void FixedUpdate () {
		}

		void OnApplicationQuit() {
			_instance=null;
		}


		// DEBUG
		public void HandleResponseProfileCheck( ProfileCheck profileCheck, ServiceUtil.ResponseObject responseObject) {

			// Only logs: on a valid response it prints the raw data and the check's uuid and
			// username.
			if (responseObject.validResponse) {
				Debug.Log("DATA HandleResponseProfileCheck:" + responseObject.data);
			
				Debug.Log("ProfileCheck uuid: " + profileCheck.uuid);
				Debug.Log("ProfileCheck username: " + profileCheck.username);
			} else {
				Debug.Log("ERROR retrieving profile data");

			}

		}

		public void InitProfile() {

			LoadProfileLocal ();

		}

		public void InitPaths() {
			LogUtil.Log( "Checking if path exists BBConfig.STORAGE_BB_REWARDS: " + BBConfig.STORAGE_BB_REWARDS);
			if( !Directory.Exists(BBConfig.STORAGE_BB_REWARDS)){
				LogUtil.Log( "Path does not exist BBConfig.STORAGE_BB_REWARDS, creating: " + BBConfig.STORAGE_BB_REWARDS);
				Directory.CreateDirectory (BBConfig.STORAGE_BB_REWARDS);
			}
		}


		/// <summary>
		/// Order matters here. ChangeProfileLoggedInUser must run before SaveProfileLocal, because
		/// the save builds its file name from the uuid that call stores in the local config.
		/// </summary>
		public void LoginProfileLocal(string uuid, string username, string passwordHash) {
			
			profileLocal.authhash = passwordHash;
			profileLocal.username = username;
			profileLocal.uuid = uuid;

			// Save as default
			ChangeProfileLoggedInUser (uuid, username);

			SaveProfileLocal ();


		}

		public void LoginProfileLocalCached() {
			LoadProfileLocal();

			// If no cached file was found, or it was empty, profileLocal keeps its previous
			// values, and those are logged in and saved again.
			LoginProfileLocal(profileLocal.uuid,  profileLocal.username,  profileLocal.authhash );
		}



		public void ChangeProfileLoggedInUser( string uuid, string username) {
			api.localConfig.profileCurrentUuid = uuid;
			api.localConfig.profileCurrentUsername = username;
			api.SaveLocalConfig ();
		}

	

		public void SaveProfileLocal() {
			// The file name is the current uuid plus .json in the rewards folder; for example,
			// uuid abc gives STORAGE_BB_REWARDS + "abc.json".
			string profilePath = BBConfig.STORAGE_BB_REWARDS + api.localConfig.profileCurrentUuid + BBConfig.DATA_FILE_EXT;

			// Save local cached copy
			FileSystemUtil.WriteString (profilePath, JsonMapper.ToJson (profileLocal));
		}

		public void LoadProfileLocal() {
			string profilePath = BBConfig.STORAGE_BB_REWARDS + api.localConfig.profileCurrentUuid + BBConfig.DATA_FILE_EXT;

			// Load local cached copy
			if (File.Exists(profilePath)) {
				string profileData = FileSystemUtil.ReadString (profilePath);

				// An empty file leaves profileLocal unchanged instead of replacing it with the
				// result of parsing nothing.
				if (!string.IsNullOrEmpty (profileData)) {
					profileLocal = JsonMapper.ToObject<ProfileLocal>(FileSystemUtil.ReadString (profilePath));
				}
			}
		}


		public Profile GetProfileFromProfilePublic( ProfilePublic profilePublic ) {

			Profile profile = new Profile ();
			// Fields with no public counterpart are set here: active is true, both dates are the
			// local current time, and status is empty. Other Profile fields keep their defaults.
			profile.active = true;
			profile.city = profilePublic.city;
			profile.country = profilePublic.country;
			profile.date_created = DateTime.Now;
			profile.date_modified = DateTime.Now;
			profile.first_name = profilePublic.first_name;
			profile.gender = profilePublic.gender;
			profile.last_name = profilePublic.last_name;
			profile.state_province = profilePublic.state_province;
			profile.status = "";
			profile.twittername = profilePublic.twittername;
			profile.username = profilePublic.username;
			profile.uuid = profilePublic.uuid;
			profile.zip = profilePublic.zip;

			return profile;
		}
	}
}
