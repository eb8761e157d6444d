using UnityEngine;

public enum PerkGenerateType
{
	STATIC,		// просто перк
	CHANCE		// будут использвоаться шансы при генерации колеса удачи
}
