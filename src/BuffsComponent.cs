/*
 * Applies a timed damage buff. StartBuff adds a damage token to the attack component, schedules a
 * cancel on a private timeline, and shows an optional effects override. The buff ends at the
 * owner's next strike impact or at Timeout, whichever comes first. Update must tick the timeline
 * for the scheduled cancel to fire.
 */
using UnityEngine;

public class BuffsComponent : MonoBehaviour
{
	public EffectsTable BuffEffect;
	
	/// <summary>
	/// Null while no buff is active; the checks on it stop EndBuff from running twice for one buff.
	/// </summary>
	protected DamageToken Token;
	protected CombatAttackComponent CAC;
	protected EffectsTableComponent EffectsContainer;
	protected NTTimeline MahTimeline = new NTTimeline();
	
	public void Awake()
	{
		EffectsContainer = gameObject.GetOrCreateComponent<EffectsTableComponent>();
		CAC = gameObject.GetOrCreateComponent<CombatAttackComponent>();
		CombatStrikeController Controller
			= gameObject.GetOrCreateComponent<CombatStrikeController>();
		Controller.StrikeImpacted += OnStrikeImpacted;
	}
	
	public void Update()
	{
		MahTimeline.Update(Time.deltaTime);
	}
	
	public void OnStrikeImpacted(CombatContact contact)
	{
		if(Token != null)
		{
			EndBuff();
		}
	}
	
	public void Timeout()
	{
		if(Token != null)
		{
			EndBuff();
		}
	}
	
	protected void EndBuff()
	{
		CAC.RemoveDamageToken(Token);
		if(BuffEffect != null && BuffEffect.Table != null)
		{
			EffectsContainer.RemoveOverride(BuffEffect);
		}
		Token = null;
	}
	
	public void StartBuff(float Value, float Duration)
	{
		if(Token != null)
		{
			EndBuff();
		}
		Token = new DamageToken(Value);
		CAC.AddDamageToken(Token);
		
		// A fresh timeline drops any cancel still pending from an earlier buff.
		MahTimeline = new NTTimeline();
		MahTimeline.ScheduleEvent(
			new NTTimelineEvent(Duration, new Command_CancelBuff(this)));
		
		if(BuffEffect != null && BuffEffect.Table != null)
		{
			EffectsContainer.RequestOverride(BuffEffect);
		}
	}
}
