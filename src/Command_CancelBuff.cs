/*
 * Command that makes the wrapped buffs component time out when it is executed.
 */
using UnityEngine;

public class Command_CancelBuff : NTCommand
{
	
	protected BuffsComponent Buff;
	public Command_CancelBuff(BuffsComponent inComp)
	{
	   Buff = inComp;
	}
	
	public override void Execute()
	{
		Buff.Timeout();
	}
}
