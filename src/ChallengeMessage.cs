/*
 * Shows message text and colour through the UILabel required on the same object, which Awake
 * fetches once.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class ChallengeMessage : MonoBehaviour, mkMessageInterface
{
    UILabel m_Label;

	public void SetMessage(string sMessage)
	{
		m_Label.text = sMessage;
    }

	public void SetColour(Color cColour)
	{
		m_Label.color = cColour;
	}

    void Awake()
    {
        m_Label = this.GetComponent<UILabel>();
    }

	

}
