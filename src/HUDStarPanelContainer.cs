/*
 * Coordinates the level intro and outro star panels with a PlayMakerFSM on the same object. Start
 * marks the intro as pending. LevelManager events allow the outro on level clear and send
 * RequestOutroPanel to the FSM when the outro cinematic starts. The public Fire and Finish methods
 * drive the panels and send matching FSM events, and FireOutroPanel does nothing until the
 * level-cleared flag is set.
 */
using UnityEngine;

public class HUDStarPanelContainer : MonoBehaviour, IPanelContainer
{
	private PlayMakerFSM fsm;	
	
	public HUDIntroStarPanel introPanel;
	public HUDOutroStarPanel outroPanel;
	
	private bool IsWaitingToFireIntroPanel;
	private bool FiredOutroPanel;
	
	public bool IsIntroPanelActive()
	{
		// The intro counts as active from Start until FinishIntroPanel runs, even before the panel
		// itself has fired.
		return (introPanel.IsActive || IsWaitingToFireIntroPanel);
	}
	
	public bool IsOutroPanelActive()
	{
		return (outroPanel.IsActive);
	}
	
	public bool HasFiredOutroPanel()
	{
		return FiredOutroPanel;
	}
	
	void Start()
	{
		fsm = gameObject.GetComponent<PlayMakerFSM>();

		RequestFireIntroPanel();
		SingletonBehaviour<LevelManager>.Instance.LevelCleared += RequestFireOutroPanel;

		SingletonBehaviour<LevelManager>.Instance.OutroCinematicStarted += StartedOutroCinematic;
	}

	void OnDestroy()
	{
		if (SingletonBehaviour<LevelManager>.Instance != null)
		{
			SingletonBehaviour<LevelManager>.Instance.LevelCleared -= RequestFireOutroPanel;
			SingletonBehaviour<LevelManager>.Instance.OutroCinematicStarted -= StartedOutroCinematic;
		}
	}

	private void RequestFireIntroPanel()
	{
		IsWaitingToFireIntroPanel = true;
	}

	private void RequestFireOutroPanel()
	{
		FiredOutroPanel = true;
	}

	public void StartedOutroCinematic()
	{
		if (fsm != null)
		{
			fsm.Fsm.Event("RequestOutroPanel");
		}
	}

	public void FireIntroPanel()
	{	
		if (introPanel == null) return;
		
		introPanel.Init();
		introPanel.Fire();

		if (fsm != null)
		{
			fsm.Fsm.Event("FireIntroPanel");
		}
	}

	public void FinishIntroPanel()
	{
		if (introPanel == null) return;
			
		introPanel.Finish();		
		
		IsWaitingToFireIntroPanel = false;
		
		if (fsm != null)
		{
			fsm.Fsm.Event("FinishIntroPanel");
		}
	}
	
	public void FireOutroPanel(FrontendReportCard reportCard)
	{
		if (outroPanel == null || reportCard == null) return;
		
		// The outro opens only after LevelCleared has fired.
		if (!FiredOutroPanel) return;
		
		outroPanel.Init();	
		outroPanel.Fire(reportCard);
		
		if (fsm != null)
		{
			fsm.Fsm.Event("FireOutroPanel");
		}		
	}
	
	public void FinishOutroPanel()
	{	
		if (outroPanel == null) return;
			
		outroPanel.Finish();
	}
}
