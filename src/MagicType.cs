/*
 * Magic kinds; Default is -1, so an unset zero value means Fire.
 */
using UnityEngine;

public enum MagicType
{
	Default = -1,
	Fire,
	Ice,
	Nature,
	ManaRegen
}
