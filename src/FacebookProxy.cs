using UnityEngine;

/// <summary>
/// Holds the one Facebook integration on a persistent object, created on first access, and runs
/// its job queues every frame.
/// </summary>
public class FacebookProxy : MonoBehaviour
{
	private static FacebookProxy instance;

	private FacebookMobileIntegration integration;

	private bool isIntegrationReady;

	private FacebookProxy() { }

	public static IFacebookIntegration Instance
	{
		get { return Proxy.integration; }
	}

	/// <summary>
	/// False until the SDK reports that its initialisation has finished.
	/// </summary>
	public static bool IsIntegrationReady
	{
		get { return Proxy.isIntegrationReady; }
	}

	private static FacebookProxy Proxy
	{
		get
		{
			if (instance == null)
			{
				instance = (new GameObject(string.Format("_singleton_{0}", typeof(FacebookProxy).Name),
					typeof(FacebookProxy))).GetComponent<FacebookProxy>();
				instance.Init();

				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	private void Init()
	{
		integration = new FacebookMobileIntegration(OnIntegrationInitialised);
	}

	private void OnIntegrationInitialised()
	{
		isIntegrationReady = true;
	}

	private void Update()
	{
		integration.Update();
	}

	/// <summary>
	/// Destroying the object disposes the integration, which logs out of Facebook.
	/// </summary>
	private void OnDestroy()
	{
		integration.Dispose();
	}
}
