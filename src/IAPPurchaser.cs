/*
 * Provides a lazily created purchaser component that lasts across scene loads, forwards purchase
 * requests to a platform integration object, and relays that object's completion callback through
 * its own PurchaseRequestComplete event. The first read of Instance finds or creates a GameObject
 * named IAPPurchaser_Wrapper and attaches the component. It then calls Init, which builds the
 * integration, subscribes to its completion event and asks for the product list. Each frame,
 * Update ticks the integration and runs any product list refresh queued by
 * SetNeedsRefreshProductList. CurrentItemID allows one purchase in flight: it is set when a
 * request starts and cleared when the integration reports completion or refuses the request.
 */
using UnityEngine;

public class IAPPurchaser : MonoBehaviour
{
    /// <summary>
    /// Re-entrancy guard: AddComponent below runs Awake at once, and Awake reads Instance again.
    /// While this flag is true, that nested read returns the current value, still null, instead of
    /// building a second wrapper.
    /// </summary>
    private static bool CheckingSingletonExists = false;
    public event System.Action<string, bool, string> PurchaseRequestComplete;
    #region SINGLETON

    private static IAPPurchaser instance = null;

    public static IAPPurchaser Instance
    {
        get
        {
            EnsureSingletonInstanceExists();
            return instance;
        }
    }

    private static void EnsureSingletonInstanceExists()
    {
        if (instance != null || CheckingSingletonExists)
        {
            return;
        }
        else
        {
            CheckingSingletonExists = true;

            // The name resolves to IAPPurchaser_Wrapper, so a wrapper object already in the scene
            // is reused before a new one is made.
            string name = string.Format("{0}_Wrapper", typeof(IAPPurchaser).Name);
            var go = GameObject.Find(name);
            if (go == null)
            {
                go = new GameObject(name);
            }

            instance = go.GetComponent<IAPPurchaser>();
            if (instance == null)
            {
                instance = go.AddComponent<IAPPurchaser>();
            }

            instance.Init();
            // DontDestroyOnLoad applied to the component keeps its GameObject alive across scene
            // loads.
            DontDestroyOnLoad(instance);

            CheckingSingletonExists = false;
        }
    }

    #endregion

    /// <summary>
    /// Init builds the shared integration from this factory.
    /// </summary>
    private static IAPPurchaserPlatformIntegration CreateGoldMasterIntegration()
    {
        return new IAPAndroidGooglePlatformIntegration();
    }

    private static IAPPurchaserPlatformIntegration CreateDummyIntegration()
    {
        return new DummyIAPPlatformIntegration();
    }

    /// <summary>
    /// Integration that reports a successful purchase of the current item after 250 calls to
    /// Update, without contacting any store; it is returned by CreateDummyIntegration.
    /// </summary>
    class DummyIAPPlatformIntegration : System.IDisposable, IAPPurchaserPlatformIntegration
    {
        public event System.Action<string, bool, string> PurchaseRequestComplete;

        private const int TicksToWait = 250;
        private int CurrentTick = 0;
        private IAPItem CurrentItem = null;

        public bool RequestProductListAndUpdateIaps()
        {
            return true;
        }

        public bool StartPurchaseRequest(IAPItem item)
        {
            CurrentItem = item;
            // Restarting the count means a second request replaces the first item and waits the
            // full 250 ticks again.
            CurrentTick = 0;
            return true;
        }

        public void Update()
        {
            if (CurrentItem == null)
            {
                return;
            }

            CurrentTick += 1;

            // Fires once, when the counter reaches exactly 250; clearing CurrentItem then stops
            // further counting until the next request.
            if (CurrentTick == TicksToWait)
            {
                if (PurchaseRequestComplete != null)
                {
                    PurchaseRequestComplete(CurrentItem.ProductID, true, "Dummy purchase");
                }
                CurrentItem = null;
            }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Static, so it is shared by every IAPPurchaser component and survives the wrapper being
    /// replaced.
    /// </summary>
    private static IAPPurchaserPlatformIntegration Integration = null;
    private string CurrentItemID;

    void Awake()
    {
        // During wrapper creation the guard makes Instance return null here, so the component
        // being added is kept. A second component on another object is destroyed with its
        // GameObject once an instance exists.
        var thisComponentIsMainInstance = this == IAPPurchaser.Instance;

        if (!thisComponentIsMainInstance &&
            IAPPurchaser.Instance != null)
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        if (Integration != null)
        {
            Integration.Update();

            // The flag is cleared only inside this block, so a refresh queued while no integration
            // exists still runs once one is created.
            if (NeedsRefreshProductList)
            {
                RefreshProductList();
                NeedsRefreshProductList = false;
            }
        }
    }

    bool NeedsRefreshProductList;
    public void SetNeedsRefreshProductList()
    {
        NeedsRefreshProductList = true;
    }

    public void RefreshProductList()
    {
        if (Integration != null)
        {
            Integration.RequestProductListAndUpdateIaps();
        }
    }

    public void OnApplicationQuit()
    {
        if (Integration != null)
        {
            Integration.PurchaseRequestComplete -= this.OnPurchaseRequestComplete;
            Integration.Dispose();
            Integration = null;
        }
        // Destroys only the component, not the wrapper GameObject.
        Destroy(instance);
    }

    public bool StartPurchaseRequest(IAPItem item)
    {
        if (Integration == null)
        {
            return false;
        }

        // One request at a time: a non-null CurrentItemID means an earlier purchase has not
        // completed yet.
        if (CurrentItemID != null)
        {
            return false;
        }

        // Set before calling the integration, so a completion raised during that call still passes
        // the null check in OnPurchaseRequestComplete and is relayed.
        CurrentItemID = item.ProductID;
        var success = Integration.StartPurchaseRequest(item);
        if (!success)
        {
            CurrentItemID = null;
        }
        return success;
    }

    private void Init()
    {
        // Integration is static, so a second wrapper reuses the existing integration and does not
        // subscribe again.
        if (Integration != null)
        {
            return;
        }

        Integration = CreateGoldMasterIntegration();

        if (Integration != null)
        {
            Integration.PurchaseRequestComplete += this.OnPurchaseRequestComplete;
            Integration.RequestProductListAndUpdateIaps();
        }
    }

    private void OnPurchaseRequestComplete(string itemID, bool success, string extraInfo)
    {
        // Completions that arrive with no request pending are dropped. Listeners receive the
        // stored CurrentItemID, not the itemID argument.
        if (CurrentItemID != null)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log(string.Format("NT: IAP complete for \"{0}\", success: {1}, info: \"{2}\"", itemID, success, extraInfo));
            }

            PurchaseRequestComplete(CurrentItemID, success, extraInfo);
            CurrentItemID = null;
        }
    }

}
