/*
 * Turns data shaped as a collection of string lists into sort levels. Each inner list becomes one
 * level and each string one value, used for both display and sort. Null or empty entries become
 * the unknown text, and null or empty data gives one level with a single unknown value. The
 * formatter keeps no state, so Refresh does nothing and Clone returns a fresh instance.
 */
using FileOrganiser.Cultures;
using FileOrganiser.Data;
using System.Collections.Generic;

namespace FileOrganiser.Formatters
{
    public class StringDictionaryFormatter : IFormatter
    {
        public StringDictionaryFormatter()
        {
        }

        public string GetName()
        {
            return Texts.Formatter_StringDictionary;
        }

        public void Refresh()
        {
        }

        /// <summary>
        /// There are no fields to copy, so a new instance is an equal copy.
        /// </summary>
        public object Clone()
        {
            return new StringDictionaryFormatter();
        }

        public List<List<ISortValue>> GetLevels(object oData)
        {
            // The cast assumes the data is an ICollection<List<string>>, as the tag filters give; any other non-null
            // type throws InvalidCastException here rather than falling back to the unknown value.
            if (oData == null || ((ICollection<List<string>>)oData).Count == 0)
            {
                return new List<List<ISortValue>>
                {
                    new List<ISortValue>
                    {
                        new StringValue
                        {
                            Value = Program.Unknown,
                            Sort = Program.Unknown
                        }
                    }
                };
            }
            else
            {
                List<List<ISortValue>> lLevels = new List<List<ISortValue>>();
                foreach (ICollection<string> level in ((ICollection<List<string>>)oData))
                {
                    // A null inner list still adds a level with one unknown value, so level
                    // positions match the data.
                    if (level == null)
                    {
                        lLevels.Add(new List<ISortValue>
                        {
                            new StringValue
                            {
                                Value = Program.Unknown,
                                Sort = Program.Unknown
                            }
                        });
                    }
                    else
                    {
                        List<ISortValue> lL = new List<ISortValue>();
                        foreach (object o in level)
                        {
                            // Null and empty strings both map to the unknown text, with that same
                            // text as the sort key, so they group together.
                            if (o == null || o.ToString() == "")
                            {
                                lL.Add(new StringValue
                                {
                                    Value = Program.Unknown,
                                    Sort = Program.Unknown
                                });
                            }
                            else
                            {
                                lL.Add(new StringValue
                                {
                                    Value = o.ToString(),
                                    Sort = o.ToString()
                                });
                            }
                        }

                        // An empty inner list adds a level holding no values.
                        lLevels.Add(lL);
                    }
                }

                return lLevels;
            }
        }
    }
}
