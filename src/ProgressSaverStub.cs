/*
 * Progress saver that accepts save requests and does nothing with them.
 */
using UnityEngine;

public class ProgressSaverStub : MonoBehaviour, ProgressSaverInterface
{
    public void SaveProgress( ProgressAuthenticatorInterface authenticator, SocialUserIdentifier localPlayer )
    {
    }
}
