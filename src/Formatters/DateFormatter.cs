/*
 * Splits a date pattern into levels, turns each level into a .NET custom date format and a
 * localized display name, and formats a DateTime into one value per level, each with a DateTime
 * sort key. Patterns put '~' between levels, use [Y], [M], [D], [W], [h], [m] and [s] as parts,
 * and use '/', ':' and ',' as date, time and week separators. Parse must run before GetLevels
 * yields real values and before GetName or GetLevelNames have names. Parse fills the display
 * formats and separators, then calls Refresh, which builds the names from them.
 */
using Infralution.Localization;
using FileOrganiser.Classes;
using FileOrganiser.Cultures;
using FileOrganiser.Data;
using System;
using System.Collections.Generic;
using System.Text;

namespace FileOrganiser.Formatters
{
    public class DateFormatter : IFormatter
    {
        /// <summary>
        /// The raw pattern as passed in, such as "[Y]~[Y]/[M]"; every list below is derived from
        /// it.
        /// </summary>
        private string sFFFormat;
        public string FFFormat { get { return sFFFormat; } }

        private string sDateSeparator = "";
        private string sTimeSeparator = "";
        private string sWeekSeparator = "";

        /// <summary>
        /// Part tokens of each level, split on the three separators, so "[Y]~[Y]/[M]" gives [[Y]]
        /// and [[Y], [M]]. GetLevels indexes this by level position, which matches
        /// lsDisplayFormatLevels because both come from splitting the same pattern on '~', as long
        /// as no format or separator string contains '~'.
        /// </summary>
        private List<List<string>> lsFormatLevels = null;

        /// <summary>
        /// One .NET custom format string per level, filled by Parse; while it is null, GetLevels
        /// returns the single unknown value.
        /// </summary>
        private List<string> lsDisplayFormatLevels = null;
        /// <summary>
        /// One display name per level, filled only by Refresh.
        /// </summary>
        private List<string> lsLevelNames = null;
        public DateFormatter(string sFFF)
        {
            sFFFormat = sFFF;

            lsFormatLevels = new List<List<string>>();

            foreach (string ss in sFFFormat.Split('~').ToList())
            {
                // The tokens keep their brackets, so they match the case labels in GetLevels.
                lsFormatLevels.Add(ss.Split('/', ':', ',').ToList());
            }
        }

        public string GetName()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Texts.Formatter_Date);
            sb.Append(" ");
            int x = 0;

            // lsLevelNames is null until Refresh has run, so this loop needs Parse or Refresh
            // first; the names are joined with " -> " and no arrow follows the last one.
            foreach (string sLevelName in lsLevelNames)
            {
                sb.Append(sLevelName);
                if (x < lsLevelNames.Count - 1)
                {
                    sb.Append(" -> ");
                }
                x++;
            }
            return sb.ToString();
        }

        public void Refresh()
        {
            string sNames = sFFFormat;

            sNames = sNames.Replace("[Y]", "[" + Texts.Formatters_Year + "]");
            sNames = sNames.Replace("[M]", "[" + Texts.Formatters_Month + "]");
            sNames = sNames.Replace("[D]", "[" + Texts.Formatters_Day + "]");
            sNames = sNames.Replace("[W]", "[" + Texts.Formatters_WeekDay + "]");
            sNames = sNames.Replace("[h]", "[" + Texts.Formatters_Hour + "]");
            sNames = sNames.Replace("[m]", "[" + Texts.Formatters_Min + "]");
            sNames = sNames.Replace("[s]", "[" + Texts.Formatters_Sec + "]");

            // Separators are replaced after the parts and padded with spaces, so "[Y]/[M]" with
            // date separator "." reads "[year text] . [month text]"; an empty separator leaves two
            // spaces.
            sNames = sNames.Replace("/", " " + sDateSeparator + " ");
            sNames = sNames.Replace(":", " " + sTimeSeparator + " ");
            sNames = sNames.Replace(",", " " + sWeekSeparator + " ");

            lsLevelNames = sNames.Split('~').ToList();
        }

        public object Clone()
        {
            // The cloned lists come from an extension method; the pattern is parsed again by the
            // constructor, and the separators are copied so Refresh keeps them.
            return new DateFormatter(sFFFormat)
            {
                sDateSeparator = sDateSeparator,
                sTimeSeparator = sTimeSeparator,
                sWeekSeparator = sWeekSeparator,
                lsDisplayFormatLevels = lsDisplayFormatLevels.Clone(),
                lsLevelNames = lsLevelNames.Clone()
            };
        }

        public List<string> GetLevelNames()
        {
            return lsLevelNames;
        }

        public bool Parse(DateFormatterFactory dateFormatters)
        {
            string sFormat = sFFFormat;

            // Parts become the factory's format strings, so "[Y]~[Y]/[M]" with the factory
            // defaults becomes "yyyy~yyyy.MM".
            sFormat = sFormat.Replace("[Y]", dateFormatters.sYearFormat);
            sFormat = sFormat.Replace("[M]", dateFormatters.sMonthFormat);
            sFormat = sFormat.Replace("[D]", dateFormatters.sDayFormat);
            sFormat = sFormat.Replace("[W]", dateFormatters.sWeekDayFormat);
            sFormat = sFormat.Replace("[h]", dateFormatters.sHourFormat);
            sFormat = sFormat.Replace("[m]", dateFormatters.sMinuteFormat);
            sFormat = sFormat.Replace("[s]", dateFormatters.sSecondFormat);
            // The separators are swapped for literal strings because a '/' or ':' left in a .NET
            // custom format would print the culture's own date or time separator.
            sFormat = sFormat.Replace("/", dateFormatters.sDateSeparator);
            sFormat = sFormat.Replace(":", dateFormatters.sTimeSeparator);
            sFormat = sFormat.Replace(",", dateFormatters.sWeekSeparator);

            lsDisplayFormatLevels = sFormat.Split('~').ToList();

            // These are stored before Refresh is called, so the display names use the same
            // separators as the formats; Parse always returns true.
            sWeekSeparator = dateFormatters.sWeekSeparator;
            sDateSeparator = dateFormatters.sDateSeparator;
            sTimeSeparator = dateFormatters.sTimeSeparator;

            Refresh();
            return true;
        }

        public List<List<ISortValue>> GetLevels(object oData)
        {
            // No data, or no Parse yet, gives one level holding the unknown text with DateTime(0)
            // as its sort key.
            if (oData == null || lsDisplayFormatLevels == null || lsDisplayFormatLevels.Count == 0)
            {
                return new List<List<ISortValue>>
                {
                    new List<ISortValue>
                    {
                        new DateValue
                        {
                            Value = Program.Unknown,
                            Sort = new DateTime(0)
                        }
                    }
                };
            }
            else
            {
                List<ISortValue> lLevels = new List<ISortValue>();
                string sValue = "";
                // The parts start at 1 January of year 4, 00:00:00, so the sort key is always a
                // valid DateTime, whichever parts a level carries; 4 is a leap year, so a level
                // without the year still takes 29 February.
                int iYear = 4, iMonth = 1, iDay = 1, iHour = 0, iMinute = 0, iSecond = 0;
                int iLevel = 0;
                // The parts carry over from level to level, so each sort key holds every part
                // named by this and earlier levels. For "[Y]~[M]", a value in month 5 of year Y
                // gets the keys Y-01-01 and then Y-05-01.
                foreach (string fLevel in lsDisplayFormatLevels)
                {
                    // Non-DateTime data adds one unknown value per level, so the level count stays
                    // the same.
                    DateTime? d = oData as DateTime?;
                    if (!d.HasValue)
                    {
                        lLevels.Add(new DateValue
                        {
                            Value = Program.Unknown,
                            Sort = new DateTime(0)
                        });
                        iLevel++;
                        continue;
                    }

                    // Formatting uses the application UI culture, so month and weekday names
                    // follow the chosen language.
                    sValue = d.Value.ToString(fLevel, CultureManager.ApplicationUICulture.DateTimeFormat);

                    foreach (string fCharacter in lsFormatLevels[iLevel])
                    {
                        switch (fCharacter)
                        {
                            case "[Y]":
                                iYear = ((DateTime)oData).Year;
                                break;
                            case "[M]":
                                iMonth = ((DateTime)oData).Month;
                                break;
                            case "[D]":
                            // [W] sets the day of month, so a weekday level sorts by date and not
                            // by weekday name.
                            case "[W]":
                                iDay = ((DateTime)oData).Day;
                                break;
                            case "[h]":
                                iHour = ((DateTime)oData).Hour;
                                break;
                            case "[m]":
                                iMinute = ((DateTime)oData).Minute;
                                break;
                            case "[s]":
                                iSecond = ((DateTime)oData).Second;
                                break;
                        }
                    }

                    // A level whose format prints nothing is shown as unknown but keeps the
                    // computed sort key.
                    if (string.IsNullOrEmpty(sValue))
                    {
                        lLevels.Add(new DateValue
                        {
                            Value = Program.Unknown,
                            Sort = new DateTime(iYear, iMonth, iDay, iHour, iMinute, iSecond)
                        });
                    }
                    else
                    {
                        lLevels.Add(new DateValue
                        {
                            Value = sValue,
                            Sort = new DateTime(iYear, iMonth, iDay, iHour, iMinute, iSecond)
                        });
                    }
                    iLevel++;
                }


                // All levels go into one inner list, unlike StringDictionaryFormatter, which
                // returns one list per level.
                return new List<List<ISortValue>> { lLevels };
            }
        }
    }
}
