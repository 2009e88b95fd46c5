/*
 * Shows the assigned mesh renderer and sends OnWeaponModeStarted to the FSM when weapon selection
 * mode triggers, then hides the renderer and sends OnWeaponModeExpired when it expires. Either
 * reference may be left unset.
 */
using UnityEngine;

public class HUDWeaponModeScreenTexture : MonoBehaviour
{	
	public MeshRenderer meshRender;
	public PlayMakerFSM fsm;
	
	void Start()
	{	
		WeaponSelectionMode.Triggered += Triggered;
		WeaponSelectionMode.Expired += Expired;
	}
	
	void OnDestroy()
	{
		WeaponSelectionMode.Triggered -= Triggered;
		WeaponSelectionMode.Expired -= Expired;
	}

	private void Triggered(SmartBombData level)
	{
		if (fsm != null)
		{
			fsm.Fsm.Event("OnWeaponModeStarted");
		}
		
		if (meshRender != null)
		{
			meshRender.enabled = true;
		}
	}

	private void Expired()
	{
		if (fsm != null)
		{
			fsm.Fsm.Event("OnWeaponModeExpired");
		}

		if (meshRender != null)
		{
			meshRender.enabled = false;
		}
	}
}
