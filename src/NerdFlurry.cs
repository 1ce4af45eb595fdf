/*
 * Wraps the Flurry Android agent through JNI and builds event parameters as "name=value" lines
 * joined by newlines. Update adds one to three static second counters for each second of play.
 * Start opens a session, while quitting or pausing (with no window open) ends it and resuming
 * opens it again. log turns the parameter text into a java.util.HashMap for logEvent; every agent
 * call does nothing off Android or while instance is null.
 */
using System;
using UnityEngine;

public class NerdFlurry : MonoBehaviour {
    public static NerdFlurry instance = null;
	
	public static double globalTime = 0;
	public static double levelTime = 0;
	public static int sessionTime = 0;
	
	float deltaTime = 0;

	public static int CountWords(string s, string s0)
	{
		// Counts occurrences of s0 by how much removing them shortens s; "a\nb\n" with "\n" gives
		// (4 - 2) / 1 = 2.
		return (s.Length - s.Replace(s0, string.Empty).Length)/s0.Length;
	}

	public static string str(string pName, string pValue)
	{
		return pName + "=" + pValue + "\n";
	}
	
	public static string gNum(string pName, int pValue)
	{
		int r = 50;
		if (pValue < 100)
		{
			r = 10;
		} else if (pValue < 300)
		{
			r = 25;
		}
		// Rounds down to a bucket of 10 below 100, 25 below 300, and 50 above; 73 gives "70-80",
		// 250 gives "250-275" and 1234 gives "1200-1250".
		int val = pValue / r * r;
		return pName + "=" + val.ToString() + "-" + (val+r).ToString()+ "\n";
	}
	
	public static string gTime(string pName, double pTime)
	{
		float val;
		string time = string.Empty;
		if (pTime < 300)
		{
			// Half-minute buckets under 300 s: 95 gives (int)(95/30) = 3, halved to 1.5, so
			// "1.5-2".
			val = (int)(pTime/30);
			val = val/2;
			time = val.ToString() + "-" + (val+0.5f).ToString();
		} 
		else if (pTime < 1200)
		{
			// One-minute buckets below 1200 s: 500 gives "8-9".
			val = (int)(pTime / 60);
			time = ((int)val).ToString() + "-" + ((int)val + 1).ToString();
		}
		else
		{
			// Three-minute buckets from 1200 s: 2000 gives (int)(2000/180) × 3 = 33, so "33-36".
			val = (int)(pTime / 180) * 3;
			time = ((int)val).ToString() + "-" + ((int)val + 3).ToString();
		}
		
		return pName + "=" + time + "\n";
	}

	public static string num(string pName, int pValue)
	{
		return pName + "=" + pValue.ToString() + "\n";
	}

	public static string inAppName(string pName)
	{
		if (pName == "coin")
		{
			return "Coins";
		}
		// Any name other than "coin" is reported as Rubies.
		return "Rubies";
	}
	
	public static string userLevel()
	{
		if (Player.instance != null)
		{
			return NerdFlurry.num("User Level", Player.instance.level);
		}
		// Without a player the empty string adds no parameter line.
		return string.Empty;
	}
	
	public static string userCoins()
	{
		return NerdFlurry.gNum("User Coins", PlayerItems.itemCount("coin"));
	}
	
	public static string userRubies()
	{
		return NerdFlurry.gNum("User Rubies", PlayerItems.itemCount("ruby"));
	}
	
	public static string totalTime()
	{
		return NerdFlurry.gTime("Total Time", globalTime);
	}

	public static string levTime()
	{
		return NerdFlurry.gTime("Level Time", levelTime);
	}
    
    void Start()
    {
        // A null instance means no session is open, which is also why OnApplicationPause can call
        // Start on resume.
        if (instance == null)
        {
            StartSession(Game.FlurryID);
        }
    }

	void Update() 
	{
		deltaTime += Time.deltaTime;
		if (deltaTime > 1)
		{
			// Subtracting 1 instead of zeroing keeps the fraction, so the counters do not drift.
			deltaTime -= 1;
			globalTime ++;
			sessionTime ++;
			levelTime ++;
		}
	}
	
	void OnApplicationQuit()
	{
		if (instance != null)
		{
            // Clearing instance first means a second quit or pause does not end the session twice,
            // and the static calls do nothing until a new session starts.
            instance = null;
			EndSession();
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
        // While a window is open, pausing and resuming leave the session alone.
        if (!Control.instance.anyWindowOpened(false))
        {
		    if (pauseStatus)
		    {
			    OnApplicationQuit();
		    } else 
		    {
		        Start();
            }
        }
	}

    public void StartSession(string API_KEY) {
        // An empty key leaves instance null, so no session opens and all logging stays off.
        if (String.IsNullOrEmpty(API_KEY)) return;
        instance = this;
        if (Application.platform == RuntimePlatform.Android) { 
            currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            mFlurryClass = new AndroidJavaClass("com.flurry.android.FlurryAgent");

            mFlurryClass.CallStatic("setLogLevel", 2);
			mFlurryClass.CallStatic("setLogEnabled", true);
			mFlurryClass.CallStatic("setLogEvents", true);
			mFlurryClass.CallStatic("setCaptureUncaughtExceptions", true);
            mFlurryClass.CallStatic("onStartSession", currentActivity, API_KEY);
        }
    }

    public void EndSession() {
        if (Application.platform == RuntimePlatform.Android) { 
            mFlurryClass.CallStatic("onEndSession", currentActivity);
        }
    }

    public int GetAgentVersion() {
        if (Application.platform == RuntimePlatform.Android) { 
            return mFlurryClass.CallStatic<int>("getAgentVersion");
        }
        return 0;
    }

    public static void setAge(string bdate) {
    // The third slash-separated part is read as a birth year and subtracted from the current year;
    // a bad part count, an unparsable year or a non-positive result sends nothing.
    string[] parts = bdate.Split('/');
    int age = 0;
    
            if (parts.Length == 3) {
                int.TryParse(parts[2], out age);
                if (age > 0) {
                    int yrCur = System.DateTime.Now.Year;
                    age = yrCur - age;
                    if (age > 0) {
                        NerdFlurry.setAge(age);
                    }
                }
    }
    }

    public static void setAge(int age)
    {
        if (instance != null && Application.platform == RuntimePlatform.Android)
            instance.mFlurryClass.CallStatic("setAge", age);
    }

    public static void setUserID(string userId)
    {
    }
    
    public static void setGender(string pGender)
    {
        // Any value other than "f" is sent as 'm', but an empty string sends nothing.
        char gender = pGender == "f" ? 'f' : 'm';
        
        if (instance != null && pGender != string.Empty && Application.platform == RuntimePlatform.Android)
        {
            instance.mFlurryClass.CallStatic("setGender", gender);
        }
    }

    public static void log(string eventId, string strParams, bool timed = false) {     
        if (instance == null || Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        
        // Going over 8 newline separators only logs an error; the event is still sent.
        if (CountWords(strParams, "\n") > 8)
        {
            Debug.LogError("Too long event " + eventId + "\n" + strParams);
        }
        
        using (var hashMap = new AndroidJavaObject("java.util.HashMap"))
        {
            // The raw put method ID lets each pair be inserted with a direct JNI call.
            IntPtr putMethod = AndroidJNIHelper.GetMethodID(hashMap.GetRawClass(), "put",
                "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");

            AndroidJavaObject k;
            AndroidJavaObject v;
            AndroidJavaObject[] args = new AndroidJavaObject[2];
            if (strParams != string.Empty)
            {
                string[] pairs = strParams.Split('\n');
                foreach(string pair in pairs)
                {
					if (pair.Trim() != string.Empty)
					{
						string[] pa = pair.Split('=');
						// A line must split into exactly two parts, so "a=b=c" or a line with no
						// '=' is skipped.
						if (pa!= null && pa.Length == 2)
						{
							// The Java strings are disposed after each put, while the map keeps
							// its own references to them.
							using (k = new AndroidJavaObject("java.lang.String", pa[0]))
							{
								using (v = new AndroidJavaObject("java.lang.String", pa[1]))
								{
									args[0] = k;
									args[1] = v;
									AndroidJNI.CallObjectMethod(hashMap.GetRawObject(), putMethod, AndroidJNIHelper.CreateJNIArgArray(args));
								}
							}
						}
					}
                }
            }
            // A timed event stays open until EndTimedEvent is called with the same id.
            if (!timed) 
            {
            	instance.mFlurryClass.CallStatic("logEvent", eventId, hashMap);
            } else {
                instance.mFlurryClass.CallStatic("logEvent", eventId, hashMap, true);
            }
        }
    }
    
    public static void EndTimedEvent(string eventId) {
        if (instance != null && Application.platform == RuntimePlatform.Android) { 
            instance.mFlurryClass.CallStatic("endTimedEvent", eventId);
        }
    }

    private AndroidJavaObject currentActivity;
    /// <summary>
    /// Set only by StartSession on Android; other platforms never touch it, because every call
    /// checks the platform.
    /// </summary>
    private AndroidJavaClass mFlurryClass;
}
