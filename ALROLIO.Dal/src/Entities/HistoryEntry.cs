/*
 * Unmapped record of one history line: user name, optional date and time, and text.
 */
using System;

namespace ALROLIO.Dal.Entities
{
	public class HistoryEntry
	{
		public string UserName { get; set; }

		public DateTime? Date { get; set; }

		public TimeSpan? Time { get; set; }

		public string History { get; set; }
	}
}
