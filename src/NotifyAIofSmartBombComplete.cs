/*
 * When a smart bomb ends, the AI coordinator is told to start attacking again.
 */
using UnityEngine;

public class NotifyAIofSmartBombComplete : MonoBehaviour {

	void Start ()
    {
        SmartBombController.SmartBombEnded += OnSmartBombEnded;
	}

    void OnSmartBombEnded()
    {
        AICoordinator.Instance.KickStartAttacking();
    }
}
