/*
 * Sends usage events as HTTP GET requests to a tracking endpoint and queues the ones that fail. A
 * single persistent instance, set up in Awake, works out the device class and the platform
 * tracking code once. It then sends view, host and daily or unique events, and resends any queued
 * failures one at a time. Every event goes through _doTrack and the _ping coroutine; failed calls
 * are added to a static list that is rewritten to a file on each change, so they survive restarts.
 * Update also sends a numbered TIME event for each minute of play, with the count kept in
 * PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Assets.scripts {
	[Serializable]
	class WiseTrack : MonoBehaviour {
		
		public readonly int VERSION=2;
		public string trackingCodeIOS="WISETRACK_IOS_TRACKING_ID_PLACEHOLDER";
		public string trackingCodeAndroid="WISETRACK_ANDROID_TRACKING_ID_PLACEHOLDER";
		public string trackingCodeOther="WISETRACK_TODO";
		
		private static string _device=string.Empty; 

		private static string _baseUrl= Environment.GetEnvironmentVariable("WISETRACK_URL") ?? "http://wisetrack.net/";
		
		public string languageCode="en_GB";
		
		private static string _params;
		
		static System.Random randoms;
		
		private static float _timerTick = 0f;
		
		private static double timeSoFar = 0;
		private static double tempTime = 0;
		
		private static List<string> failedTracks = new List<string>();

		/// <summary>
		/// Only the first WiseTrack to wake keeps this reference; later copies destroy their own
		/// GameObject in Awake, so init runs only once per process.
		/// </summary>
		public static WiseTrack instance = null;

		private void Awake() {
			if (instance == null)
			{
				instance = this;
				DontDestroyOnLoad(gameObject);
				init();
			}
			else if (instance != this)
			{
				Destroy(gameObject);
			}
		}

		/// <summary>
		/// Sends the oldest queued call and, only on success, removes it, rewrites the file and
		/// starts itself again for the next one. The first failure ends the chain and leaves the
		/// queue as it is until a later start.
		/// </summary>
		IEnumerator _sendOfflineWisetrackDataSequential()
		{
			if (failedTracks.Count()>0) {
				var call=failedTracks[0];
				
				string url= _baseUrl + call;

				if (url.IndexOf("?")==-1)
					url += "?" + _params + "&rand=" + randoms.NextDouble();
				else
					url += "&" + _params + "&rand=" + randoms.NextDouble();

				WWW xhr = new WWW(url);
				
				yield return xhr;

				Debug.Log(call);

				if (!string.IsNullOrEmpty(xhr.error)) {
					Debug.Log(xhr.error);
				} else
				{
					Debug.Log("successful wisetrack: "+url);
					failedTracks.RemoveAt (0);
					saveWisetrackOffline(failedTracks);
					StartCoroutine (_sendOfflineWisetrackDataSequential());
				}
			}
		}

		private void init() {
			randoms = new System.Random();

			var trackingCode = trackingCodeOther;

			// Desktop covers every platform that is neither Android nor iOS. Example: 1080 by 1920
			// pixels at 440 dpi gives about 2.45 by 4.36 inches, a 5.0 inch diagonal, so the
			// device is a smartphone.
			if (detectAndroidOrIOS()==null) {
				_device="desktop";
			} else if (DeviceDiagonalSizeInInches() > 6.5f)
					_device="tablet";
				else
					_device="smartphone";

			if (detectAndroidOrIOS()=="android") trackingCode=trackingCodeAndroid;
			if (detectAndroidOrIOS()=="ios") trackingCode=trackingCodeIOS;

			// This is appended to every request, so the tracking code and language must be set
			// before the first _doTrack below.
			_params = "tracking_id="+trackingCode + "&country=" + languageCode;

			if (PlayerPrefs.HasKey("WiseTrackLastTimerValue")) {
				_timerTick = PlayerPrefs.GetFloat("WiseTrackLastTimerValue");
			}
			
			_trackView();
			_trackHost();
			_trackDailyAndUniques();

			var sendOfflineTracks = loadWisetrackOffline();
			if (sendOfflineTracks!=null) {
				failedTracks=sendOfflineTracks;

				if (failedTracks.Count()>0) {
					Debug.Log (failedTracks.Count() + " stored offline wisetracks, attepting to track online now");
					StartCoroutine (_sendOfflineWisetrackDataSequential());
				}
			}
		}

		private void start() {
		}

		// Update is called once per frame
		void Update () {
			timeSoFar += Time.deltaTime;
			tempTime += Time.deltaTime;		

			// Each full minute increments the persisted tick and sends TIME_n. Resetting to zero
			// drops whatever time went past 60 seconds in the frame that crossed the limit.
			if (tempTime>60) {
				tempTime=0;

				_timerTick++;
				PlayerPrefs.SetFloat("WiseTrackLastTimerValue",_timerTick);
				_doTrack ("TIME_"+_timerTick);
			}
		}
		
		public void track(string event_code) {
			// Example: "level one" becomes LEVELONE, then LEVELONE_SMARTPHONE on a phone. VIEW is
			// routed to _trackView instead and gets no suffix here.
			event_code=event_code.ToUpper().Replace(" ",string.Empty);
			
			if (event_code=="VIEW") {
				_trackView();
				return;
			}
			
			if (_device!=string.Empty)
				event_code=event_code + "_" + _device.ToUpper();
			
			_doTrack (event_code);
		}
		
		public void exit(string exit_code) {
			exit_code=exit_code.ToUpper().Replace(" ",string.Empty);
			
			if (_device!=string.Empty)
				exit_code=exit_code + "_" + _device.ToUpper();
			
			_doTrack ("EXIT_"+exit_code);
		}
		
		void _onUnload() {
		}
		
		void _trackView() {
			
			_doTrack ("VIEW");
			if (_device!=string.Empty)
				_doTrack ("VIEW_"+_device.ToUpper());
		}
		
		void _doTrack(string event_code) {
			
			StartCoroutine (_ping ("hit.php?event=" + WWW.EscapeURL (event_code)));
		}
		
		void _trackHost() {
			if (detectAndroidOrIOS()!=null)
				_doTrack ("VIEW_"+detectAndroidOrIOS());
		}
		
		void _trackDailyAndUniques() {
			var today = DateTime.Now;
			
			// A missing key means no earlier visit, so both unique and daily views are sent.
			// Otherwise a daily view is sent only when the stored timestamp falls on a different
			// local calendar day.
			var visitedBefore = PlayerPrefs.HasKey("WiseTrackLastVisited");
			if (!visitedBefore) {
				_doTrack ("VIEW_UNIQUE");
				_doTrack ("VIEW_DAILY");
			} else {
				var strDate=PlayerPrefs.GetString("WiseTrackLastVisited");
				
				var date = UnixTimeStampToDateTime(Double.Parse(strDate));
				
				if (date.Year!=today.Year || date.Month != today.Month || date.Day != today.Day)
				      _doTrack ("VIEW_DAILY");
			}
				
			var stringdate=DateTimeToUnixTimestamp(today).ToString();
				
			PlayerPrefs.SetString("WiseTrackLastVisited",stringdate);
		}
		
		static System.DateTime UnixTimeStampToDateTime( double unixTimeStamp )
		{
			// Unix timestamp is seconds past epoch
			System.DateTime dtDateTime = new DateTime(1970,1,1,0,0,0,0,System.DateTimeKind.Utc);
			dtDateTime = dtDateTime.AddSeconds( unixTimeStamp ).ToLocalTime();
			return dtDateTime;
		}
		
		public static double DateTimeToUnixTimestamp(System.DateTime dateTime)
		{
			return (TimeZoneInfo.ConvertTimeToUtc(dateTime) - 
				new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds;
		}
		
		IEnumerator _ping(string call)
		{
			string url= _baseUrl + call;
			
			// Calls from _doTrack already hold a query string, so the & branch applies; the random
			// value makes each request URL different.
			if (url.IndexOf("?")==-1)
				url += "?" + _params + "&rand=" + randoms.NextDouble();
			else
				url += "&" + _params + "&rand=" + randoms.NextDouble();
			
			WWW xhr = new WWW(url);
			
			yield return xhr;
			
			if (!string.IsNullOrEmpty(xhr.error)) {
				// The relative call is queued, not the full URL, so a resend rebuilds the URL with
				// the parameters current at that time.
				failedTracks.Add(call);
				Debug.Log("failed wisetrack: "+call);
				Debug.Log(xhr.error);
				saveWisetrackOffline(failedTracks);
			} else
			{
				Debug.Log("successful wisetrack: "+url);
			}
		}
		
		static float DeviceDiagonalSizeInInches ()
		{
			float screenWidth = Screen.width / Screen.dpi;
			float screenHeight = Screen.height / Screen.dpi;
			float diagonalInches = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));

			return diagonalInches;
		}
		
		static string detectAndroidOrIOS() {
			
			if (Application.platform == RuntimePlatform.Android)
				return "android";
			if (Application.platform == RuntimePlatform.IPhonePlayer)
				return "ios";
			
			return null;
		}
		
		private static void saveWisetrackOffline(List<string> _wisetrackData) {
			_save(Application.persistentDataPath + "/wisetrack.txt",_wisetrackData);
		}
		
		private static List<string> loadWisetrackOffline() {
			return _load(Application.persistentDataPath + "/wisetrack.txt");
		}
		
		private static void _save(string filepathname,List<string> data) {
			File.WriteAllLines(filepathname, data.ToArray());
		}
		
		private static List<string> _load(string filepathname) {
			if (File.Exists(filepathname)) {
				return new List<string>(File.ReadAllLines(filepathname));
			}
			
			return null;
		}
	}
}
