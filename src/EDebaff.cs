/*
 * Status effects as bit flags, so a unit can carry several at once.
 */
using System;

[Flags]
public enum EDebaff
{
	/// <summary>
	/// HasFlag(NONE) is always true, so test for no effects by comparing with zero.
	/// </summary>
	NONE         = 0,
	POISON       = 1 << 0,
	FIRE         = 1 << 1,
	FROZEN       = 1 << 2,
	STUN         = 1 << 3,
	PUSH         = 1 << 4,
	EXTRA_HEAL   = 1 << 5,
	EXTRA_SPEED  = 1 << 6,
	EXTRA_DAMAGE = 1 << 7,
	THROW        = 1 << 8,
	MOAT         = 1 << 9,
	LAVA		 = 1 << 10,
	BURN		 = 1 << 11,
	SHLEM        = 1 << 12,
}
