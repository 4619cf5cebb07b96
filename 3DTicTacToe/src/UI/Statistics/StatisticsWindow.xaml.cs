/*
 * Builds the figures for a WPF statistics window from the game database, both overall and for one
 * chosen player. Each private helper runs a LINQ query over DatabaseManager data and returns
 * either a number or a display string, with "N/A" when the query throws, for example on an empty
 * sequence. LoadGeneralStatistics and LoadPlayerSpecificStatistics run those helpers on a
 * background task. They then marshal creation and insertion of StatisticsItem controls onto the UI
 * thread through Dispatcher.Invoke. The constructor starts the general load, and selecting a name
 * in the combo box starts the per-player load.
 */
using System;
using System.Windows;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using TicTacToe.Core.Statistics;

namespace _3DTicTacToe.UI.Statistics
{
	internal partial class StatisticsWindow : Window
	{
		/// <summary>
		/// Gets turns once per finished game and drops games with no turns. The turn with the
		/// highest Index counts as the last one, and the duration is its Time minus the game's
		/// StartTime, so a start at 10:00:00 with a last turn at 10:02:30 gives 150. First on an
		/// empty list throws, which yields "N/A".
		/// </summary>
		private string _getLongestGame(Database db)
		{
			try
			{
				return db.GetGameWinners()
					.Select(n => n.Key)
					.Select(g => new { g, Turns = db.GetTurnsForGame(g)}) // Annoying workaround to avoid reevaluating the same method over and over
					.Where(d => d.Turns.Any())
					.Select(d => new { d, FinalTurn = d.Turns.OrderByDescending(n => n.Index).First() })
					.Select(d => d.FinalTurn.Time - d.d.g.StartTime)
					.OrderByDescending(n => n.TotalMilliseconds)
					.First()
					.TotalSeconds.Round().ToString() + " Seconds";
			}
			catch
			{
				return "N/A";
			}
		}

		/// <summary>
		/// Counts every turn of each finished game, including games with zero turns; Max throws
		/// when nothing has finished, giving "N/A".
		/// </summary>
		private string _getLongestGame_Turns(Database db)
		{
			try
			{
				return db.GetGameWinners()
					.Select(n => n.Key)
					.Select(g => db.GetTurnsForGame(g).Count())
					.Max().ToString();
			}
			catch
			{
				return "N/A";
			}
		}

		/// <summary>
		/// Has no turn-count filter, unlike the other duration helpers; Average throws on an empty
		/// sequence, so no finished games gives "N/A".
		/// </summary>
		private string _getAvgGameTime(Database db)
		{
			try
			{
				return db.GetGameWinners()
					.Select(w => new { w, Turns = db.GetTurnsForGame(w.Key) })
					.Select(w => w.Turns.OrderByDescending(n => n.Index).First().Time - w.w.Key.StartTime)
					.Average(n => n.TotalSeconds).Round().ToString() + " Seconds";
			}
			catch
			{
				return "N/A";
			}
		}

		/// <summary>
		/// Covers all games, finished or not, as long as they have a turn, measuring up to the last
		/// turn. Sum of an empty sequence is 0, so this reports a zero total rather than "N/A".
		/// </summary>
		private string _getTotalGameTime(Database db)
		{
			try
			{
				return db.GetGames()
					.Select(g => new { g, Turns = db.GetTurnsForGame(g) })
					.Where(d => d.Turns.Any())
					.Select(d => new { d, FinalTurn = d.Turns.OrderByDescending(n => n.Index).First() })
					.Sum(d => (d.FinalTurn.Time - d.d.g.StartTime).TotalMinutes).Round().ToString() + " Minutes";
			}
			catch
			{
				return "N/A";
			}
		}

		/// <summary>
		/// Only games with at least one turn are averaged, so turn counts 5, 7 and 9 give 7.
		/// </summary>
		private string _getAvgTurnsPerGame(Database db)
		{
			try
			{
				return db.GetGames().Select(g => new { g, Turns = db.GetTurnsForGame(g) })
					.Where(d => d.Turns.Any()).Select(d => d.Turns.Count()).Average().Round().ToString();
			}
			catch
			{
				return "N/A";
			}
		}

		/// <summary>
		/// Mirrors the longest-game query but orders ascending, so First picks the smallest
		/// duration.
		/// </summary>
		private string _getShortestGameTime(Database db)
		{
			try
			{
				return db.GetGameWinners()
					.Select(n => n.Key)
						.Select(g => new { g, Turns = db.GetTurnsForGame(g) })
						.Where(d => d.Turns.Any())
					.Select(d => new { d, FinalTurn = d.Turns.OrderByDescending(n => n.Index).First() })
					.Select(d => d.FinalTurn.Time - d.d.g.StartTime)
					.OrderBy(n => n.TotalMilliseconds)
					.First()
					.TotalSeconds.Round().ToString() + " Seconds";
			}
			catch
			{
				return "N/A";
			}
		}

		private string _getShortestGame_Turns(Database db)
		{
			try
			{
				return db.GetGameWinners()
					.Select(n => n.Key)
					.Select(g => db.GetTurnsForGame(g).Count())
					.Min().ToString();
			}
			catch
			{
				return "N/A";
			}
		}

		/// <summary>
		/// Builds one turn sequence per player and keeps the largest. OrderByDescending is stable,
		/// so a tie goes to whichever player GetPlayers lists first.
		/// </summary>
		private string _getPlayerWithMostTurns(Database db)
		{
			try
			{
				var turns = db.GetPlayers()
					.Select(p => db.GetTurns().Where(n => n.Player == p))
					.OrderByDescending(n => n.Count()).First();

				// If even the top player has no turns, First throws here and the result is "N/A".
				return db.GetPlayerById(turns.First().Player).Name + " (" + turns.Count() + ")";
			}
			catch
			{
				return "N/A";
			}
		}

		private string _getPlayerWithMostGames(Database db)
		{
			try
			{
				// Orders by how many games list the player as Player1 or Player2, with ties
				// resolved by GetPlayers order; no players makes First throw.
				var player = db.GetPlayers()
					.OrderByDescending(n => db.GetGames().Where(m => m.Player1 == n || m.Player2 == n).Count())
					.First();

				// The count is computed again for display, with the same filter as the ordering.
				return player.Name + " (" + db.GetGames().Where(m => m.Player1 == player || m.Player2 == player).Count() + ")";
			}
			catch
			{
				return "N/A";
			}
		}

		#region Player



		private int _getGamesPlayed(Database db, PlayerID pid)
		{
			return db.GetGames().Where(n => n.Player1 == pid || n.Player2 == pid).Count();
		}

		/// <summary>
		/// Finished means the game appears among the winner entries' keys.
		/// </summary>
		private int _getGamesFinished(Database db, PlayerID pid)
		{
			return db.GetGameWinners()
				.Select(n => n.Key)
				.Where(n => n.Player1 == pid || n.Player2 == pid)
				.Count();
		}

		/// <summary>
		/// Matches the winner entry's Value against the player, so it counts wins across all games.
		/// </summary>
		private int _getGamesWon(Database db, PlayerID pid)
		{
			return db.GetGameWinners()
				.Where(n => n.Value == pid)
				.Count();
		}

		private int _getPlayerTurns(Database db, PlayerID pid)
		{
			return db.GetTurns()
				.Where(n => n.Player == pid)
				.Count();
		}

		/// <summary>
		/// Includes the player's games that have zero turns, since no Any filter is applied;
		/// returns a double instead of a string.
		/// </summary>
		private double _getAvgTurnsPerGame(Database db, PlayerID pid)
		{
			return db.GetGames()
				.Where(n => n.Player1 == pid || n.Player2 == pid)
				.Select(n => db.GetTurnsForGame(n).Count())
				.Average().Round();
		}

		/// <summary>
		/// Restricts to the player's games that have turns, then averages seconds from start to
		/// last turn.
		/// </summary>
		private string _getAvgGameTime(Database db, PlayerID pid)
		{
			try
			{
				return db.GetGames()
					.Where(n => n.Player1 == pid || n.Player2 == pid)
					.Select(g => new { g, Turns = db.GetTurnsForGame(g) })
					.Where(d => d.Turns.Any())
					.Select(d => new { d, FinalTurn = d.Turns.OrderByDescending(n => n.Index).First() })
					.Average(d => (d.FinalTurn.Time - d.d.g.StartTime).TotalSeconds).Round().ToString() + " Seconds";
			}
			catch
			{
				return "N/A";
			}
		}

		/// <summary>
		/// Same as the general longest-game query, filtered to finished games the player took part
		/// in.
		/// </summary>
		private string _getLongestGame(Database db, PlayerID pid)
		{
			try
			{
				return db.GetGameWinners()
					.Select(n => n.Key)
					.Where(g => g.Player1 == pid || g.Player2 == pid)
					.Select(g => new { g, Turns = db.GetTurnsForGame(g) }) // Annoying workaround to avoid reevaluating the same method over and over
					.Where(d => d.Turns.Any())
					.Select(d => new { d, FinalTurn = d.Turns.OrderByDescending(n => n.Index).First() })
					.Select(d => d.FinalTurn.Time - d.d.g.StartTime)
					.OrderByDescending(n => n.TotalMilliseconds)
					.First()
					.TotalSeconds.Round().ToString() + " Seconds";
			}
			catch
			{
				return "N/A";
			}
		}

		private string _getLongestGame_Turns(Database db, PlayerID pid)
		{
			try
			{
				return db.GetGameWinners()
					.Select(n => n.Key)
					.Where(g => g.Player1 == pid || g.Player2 == pid)
					.Select(g => db.GetTurnsForGame(g).Count())
					.Max().ToString();
			}
			catch
			{
				return "N/A";
			}
		}

		/// <summary>
		/// Ascending order makes First the shortest of the player's finished games.
		/// </summary>
		private string _getShortestGameTime(Database db, PlayerID pid)
		{
			try
			{
				return db.GetGameWinners()
					.Select(n => n.Key)
					.Where(g => g.Player1 == pid || g.Player2 == pid)
					.Select(g => new { g, Turns = db.GetTurnsForGame(g) })
					.Where(d => d.Turns.Any())
					.Select(d => new { d, FinalTurn = d.Turns.OrderByDescending(n => n.Index).First() })
					.Select(d => d.FinalTurn.Time - d.d.g.StartTime)
					.OrderBy(n => n.TotalMilliseconds)
					.First()
					.TotalSeconds.Round().ToString() + " Seconds";
			}
			catch
			{
				return "N/A";
			}
		}

		private string _getShortestGame_Turns(Database db, PlayerID pid)
		{
			try
			{
				return db.GetGameWinners()
					.Select(n => n.Key)
					.Where(g => g.Player1 == pid || g.Player2 == pid)
					.Select(g => db.GetTurnsForGame(g).Count())
					.Min().ToString();
			}
			catch
			{
				return "N/A";
			}
		}

		/// <summary>
		/// Includes unfinished games with turns; no matching games sums to 0.
		/// </summary>
		private string _getTotalGameTime(Database db, PlayerID pid)
		{
			try
			{
				return db.GetGames()
					.Where(g => g.Player1 == pid || g.Player2 == pid)
					.Select(g => new { g, Turns = db.GetTurnsForGame(g) })
					.Where(d => d.Turns.Any())
					.Select(d => new { d, FinalTurn = d.Turns.OrderByDescending(n => n.Index).First() })
					.Sum(d => (d.FinalTurn.Time - d.d.g.StartTime).TotalMinutes).Round().ToString() + " Minutes";
			}
			catch
			{
				return "N/A";
			}
		}

		#endregion

		/// <summary>
		/// All queries run eagerly on a background task while the dictionary is filled.
		/// StatisticsItem is a WPF control, so it is only created on the UI thread through
		/// Dispatcher.Invoke.
		/// </summary>
		private void LoadGeneralStatistics()
		{
			Task.Factory.StartNew(() =>
			{
				var db = DatabaseManager.Instance;

				Func<string, object, StatisticsItem> createItem = (label, content) => new StatisticsItem(label, content);

				// A repeated key in this initializer would throw ArgumentException, so each label
				// has to be unique.
				var computations = new Dictionary<string, object>
				{
					{ "Games Played", db.GetGames().Count() },
					{ "Games Finished", db.GetGameWinners().Count() },
					{ "Different Player Names", db.GetPlayers().Count() },
					{ "Average Game Duration", _getAvgGameTime(db) },
					{ "Longest Finished Game", _getLongestGame(db) },
					{ "Longest Finished Game (Turns)", _getLongestGame_Turns(db) },
					{ "Shortest Finished Game", _getShortestGameTime(db) },
					{ "Shortest Finished Game (Turns)", _getShortestGame_Turns(db) },
					{ "Total Game Time", _getTotalGameTime(db) },
					{ "Total Turn Count", db.GetTurns().Count() },
					{ "Average Turns per Game", _getAvgTurnsPerGame(db) },
					{ "Player With Most Games", _getPlayerWithMostGames(db) },
					{ "Player With Most Turns", _getPlayerWithMostTurns(db) },
				};

				// This query is deferred, so the Invoke calls that create the items actually run
				// when the continuation enumerates task.Result. Each item is created and then
				// added, one at a time.
				return from n in computations
					   select Dispatcher.Invoke(createItem, n.Key, n.Value) as StatisticsItem;
			}).ContinueWith((task) =>
			{
				// Adding to generalStats must happen on the UI thread, hence the separate Invoke
				// per item.
				Action<StatisticsItem> onAddingStatItem = (item) =>
				{
					generalStats.Children.Add(item);
				};

				foreach (var item in task.Result)
				{
					Dispatcher.Invoke(onAddingStatItem, item);
				}
			});
		}

		/// <summary>
		/// Set on the UI thread by each selection; only the latest selection's items are added.
		/// </summary>
		private object _specificStatsRequest;

		private void LoadPlayerSpecificStatistics(string name)
		{
			// Clears the previous player's items on the UI thread before the new ones arrive.
			// Items of an earlier selection that arrive later are dropped, so a second selection
			// never appends to the first.
			specificStats.Children.Clear();
			// A fresh object acts as an identity token, and the continuation compares it by
			// reference. If player A is selected and then player B, A's late items fail the check
			// and are discarded.
			var request = _specificStatsRequest = new object();

			Task.Factory.StartNew(() =>
			{
				var db = DatabaseManager.Instance;
				// The player id is resolved from the selected display name on the background
				// thread.
				var pid = db.GetPlayerByName(name);

				Func<string, object, StatisticsItem> createItem = (label, content) => new StatisticsItem(label, content);

				// "Games Lost" subtracts wins from finished games, so 10 finished with 4 won shows
				// 6.
				var computations = new Dictionary<string, object>
				{
					{ "Games Played", _getGamesPlayed(db, pid) },
					{ "Games Finished", _getGamesFinished(db, pid) },
					{ "Games Won", _getGamesWon(db, pid) },
					{ "Games Lost", _getGamesFinished(db, pid) - _getGamesWon(db, pid) },
					{ "Total Game Time", _getTotalGameTime(db, pid) },
					{ "Total Turn Count", _getPlayerTurns(db, pid) },
					{ "Average Turns Per Game", _getAvgTurnsPerGame(db, pid) },
					{ "Average Game Duration", _getAvgGameTime(db, pid) },
					{ "Longest Finished Game", _getLongestGame(db, pid) },
					{ "Longest Finished Game (Turns)", _getLongestGame_Turns(db, pid) },
					{ "Shortest Finished Game", _getShortestGameTime(db, pid) },
					{ "Shortest Finished Game (Turns)", _getShortestGame_Turns(db, pid) },
				};

				return from n in computations
					   select Dispatcher.Invoke(createItem, n.Key, n.Value) as StatisticsItem;
			}).ContinueWith((task) =>
			{
				// Runs on the UI thread, so reading _specificStatsRequest here sees the latest
				// selection's token.
				Action<StatisticsItem> onAddingStatItem = (item) =>
				{
					if (_specificStatsRequest == request)
						specificStats.Children.Add(item);
				};

				foreach (var item in task.Result)
				{
					Dispatcher.Invoke(onAddingStatItem, item);
				}
			});
		}

		/// <summary>
		/// InitializeComponent must come first, because the calls below use controls declared in
		/// XAML.
		/// </summary>
		public StatisticsWindow()
		{
			InitializeComponent();

			// Returns at once; general items appear later as the background task completes.
			LoadGeneralStatistics();
			// Names are sorted alphabetically; OrderBy is deferred, so sorting happens when the
			// binding enumerates it.
			nameComboBox.DataContext = DatabaseManager.Instance.GetPlayers().Select(n => n.Name).OrderBy(n => n);
			// The size is divided by 1024.0 as bytes to kilobytes, so 51200 shows 50 KB.
			dbSizeLabel.Content = (DatabaseManager.Instance.DatabaseSize / 1024.0).Round() + " KB";
			dataCollectionCheckBox.IsChecked = DatabaseManager.EnableDataCollection;
		}

		/// <summary>
		/// SelectedItem is null when the selection is cleared, and no load is started then.
		/// </summary>
		private void nameComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			var box = sender as System.Windows.Controls.ComboBox;
			if (box.SelectedItem != null)
			{
				LoadPlayerSpecificStatistics(box.SelectedItem as string);
			}
		}

		/// <summary>
		/// Only the database is wiped; the items already shown stay until they are loaded again.
		/// </summary>
		private void wipeDbButton_Click(object sender, RoutedEventArgs e)
		{
			DatabaseManager.Instance.Wipe();
		}

		/// <summary>
		/// Both check handlers copy the box's current state into the static flag, so either event
		/// leaves them in sync.
		/// </summary>
		private void dataCollectionCheckBox_Unchecked(object sender, RoutedEventArgs e)
		{
			DatabaseManager.EnableDataCollection = dataCollectionCheckBox.IsChecked.Value;
		}

		private void dataCollectionCheckBox_Checked(object sender, RoutedEventArgs e)
		{
			DatabaseManager.EnableDataCollection = dataCollectionCheckBox.IsChecked.Value;
		}
	}
}
