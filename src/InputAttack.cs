using System.Collections.Generic;

/// <summary>
/// One step of a combo: an attack carrying any of the tags, done with the given facing, shown as
/// the instruction.
/// </summary>
public class InputAttack
{
	public List<AttackTag> tag = new List<AttackTag>();
	public Facing facing = Facing.Undecided;
	public InputInstruction instruction;
}
