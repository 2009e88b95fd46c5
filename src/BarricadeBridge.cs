using UnityEngine;

/// <summary>
/// Links a Barricade to its game object and passes the strikes that land on the object to it.
/// </summary>
public class BarricadeBridge : MonoBehaviour, StrikeReceiver
{
	public Barricade Barricade { get; private set; }

	public void ReceiveStrike(CombatContact contact)
	{
		Barricade.ReceiveStrike(contact);
	}

	public bool WillImpact(CombatContact contact)
	{
		return !Barricade.IsBroken;
	}

	private void Awake()
	{
		Barricade = new Barricade(this, gameObject.GetOrCreateComponent<CombatHealth>(), new NullBarricadeReaction());
	}
}
