/*
 * On start, finds a direct child named "Panel_Dojo" and hands its UIPanel to the mediator, which
 * activates it later in EnableUI. If the mediator or the panel is missing, nothing is registered.
 */
using UnityEngine;

[AddComponentMenu("Frontend/Dojo UI Root")]
public class FrontendDojoUIRoot : MonoBehaviour {

    #region Unity Interface

    void Start() 
    {
		FrontendDojoMediator myMediator = FrontendDojoMediator.GetFromCustomisationCentral();
		if(myMediator != null)
		{
            UIPanel rootUIPanel = FindPanel("Panel_Dojo");
            if (rootUIPanel != null)
            {
                myMediator.RegisterUIPanels(rootUIPanel);
            }
        }
    }

    #endregion Unity Interface

    #region Private Utils

    private UIPanel FindPanel(string panelName)
    {
        return FindChildPanel(transform, panelName);
    }

    /// <summary>
    /// Searches the given panel's direct children rather than this object's.
    /// </summary>
    private UIPanel FindSubpanel(UIPanel parentPanel, string panelName)
    {
        return FindChildPanel(parentPanel.transform, panelName);
    }

    private static UIPanel FindChildPanel(Transform parentTrans, string panelName)
    {
        // FindChild matches only immediate children by name. Null comes back when the child is
        // absent or has no UIPanel.
        Transform child = parentTrans.FindChild(panelName);
        if (child != null)
        {
            UIPanel panel = child.GetComponent<UIPanel>();
            if (panel != null)
            {
                return panel;
            }
        }
        return null;
    }

    #endregion Private Utils
}
