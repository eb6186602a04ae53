/*
 * Sends profile, live game data (statistics, achievements, keys, levels, bulk uploads) and ad
 * requests through a ServiceUtil component, and turns the replies into typed objects for caller
 * callbacks. Each Request method builds a URL from BBConfig templates, stores the caller's
 * callback in a per-kind field, and hands ServiceUtil a BaseHandleResponse method to run when the
 * reply arrives. The JSON handlers first run HandleResponseObject, which reads the server's
 * error/message envelope and sets validResponse. A Parse method then maps the full text into a
 * wrapper type and returns its data member. The ad handlers instead split a mixed body into a JSON
 * metadata prefix and binary image bytes. Exactly one instance should exist in the scene, and its
 * Awake must run before any request because Awake creates serviceUtil.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using LitJson;


namespace WelveNix
{
	/// <summary>
	/// Must sit on a GameObject, since Awake attaches the ServiceUtil to that same object.
	/// </summary>
	public class BBServiceAPI : MonoBehaviour
	{

		#region " EVENTS/DELEGATES "
		/// <summary>
		/// Each delegate receives the parsed result plus the ResponseObject that produced it; the
		/// handlers below invoke them only for valid responses.
		/// </summary>
		public delegate void HandleAchievementsMetaCallback(List<AchievementMeta> data, ServiceUtil.ResponseObject responseObject);
		public delegate void HandleAdItemCallback(AdItem ad, ServiceUtil.ResponseObject responseObject);
		public delegate void HandleAdItemWithTextureCallback(AdItemTexture adTexture, ServiceUtil.ResponseObject responseObject);
		public delegate void HandleAdTestCallback(AdItem ad, ServiceUtil.ResponseObject responseObject);
		public delegate void HandleAdTestWithTextureCallback (AdItemTexture adTexture, ServiceUtil.ResponseObject responseObject);
		public delegate void HandleBulkSetLiveDataCallback(bool successfullySet, ServiceUtil.ResponseObject responseObject);
		public delegate void HandleBulkSetProfileAdTrackingCallback(bool successfullySet, ServiceUtil.ResponseObject responseObject);
		public delegate void HandleKeysMetaCallback(List<KeyMeta> data, ServiceUtil.ResponseObject responseObject);
		public delegate void HandleLevelsCallback(List<Level> data, ServiceUtil.ResponseObject responseObject);
		public delegate void HandleProfileCheckCallback(ProfileCheck data, ServiceUtil.ResponseObject responseObject);
		public delegate void HandleProfilePublicCallback(ProfilePublic data, ServiceUtil.ResponseObject responseObject);
		public delegate void HandleProfileSetCallback(ProfileSet data, ServiceUtil.ResponseObject responseObject);
		public delegate void HandleStatisticsMetaCallback(List<StatisticMeta> data, ServiceUtil.ResponseObject responseObject);
		#endregion
			
		#region " PROPERTIES/FIELDS " 
		/// <summary>
		/// Supplies the password hashing for logins, the rewards client told about a successful
		/// login, and the location data for ad URLs, so it must be assigned before any of those
		/// calls.
		/// </summary>
		private ALRENIA _api;
		public ALRENIA api {
			get {return _api;}
			set {_api = value;}
		}
		/// <summary>
		/// Created in Awake on the same GameObject; every request goes through it.
		/// </summary>
		public ServiceUtil serviceUtil;
		public JsonData profileCallback;

        /// <summary>
        /// One stored callback per request kind. Each Request method overwrites its field, and the
        /// matching handler reads it when the reply arrives. A second request of the same kind
        /// issued before the first reply therefore sends both replies to the newer callback.
        /// </summary>
        public HandleStatisticsMetaCallback callbackStatisticsMeta;
        public HandleAchievementsMetaCallback callbackAchievementsMeta;
        public HandleKeysMetaCallback callbackKeysMeta;
        public HandleLevelsCallback callbackLevels;
        public HandleBulkSetLiveDataCallback callbackBulkSetLiveData;
        public HandleBulkSetProfileAdTrackingCallback callbackBulkSetProfileAdTracking;
        public HandleProfilePublicCallback callbackProfilePublic;
        public HandleProfileCheckCallback callbackProfileCheck;
        public HandleProfileSetCallback callbackProfileSet;
        public HandleAdItemCallback callbackAd;
        public HandleAdItemWithTextureCallback callbackAdWithTexture;
        public HandleAdTestCallback callbackAdTest;
        public HandleAdTestWithTextureCallback callbackAdTestWithTexture;

        /// <summary>
        /// Found lazily with FindObjectOfType on first access and then cached. If none exists, it
        /// logs and returns null, and because the cache stays null the scene is searched again on
        /// the next access.
        /// </summary>
        private static BBServiceAPI _instance = null;
        public static BBServiceAPI instance {
            get {
                if (_instance == null) {
                    _instance = (BBServiceAPI)FindObjectOfType(typeof(BBServiceAPI));
                    
                    if (_instance == null) {
                        LogUtil.Log("Could not locate an BBServiceAPI object. You have to have exactly one BBServiceAPI in the scene.");
                    }
                }
                
                return _instance;
            }
        }
        #endregion
        #region " INITIALIZATION "

		/// <summary>
		/// Only logs; Start calls it after Awake has already created serviceUtil.
		/// </summary>
		public void Init()
		{
			LogUtil.Log("BBServiceAPI Init");
		}

		/// <summary>
		/// Awake runs before any Start in the scene, so serviceUtil is already set when other
		/// components issue requests from their Start methods.
		/// </summary>
		void Awake() {
			serviceUtil = gameObject.AddComponent<ServiceUtil>();
		}
		
		// Use this for initialization
		void Start() {
			Init();
			LogUtil.Log("BBServiceAPI Start");
		}
		
		// Update is called once per frame
		void Update () {	
		}
		
		void FixedUpdate () {	
		}
		
		/// <summary>
		/// Clears the cached singleton, so a later access searches the scene again instead of
		/// keeping a destroyed object.
		/// </summary>
		void OnApplicationQuit()
		{
			_instance = null;
		}
		#endregion

        #region " HANDLE RESPONSE (only call these from ServiceUtil)"
		/// <summary>
		/// Like every JSON handler here, it first runs HandleResponseObject to set validResponse.
		/// On failure it only logs and never calls the stored callback, so the caller receives no
		/// notice.
		/// </summary>
		public void BaseHandleResponseProfilePublic(ServiceUtil.ResponseObject responseObject)
		{
			responseObject = HandleResponseObject(responseObject);
			if(responseObject.validResponse)
			{
				LogUtil.Log("SUCCESS retrieved valid response");
                // Parses the whole response text, not just the data node, because
                // ParseProfilePublic maps it into the ProfilePublicResponse wrapper and takes that
                // wrapper's data member.
                ProfilePublic profilePublic = ParseProfilePublic(responseObject.data);
                // callbackProfilePublic must be non-null because it is invoked directly. It holds
                // the callback stored by the most recent profile-by-username or profile-by-uuid
                // request.
                callbackProfilePublic(profilePublic, responseObject);
			}
			else
			{
				LogUtil.Log("ERROR retrieving profile data");
			}
		}

		/// <summary>
		/// Shared by both profile-check requests; on success it hands the parsed ProfileCheck to
		/// callbackProfileCheck.
		/// </summary>
		public void BaseHandleResponseProfileCheck(ServiceUtil.ResponseObject responseObject)
		{
			responseObject = HandleResponseObject(responseObject);
			if(responseObject.validResponse)
			{
				LogUtil.Log("DATA HandleResponseProfileCheck:" + responseObject.data);
				ProfileCheck profileCheck = ParseProfileCheck(responseObject.data);
				callbackProfileCheck(profileCheck, responseObject);
			}
			else
			{
				LogUtil.Log("ERROR retrieving profile data");
			}
		}

		/// <summary>
		/// Used by both login requests. It differs from the check handler only in registering a
		/// found profile with the rewards client before calling back.
		/// </summary>
		public void BaseHandleResponseProfileLogin(ServiceUtil.ResponseObject responseObject)
		{
			responseObject = HandleResponseObject(responseObject);
			if(responseObject.validResponse)
			{
				LogUtil.Log("DATA HandleResponseProfileCheck:" + responseObject.data);
				ProfileCheck profileCheck = ParseProfileCheck(responseObject.data);
				Debug.Log ("BaseHandleResponseProfileLogin: profileCheck.exists " + profileCheck.exists);
				// Only an existing profile is logged in locally, using the uuid, username and hash
				// the server returned. The callback below runs in both cases, so the caller can
				// read exists itself.
				if(profileCheck.exists)
				{
					Debug.Log ("BaseHandleResponseProfileLogin: profileCheck.hash received: " + !string.IsNullOrEmpty(profileCheck.hash));
					// LoginProfileLocal is reached through api.clientApi.rewardsClient, so api
					// must be set before a login reply arrives.
					api.clientApi.rewardsClient.LoginProfileLocal(profileCheck.uuid, profileCheck.username, profileCheck.hash);
				}
				else
				{
					Debug.Log ("BaseHandleResponseProfileLogin: We are NOT logged in... authentication does not exist");
				}
				Debug.Log ("BaseHandleResponseProfileLogin: profileCheck.uuid: " + profileCheck.uuid);
				Debug.Log ("BaseHandleResponseProfileLogin: profileCheck.username: " + profileCheck.username);
				Debug.Log ("BaseHandleResponseProfileLogin: profileCheck.hash received: " + !string.IsNullOrEmpty(profileCheck.hash));
				callbackProfileCheck(profileCheck, responseObject);
			}
			else
			{
				LogUtil.Log("ERROR retrieving profile data");
			}
		}

		/// <summary>
		/// Handles the reply to the POST from RequestProfileSetByUuid; on success the stored
		/// callbackProfileSet gets the parsed ProfileSet.
		/// </summary>
		public void BaseHandleResponseProfileSet(ServiceUtil.ResponseObject responseObject)
		{
			responseObject = HandleResponseObject(responseObject);
			if(responseObject.validResponse)
			{
				LogUtil.Log("DATA HandleResponseProfileCheck:" + responseObject.data);
				ProfileSet profileSet = ParseProfileSet(responseObject.data);
				callbackProfileSet(profileSet, responseObject);
			}
			else
			{
				LogUtil.Log("ERROR retrieving profile data");
			}
		}

		/// <summary>
		/// Follows the same flow as the other meta handlers: validate, parse the full text into the
		/// response wrapper, and pass the wrapper's list to the stored callback.
		/// </summary>
		public void BaseHandleResponseStatisticsMeta(ServiceUtil.ResponseObject responseObject)
		{
			responseObject = HandleResponseObject(responseObject);
			if(responseObject.validResponse)
			{
				LogUtil.Log("SUCCESS retrieved valid response");
				LogUtil.Log("responseObject.www.text" + responseObject.www.text);
				// Parses the full text, so ParseStatisticsMeta can unwrap the
				// StatisticMetaResponse list.
				List<StatisticMeta> data = ParseStatisticsMeta(responseObject.data);
				callbackStatisticsMeta(data, responseObject);
			}
			else
			{
				LogUtil.Log("ERROR retrieving data");
			}
		}		

		/// <summary>
		/// Same flow as the statistics handler, with callbackAchievementsMeta; both achievement
		/// requests route here.
		/// </summary>
		public void BaseHandleResponseAchievementsMeta(ServiceUtil.ResponseObject responseObject)
		{
			responseObject = HandleResponseObject(responseObject);
			if(responseObject.validResponse)
			{
				LogUtil.Log("SUCCESS retrieved valid response");
				List<AchievementMeta> data = ParseAchievementsMeta(responseObject.data);
				callbackAchievementsMeta(data, responseObject);
			}
			else
			{
				LogUtil.Log("ERROR retrieving data");
			}
		}
		/// <summary>
		/// Same flow, delivering a KeyMeta list to callbackKeysMeta.
		/// </summary>
		public void BaseHandleResponseKeysMeta(ServiceUtil.ResponseObject responseObject)
		{
			responseObject = HandleResponseObject(responseObject);
			if(responseObject.validResponse)
			{
				LogUtil.Log("SUCCESS retrieved valid response");
				List<KeyMeta> data = ParseKeysMeta(responseObject.data);
				callbackKeysMeta(data, responseObject);
			}
			else
			{
				LogUtil.Log("ERROR retrieving data");
			}
		}
		/// <summary>
		/// Same flow, delivering a Level list to callbackLevels.
		/// </summary>
		public void BaseHandleResponseLevels(ServiceUtil.ResponseObject responseObject)
		{
			responseObject = HandleResponseObject(responseObject);
			if(responseObject.validResponse)
			{
				LogUtil.Log("SUCCESS retrieved valid response");
				List<Level> data = ParseLevels(responseObject.data);
				callbackLevels(data, responseObject);
			}
			else
			{
				LogUtil.Log("ERROR retrieving data");
			}
		}

		/// <summary>
		/// The reply carries no data to parse. Success is reported as true; on failure the callback
		/// is not called at all, so false is never passed.
		/// </summary>
		public void BaseHandleResponseBulkSetLiveData(ServiceUtil.ResponseObject responseObject)
		{
			responseObject = HandleResponseObject(responseObject);
			if(responseObject.validResponse)
			{
				LogUtil.Log("SUCCESS retrieved valid response - STATS SUBMITTED SUCCESSFULLY");
				callbackBulkSetLiveData(true, responseObject);
			}
			else
			{
				LogUtil.Log("ERROR submitting STATS/ACHIEVEMENTS/LIVEDATA");
			}
		}

		/// <summary>
		/// Same pattern as the live-data bulk handler: true on success, and no callback on failure.
		/// </summary>
		public void BaseHandleResponseBulkSetProfileAdTracking(ServiceUtil.ResponseObject responseObject)
		{
			responseObject = HandleResponseObject(responseObject);
			if(responseObject.validResponse)
			{
				LogUtil.Log("SUCCESS retrieved valid response - AD TRACKING SUBMITTED SUCCESSFULLY");
				callbackBulkSetProfileAdTracking(true, responseObject);
			}
			else
			{
				LogUtil.Log("ERROR submitting AD TRACKING");
			}
		}

		
		/// <summary>
		/// Ad bodies carry a JSON metadata block followed by image bytes. This handler therefore
		/// skips HandleResponseObject and relies on validResponse as it was set before the call.
		/// </summary>
		public void BaseHandleResponseAd(ServiceUtil.ResponseObject responseObject)
		{
			if(responseObject.validResponse)
			{
				LogUtil.Log("SUCCESS retrieving ad data");
				// Logs only the first 399 characters of a long body.
				if(responseObject.www.text.Length > 400)
				{
					LogUtil.Log("text" + responseObject.www.text.Substring(0,399));
				}
				LogUtil.Log("DATA LENGTH:" + responseObject.www.bytes.Length);
				
				int metaContentLength = 0;
				int contentLength = 0;
				int imageContentLength = 0;
				// Header names are compared in lower case, so Content-Length and META-LENGTH both
				// match. A value that is not an integer makes Convert.ToInt32 throw.
				foreach(KeyValuePair<string, string> header in responseObject.www.responseHeaders)
				{
					LogUtil.Log("Header Key:" + header.Key);
					LogUtil.Log("Header Value:" + header.Value);
					if(header.Key.ToLower() == "content-length")
					{
						contentLength = System.Convert.ToInt32(header.Value);
					}
					if(header.Key.ToLower() == "meta-length")
					{
						metaContentLength = System.Convert.ToInt32(header.Value);
					}
				}
				 
				// Example: Content-Length 5000 and Meta-Length 120 give 4880 image bytes, starting
				// at byte 120.
				imageContentLength = (contentLength - metaContentLength);
				LogUtil.Log("contentLength:" + contentLength);
				LogUtil.Log("metaContentLength:" + metaContentLength);
				LogUtil.Log("imageContentLength:" + imageContentLength);
				string metaContent = "";
				// Without a meta-length header, the split point is found in the text: the metadata
				// ends at the first newline followed by a closing brace. For text starting
				// {"a":1\n}, IndexOf gives 6, so the first 8 characters are metadata; with 1000
				// bytes in total, 992 image bytes follow.
				if(metaContentLength == 0)
				{
					// The header length is dropped here, and the actual byte count of the body is
					// used instead.
					contentLength = responseObject.www.bytes.Length;
					
					// If no newline-brace pair exists, IndexOf returns -1, so the substring is the
					// first character alone.
					metaContent = responseObject.www.text.Substring(0, (responseObject.www.text.IndexOf("\n}") + 2));
					metaContentLength = metaContent.Length;
					imageContentLength = (contentLength - metaContentLength);
					LogUtil.Log("re-parsed contentLength:" + contentLength);
					LogUtil.Log("re-parsed metaContentLength:" + metaContentLength);
					LogUtil.Log("re-parsed imageContentLength:" + imageContentLength);
				}
				else
				{
					metaContent = responseObject.www.text.Substring(0,metaContentLength);
				}

				LogUtil.Log("metaContent:" + metaContent);
				// A body that starts with '<' and has no newline-brace pair leaves just "<".
				// Clearing it skips both the metadata parsing and the image copy.
				if(metaContent == "<")
				{
					metaContent = "";
				}
				
				AdItem ad = new AdItem();
				// dataLength is set even when no metadata is parsed. In that case the callback
				// gets a length, with data and meta left as AdItem's constructor set them.
				ad.dataLength = imageContentLength;
				if(!string.IsNullOrEmpty(metaContent))
				{	
					byte[] imageContent = new byte[imageContentLength];
					// The metadata length, counted in characters, is used as the byte offset of
					// the image. This holds only while every metadata character is encoded as one
					// byte.
					System.Array.Copy(responseObject.www.bytes, metaContentLength, imageContent, 0, imageContentLength);
				
					// JsonMapper maps the metadata JSON onto AdMeta fields. A malformed block
					// throws here, and the callback is not reached.
					AdMeta adMeta = JsonMapper.ToObject<AdMeta>(metaContent);
					ad.meta = adMeta;
					LogUtil.Log("adMeta.adid:" + adMeta.adid);
					LogUtil.Log("adMeta.compression:" + adMeta.compression);
					LogUtil.Log("adMeta.HasReward:" + adMeta.HasReward);
					LogUtil.Log("adMeta.height:" + adMeta.height);
					LogUtil.Log("adMeta.width:" + adMeta.width);
					LogUtil.Log("adMeta.type:" + adMeta.type);
					
					ad.data = imageContent;
					ad.dataLength = imageContentLength;
					imageContent = null;
				}
				// Called for every valid response, whether or not metadata was parsed.
				callbackAd(ad, responseObject);
			}
			else
			{
				LogUtil.Log("ERROR retrieving ad data");
			}
			
		}
		
		/// <summary>
		/// Uses the same split as BaseHandleResponseAd, but decodes the image bytes into a
		/// Texture2D instead of returning them raw.
		/// </summary>
		public void BaseHandleResponseAdWithTexture2D(ServiceUtil.ResponseObject responseObject)
		{
			if(responseObject.validResponse)
			{
				LogUtil.Log("SUCCESS retrieving ad data");
				if(responseObject.www.text.Length > 400)
				{
					LogUtil.Log("text" + responseObject.www.text.Substring(0,399));
				}
				LogUtil.Log("DATA LENGTH:" + responseObject.www.bytes.Length);
				
				int metaContentLength = 0;
				int contentLength = 0;
				int imageContentLength = 0;
				foreach(KeyValuePair<string, string> header in responseObject.www.responseHeaders)
				{
					LogUtil.Log("Header Key:" + header.Key);
					LogUtil.Log("Header Value:" + header.Value);
					if(header.Key.ToLower() == "content-length")
					{
						contentLength = System.Convert.ToInt32(header.Value);
					}
					if(header.Key.ToLower() == "meta-length")
					{
						metaContentLength = System.Convert.ToInt32(header.Value);
					}
				}
				 
				imageContentLength = (contentLength - metaContentLength);
				LogUtil.Log("contentLength:" + contentLength);
				LogUtil.Log("metaContentLength:" + metaContentLength);
				LogUtil.Log("imageContentLength:" + imageContentLength);
				string metaContent = "";
				if(metaContentLength == 0)
				{
					contentLength = responseObject.www.bytes.Length;
					
					metaContent = responseObject.www.text.Substring(0, (responseObject.www.text.IndexOf("\n}") + 2));
					metaContentLength = metaContent.Length;
					imageContentLength = (contentLength - metaContentLength);
					LogUtil.Log("re-parsed contentLength:" + contentLength);
					LogUtil.Log("re-parsed metaContentLength:" + metaContentLength);
					LogUtil.Log("re-parsed imageContentLength:" + imageContentLength);
				}
				else
				{
					metaContent = responseObject.www.text.Substring(0,metaContentLength);
				}
				LogUtil.Log("metaContent:" + metaContent);
				if(metaContent == "<")
				{
					metaContent = "";
				}
				
				// Without metadata, the callback receives an AdItemTexture with no texture
				// assigned and dataLength left unset.
				AdItemTexture ad = new AdItemTexture();
			
				if(!string.IsNullOrEmpty(metaContent))
				{	
					byte[] imageContent = new byte[imageContentLength];
					System.Array.Copy(responseObject.www.bytes, metaContentLength, imageContent, 0, imageContentLength);
				
					AdMeta adMeta = JsonMapper.ToObject<AdMeta>(metaContent);
					ad.meta = adMeta;
					LogUtil.Log("adMeta.adid:" + adMeta.adid);
					LogUtil.Log("adMeta.compression:" + adMeta.compression);
					LogUtil.Log("adMeta.HasReward:" + adMeta.HasReward);
					LogUtil.Log("adMeta.height:" + adMeta.height);
					LogUtil.Log("adMeta.width:" + adMeta.width);
					LogUtil.Log("adMeta.type:" + adMeta.type);
					// The metadata width and height only size the initial texture. LoadImage
					// replaces the size and format with those of the decoded PNG or JPG data.
					Texture2D texture = new Texture2D(adMeta.width, adMeta.height);
					texture.LoadImage(imageContent);
					ad.texture2D = texture;
					ad.dataLength = imageContentLength;
					imageContent = null;
				}
				callbackAdWithTexture(ad, responseObject);
			}
			else
			{
				LogUtil.Log("ERROR retrieving ad data");
			}
			
		}
		
		/// <summary>
		/// A variant with no fallback split. With no meta-length header, metaContentLength stays 0,
		/// so metaContent is empty and all Content-Length bytes from offset 0 are treated as image.
		/// </summary>
		public void BaseHandleResponseAdTest(ServiceUtil.ResponseObject responseObject)
		{
			if(responseObject.validResponse)
			{
				LogUtil.Log("SUCCESS retrieving ad data");
				if(responseObject.www.text.Length > 400)
				{
					LogUtil.Log("text" + responseObject.www.text.Substring(0,399));
				}
				LogUtil.Log("DATA LENGTH:" + responseObject.www.bytes.Length);
				
				int metaContentLength = 0;
				int contentLength = 0;
				int imageContentLength = 0;
				foreach(KeyValuePair<string, string> header in responseObject.www.responseHeaders)
				{
					LogUtil.Log("Header Key:" + header.Key);
					LogUtil.Log("Header Value:" + header.Value);
					if(header.Key.ToLower() == "content-length")
					{
						contentLength = System.Convert.ToInt32(header.Value);
					}
					if(header.Key.ToLower() == "meta-length")
					{
						metaContentLength = System.Convert.ToInt32(header.Value);
					}
				}
				 
				imageContentLength = (contentLength - metaContentLength);
				LogUtil.Log("contentLength:" + contentLength);
				LogUtil.Log("metaContentLength:" + metaContentLength);
				LogUtil.Log("imageContentLength:" + imageContentLength);
				
				string metaContent = responseObject.www.text.Substring(0,metaContentLength);
				byte[] imageContent = new byte[imageContentLength];
				// The image bytes are copied before the '<' check, so they reach the callback even
				// when the metadata is cleared.
				System.Array.Copy(responseObject.www.bytes, metaContentLength, imageContent, 0, imageContentLength);
				LogUtil.Log("metaContent:" + metaContent);
				if(metaContent == "<")
				{
					metaContent = "";
				}
				
				AdItem ad = new AdItem();
			
				if(!string.IsNullOrEmpty(metaContent))
				{	
				
					AdMeta adMeta = JsonMapper.ToObject<AdMeta>(metaContent);
					ad.meta = adMeta;
					LogUtil.Log("adMeta.adid:" + adMeta.adid);
					LogUtil.Log("adMeta.compression:" + adMeta.compression);
					LogUtil.Log("adMeta.HasReward:" + adMeta.HasReward);
					LogUtil.Log("adMeta.height:" + adMeta.height);
					LogUtil.Log("adMeta.width:" + adMeta.width);
					LogUtil.Log("adMeta.type:" + adMeta.type);
					// Logs at most the first 399 characters of the image bytes, read with the
					// platform default encoding.
					if(imageContent.Length > 400)
					{
						LogUtil.Log("content:" + System.Text.Encoding.Default.GetString(imageContent).Substring(0,399));
					}else
					{
						LogUtil.Log("content:" + System.Text.Encoding.Default.GetString(imageContent));
					}
					// The texture is decoded and destroyed at once; nothing from it reaches the
					// callback, which gets the raw bytes below.
					Texture2D texture = new Texture2D(adMeta.width, adMeta.height);
					texture.LoadImage(imageContent);
					Destroy(texture);
				}
				// Unlike BaseHandleResponseAd, data and dataLength are filled here even when no
				// metadata was parsed.
				ad.data = imageContent;
				ad.dataLength = imageContentLength;
				imageContent = null;
				
				callbackAdTest(ad, responseObject);
			}
			else
			{
				LogUtil.Log("ERROR retrieving ad data");
			}
			
		}
		
		/// <summary>
		/// Takes the texture that Unity's WWW already decoded from the body and pairs it with an
		/// empty AdMeta; no metadata split happens here.
		/// </summary>
		public void BaseHandleResponseAdTestWithTexture2D(ServiceUtil.ResponseObject responseObject)
		{
			if(responseObject.validResponse)
			{
				LogUtil.Log("SUCCESS retrieving ad data");
				AdMeta adMeta = new AdMeta();
				AdItemTexture ad = new AdItemTexture();

				ad.texture2D = responseObject.www.texture;
				ad.meta = adMeta;
				
				callbackAdTestWithTexture(ad, responseObject);
			}
			else
			{
				LogUtil.Log("ERROR retrieving ad data");
			}
		}
		
		#endregion
        #region " GENERAL/COMMON UTILITY FUNCS"

		/// <summary>
		/// Concatenates host and path without adding a separator, so any slash between them must
		/// come from the BBConfig values.
		/// </summary>
		public string GetPathRewardsApi()
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append(BBConfig.API_REWARDS_HOST);
			stringBuilder.Append(BBConfig.API_PATH);
			return stringBuilder.ToString();
		}
		
		/// <summary>
		/// Same as GetPathRewardsApi, but with the live host.
		/// </summary>
		public string GetPathLiveApi()
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append(BBConfig.API_LIVE_HOST);
			stringBuilder.Append(BBConfig.API_PATH);
			return stringBuilder.ToString();
		}
		#endregion
        #region " PROFILE API METHODS "

		public void RequestProfileByUsername(string username, HandleProfilePublicCallback callback)
		{
			// The username is URL-escaped before going into the template, so characters such as
			// spaces or '&' arrive as part of the value.
			string url = string.Format(BBConfig.API_REWARDS_PROFILE_GET_BY_USERNAME, WWW.EscapeURL(username));
			LogUtil.Log("RequestProfileByUsername");
			LogUtil.Log("url:" + url);
			LogUtil.Log("callback:" + callback);
			
			// Overwrites callbackProfilePublic, which BaseHandleResponseProfilePublic reads when
			// the reply arrives; RequestProfileByUuid shares the same field.
			callbackProfilePublic = callback;
			
			ServiceUtil.HandleResponseObjectCallback responseCallback;
			responseCallback = BaseHandleResponseProfilePublic;
			serviceUtil.Request(url, responseCallback);
		}
		
		public void RequestProfileByUuid(string uuid, HandleProfilePublicCallback callback)
		{
			string url = string.Format(BBConfig.API_REWARDS_PROFILE_GET_BY_UUID, uuid);			
			// Unlike the username lookup, this URL is passed through
			// serviceUtil.EnsureUrlUniqueByTime before the request.
			url = serviceUtil.EnsureUrlUniqueByTime(url);
			LogUtil.Log("RequestProfileByUuid");
			LogUtil.Log("url:" + url);
			LogUtil.Log("callback:" + callback);
			
			callbackProfilePublic = callback;
			
			ServiceUtil.HandleResponseObjectCallback responseCallback;
			responseCallback = BaseHandleResponseProfilePublic;
			serviceUtil.Request(url, responseCallback);
		}
		
		public void RequestProfileSetByUuid(Profile profile, HandleProfileSetCallback callback)
		{
			string url = string.Format(BBConfig.API_REWARDS_PROFILE_SET_BY_UUID, profile.uuid);
			LogUtil.Log("RequestSetProfileByUuid");
			LogUtil.Log("url:" + url);
			LogUtil.Log("callback:" + callback);
			
			callbackProfileSet = callback;
			
			Dictionary<string, string> dataToSend = new Dictionary<string,string>();
			// The whole Profile is serialized with JsonMapper and posted as the single form field
			// @data.
			string data = JsonMapper.ToJson(profile);
			dataToSend.Add("@data", data);
			
			ServiceUtil.HandleResponseObjectCallback responseCallback;
			responseCallback = BaseHandleResponseProfileSet;
			serviceUtil.Request(ServiceUtil.RequestType.HTTP_POST, url, dataToSend, responseCallback);
		}

		public void RequestProfileCheckByUsername(string username, HandleProfileCheckCallback callback)
		{
			string url = string.Format(BBConfig.API_REWARDS_PROFILE_CHECK_EXISTS_BY_USERNAME, WWW.EscapeURL(username));
			LogUtil.Log("RequestProfileCheckByUsername");
			LogUtil.Log("url:" + url);
			LogUtil.Log("callback:" + callback);
			
			callbackProfileCheck = callback;
			
			ServiceUtil.HandleResponseObjectCallback responseCallback;
			responseCallback = BaseHandleResponseProfileCheck;
			// A POST with no form fields; the username travels only in the URL.
			serviceUtil.Request(ServiceUtil.RequestType.HTTP_POST, url, responseCallback);
		}

		public void RequestProfileCheckByUuid(string uuid, HandleProfileCheckCallback callback)
		{
			string url = string.Format(BBConfig.API_REWARDS_PROFILE_CHECK_EXISTS_BY_UUID, uuid);
			LogUtil.Log("RequestProfileCheckByUuid");
			LogUtil.Log("url:" + url);
			LogUtil.Log("callback:" + callback);
			
			callbackProfileCheck = callback;
			
			ServiceUtil.HandleResponseObjectCallback responseCallback;
			responseCallback = BaseHandleResponseProfileCheck;
			serviceUtil.Request(ServiceUtil.RequestType.HTTP_POST, url, responseCallback);
		}

		public void RequestProfileLoginByUsername(string username, string password, HandleProfileCheckCallback callback)
		{
			password = api.CalculateBase64SHA1TrimASCII(password);
			string url = BBConfig.API_REWARDS_PROFILE_LOGIN_BY_USERNAME_BY_HASH;
			LogUtil.Log("RequestProfileLoginByUsername");
			LogUtil.Log("url:" + url);
			LogUtil.Log("callback:" + callback);
			
			callbackProfileCheck = callback;

			Dictionary<string, string> dataToSend = new Dictionary<string, string>();
			dataToSend.Add("@username", username);
			dataToSend.Add("@hash", password);
			
			ServiceUtil.HandleResponseObjectCallback responseCallback;
			responseCallback = BaseHandleResponseProfileLogin;
			serviceUtil.Request(ServiceUtil.RequestType.HTTP_POST, url, dataToSend, responseCallback);
		}

		public void RequestProfileLoginByUuid(string uuid, string password, HandleProfileCheckCallback callback)
		{
			password = api.CalculateBase64SHA1TrimASCII(password);
			string url = BBConfig.API_REWARDS_PROFILE_LOGIN_BY_UUID_BY_HASH;
			LogUtil.Log("RequestProfileLoginByUuid");
			LogUtil.Log("url:" + url);
			LogUtil.Log("callback:" + callback);
			
			callbackProfileCheck = callback;

			Dictionary<string, string> dataToSend = new Dictionary<string, string>();
			dataToSend.Add("@uuid", uuid);
			dataToSend.Add("@hash", password);
			
			ServiceUtil.HandleResponseObjectCallback responseCallback;
			responseCallback = BaseHandleResponseProfileLogin;
			serviceUtil.Request(ServiceUtil.RequestType.HTTP_POST, url, dataToSend, responseCallback);
		}
		#endregion
        #region " LIVE API METHODS"
            #region " Achievements Live API"
		           /// <summary>
		           /// The live-data GETs share one shape: format a BBConfig template with the ids,
		           /// store the callback, and route the reply to the matching meta handler.
		           /// </summary>
		           public void RequestAchievementsMetaByGameId(string gameId, HandleAchievementsMetaCallback callback)
					{
						string url = string.Format(BBConfig.API_LIVE_ACHIEVEMENT_META_GET, gameId);
						LogUtil.Log("RequestAchievementsMetaByGameId");
						LogUtil.Log("url:" + url);
						LogUtil.Log("callback:" + callback);
						
						callbackAchievementsMeta = callback;
						
						ServiceUtil.HandleResponseObjectCallback responseCallback;
						responseCallback = BaseHandleResponseAchievementsMeta;
						serviceUtil.Request(url, responseCallback);
					}
					
					/// <summary>
					/// Uses the same handler and callback field as the meta request, so its reply
					/// is parsed as an AchievementMeta list.
					/// </summary>
					public void RequestAchievementsByGameIdByProfileId(string gameId, string profileId, HandleAchievementsMetaCallback callback)
					{
						string url = string.Format(BBConfig.API_LIVE_ACHIEVEMENT_GET, gameId, profileId);
						LogUtil.Log("RequestAchievementsMetaByGameId");
						LogUtil.Log("url:" + url);
						LogUtil.Log("callback:" + callback);
						
						callbackAchievementsMeta = callback;
						
						ServiceUtil.HandleResponseObjectCallback responseCallback;
						responseCallback = BaseHandleResponseAchievementsMeta;
						serviceUtil.Request(url, responseCallback);
					}
			#endregion
			#region " Keys Live API"
					public void RequestKeysMetaByGameId(string gameId, HandleKeysMetaCallback callback)
					{
						string url = string.Format(BBConfig.API_LIVE_KEY_META_GET, gameId);
						LogUtil.Log("RequestKeyMetaByGameId");
						LogUtil.Log("url:" + url);
						LogUtil.Log("callback:" + callback);
						
						callbackKeysMeta = callback;
						
						ServiceUtil.HandleResponseObjectCallback responseCallback;
						responseCallback = BaseHandleResponseKeysMeta;
						serviceUtil.Request(url, responseCallback);
					}
			#endregion
			#region " Statistics Live API"
					public void RequestStatisticsMetaByGameId(string gameId, HandleStatisticsMetaCallback callback)
					{
						string url = string.Format(BBConfig.API_LIVE_STATISTIC_META_GET, gameId);
						LogUtil.Log("RequestStatisticsMetaByGameId");
						LogUtil.Log("url:" + url);
						LogUtil.Log("callback:" + callback);
						
						callbackStatisticsMeta = callback;
						
						ServiceUtil.HandleResponseObjectCallback responseCallback;
						responseCallback = BaseHandleResponseStatisticsMeta;
						serviceUtil.Request(url, responseCallback);
					}
			#endregion
			#region " Level Live API"
					public void RequestLevelsMetaByGameId(string gameId, HandleLevelsCallback callback)
					{
						string url = string.Format(BBConfig.API_LIVE_LEVEL_META_GET, gameId);
						LogUtil.Log("RequestLevelsMetaByGameId");
						LogUtil.Log("url:" + url);
						LogUtil.Log("callback:" + callback);
						
						callbackLevels = callback;
						
						ServiceUtil.HandleResponseObjectCallback responseCallback;
						responseCallback = BaseHandleResponseLevels;
						serviceUtil.Request(url, responseCallback);
					}
			#endregion

		#region " Bulk Set Live Data"

		/// <summary>
		/// statistics and achievements must be non-null, since both are enumerated for logging
		/// before the set is serialized.
		/// </summary>
		public void RequestBulkSetLiveData(BulkUploadSet bulkUploadSet, HandleBulkSetLiveDataCallback callback)
		{
			string url = BBConfig.API_LIVE_BULK_SET;
			LogUtil.Log("RequestBulkSetLiveData");
			LogUtil.Log("url:" + url);
			LogUtil.Log("callback:" + callback);
			
			callbackBulkSetLiveData = callback;
			
			Dictionary<string, string> dataToSend = new Dictionary<string,string>();

			LogUtil.Log("bulkUploadSet.clientId:" + bulkUploadSet.clientId);
			LogUtil.Log("bulkUploadSet.profileId:" + bulkUploadSet.profileId);
			foreach(Statistic statistic in bulkUploadSet.statistics)
			{
				LogUtil.Log("bulkUploadSet.statistic.key:" + statistic.key);
				LogUtil.Log("bulkUploadSet.statistic.value:" + statistic.value);
			}
			foreach(Achievement achievement in bulkUploadSet.achievements)
			{
				LogUtil.Log("bulkUploadSet.achievement.key:" + achievement.key);
				LogUtil.Log("bulkUploadSet.achievement.value:" + achievement.value);
			}

			// JsonMapper serializes the whole set, including clientId, profileId and both lists,
			// into the single form field @data.
			string data = JsonMapper.ToJson(bulkUploadSet);
			dataToSend.Add("@data", data);
			
			LogUtil.Log("@data:" + data);
			
			ServiceUtil.HandleResponseObjectCallback responseCallback;
			responseCallback = BaseHandleResponseBulkSetLiveData;
			serviceUtil.Request(ServiceUtil.RequestType.HTTP_POST, url, dataToSend, responseCallback);
		}
		#endregion
		
		#endregion

        #region " AD METHODS " 
		/// <summary>
		/// InvariantCulture keeps the decimal point a period on every device locale, so a latitude
		/// of 51.5 is written 51.5 and not 51,5. The four values fill BBConfig.BBAD_AD_GEO_PARAMS
		/// in the order latitude, longitude, horizontal accuracy, vertical accuracy, and the result
		/// is appended to the URL as is.
		/// </summary>
		public string AppendGeolocationParams(string url)
		{
			string latitude = System.Convert.ToString(api.clientApi.adClient.locationData.latitude, System.Globalization.CultureInfo.InvariantCulture);
			string longitude = System.Convert.ToString(api.clientApi.adClient.locationData.longitude, System.Globalization.CultureInfo.InvariantCulture);
			string horizontalAccuracy = System.Convert.ToString(api.clientApi.adClient.locationData.horizontalAccuracy, System.Globalization.CultureInfo.InvariantCulture);
			string verticalAccuracy = System.Convert.ToString(api.clientApi.adClient.locationData.verticalAccuracy, System.Globalization.CultureInfo.InvariantCulture);

			string geoParams = string.Format(BBConfig.BBAD_AD_GEO_PARAMS, new object[]{latitude,longitude,horizontalAccuracy,verticalAccuracy});
			url += geoParams;
			return url;
		}
		/// <summary>
		/// The geolocation parameters are appended to every ad URL built here, so api and its
		/// location data must be set first.
		/// </summary>
		public void RequestAd(string gameId, AdQueueItem item, HandleAdItemCallback callback)
		{
			//representation of requesting an ad with the sdk
			string url = string.Format(BBConfig.BBAD_AD_ITEM_PATH, new object[]{gameId, item.placeholderId, item.compression, item.type});
			url = AppendGeolocationParams(url);
			LogUtil.Log("RequestAd");
			LogUtil.Log("url:" + url);
			LogUtil.Log("callback:" + callback);
			
			
			callbackAd = callback;
			
			ServiceUtil.HandleResponseObjectCallback responseCallback;
			// The closure puts this request's callback back into callbackAd just before handling.
			// Each ad reply therefore reaches the callback passed with its own request, even if
			// another RequestAd call replaced the field in the meantime.
			responseCallback = delegate(ServiceUtil.ResponseObject responseObject) { callbackAd = callback; BaseHandleResponseAd(responseObject); };
			serviceUtil.Request(url, responseCallback);
		}
		
		public void RequestAd(string gameId, int placeholderId, int compression, string type, HandleAdItemCallback callback)
		{
			//representation of requesting an ad with the sdk
			string url = string.Format(BBConfig.BBAD_AD_ITEM_PATH, new object[]{gameId, placeholderId, compression, type});
			url = AppendGeolocationParams(url);
			LogUtil.Log("RequestAd");
			LogUtil.Log("url:" + url);
			LogUtil.Log("callback:" + callback);
			
			
			callbackAd = callback;
			
			ServiceUtil.HandleResponseObjectCallback responseCallback;
			responseCallback = delegate(ServiceUtil.ResponseObject responseObject) { callbackAd = callback; BaseHandleResponseAd(responseObject); };
			serviceUtil.Request(url, responseCallback);
		}
		
		/// <summary>
		/// Fixes compression to 0 and type to png. It passes the handler method directly, without
		/// the closure RequestAd uses, so a later RequestAdAsTexture2D call redirects an earlier
		/// reply to the later callback.
		/// </summary>
		public void RequestAdAsTexture2D(string gameId, int placeholderId, HandleAdItemWithTextureCallback callback)
		{
			//representation of requesting an ad with the sdk
			string url = string.Format(BBConfig.BBAD_AD_ITEM_PATH, new object[]{gameId, placeholderId, 0, "png"});
			url = AppendGeolocationParams(url);
			LogUtil.Log("RequestAdAsTexture2D");
			LogUtil.Log("url:" + url);
			LogUtil.Log("callback:" + callback);
			
			
			callbackAdWithTexture = callback;
			
			ServiceUtil.HandleResponseObjectCallback responseCallback;
			responseCallback = BaseHandleResponseAdWithTexture2D;
			serviceUtil.Request(url, responseCallback);
		}
		
		/// <summary>
		/// The caller supplies the full URL, so no geolocation parameters are added; the reply goes
		/// to BaseHandleResponseAdTestWithTexture2D.
		/// </summary>
		public void RequestAdTest(string url, HandleAdTestWithTextureCallback callback)
		{
			//representation of requesting an ad with the sdk
			LogUtil.Log("RequestAdTest");
			LogUtil.Log("url:" + url);
			LogUtil.Log("callback:" + callback);
			
			
			callbackAdTestWithTexture = callback;
			
			ServiceUtil.HandleResponseObjectCallback responseCallback;
			responseCallback = BaseHandleResponseAdTestWithTexture2D;
			serviceUtil.Request(url, responseCallback);
		}
		#endregion
		
        #region " AD TRACKING BULK METHODS"	
		public void RequestBulkSetProfileAdTracking(ProfileAdTracking profileAdTracking, HandleBulkSetProfileAdTrackingCallback callback)
			{
				string url = BBConfig.API_PROFILE_AD_TRACKING_BULK_SET;
				LogUtil.Log("RequestBulkSetProfileAdTracking");
				LogUtil.Log("url:" + url);
				LogUtil.Log("callback:" + callback);
				
				callbackBulkSetProfileAdTracking = callback;
				
				Dictionary<string, string> dataToSend = new Dictionary<string,string>();
	
	
				string data = JsonMapper.ToJson(profileAdTracking);
				dataToSend.Add("@data", data);
				
				LogUtil.Log("@data:" + data);
				
				ServiceUtil.HandleResponseObjectCallback responseCallback;
				responseCallback = BaseHandleResponseBulkSetProfileAdTracking;
				serviceUtil.Request(ServiceUtil.RequestType.HTTP_POST, url, dataToSend, responseCallback);
			}
		#endregion
        #region " BB CROSS API FUNCS "
		/// <summary>
		/// Expects a JSON object with an integer error and a string message, where error 0 marks
		/// the response valid. For {"error":0,"message":"ok","data":[...]}, the full text goes into
		/// data and the data node into dataValue; error 3 sets validResponse to false. A JSON value
		/// that is not an object leaves validResponse as it came in.
		/// </summary>
		public ServiceUtil.ResponseObject HandleResponseObject(ServiceUtil.ResponseObject responseObject)
		{
			if(responseObject.www.text != null)
			{
				JsonData jsonObject = JsonMapper.ToObject(responseObject.www.text);
				if(jsonObject.IsObject)
				{
					
					int error = (int)jsonObject["error"]; 
					string message = (string)jsonObject["message"];
					responseObject.error = error;
					responseObject.message = message;
					
					LogUtil.Log("STATUS/ERROR:" + error);
					LogUtil.Log("STATUS/ERROR MESSAGE:" + message);
					if(error == 0)
					{
						LogUtil.Log("STATUS/DATA NODE:" + jsonObject["data"]);
						// data keeps the full text, envelope included, because the Parse methods
						// map it into the Response wrapper types and read their data member.
						responseObject.data = responseObject.www.text;
						responseObject.dataValue = jsonObject["data"];
						responseObject.validResponse = true;
					}
					else
					{
						LogUtil.LogError("ERROR - Good response but problem with data, see message.");
						responseObject.validResponse = false;
					}
				}
			}
			else
			{
				LogUtil.LogError("ERROR - NO DATA");
				responseObject.validResponse = false;
			}
			return responseObject;
		}
		#endregion
			
        #region " DATA TYPE PARSE FUNCTIONS "
        /// <summary>
        /// Parses the text into a JsonData tree and delegates to the JsonData overload.
        /// </summary>
        public LocalConfig ParseLocalConfig(string data)
        {
            LocalConfig localConfig = ParseLocalConfig(JsonMapper.ToObject(data));
            return localConfig;
        }

        /// <summary>
        /// Round-trips the node through ToJson into a typed LocalConfig; a node that is not an
        /// object yields a new default LocalConfig.
        /// </summary>
        public LocalConfig ParseLocalConfig(JsonData data)
        {
            LocalConfig localConfig = new LocalConfig();
            if (data.IsObject)
            {
				localConfig = JsonMapper.ToObject<LocalConfig>(data.ToJson());
            }
            return localConfig;
        }

		public string GetDataStringLocalConfig(LocalConfig localConfig)
		{
			string data = JsonMapper.ToJson(localConfig);
			return data;
		}
			
		/// <summary>
		/// The profile parsers share one pattern: map the full response text into a wrapper and
		/// return its data member.
		/// </summary>
		public Profile ParseProfile(string data)
        {
            Profile profile = new Profile();
			profile = ParseProfileResponse(data).data;
            return profile;
        }
		
		/// <summary>
		/// Null or empty text returns a freshly constructed wrapper without calling JsonMapper, so
		/// the data read from it is whatever that constructor leaves.
		/// </summary>
		public ProfileResponse ParseProfileResponse(string data)
        {
            ProfileResponse profileResponse = new ProfileResponse();
            if (!string.IsNullOrEmpty(data))
            {
				profileResponse = JsonMapper.ToObject<ProfileResponse>(data);
            }
            return profileResponse;
        }
		
		public ProfilePublic ParseProfilePublic(string data)
        {
            ProfilePublic profilePublic = new ProfilePublic();
			profilePublic = ParseProfilePublicResponse(data).data;
            return profilePublic;
        }
		
		public ProfilePublicResponse ParseProfilePublicResponse(string data)
        {
            ProfilePublicResponse profilePublicResponse = new ProfilePublicResponse();
            if (!string.IsNullOrEmpty(data))
            {
				profilePublicResponse = JsonMapper.ToObject<ProfilePublicResponse>(data);
            }
            return profilePublicResponse;
        }

		public ProfileCheck ParseProfileCheck(string data)
        {
            ProfileCheck profileCheck = new ProfileCheck();
            profileCheck = ParseProfileCheckResponse(data).data;
            return profileCheck;
        }

        public ProfileCheckResponse ParseProfileCheckResponse(string data)
        {
            ProfileCheckResponse profileCheckResponse = new ProfileCheckResponse();
            if (!string.IsNullOrEmpty(data))
            {
                profileCheckResponse = JsonMapper.ToObject<ProfileCheckResponse>(data);
            }
            return profileCheckResponse;
        }

		public ProfileSet ParseProfileSet(string data)
        {
            ProfileSet profileSet = new ProfileSet();
            profileSet = ParseProfileSetResponse(data).data;
            return profileSet;
        }

        public ProfileSetResponse ParseProfileSetResponse(string data)
        {
            ProfileSetResponse profileSetResponse = new ProfileSetResponse();
            if (!string.IsNullOrEmpty(data))
            {
                profileSetResponse = JsonMapper.ToObject<ProfileSetResponse>(data);
            }
            return profileSetResponse;
        }

		/// <summary>
		/// Unwraps the statistics list from StatisticMetaResponse; empty text gives that wrapper's
		/// default data.
		/// </summary>
		public List<StatisticMeta> ParseStatisticsMeta(string data)
        {
            List<StatisticMeta> statisticsMeta = new List<StatisticMeta>();
			statisticsMeta = ParseStatisticsMetaResponse(data).data;
            return statisticsMeta;
        }
		
		public StatisticMetaResponse ParseStatisticsMetaResponse(string data)
        {
            StatisticMetaResponse statisticMetaResponse = new StatisticMetaResponse();
            if (!string.IsNullOrEmpty(data))
            {
				statisticMetaResponse = JsonMapper.ToObject<StatisticMetaResponse>(data);
            }
            return statisticMetaResponse;
        }
		
		/// <summary>
		/// Unwraps the achievements list from AchievementMetaResponse, following the same
		/// empty-text rule.
		/// </summary>
		public List<AchievementMeta> ParseAchievementsMeta(string data)
        {
            List<AchievementMeta> achievementsMeta = new List<AchievementMeta>();
			achievementsMeta = ParseAchievementMetaResponse(data).data;
            return achievementsMeta;
        }
		
		public AchievementMetaResponse ParseAchievementMetaResponse(string data)
        {
			AchievementMetaResponse achievementMetaResponse = new AchievementMetaResponse();
            if (!string.IsNullOrEmpty(data))
            {
				achievementMetaResponse = JsonMapper.ToObject<AchievementMetaResponse>(data);
            }
            return achievementMetaResponse;
        }
		
		/// <summary>
		/// Unwraps the level list from LevelResponse, following the same empty-text rule.
		/// </summary>
		public List<Level> ParseLevels(string data)
        {
            List<Level> levels = new List<Level>();
			levels = ParseLevelResponse(data).data;
            return levels;
        }

		public LevelResponse ParseLevelResponse(string data)
        {
            LevelResponse levelResponse = new LevelResponse();
            if (!string.IsNullOrEmpty(data))
            {
				levelResponse = JsonMapper.ToObject<LevelResponse>(data);
            }
            return levelResponse;
        }

		/// <summary>
		/// Unwraps the key list from KeyMetaResponse, following the same empty-text rule.
		/// </summary>
		public List<KeyMeta> ParseKeysMeta(string data)
        {
            List<KeyMeta> keysMeta = new List<KeyMeta>();
			keysMeta = ParseKeyMetaResponse(data).data;
            return keysMeta;
        }
		
		
		public KeyMetaResponse ParseKeyMetaResponse(string data)
        {
            KeyMetaResponse keyMetaResponse = new KeyMetaResponse();
            if (!string.IsNullOrEmpty(data))
            {
				keyMetaResponse = JsonMapper.ToObject<KeyMetaResponse>(data);
            }
            return keyMetaResponse;
        }
		#endregion
		
	}
}
