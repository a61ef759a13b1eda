/*
 * Holds the shared date and time settings (separators, plus one .NET custom format string per
 * part, each with localized option labels) and a fixed list of DateFormatter patterns, one of
 * which is selected. Refresh re-parses every pattern against the current settings and raises an
 * EDIT change. Selecting another formatter through the DateFormatter property raises SELECT. The
 * IFormatter calls are passed to the selected formatter and return null when none is selected.
 */
using FileOrganiser.Cultures;
using FileOrganiser.Data;
using System.Collections.Generic;

namespace FileOrganiser.Formatters
{
    public class DateFormatterFactory : IFormatter
    {
        /// <summary>
        /// These are the level and separator characters that DateFormatter splits and replaces on,
        /// and the patterns below are written with them.
        /// </summary>
        public const char cLevelSep = '~';
        public const string cDateSep = "/";
        public const string cWeekSep = ",";
        public const string cTimeSep = ":";

        /// <summary>
        /// The selected pattern; the constructor sets this field directly, so the default choice
        /// raises no SELECT change.
        /// </summary>
        private DateFormatter dateFormatter = null;

        /// <summary>
        /// Each label is reassigned under an existing key, so the option set stays the same.
        /// Refresh then re-parses every pattern, so its level names pick up the new language.
        /// </summary>
        public void OnChangeLanguage()
        {
            dcYearFormats["%y"] = Texts.Formatters_Year_y;
            dcYearFormats["yy"] = Texts.Formatters_Year_yy;
            dcYearFormats["yyyy"] = Texts.Formatters_Year_yyyy;

            dcMonthFormats["%M"] = Texts.Formatters_Month_M;
            dcMonthFormats["MM"] = Texts.Formatters_Month_MM;
            dcMonthFormats["MMM"] = Texts.Formatters_Month_MMM;
            dcMonthFormats["MMMM"] = Texts.Formatters_Month_MMMM;

            dcDayFormats["%d"] = Texts.Formatters_Day_d;
            dcDayFormats["dd"] = Texts.Formatters_Day_dd;

            dcWeekDayFormats["ddd"] = Texts.Formatters_WeekDay_ddd;
            dcWeekDayFormats["dddd"] = Texts.Formatters_WeekDay_dddd;

            dcHourFormats["%h"] = Texts.Formatters_Hour_h;
            dcHourFormats["hh"] = Texts.Formatters_Hour_hh;
            dcHourFormats["%H"] = Texts.Formatters_Hour_H1;
            dcHourFormats["HH"] = Texts.Formatters_Hour_HH1;

            dcMinuteFormats["%m"] = Texts.Formatters_Min_m;
            dcMinuteFormats["mm"] = Texts.Formatters_Min_mm;

            dcSecondFormats["%s"] = Texts.Formatters_Sec_s;
            dcSecondFormats["ss"] = Texts.Formatters_Sec_ss;

            Refresh();
        }

        public DateFormatter DateFormatter
        {
            get => dateFormatter;
            set
            {
                dateFormatter = value;
                FormatterFactory.OnFormatterChange?.Invoke(this, EChange.SELECT);
            }
        }

        /// <summary>
        /// Defaults read by Parse: a space before the weekday, and '.' between date parts and
        /// between time parts. lsSeparators includes an empty string, which joins parts directly.
        /// </summary>
        public string sWeekSeparator = " ";
        public string sDateSeparator = ".";
        public string sTimeSeparator = ".";
        public List<string> lsSeparators = new List<string>
        {
            ".", "-", "_", " ", ""
        };

        /// <summary>
        /// Keys are .NET custom format specifiers. The single-letter ones carry '%' because a lone
        /// letter such as y would be read as a standard format string. Values are localized labels.
        /// </summary>
        public string sYearFormat = "yyyy";
        public Dictionary<string, string> dcYearFormats = new Dictionary<string, string>
        {
            { "%y", Texts.Formatters_Year_y },
            { "yy", Texts.Formatters_Year_yy },
            { "yyyy", Texts.Formatters_Year_yyyy }
        };

        public string sMonthFormat = "MM";
        public Dictionary<string, string> dcMonthFormats = new Dictionary<string, string>
        {
            { "%M", Texts.Formatters_Month_M },
            { "MM", Texts.Formatters_Month_MM },
            { "MMM", Texts.Formatters_Month_MMM },
            { "MMMM", Texts.Formatters_Month_MMMM }
        };

        public string sDayFormat = "dd";
        public Dictionary<string, string> dcDayFormats = new Dictionary<string, string>
        {
            { "%d", Texts.Formatters_Day_d },
            { "dd", Texts.Formatters_Day_dd }
        };

        public string sWeekDayFormat = "ddd";
        public Dictionary<string, string> dcWeekDayFormats = new Dictionary<string, string>
        {
            { "ddd", Texts.Formatters_WeekDay_ddd },
            { "dddd", Texts.Formatters_WeekDay_dddd }
        };

        /// <summary>
        /// Keys with h give a 12-hour clock and keys with H a 24-hour clock; the default HH is
        /// 24-hour with two digits.
        /// </summary>
        public string sHourFormat = "HH";
        public Dictionary<string, string> dcHourFormats = new Dictionary<string, string>
        {
            { "%h", Texts.Formatters_Hour_h },
            { "hh", Texts.Formatters_Hour_hh },
            { "%H", Texts.Formatters_Hour_H1 },
            { "HH", Texts.Formatters_Hour_HH1 }
        };

        public string sMinuteFormat = "mm";
        public Dictionary<string, string> dcMinuteFormats = new Dictionary<string, string>
        {
            { "%m", Texts.Formatters_Min_m },
            { "mm", Texts.Formatters_Min_mm }
        };

        public string sSecondFormat = "ss";
        public Dictionary<string, string> dcSecondFormats = new Dictionary<string, string>
        {
            { "%s", Texts.Formatters_Sec_s },
            { "ss", Texts.Formatters_Sec_ss }
        };

        public List<DateFormatter> DateFormats = new List<DateFormatter>();

        /// <summary>
        /// The default is read as the last entry straight after "[Y]~[M]~[D]" is added, so it stays
        /// that pattern wherever later patterns go. The final Refresh parses every pattern so each
        /// is usable at once.
        /// </summary>
        public DateFormatterFactory()
        {
            DateFormats.Add(new DateFormatter("[Y]"));
            DateFormats.Add(new DateFormatter("[Y]~[M]"));
            DateFormats.Add(new DateFormatter("[Y]~[M]~[D]"));
            dateFormatter = DateFormats[DateFormats.Count - 1]; //By default Year/Month/Day if a date is selected

            DateFormats.Add(new DateFormatter("[Y]~[M]~[W]~[D]"));
            DateFormats.Add(new DateFormatter("[Y]~[M]~[D],[W]"));
            DateFormats.Add(new DateFormatter("[Y]~[M]~[W],[D]"));

            DateFormats.Add(new DateFormatter("[Y]~[Y]/[M]"));
            DateFormats.Add(new DateFormatter("[Y]~[Y]/[M]~[Y]/[M]/[D]"));
            DateFormats.Add(new DateFormatter("[Y]~[Y]/[M]~[Y]/[M]/[D],[W]"));
            DateFormats.Add(new DateFormatter("[Y]~[Y]/[M]~[Y]/[M]/[W],[D]"));

            DateFormats.Add(new DateFormatter("[Y]~[Y]/[M]/[D]"));
            DateFormats.Add(new DateFormatter("[Y]~[Y]/[M]/[D],[W]"));
            DateFormats.Add(new DateFormatter("[Y]~[Y]/[M]/[W],[D]"));

            DateFormats.Add(new DateFormatter("[Y]/[M]"));
            DateFormats.Add(new DateFormatter("[Y]/[M]/[D]"));
            DateFormats.Add(new DateFormatter("[Y]/[M]/[D],[W]"));
            DateFormats.Add(new DateFormatter("[Y]/[M]/[W],[D]"));

            DateFormats.Add(new DateFormatter("[Y]/[M]~[Y]/[M]/[D]"));
            DateFormats.Add(new DateFormatter("[Y]/[M]~[Y]/[M]/[D],[W]"));
            DateFormats.Add(new DateFormatter("[Y]/[M]~[Y]/[M]/[W],[D]"));

            Refresh();
        }

        /// <summary>
        /// Each Parse reads this factory's public separator and format fields, so changes to them
        /// take effect only after Refresh.
        /// </summary>
        public void Refresh()
        {
            foreach (DateFormatter DateFormat in DateFormats)
            {
                DateFormat.Parse(this);
            }

            FormatterFactory.OnFormatterChange?.Invoke(this, EChange.EDIT);
        }

        /// <summary>
        /// Null when no formatter is selected, as for the other passed-on members.
        /// </summary>
        public List<List<ISortValue>> GetLevels(object oData)
        {
            return dateFormatter?.GetLevels(oData);
        }

        public List<string> GetLevelNames()
        {
            return dateFormatter?.GetLevelNames();
        }

        public string GetName()
        {
            return dateFormatter?.GetName();
        }

        /// <summary>
        /// Returns a copy of the selected DateFormatter, not of the factory.
        /// </summary>
        public object Clone()
        {
            return dateFormatter?.Clone();
        }
    }
}
