/*
 * Picks one material when the object wakes, assigns it to every renderer in its hierarchy, then
 * disables itself.
 */
using UnityEngine;

public class CharacterMaterialRandomiser : MonoBehaviour
{
	public DeviceMaterials[] deviceSpecificMaterialsToConsider;
	public Material[] materialsToConsider;
	
	void Awake ()
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		
		if( renderers == null ) 
		{
			return;
		}
		
		// Select a device specific material first.  If one wasn't found, go with the default one as a fall-back.
		Material newMaterial = GetDeviceSpecificMaterial();
		// The general list is used only when no device entry qualified; if neither yields a
		// material, renderers keep their own.
		if( newMaterial == null && materialsToConsider != null && materialsToConsider.Length > 0 )
		{ 
			newMaterial = GetRandomMaterial ( materialsToConsider );
		}
		
		if( null != newMaterial )
		{
			foreach( Renderer childMeshRenderer in renderers )
			{
				childMeshRenderer.material = newMaterial;
			}
		}
		
		this.enabled = false;
	}
	
	private Material GetDeviceSpecificMaterial ()
	{
		// Entries are tried in array order, and the first whose quality check passes and which has
		// a materials array wins.
		foreach ( DeviceMaterials deviceMaterial in deviceSpecificMaterialsToConsider )
		{
			if ( deviceMaterial.quality.AtLeastQualityLevel() && deviceMaterial.materials != null )
			{
				return GetRandomMaterial( deviceMaterial.materials );
			}
		}
		
		return null;
	}
	
	private Material GetRandomMaterial( Material[] materials )
	{
		// Integer Range excludes the upper bound, so a 3-element array gives index 0, 1 or 2.
		int randomIndex = Random.Range( 0, materials.Length );
		if( randomIndex < 0 )
		{
			return null;
		}
		
		return materials[ randomIndex ];
	}
}
