/*
 * One interactive vending machine in endless mode. Start caches curves, light levels, cameras and
 * components, then registers with the manager. TurnOn works out where the machine sits in HUD
 * space, spawns the activation and tap-highlight effects, colours the pulse by wave type, plays a
 * sound and brightens the second material along a curve. Only after that does it fire the FSM
 * "TurnOn" event and accept taps. TurnOff dims the material, destroys the effects, clears perk
 * discounts and unregisters. The manager calls OnClick when the machine is tapped.
 */
using UnityEngine;
using System.Collections;

public class VendingMachine : MonoBehaviour
{
	public VendingMachineParameters parameters;

	//Material animation related
	AnimationCurve turnOnCurve;
	AnimationCurve turnOffCurve;
	Material material;
	float lowLightValue;
	float highLightValue;
	
	Camera hudCamera;
	Camera mainCamera;
	float cameraIsScaledByX;
	float cameraIsScaledByY;
	/// <summary>
	/// Machine position in HUD-camera space, filled by TurnOnCoroutine and exposed to bindings.
	/// </summary>
	Vector3 HudPosition = new Vector3();
	
	public Vector3 referenced_HUDPosition
	{
		get
		{
			return HudPosition;
		}
	}
	
	PlayMakerFSM fsm;
	
	GameObject activateEffect;
	GameObject tapHighlight;
	
	CombatEffects combatEffects;
	
	VendingMachineManager manager;
	
	/// <summary>
	/// Set at the end of Start so OnDisable does not call TurnOff before the fields it uses are
	/// assigned.
	/// </summary>
	bool hasInitialised;
	
	public bool IsTurnedOn {get; private set;}
	
	void Start()
	{
		IsTurnedOn = false;

		manager = VendingMachineManager.Instance;
		
		turnOnCurve = parameters.turnOnCurve;
		turnOffCurve = parameters.turnOffCurve;
		// The brightness animation drives the second material on the renderer.
		material = renderer.materials[1];
		lowLightValue = parameters.lowLightValue;
		highLightValue = parameters.highLightValue;
		
		fsm = GetComponent<PlayMakerFSM>();

		manager = FindObjectOfType(typeof(VendingMachineManager)) as VendingMachineManager;
		manager.AddVendingMachine(this); //set up reference to manager

		combatEffects = GetComponent<CombatEffects>();
		
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		hudCamera = GameObject.Find("Camera_HUD").GetComponent<Camera>();
		
		// These ratios of HUD camera scale to parent scale convert HUD world coordinates into the
		// camera's local scale.
		cameraIsScaledByX = hudCamera.transform.localScale.x / hudCamera.transform.parent.localScale.x;
		cameraIsScaledByY = hudCamera.transform.localScale.y / hudCamera.transform.parent.localScale.y;
		
		hasInitialised = true;
	}
	
	/// <summary>
	/// On the first enable the manager is still null, because it is set only in Start, so Start
	/// does the first registration. Later re-enables register again.
	/// </summary>
	void OnEnable()
	{
		if(manager != null)
			manager.AddVendingMachine(this); //set up reference to manager
	}
	
	void OnDisable()
	{
		if(hasInitialised)
			TurnOff();
	}
	
	public void RunTurnOffAnimation()
	{
		StartCoroutine(TurnOffCoroutine());
	}

	IEnumerator TurnOffCoroutine()
	{
		TurnOff();
		yield return StartCoroutine(AnimateMaterial(turnOffCurve));
	}
	
	/// <summary>
	/// Dims the material instantly by evaluating turnOnCurve at time zero, then removes the effects
	/// and the discounts, and unregisters. Taps stop as soon as IsTurnedOn is false.
	/// </summary>
	public void TurnOff()
	{
		IsTurnedOn = false;
		AssignColor(turnOnCurve, 0f);
		if(activateEffect != null)
		{
			Destroy(activateEffect);
		}
		if(tapHighlight != null)
		{
			Destroy(tapHighlight);
		}
		CustomisationPlayer customisationPlayer = CustomisationPlayer.GetPersistentInstance();
		if(customisationPlayer != null)
		{
			FrontendPerkDiscountContainer perkDiscountContainer = customisationPlayer.GetPerkDiscountContainer();
			if(perkDiscountContainer != null)
			{
				perkDiscountContainer.ClearDiscounts();
			}
		}
		// Once unregistered, the machine is no longer a candidate for taps or for
		// TurnOnNearestMachine until it is enabled again.
		manager.RemoveVendingMachine(this); //unregister with the manager
	}
	
	public void TurnOn()
	{
		StartCoroutine(TurnOnCoroutine());
	}
	
	/// <summary>
	/// Projects the machine's world position to screen coordinates with the main camera. It then
	/// maps that point back into HUD-camera world space, applies the scale ratios and keeps the
	/// machine's own z.
	/// </summary>
	IEnumerator TurnOnCoroutine()
	{
		//calculate hud position
		HudPosition = mainCamera.WorldToScreenPoint(transform.position);
		HudPosition = hudCamera.ScreenToWorldPoint(HudPosition);
		HudPosition.x *= cameraIsScaledByX;
		HudPosition.y *= cameraIsScaledByY;
		HudPosition.z = transform.position.z;
		
		//activation effect	
		activateEffect = (GameObject)Instantiate(parameters.activateEffect, transform.position, transform.rotation);
		Transform effectTransform = activateEffect.transform;
		effectTransform.parent = transform;
		effectTransform.localPosition = Vector3.zero;
		effectTransform.localRotation = Quaternion.identity;
		
		//tap highlight effect
		
		tapHighlight = (GameObject)Instantiate(parameters.tapHighlightEffect, transform.position, transform.rotation);
		tapHighlight.transform.parent = transform;
		tapHighlight.transform.localPosition = new Vector3(0, 0, 0.8f);
		tapHighlight.transform.localRotation = Quaternion.identity;
		
		// Passing false uses the current wave index unadjusted. A type A wave gets
		// pulseColorTypeA, a type B wave gets pulseColorTypeB, and any other wave gets white.
		EndlessWaveType waveType = VendingMachineManager.Instance.GetVendingMachineWaveType(false);
		Color color;
		if (waveType == EndlessWaveType.VendingMachineTypeA)
		{
			color = parameters.pulseColorTypeA;
		}
		else if (waveType == EndlessWaveType.VendingMachineTypeB)
		{
			color = parameters.pulseColorTypeB;
		}
		else
		{
			color = Color.white;
		}
		tapHighlight.particleSystem.startColor = color;
		tapHighlight.particleSystem.startSize = parameters.pulseSize;
		
		//sound cue for turning on
		combatEffects.PlayAudioCue(parameters.turnOnCue);
		
		//do material animation
		yield return StartCoroutine(AnimateMaterial(turnOnCurve));
		
		//turn on interaction through code or fsm?
		fsm.Fsm.Event("TurnOn");
		
		// Set only after the animation and FSM event, so the manager ignores taps while the
		// machine is still lighting up.
		IsTurnedOn = true;
	}
	
	/// <summary>
	/// Steps through the curve by frame time until its last key time, then evaluates once more past
	/// the end. For example, a 0.5 s curve at 0.2 s per frame is sampled at 0, 0.2 and 0.4, then at
	/// 1.6.
	/// </summary>
	IEnumerator AnimateMaterial(AnimationCurve curve)
	{
		float length = curve.LastTime();
		
		Material material = renderer.materials[1];
		
		float evaluationTime = 0f;
		while (evaluationTime < length)
		{
			AssignColor(curve, evaluationTime);
			evaluationTime += Time.deltaTime;
			yield return null;
		}
		
		AssignColor(curve, evaluationTime + 1f);
	}
	
	/// <summary>
	/// The curve value is a blend factor between the two light levels. Lerp clamps it to 0..1, so
	/// low 0.2, high 1.0 and a curve value of 0.5 give a grey of 0.6.
	/// </summary>
	void AssignColor(AnimationCurve curve, float evaluationTime)
	{
		float greyLevel = curve.Evaluate(evaluationTime);
		greyLevel = Mathf.Lerp(lowLightValue, highLightValue, greyLevel);
		material.SetColor("_Color", new Color(greyLevel, greyLevel, greyLevel));
	}
	
	/// <summary>
	/// Called through SendMessage from the manager when a tap on this machine is released.
	/// </summary>
	public void OnClick()
	{
		combatEffects.PlayAudioCue(parameters.onClickCue);
		
		CustomisationPlayer customisationPlayer = CustomisationPlayer.GetPersistentInstance();
		FrontendPerkDiscountContainer perkDiscountContainer = customisationPlayer.GetPerkDiscountContainer();
		float discount = customisationPlayer.GetVendingPricesDiscount();
		// A zero discount adds nothing. A nonzero one is stored under an empty key.
		if(perkDiscountContainer != null && discount != 0.0f)
		{
			perkDiscountContainer.AddDiscount(string.Empty, discount);
		}
	}
}
