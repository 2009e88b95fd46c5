/*
 * At start, it finds the Clothing, Tattoos and Accessories children, leaving each null when
 * absent, and hands them out through getters. Afterwards it registers with the gear mediator and
 * queues an info panel update. Each later enable queues another update.
 */
using UnityEngine;

public class FrontendGearInfoPanel : MonoBehaviour
{	
	private FrontendGearMediator 	myMediator;
	private GameObject				tattooChild;
	private GameObject				clothingChild;
	private GameObject				accessoryChild;
	
	private bool					isInitialised		= false;
		
	#region GrabElements()
	void Start()
	{
		Transform clothing		= gameObject.transform.Find("Clothing");
		
		if(clothing != null)
		{
			clothingChild		= clothing.gameObject;
		}
		
		Transform tattoos		= gameObject.transform.Find("Tattoos");
		
		if(tattoos != null)
		{
			tattooChild			= tattoos.gameObject;
		}
		
		Transform accessories		= gameObject.transform.Find("Accessories");
		
		if(accessories != null)
		{
			accessoryChild		= accessories.gameObject;
		}
		
		myMediator					= FrontendGearMediator.GetFromCustomisationCentral();
		myMediator.Register(this);
		myMediator.QueueInfoPanelUpdate();
		isInitialised				= true;
	}
	#endregion
	
	#region Updates
	void Update()
	{
	
	}
	
	void OnEnable()
	{
		// On first activation OnEnable runs before Start, so this flag stops it from using the
		// mediator before it is fetched.
		if( isInitialised )
			myMediator.QueueInfoPanelUpdate();
	}
	
	#endregion
	
	public GameObject GetTattooSubPanel()
	{
		return tattooChild;
	}
	
	public GameObject GetClothingSubPanel()
	{
		return clothingChild;
	}
	
	public GameObject GetAccessorySubPanel()
	{
		return accessoryChild;
	}
}
