/*
 * Holds the statistics Database loaded by Initialize. Instance stays null until Initialize has
 * run, and every game constructor uses it.
 */
namespace TicTacToe.Core.Statistics
{
    public static class DatabaseManager
    {
        public static Database Instance { get; private set; }
        public static bool EnableDataCollection { get; set; }

        public static void Initialize()
        {
            Instance = Database.Load();
            EnableDataCollection = true;
        }
    }
}
