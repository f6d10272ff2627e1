// Replacement for the localization plug-in's LanguageManager: reads the game's language file,
// Resources/Language.txt beside the program (one KEY=text a line), and returns a key's text.
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace SmartLocalization
{
	public class LanguageManager
	{
		static LanguageManager instance;
		readonly Dictionary<string, string> texts;

		public static LanguageManager Instance { get { return instance ?? (instance = new LanguageManager()); } }

		LanguageManager()
		{
			texts = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Language.txt"))
				.Where(l => l.Contains('='))
				.ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
		}

		public string GetTextValue(string key)
		{
			return texts.TryGetValue(key, out string text) ? text : null;
		}
	}
}
