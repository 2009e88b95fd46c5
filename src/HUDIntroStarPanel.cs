using UnityEngine;

public class HUDIntroStarPanel : HUDStarPanel
{
	public bool IsActive
	{
		get; private set;

	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Fire()
	{
		// Stops game time and input while the intro shows. Finish must run, or the game stays
		// frozen.
		Time.timeScale = 0f;
		SingletonBehaviour<InputFacade>.Instance.InputDisabled = true;
		IsActive = true;
	}

	public override void Finish ()
	{
		base.Finish ();

		Time.timeScale = 1f;
		SingletonBehaviour<InputFacade>.Instance.InputDisabled = false;
		IsActive = false;
	}
}
