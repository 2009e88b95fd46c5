/*
 * Stores named combat targets per game object and lets data-driven actions set or clear them.
 * CombatTargets keeps a list indexed either by the TargetName enum for fixed slots or by a
 * CombatTargetName asset. The asset's index is either fixed or assigned lazily from a shared
 * counter that starts at the enum's last value. The Forget and Remember actions get or create the
 * CombatTargets component on the relevant object and write into the slot the asset names.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatTargetName : ScriptableObject
{
	public CombatTargets.TargetName FixedIndex = CombatTargets.TargetName.AutoIndex;

	int m_Index = -1;

	/// <summary>
	/// Shared by all assets, and each auto-indexed asset pre-increments it. If the starting value
	/// is 3, the value of Grab, the first auto asset gets 4 and the next gets 5, so auto indices
	/// stay clear of the fixed slots.
	/// </summary>
	static int NextAssignedIndex = NTExtensions.GetEnumLastValue( typeof(CombatTargets.TargetName) );
	// -1 = auto determine
	// 0 = self
	// 1 = Victim
	// 2 = Attacker
	// 3 = Grab

    public int Index
    {
        get 
        {
			// Resolved on the first read and then cached, so auto indices follow the order in
			// which the assets are first read.
			if ( m_Index == -1 )
			{
				if ( FixedIndex == CombatTargets.TargetName.AutoIndex )
				{
					m_Index = ++NextAssignedIndex;
				}
				else
				{
					m_Index = (int)FixedIndex;
				}
			}
			return m_Index;
        }
    }
}

public class CombatTargets : MonoBehaviour
{
    public enum TargetName {
        AutoIndex = -1,
		Self = 0,
		Victim,
		Attacker,
        Grab
	};
    private List<GameObject> m_Targets = new List<GameObject>();

    public GameObject Victim {
        get { return this[TargetName.Victim]; }
        set { this[TargetName.Victim] = value; }
    }

    /// <summary>
    /// Another name for the Victim slot.
    /// </summary>
    public GameObject Target {
        get { return this[TargetName.Victim]; }
        set { this[TargetName.Victim] = value; }
    }

    public GameObject Self
    {
        get { return this[TargetName.Self]; }
        set { this[TargetName.Self] = value; }
    }

    public GameObject Attacker
    {
        get { return this[TargetName.Attacker]; }
        set { this[TargetName.Attacker] = value; }
    }

    public GameObject Grab
    {
        get { return this[TargetName.Grab]; }
        set { this[TargetName.Grab] = value; }
    }

    public GameObject this[CombatTargetName name]
    {
        get { return m_Targets.GetSafe(name.Index); }
        set { m_Targets.SetSafe(name.Index, value); }
    }
    public GameObject this[TargetName name]
    {
        get { return m_Targets.GetSafe((int)name); }
        set { m_Targets.SetSafe((int)name, value); }
    }
    
    /// <summary>
    /// Clears the fixed slots and points Self at this object.
    /// </summary>
    void Awake()
    {
        Grab = null;
        Victim = null;
        Attacker = null;
        Self = gameObject;
    }
}

public class ForgetTarget : ScriptableObject, ActionInterface<GameObject>
{
    [ObjectAsType(@"Parameters/Names/CombatTargetNames")]
    public CombatTargetName TargetName;

    public System.Collections.IEnumerator Run(GameObject gameObject)
    {
        // Creates the component if it is missing, so forgetting on an object that has none still
        // works.
        var targets = gameObject.GetOrCreateComponent<CombatTargets>();
        targets[TargetName] = null;
        yield break;
    }
    public void Finish(GameObject gameObject, bool interrupted)
    {
    }
}

public class RememberAttacker : ScriptableObject, ActionInterface<CombatContextInterface>
{
    [ObjectAsType(@"Parameters/Names/CombatTargetNames")]
	public CombatTargetName TargetName;

    /// <summary>
    /// Stores the attacker in the named slot on the victim; nothing is stored when there is no
    /// victim.
    /// </summary>
    public System.Collections.IEnumerator Run(CombatContextInterface context)
    {
        if (context.Victim == null)
            yield break;

		var targets = context.Victim.GetOrCreateComponent<CombatTargets>();
        targets[TargetName] = context.Attack.Attacker;
        yield break;
    }
    public void Finish(CombatContextInterface context, bool interrupted)
    {
    }
}
public class RememberEachOther : ScriptableObject, ActionInterface<CombatContextInterface>
{
    [ObjectAsType(@"Parameters/Names/CombatTargetNames")]
	public CombatTargetName TargetName;

    /// <summary>
    /// Writes both directions into the same named slot: the victim remembers the attacker and the
    /// attacker remembers the victim.
    /// </summary>
    public System.Collections.IEnumerator Run(CombatContextInterface context)
    {
        if (context.Victim == null)
            yield break;

		var targetsV = context.Victim.GetOrCreateComponent<CombatTargets>();
        targetsV[TargetName] = context.Attack.Attacker;

		var targetsA = context.Attack.Attacker.GetOrCreateComponent<CombatTargets>();
        targetsA[TargetName] = context.Victim;
        yield break;
    }
    public void Finish(CombatContextInterface context, bool interrupted)
    {
    }
}
public class RememberVictim : ScriptableObject, ActionInterface<CombatContextInterface>
{
    [ObjectAsType(@"Parameters/Names/CombatTargetNames")]
	public CombatTargetName TargetName;

    public System.Collections.IEnumerator Run(CombatContextInterface context)
    {
        if (context.Victim == null)
            yield break;

		// Stored on the attacker, the mirror of RememberAttacker.
		var targets = context.Attack.Attacker.GetOrCreateComponent<CombatTargets>();
        targets[TargetName] = context.Victim;
        yield break;
    }
    public void Finish(CombatContextInterface context, bool interrupted)
    {
    }
}
