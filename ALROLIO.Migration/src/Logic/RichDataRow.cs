/*
 * Reads a DataRow column by name, returning null instead of DBNull.
 */
using System.Data;
using DbNull = System.DBNull;

namespace ALROLIO.Migration.Logic
{
	internal static class RichDataRow
	{
		public static object GetOrNull(this DataRow row, string key)
		{
			var item = row[key];
			return DbNull.Value.Equals(item) ? null : item;
		}
	}
}
