using UnityEngine;

public class IGMTutorialPanel : IGMPanel {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Runs on every disable, including destroy, advancing one stage each time.
	/// </summary>
	void OnDisable(){//called when panel closed
		TutorialManager.Instance.nextTutorial();//next tutorial stage
	}

}
