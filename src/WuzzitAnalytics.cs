using System.Collections.Generic;
using UnityEngine;


/**
 * Attempt to record usage analytics with this API.
 * See http://www.flurry.com
 */
public class WuzzitAnalytics {
    /**
     * Begin a session with the platform's analytics key and no user ID.
     */
    public static void StartAnalyticsForPlatform() {
        StartSession("YOUR_FLURRY_API_KEY", string.Empty);
    }


    /**
     * Begin a session.
     * @param string APIKey, from Flurry analytics
     * @param string UserID, unique ID of the user (if any)
     */
    public static void StartSession (string szAPIKey, string szUserID) {
        #if UNITY_EDITOR
        #elif UNITY_ANDROID
        FlurryAndroid.setLogEnabled(true);
        FlurryAndroid.onStartSession(szAPIKey, false, false, false);
        FlurryAndroid.setUserID(szUserID);
        #elif UNITY_IPHONE
        #endif
    }

    /**
     * End a session. Does nothing on any platform.
     */
    public static void EndSession() {
    }

	public static void Dispose() {
	}

    /**
     * Log an event with Flurry.
     * @param Event "flurry event string"
     * @param timed bool is for timed events
     */
	public static void LogEvent(string szEvent, bool bTimed) {
        #if UNITY_EDITOR
        #elif UNITY_ANDROID
        FlurryAndroid.logEvent(szEvent, bTimed);
        #elif UNITY_IPHONE
        #endif
    }

    public static void LogEvent (string szEvent, Dictionary<string, string> properties)
    {
        #if UNITY_EDITOR
        #elif UNITY_ANDROID
        FlurryAndroid.logEvent (szEvent, properties);
        #elif UNITY_IPHONE
        #endif
    }

    public static void LogEvent(string szEvent) 
    {
        #if UNITY_EDITOR
        #elif UNITY_ANDROID
        FlurryAndroid.logEvent(szEvent);
        #elif UNITY_IPHONE
        #endif
    }

    public static void LogEvent (string szEvent, Dictionary<string, string> properties, bool bTimed)
    {
        #if UNITY_EDITOR
        #elif UNITY_ANDROID
        FlurryAndroid.logEvent (szEvent, properties, bTimed);
        #elif UNITY_IPHONE
        #endif
    }

    public static void EndTimedEvent (string szEvent, Dictionary<string, string> properties)
    {
        #if UNITY_EDITOR
        #elif UNITY_ANDROID
        FlurryAndroid.endTimedEvent (szEvent);
        #elif UNITY_IPHONE
        #endif
    }

}
