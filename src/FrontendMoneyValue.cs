/*
 * Shows one of the player's two currencies in a UILabel and animates changes to it. When no count
 * is running, Update compares the shown value with the player's gold or coins. On a difference it
 * starts moneyLerper from old to new and plays the up or down effect and a looping sound. While
 * counting, each step writes the interpolated value to the label. When DoLerp reports the end, the
 * effects and loop stop, a finish sound plays, and OnMoneyChangeFinished and the listed FSMs are
 * told.
 */
using UnityEngine;

public class FrontendMoneyValue : MonoBehaviour
{
	/// <summary>
	/// Holds the value the label shows; Update measures change against this, not against the
	/// lerper.
	/// </summary>
	private int currentMoney = -1;
	private CustomisationPlayer playerInstance;
	public IntLerper moneyLerper = new IntLerper();
	public enum Money
	{
		Gold = 0,
		Coins = 1
	};
	
	// these effects are played when the total money changes and stopped when the count finishes
	public ParticleSystem moneyChangeEffectUp;
	public ParticleSystem moneyChangeEffectDown;


	private FrontendRewardMediator myMediator;
	
	public Money moneyType;
	public delegate void OnMoneyChangeFinishedDel();
	public OnMoneyChangeFinishedDel OnMoneyChangeFinished;
	
	public AudioClip moneyNoise;
	public AudioClip cashFinishNoise;
	public AudioClip goldFinishNoise;
	public AudioClip cashFinishReduceNoise;
	public AudioClip goldFinishReduceNoise;
	private AudioSource moneyNoiseLoopSource;
	public float volume = 1.0f;
	public float pitch = 1.0f;
	
	private bool increasingAmount;

	public PlayMakerFSM[] fsmsToInform;
	
	void  Start()
	{
		GameObject cGameObject = GameObject.Find( "CustomisationCentral" );
		if ( cGameObject != null ) {
			myMediator = FrontendRewardMediator.GetFromCustomisationCentral();
			myMediator.RegisterMoneyValue( this );
		}

		playerInstance = CustomisationPlayer.GetPersistentInstance();
		
		SetCurrentMoney(GetPlayersMoney());
	}
	
	void Update()
	{ 
		// A zero time scale stops the loop sound so it does not keep playing while paused.
		if (Time.timeScale == 0f && moneyNoiseLoopSource != null)
		{
			StopLoopingMoneyNoise();
		}
		
		if (moneyLerper.IsCounting())
		{
			int newMoneyValue;
			if (moneyLerper.DoLerp(Time.deltaTime, out newMoneyValue))
			{
				StopEffect();
				StopLoopingMoneyNoise();
				
				PlayFinishNoise(increasingAmount);

				if ( OnMoneyChangeFinished != null ) {
					OnMoneyChangeFinished();
				}
				
				if ( fsmsToInform != null && fsmsToInform.Length > 0 ) {
					foreach ( PlayMakerFSM fsm in fsmsToInform ) {
						if ( moneyType == Money.Coins ) {
							fsm.Fsm.Event( "OnCashFillFinish" );
						} else if ( moneyType == Money.Gold ) {
							fsm.Fsm.Event( "OnGoldFillFinish" );
						}
					}
				}
			}
			
			// Also runs on the finishing step, so the last value DoLerp hands back reaches the
			// label.
			if (newMoneyValue != currentMoney)
			{
				SetCurrentMoney(newMoneyValue);
			}
		}
		else
		{
			int newMoney = GetPlayersMoney();
			if (currentMoney != newMoney)
			{
				moneyLerper.StartLerp(currentMoney, newMoney);
				
				// Example: shown 100, player now has 250, so the lerp runs 100 to 250,
				// increasingAmount is true and the up effect plays; at the end a Coins display
				// plays cashFinishNoise and sends OnCashFillFinish.
				increasingAmount = newMoney > currentMoney;
				
				PlayEffect(increasingAmount);
				
				StartLoopingMoneyNoise();
			}
		}
	}
	
	private void SetCurrentMoney(int money)
	{
		currentMoney = money;
		
		UILabel label = GetComponent<UILabel>();

		// Needs a UILabel on this object; the markup prefix is picked by moneyType and the amount
		// is digit-grouped, so 12345 shows as 12,345 in a comma-grouping culture.
		string prefex = moneyType == Money.Coins ? "[FFFFFF]{[-][D8D4D5]" : "[FFFFFF]^[-][FBC321]";
		label.text = prefex + string.Format("{0:n0}", currentMoney);
		
		label.MarkAsChanged();
	}
	
	private int GetPlayersMoney()
	{
		// OnEnable runs before Start on first activation, when playerInstance is still null, so
		// the label shows 0 until Start sets the real amount.
		if (playerInstance == null)
		{
			return 0;
		}
		if (moneyType == Money.Gold)
		{
			return playerInstance.GetCurrentGold();
		}
		if (moneyType == Money.Coins)
		{
			return playerInstance.GetCurrentCoins();
		}

		return 0;
	}

	private static void PlayEffectImp(ParticleSystem effect)
	{
		if(effect)
		{
			// Plays only when not already playing, so a new change during a count does not restart
			// the effect.
			if (!NGUITools.GetActive(effect.gameObject)) 
				NGUITools.SetActive(effect.gameObject, true);
			if (!effect.isPlaying)
				effect.Play();
		}
	}

	private void PlayEffect(bool moneyIncreasing)
	{
		if(moneyIncreasing)
		{
			PlayEffectImp(moneyChangeEffectUp);
		}
		else
		{
			PlayEffectImp(moneyChangeEffectDown);
		}
	}

	private void StopEffect()
	{
		if(moneyChangeEffectUp)
		{
			moneyChangeEffectUp.Stop();
		}
		if(moneyChangeEffectDown)
		{
			moneyChangeEffectDown.Stop();
		}
	}

	private void StartLoopingMoneyNoise()
	{
		moneyNoiseLoopSource = FrontendUtils.PlayLoopingSound(moneyNoise);
	}

	private void StopLoopingMoneyNoise()
	{
		FrontendUtils.StopLoopingSound(moneyNoiseLoopSource);
		moneyNoiseLoopSource = null;
	}

	private void PlayFinishNoise(bool Increment)
	{
		switch (moneyType)
		{
		case Money.Coins:
			if (Increment)
				NGUITools.PlaySound(cashFinishNoise);
			else
				NGUITools.PlaySound(cashFinishReduceNoise);
			break;
		case Money.Gold:
			if (Increment)
				NGUITools.PlaySound(goldFinishNoise);
			else
				NGUITools.PlaySound(goldFinishReduceNoise);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Snaps both the stored value and the lerper to the player's amount, so re-enabling starts no
	/// count or effect.
	/// </summary>
	private void OnDisable()
	{
		if (moneyNoiseLoopSource != null)
		{
			StopLoopingMoneyNoise();
		}

		currentMoney = GetPlayersMoney();
		moneyLerper.SkipToTheEnd();
	}

	private void OnEnable()
	{
		SetCurrentMoney(GetPlayersMoney());
	}
}
