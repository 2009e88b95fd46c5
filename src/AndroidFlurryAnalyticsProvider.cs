/*
 * Sends analytics events to Flurry on Android through Unity's JNI bridge. A static constructor
 * loads the FlurryAgent Java class once and sets its version name and HTTPS use. Each instance
 * starts a Flurry session on the current Unity activity in its constructor and ends that session
 * in Dispose. Only SubmitEvent(IAnalyticsEvent) sends data, as a Java HashMap from attribute id to
 * text; the other provider calls have empty bodies.
 */
using System;
using System.Linq;
using UnityEngine;

public class AndroidFlurryAnalyticsProvider : IAnalyticsSolutionProvider, IDisposable
{
	/// <summary>
	/// Attributes past the tenth are dropped in list order, so a 17-attribute event logs only its
	/// first ten.
	/// </summary>
	private const int MaxAttributesPerEvent = 10;
	
	#region public properties
	public string Name { get { return "Flurry"; } }

 
	public bool ShouldSubmitWithReceiptValidation {
		get { return false; }
	}
	#endregion
	
	#region constructors

	static AndroidFlurryAnalyticsProvider ()
	{
		// The JNI setup runs only on an Android player.
		if(Application.platform != RuntimePlatform.Android) {
			return;
		}
		PluginClass = new AndroidJavaClass ("com.flurry.android.FlurryAgent");
		PluginClass.CallStatic("setVersionName", Singleton<ApplicationInfo>.Instance.AppVersion);
		PluginClass.CallStatic("setUseHttps", true);
	}
	
	static AndroidJavaObject FindActivityContext ()
	{
		using(AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			return unityClass.GetStatic<AndroidJavaObject>("currentActivity");
		}		
	}
	
	public AndroidFlurryAnalyticsProvider ()
	{
		// Cached so that Dispose ends the session with the same activity that started it.
		CurrentUnityContext = FindActivityContext();
		PluginClass.CallStatic("onStartSession", CurrentUnityContext, BuildPublisherSettings.GetFlurryAndroidKey());
	}
	#endregion
	
	#region IAnalyticsSolutionProvider implementation
	public void SubmitEvent (params string [] values)
	{
	}
	
	public void SubmitEvent (AnalyticsSubmitter.StatTier tier, params string[] values)
	{
	}
	
	public void SubmitEvent (IAnalyticsEvent analyticsEvent)
	{
		// Only PassThrough-tier events are logged; any other tier returns before any Java object
		// is created.
		if(analyticsEvent.Tier != AnalyticsSubmitter.StatTier.PassThrough)
		{
			return;
		}
		using(AndroidJavaObject jsonObject = new AndroidJavaObject("java.util.HashMap"))
		{
		    // put is looked up once by its JNI signature and plArgs is reused, so each attribute
		    // costs one raw JNI call.
		    IntPtr putMethod = AndroidJNIHelper.GetMethodID(jsonObject.GetRawClass(), "put", "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
		    object[] plArgs = new object[2];
			foreach(var attr in analyticsEvent.Attributes.Take<IAnalyticsEventAttribute>(MaxAttributesPerEvent))
			{
				using(AndroidJavaObject id = new AndroidJavaObject("java.lang.String", attr.Id))
				using(AndroidJavaObject text = new AndroidJavaObject("java.lang.String", CleanUpJson(attr.TextValue)))
				{
        			plArgs[0] = id;
                    plArgs[1] = text;
		            AndroidJNI.CallObjectMethod(jsonObject.GetRawObject(), putMethod, AndroidJNIHelper.CreateJNIArgArray(plArgs));
				}
			}
			PluginClass.CallStatic("logEvent", analyticsEvent.Name, jsonObject);
		}
	}
	
	/// <summary>
	/// Braces are removed only when the value starts with one, so {"a":1} becomes "a":1; any other
	/// value passes through unchanged.
	/// </summary>
	string CleanUpJson (string jsonAttribute)
	{
		// Flurry wants plain values, so get rid of the braces.
		if(!jsonAttribute.StartsWith("{"))
		{
			return jsonAttribute;
		}
		return jsonAttribute.Replace("{", String.Empty).Replace("}", String.Empty);
	}

	public void SubmitUserUpdateEvent (IAnalyticsEvent userUpdateEvent)
	{
	}
	
	public void SubmitCurrencySpend (string item, string currency, int cost, int quantity)
	{
	}
	
	public void SubmitCurrencyBuy (string paymentProvider, string productId, string rewardCurrency, int rewardAmount, string localCurrency, double localCost, string storeReceipt, string storeSignature)
	{
	}

	public void SubmitCurrencyEarned (string currency, int amount)
	{
	}
	
	public void OnSessionStarting ()
	{
	}

	public void OnSessionEnding ()
	{
	} 
	
	/// <summary>
	/// Always returns an empty JSON object, because this provider builds none.
	/// </summary>
	public string GetNamedEventJson (AnalyticsEvent analyticsEvent)
	{
		return "{}";
	}
	#endregion
	
	private static AndroidJavaClass PluginClass { get; set; }
	private AndroidJavaObject CurrentUnityContext { get; set; }
	
	#region IDisposable implementation
	public void Dispose ()
	{
		PluginClass.CallStatic("onEndSession", CurrentUnityContext);
		CurrentUnityContext.Dispose();
	}
	#endregion
}
