/*
 * Unit movement patterns; NONE is -1, so an unset zero value means FORWARD.
 */
using UnityEngine;

public enum EMovementType {
	NONE			= -1,
	FORWARD			= 0,
	PINGPONG		= 1,
	TELEPORT		= 2,
	VARIABLE_MOTION = 3,
	ESCORT			= 4,
	ATTACK			= 5,
	DEATH			= 6,
	HORSE_FORWARD	= 7,
	ZIGZAG		    = 8
}
