using System;
using UnityEngine;
using Boomlagoon.JSON;

namespace TorvoLor.Framework
{
	/// <summary>
	/// The game's texts in each language, from FrameworkData/texts: {"key": ["English", "Deutsch"]}.
	/// </summary>
	public static class TextManager
	{
		private static JSONObject _texts;
		private static int _currentLanguageIndex;

		public static event Action languageChanged;

		public static int currentLanguageIndex
		{
			get { return _currentLanguageIndex; }
			set
			{
				_currentLanguageIndex = value;
				if (languageChanged != null)
				{
					languageChanged();
				}
			}
		}

		/// <summary>
		/// A key with no text in the current language gives the key itself.
		/// </summary>
		public static string Text(string key)
		{
			if (_texts == null)
			{
				TextAsset asset = Resources.Load<TextAsset>("FrameworkData/texts");
				_texts = JSONObject.Parse(asset != null ? asset.text : "{}");
			}

			JSONArray texts = _texts.GetArray(key);
			return texts != null && _currentLanguageIndex < texts.Length ? texts[_currentLanguageIndex].Str : key;
		}
	}
}
