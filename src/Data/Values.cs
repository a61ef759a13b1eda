using System;

namespace FileOrganiser.Data
{
    /// <summary>
    /// Represents a string value for sorting and displaying purposes.
    /// </summary>
    public class StringValue : ISortValue, IComparable<ISortValue>
    {
        private string sSort;
        /// <summary>
        /// Represents an alias of the value, which can be used to specify custom names for columns.
        /// </summary>
        public string Alias { get; set; }
        /// <summary>
        /// Represents a value that can be used in sorting and displaying purposes.
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Represents the sort value object. Has no default visibility.
        /// </summary>
        public object Sort
        {
            get
            {
                return sSort;
            }
            set
            {
                // Throws NullReferenceException on null; any non-null object is stored as its
                // ToString() text.
                sSort = value.ToString();
            }
        }

        /// <summary>
        /// Compare values.
        /// </summary>
        /// <param name="iv">Value to compare with.</param>
        /// <returns>-1 if value is less then compared, if they are the same 0; if value is more then compared 1; by ToString() method</returns>
        public int CompareTo(ISortValue iv)
        {
            if (iv is DateValue)
            {
                // Compared with a DateValue, this compares against its display Value text, not its
                // DateTime sort key, so mixed string/date columns order by text.
                return String.Compare(sSort, iv.Value, StringComparison.CurrentCultureIgnoreCase);
            }
            return String.Compare(sSort, iv.Sort.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>Value that is represented in this object.</returns>
        public override string ToString()
        {
            // An empty Alias counts as absent, so the plain Value is shown instead.
            if (String.IsNullOrEmpty(Alias))
            {
                return Value;
            }
            return Alias;
        }
    }

    /// <summary>
    /// Represents a date value for sorting and displaying purposes.
    /// </summary>
    public class DateValue : ISortValue, IComparable<ISortValue>
    {
        private DateTime dtSort;
        /// <summary>
        /// Represents an alias of the value, which can be used to specify custom names for columns.
        /// </summary>
        public string Alias { get; set; }
        /// <summary>
        /// Represents a value that can be used in sorting and displaying purposes.
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Represents the sort value object. Has no default visibility.
        /// </summary>
        public object Sort
        {
            get
            {
                return dtSort;
            }
            set
            {
                if (value is DateTime)
                {
                    dtSort = (DateTime)value;
                }
                else
                {
                    // Any non-DateTime input, including null, becomes DateTime of zero ticks, so
                    // such items sort before every real date.
                    dtSort = new DateTime(0);
                }
            }
        }

        /// <summary>
        /// Compare values.
        /// </summary>
        /// <param name="iv">Value to compare with.</param>
        /// <returns>-1 if value is less then compared, if they are the same 0; if value is more then compared 1; by DateTime.Compare() method</returns>
        public int CompareTo(ISortValue iv)
        {
            if (iv is DateValue)
            {
                // Both sides hold DateTime here, so this is a chronological comparison;
                // DateTime.CompareTo(object) throws if the boxed value were not a DateTime.
                return dtSort.CompareTo(iv.Sort);
            }
            // Against a non-date value, the display Value text is compared with the other sort
            // key's text, ignoring case under the current culture.
            return String.Compare(Value, iv.Sort.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>Value that is represented in this object.</returns>
        public override string ToString()
        {
            if (String.IsNullOrEmpty(Alias))
            {
                return Value;
            }
            return Alias;
        }
    }
}
