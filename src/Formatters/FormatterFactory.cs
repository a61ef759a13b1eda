/*
 * Keeps one shared formatter instance per formatter kind and returns it by kind, or null for a
 * kind not in the table.
 */
namespace FileOrganiser.Formatters
{
	using System;
	using System.Collections.Generic;

	public class FormatterFactory
	{
		public delegate void OnFormatterChangeDelegate(IFormatter formatter, EChange e);
		public static OnFormatterChangeDelegate OnFormatterChange; // global event handler

		/// <summary>
		/// None and String get separate StringFormatter instances. The two collection kinds differ
		/// only in the flag that chooses one group per string or one nested path.
		/// </summary>
		private Dictionary<EFormatter, IFormatter> dcFormatters = new Dictionary<EFormatter, IFormatter>() 
		{ 
			{ EFormatter.None, new StringFormatter() }, 
			{ EFormatter.Date, new DateFormatterFactory() },
			{ EFormatter.String, new StringFormatter() },
			{ EFormatter.StringCollectionSameLevel, new StringCollectionFormatter(true) },
			{ EFormatter.StringCollectionSubLevels, new StringCollectionFormatter(false) },
			{ EFormatter.StringDictionary, new StringDictionaryFormatter() },
		};

		public FormatterFactory()
		{
		}

		public void OnChangeLanguage()
		{
			((DateFormatterFactory)GetFormatter(EFormatter.Date)).OnChangeLanguage();
		}

		public IFormatter GetFormatter(EFormatter eF)
		{
			if (dcFormatters.ContainsKey(eF))
			{
				return dcFormatters[eF];
			}

			return null;
		}
	}
}
