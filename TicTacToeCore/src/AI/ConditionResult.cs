/*
 * Named integer weights for AI move conditions, from None at 0 up to WinOpportunity at 1000.
 * CornerField and InMiddle share the value 15.
 */
namespace TicTacToe.Core.AI
{
    internal enum ConditionResult
    {
        None = 0,
        Random = 10,
        CornerField = 15,
        InMiddle = 15,
        InInnerCube = 20,
        NextToOwnField = 30,
        NextToEnemyTwoRow = 100,
        NextToTwoRow = 115,
        NextToDiagonalTwoRow = 125,
        PreventDefeat = 700,
        WinOpportunity = 1000
    }
}
