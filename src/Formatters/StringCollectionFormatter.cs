/*
 * Turns a collection of strings into level paths, either as sibling groups or as one nested path.
 * Unknown stands in for missing values.
 */
namespace FileOrganiser.Formatters
{
	using System;
	using System.Collections.Generic;

	using FileOrganiser.Cultures;
	using FileOrganiser.Data;

	public class StringCollectionFormatter : IFormatter, ICloneable
	{
		/// <summary>
		/// True puts each string in its own one-level path; false chains the strings into one path,
		/// one level per string.
		/// </summary>
		private bool bSameLevel;

		public StringCollectionFormatter(bool bSL)
		{
			bSameLevel = bSL;
		}

		#region IFormatter Members

		public String GetName()
		{
			if (bSameLevel)
			{
				return Texts.Formatter_StringCollectionSameLevel;
			}
			else
			{
				return Texts.Formatter_StringCollectionSubLevels;
			}
		}

		public void Refresh()
		{
		}

		public Object Clone()
		{
			return new StringCollectionFormatter(bSameLevel);
		}

		/// <summary>
		/// oData must be an ICollection&lt;String&gt;; a null or empty collection gives the single
		/// Unknown path. Example: for a, b and an empty string, same level gives [[a], [b],
		/// [Unknown]], and sublevels gives [[a, b, Unknown]].
		/// </summary>
		public List<List<ISortValue>> GetLevels(Object oData)
		{
			if (oData == null || ((ICollection<String>)oData).Count == 0)
				return new List<List<ISortValue>>() { new List<ISortValue>() { new StringValue { Value = Program.Unknown, Sort = Program.Unknown } } };

			List<List<ISortValue>> lslsLevels = new List<List<ISortValue>>();

			if (bSameLevel)
			{
				foreach (Object o in (ICollection<String>)oData)
				{
					if (o == null || o.ToString() == "")
					{
						lslsLevels.Add(new List<ISortValue>() { new StringValue { Value = Program.Unknown, Sort = Program.Unknown } });
					}
					else
					{
						lslsLevels.Add(new List<ISortValue>() { new StringValue { Value = o.ToString(), Sort = o.ToString() } });
					}
				}
			}
			else
			{
				List<ISortValue> lsLevels = new List<ISortValue>();
				foreach (Object o in (ICollection<String>)oData)
				{
					if (o == null || o.ToString() == "")
					{
						lsLevels.Add(new StringValue { Value = Program.Unknown, Sort = Program.Unknown });
					}
					else
					{
						lsLevels.Add(new StringValue { Value = o.ToString(), Sort = o.ToString() });
					}
				}
				lslsLevels.Add(lsLevels);
			}

			return lslsLevels;
		}
		#endregion
	}
}
