/*
 * Keeps a process-wide, in-memory list of timestamped messages tagged with flags, and turns
 * entries into text. Each Add stores the entry and then raises OnLogEntry on the caller's thread
 * before returning. GetString formats one entry, GetLogString joins entries one per line, and
 * Filter selects stored entries whose flags all appear among the requested ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace _3DTicTacToe
{
	struct LogEntry
	{
		public DateTime Timestamp;
		public string[] Flags;
		public string Message;

		/// <summary>
		/// Uses an empty flags array rather than null, so GetString and Filter can read
		/// Flags.Length safely.
		/// </summary>
		public LogEntry(string message)
			: this(message, new string[0]) { }

		public LogEntry(string message, params string[] flags)
		{
			Timestamp = DateTime.Now;
			Flags = flags;
			Message = message;
		}
	}

	static class Log
	{
		private static readonly List<LogEntry> Entries = new List<LogEntry>(512);

		public delegate void LogEntryDlg(LogEntry newEntry);

		public static event LogEntryDlg OnLogEntry;

		public static void Add(string message)
		{
			Add(message, new string[0]);
		}

		public static void Add(string message, params string[] flags)
		{
			var entry = new LogEntry(message, flags);
			Entries.Add(entry);
			if (OnLogEntry != null)
				OnLogEntry(entry);
		}

		public static void Add(LogEntry entry)
		{
			Entries.Add(entry);
			if (OnLogEntry != null)
				OnLogEntry(entry);
		}

		public static string GetString(LogEntry entry)
		{
			// Millisecond is not zero-padded, so 7 ms prints as ".7".
			var ret = "<" + entry.Timestamp.ToLongTimeString() + "." + entry.Timestamp.Millisecond + "> ";
			if (entry.Flags.Length > 0)
				ret += "[" + entry.Flags.Aggregate((n, m) => n + " " + m) + "] ";
			ret += entry.Message;
			return ret;
		}

		public static string GetLogString()
		{
			return GetLogString(Entries);
		}

		public static string GetLogString(IEnumerable<LogEntry> entries)
		{
			var builder = new StringBuilder();
			var strings = entries.Select(n => GetString(n));
			foreach (var entry in strings)
				builder.AppendLine(entry);
			return builder.ToString();
		}

		public static IEnumerable<LogEntry> Filter(params string[] flags)
		{
			// An entry with no flags matches every filter, because All over an empty array is
			// true.
			return Entries.Where(n => n.Flags.All(s => flags.Contains(s)));
		}
	}
}
