/*
 * Selects attack parameters for a selection context, and reports whether it holds any attacks.
 */
using System.Collections.Generic;

public interface AttackSelectorInterface
{
	IEnumerable<AttackParameters> SelectAttack(AttackSelectionContext context);
	bool HasAttacks();
}
