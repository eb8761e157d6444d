/*
 * Serializable language codes; RU is zero, so it is the default value.
 */
using System;

namespace Locale
{
	[Serializable]
	public enum LanguageCode
	{
		RU,
		EN,
	}
}
