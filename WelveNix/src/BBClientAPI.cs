/*
 * Holds the client components on one GameObject. Awake adds LiveWebClient, RewardsClient and
 * AdClient there and gives each the ALRENIA on the same object, while Start looks up the
 * BBServiceAPI. A later api assignment is passed on to the three children. The instance is found
 * with FindObjectOfType and cleared on quit.
 */
using UnityEngine;

using WelveNix;

namespace WelveNix
{
    public class BBClientAPI : MonoBehaviour
    {
        #region START Singleton
        private static BBClientAPI _instance = null;

        public static BBClientAPI instance {
            get {
                if( _instance == null ) {
                    _instance = FindObjectOfType( typeof( BBClientAPI ) ) as BBClientAPI;

                    if( _instance == null )
                        LogUtil.Log( "Could not locate an BBClientAPI object. You have to have exactly one BBClientAPI in the scene." );
                }

                return _instance;
            }
        }
        #endregion

        #region Member Fields

        // child components
        public BBServiceAPI bbServiceApi                 = null;
        public LiveWebClient liveClient                  = null;
        public RewardsClient rewardsClient               = null;
        public AdClient adClient                         = null;
        #endregion

        #region Delegates
        #endregion

        #region Properties
        private ALRENIA _api;
        /// <summary>
        /// Forwards only once Awake has created the children; it checks just liveClient, relying on
        /// Awake creating all three together.
        /// </summary>
        public ALRENIA api                           { get { return _api; } set {_api = value; if (liveClient != null) { liveClient.api = value; rewardsClient.api = value; adClient.api = value; } } }
        public void Init() {
            LogUtil.Log("BBClientAPI Init");
            // The BBServiceAPI that ALRENIA added, looked up in Start, so bbServiceApi stays null
            // through every Awake.
            bbServiceApi = GetComponent<BBServiceAPI>();
        }
        #endregion

        #region Constructor and Awake
        void Awake()
        {
            // AddComponent runs each child's Awake at once, but their Start runs later, so the api
            // assigned below is in place when AdClient.Start reads it.
            liveClient = gameObject.AddComponent<LiveWebClient>();
            rewardsClient = gameObject.AddComponent<RewardsClient>();
            adClient = gameObject.AddComponent<AdClient>();

            // ALRENIA adds this component in its Awake, before it can assign api: take it from the
            // GameObject so the children get it now. Assigning api later passes it on to them too.
            api = GetComponent<ALRENIA>();
            liveClient.api = api;
            rewardsClient.api = api;
            adClient.api = api;
        }
        #endregion

        #region MonoBehaviour

		void Start()
        {
		    Init();
            LogUtil.Log("BBClientAPI Start");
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
        #endregion

        #region Public Methods

        /// <summary>
        /// Passes straight through to CryptoUtil.CalculateBase64SHA1TrimASCII.
        /// </summary>
        public string CalculateBase64SHA1TrimASCII(string text) {
            return CryptoUtil.CalculateBase64SHA1TrimASCII(text);
        }
        #endregion

        #region Private Methods

        #endregion
    }
}
