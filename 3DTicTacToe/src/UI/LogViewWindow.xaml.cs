/*
 * Shows the log in a text box and keeps it current. OnLogEntry can fire on any thread, so the
 * handler only queues entries. A 200 ms timer then uses Dispatcher.Invoke to drain the queue on
 * the UI thread, appending entries that pass the current flag filter. Editing the filter rebuilds
 * the text from Log, and the button saves the displayed text to a file on the desktop.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Timers;
using Timer = System.Timers.Timer;

namespace _3DTicTacToe.UI
{
	internal partial class LogViewWindow
	{
		private string[] _flags;		
		private readonly ConcurrentQueue<LogEntry> _pendingEntries;
		private readonly Timer _timer;

		public LogViewWindow()
		{
			InitializeComponent();
			_pendingEntries = new ConcurrentQueue<LogEntry>();
			_timer = new Timer(200);
			// Elapsed runs on a worker thread, and the text box may only be changed on the UI
			// thread.
			_timer.Elapsed += (a, b) => Dispatcher.Invoke(new Action(ProcessPendingEntries));
			_timer.Enabled = true;

			Log.OnLogEntry += NetLog_OnLogEntry;
			logTextBox.Text = Log.GetLogString();
			logTextBox.ScrollToEnd();
		}

		private void ProcessPendingEntries()
		{
			LogEntry entry;
			while (_pendingEntries.TryDequeue(out entry))
			{
				// Applies the same rule as Log.Filter, so an entry with no flags always shows. A
				// null _flags means no filter is active.
				if (_flags != null && entry.Flags.All(n => _flags.Contains(n)) == false)
					continue;
				logTextBox.Text += Log.GetString(entry) + Environment.NewLine;
				logTextBox.ScrollToEnd();
			}
		}

		private void NetLog_OnLogEntry(LogEntry newEntry)
		{
			_pendingEntries.Enqueue(newEntry);
		}

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Unhooks the static event and stops the timer, so a closed window stops receiving
			// entries.
			Log.OnLogEntry -= NetLog_OnLogEntry;		
			_timer.Dispose();
		}

		private void filterTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (filterTextBox.Text.Length > 0)
			{
				// Splitting "net  ui" gives ["net", "ui"]; the repeated space creates no empty
				// flag.
				_flags = filterTextBox.Text.Split(new[] {" "}, System.StringSplitOptions.RemoveEmptyEntries)
					.ToArray();
				IEnumerable<LogEntry> entries = Log.Filter(_flags);
				logTextBox.Text = Log.GetLogString(entries);
			}
			else
			{
				_flags = null;
				logTextBox.Text = Log.GetLogString();
				logTextBox.ScrollToEnd();
			}
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			var date = System.DateTime.Now;

			// Date parts are not zero-padded, so March is written as 3.
			var path = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop),
				string.Format("3dtictactoe-log-{0}-{1}-{2}_{3}-{4}-{5}.txt",
					date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second));
			System.IO.File.WriteAllText(path, logTextBox.Text);
		}
	}
}
