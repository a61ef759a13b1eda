/*
 * Turns a value's text into a single one-level path, so each distinct text becomes its own group.
 */
namespace FileOrganiser.Formatters
{
	using System;
	using System.Collections.Generic;

	using FileOrganiser.Cultures;
	using FileOrganiser.Data;

	public class StringFormatter : IFormatter, ICloneable
	{

		#region IFormatter Members

		public Object Clone()
		{
			return new StringFormatter();
		}

		public String GetName()
		{
			return Texts.Formatter_String;
		}

		public void Refresh()
		{
			
		}

		/// <summary>
		/// Null, or a value whose ToString is empty, gives the Unknown path; any other value's text
		/// is both the level's value and its sort key.
		/// </summary>
		public List<List<ISortValue>> GetLevels(Object oData)
		{
			if (oData == null || oData.ToString() == "")
				return new List<List<ISortValue>>() { new List<ISortValue>() { new StringValue { Value = Program.Unknown, Sort = Program.Unknown } } };

			return new List<List<ISortValue>>() { new List<ISortValue>() { new StringValue { Value = oData.ToString(), Sort = oData.ToString() } } };
		}
		#endregion
	}
}
