/*
 * Shows a boss's health as a HUD bar cloned from the bossBar template and parented under the HUD
 * panel found by name. The bar listens to this object's CombatHealth. Each damage event sets the
 * fill sprite at once, and the delta sprite catches up deltaTimeout seconds later, leaving a strip
 * that shows recent damage. Death destroys the clone, and OnDestroy also removes it and
 * unsubscribes.
 */
using UnityEngine;

public class HUDBossHealthBar : MonoBehaviour
{
    
    private GameObject uiRoot;
    public GameObject bossBar;
    private GameObject barObject;
    private UISprite barFill;
    private UISprite barDelta;
    
    private CombatHealth myHealth;
    public float deltaTimeout = 0.4f;
    
    void Start()
    {
        uiRoot = GameObject.Find("Panel_HUD_PlayerInformation");
        
        //clone bar
        barObject = (GameObject)Instantiate(bossBar, bossBar.transform.position, bossBar.transform.rotation);
        
        //update barObject's transform to have correct uiRoot
        barObject.transform.parent = uiRoot.transform;
        // Reparenting keeps the world scale, so the local scale is set back to one to fit the
        // panel.
        barObject.transform.localScale = new Vector3(1,1,1);
        barObject.SetActive(true);
        
        //setup references to future changing items
        Transform fill = barObject.transform.FindChild("FilledSprite_FILL");
        barFill = fill.gameObject.GetComponent<UISprite>();
        Transform delta = barObject.transform.FindChild("FilledSprite_DELTA");
        barDelta = delta.gameObject.GetComponent<UISprite>();
        
        //add needed delegates to the combathealth component
        myHealth = GetComponent<CombatHealth>();
        // Syncs the fill with current health before any hit arrives.
        RefreshDisplay(myHealth, 0);
        myHealth.DamageTaken += RefreshDisplay;
        myHealth.Died += RemoveBar;
    }

    void Update()
    {

    }

    private void RefreshDisplay (CombatHealth newHealth, float damageTaken)
    {
        // Restarts the pending delta update, so hits less than deltaTimeout apart keep the delta
        // at the older value until the hits stop.
        CancelInvoke("RefreshDelta");
        float healthFactor = myHealth.CurrentHealthFactor;
        barFill.fillAmount = healthFactor;
        barFill.MarkAsChanged();
        Invoke("RefreshDelta", deltaTimeout);
    }
    
    private void RefreshDelta ()
    {
        float healthFactor = myHealth.CurrentHealthFactor;
        barDelta.fillAmount = healthFactor;
        barDelta.MarkAsChanged();
    }
    
    private void RemoveBar(CombatHealth newHealth)
    {
        Destroy(barObject);
    }
    
    private void OnDestroy()
    {
        if(barObject != null)
        {
            Destroy(barObject);
        }
        if(myHealth != null)
        {
            myHealth.DamageTaken -= RefreshDisplay;
            myHealth.Died -= RemoveBar;
        }
    }
}
