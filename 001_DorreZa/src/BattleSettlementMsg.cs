/*
 * Carries a settlement state object and dispatches itself to MessageManager as soon as it is
 * constructed.
 */
using UnityEngine;

public class BattleSettlementMsg : GameMessage
{
	private object settlementState;

	public BattleSettlementMsg(object _settlementState)
	{
		settlementState = _settlementState;
		MessageManager.dispatch(this);
	}

	public object GetSettlementState()
	{
		return settlementState;
	}
}
