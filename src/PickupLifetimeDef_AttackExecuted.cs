/*
 * Asset holding a character tag, a maximum attack count and attack filters; Create passes it with
 * the owner to a new PickupLifetime_AttackExecuted.
 */
using UnityEngine;

public class PickupLifetimeDef_AttackExecuted : ScriptableObject, IPickupLifetimeDef
{
	[ShowAsTag]
	public string CharacterTag;

	public int MaxNumAttack = 0;
	public AttackParameters[] Attacks = new AttackParameters[0];
    public AttackList[] AttackLists = new AttackList[0];
    public AttackTag[] AttackTags = new AttackTag[0];

	public IPickupLifetime Create(GameObject owner)
	{
		return new PickupLifetime_AttackExecuted(this, owner);
	}
}
