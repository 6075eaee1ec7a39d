/*
 * Serializable pairing of a language code with Unity's SystemLanguage value.
 */
using System;
using UnityEngine;

namespace TORDATRA.BrariDex
{
	[Serializable]
	public struct Language
	{
		public string languageCode;
		public SystemLanguage systemLanguage;
	}
}
