/*
 * Rates one candidate cell of a board with coordinates 0 to 3 on each axis for a given player. It
 * does this with rules that all share the shape (board, player, x, y, z) to ConditionResult. Each
 * rule reads a few fixed cells relative to the candidate and returns one result value or None. The
 * line rules cover rows along single axes, diagonals within one plane and space diagonals, for the
 * player and for the other side. The static dictionary tags every rule with difficulty flags,
 * GetNewRuleset hands out the rules for a level, and GetScore turns a result into a number. The
 * only shared state that changes is the random generator used by the Random rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TicTacToe.Core.AI
{
    /// <summary>
    /// All members are static and every rule is private. Other classes reach the rules only through
    /// the delegates returned by GetNewRuleset, and the public entry points are that method and
    /// GetScore.
    /// </summary>
    internal static class Conditions
    {
        /// <summary>
        /// One generator is shared by every call of the Random rule and is created once when the
        /// class initializes. Its sequence advances with each draw, so evaluating the same board
        /// twice can give different results.
        /// </summary>
        private static readonly Random rand = new Random();

        /// <summary>
        /// Maps each rule, keyed by its delegate, to the difficulty flags under which it is used;
        /// all 39 rules in this class appear exactly once. Listing a method a second time would
        /// throw while the class initializes, since delegates for the same static method compare
        /// equal. Random is the one rule limited to Easy and Normal. The NormalUp entries are the
        /// inner cube, the corner and middle columns, and the two-rows that involve the z axis. The
        /// entry order written here carries no meaning, because the dictionary does not promise an
        /// order of its keys.
        /// </summary>
        private static readonly Dictionary<Func<AIGameField, int, int, int, int, ConditionResult>, AIDifficultyLevel> difficulties =
            new Dictionary<Func<AIGameField, int, int, int, int, ConditionResult>, AIDifficultyLevel>
            {
                { InnerCube, AIDifficultyLevel.NormalUp },
                { Random, AIDifficultyLevel.Easy | AIDifficultyLevel.Normal },
                { CornerField, AIDifficultyLevel.NormalUp },
                { MiddleField, AIDifficultyLevel.NormalUp },
                { NextToOwnField, AIDifficultyLevel.All },
                { OwnXThreeRow, AIDifficultyLevel.All },
                { OwnXYThreeRow, AIDifficultyLevel.All },
                { OwnXZThreeRow, AIDifficultyLevel.All },
                { OwnYThreeRow, AIDifficultyLevel.All },
                { OwnZThreeRow, AIDifficultyLevel.All },
                { OwnYZThreeRow, AIDifficultyLevel.All },
                { OwnXYZThreeRow, AIDifficultyLevel.All },
                { OwnXTwoRow, AIDifficultyLevel.All },
                { OwnYTwoRow, AIDifficultyLevel.All },
                { OwnXYTwoRow, AIDifficultyLevel.All },
                { OwnZTwoRow, AIDifficultyLevel.NormalUp },
                { OwnXZTwoRow, AIDifficultyLevel.NormalUp },
                { OwnYZTwoRow, AIDifficultyLevel.NormalUp },
                { OwnXTwoAndOneRow, AIDifficultyLevel.All },
                { OwnXYTwoAndOneRow, AIDifficultyLevel.All },
                { OwnYTwoAndOneRow, AIDifficultyLevel.All },
                { OwnZTwoAndOneRow, AIDifficultyLevel.All },
                { EnemyXThreeRow, AIDifficultyLevel.All },
                { EnemyXYThreeRow, AIDifficultyLevel.All },
                { EnemyYThreeRow, AIDifficultyLevel.All },
                { EnemyZThreeRow, AIDifficultyLevel.All },
                { EnemyXYZThreeRow, AIDifficultyLevel.All },
                { EnemyXZThreeRow, AIDifficultyLevel.All },
                { EnemyYZThreeRow, AIDifficultyLevel.All },
                { EnemyXTwoRow, AIDifficultyLevel.All },
                { EnemyXYTwoRow, AIDifficultyLevel.All },
                { EnemyYTwoRow, AIDifficultyLevel.All },
                { EnemyZTwoRow, AIDifficultyLevel.NormalUp },
                { EnemyXZTwoRow, AIDifficultyLevel.NormalUp },
                { EnemyYZTwoRow, AIDifficultyLevel.NormalUp },
                { EnemyXTwoAndOneRow, AIDifficultyLevel.All },
                { EnemyYTwoAndOneRow, AIDifficultyLevel.All },
                { EnemyZTwoAndOneRow, AIDifficultyLevel.All },
                { EnemyXYTwoAndOneRow, AIDifficultyLevel.All }
            };

        #region Conditions

        #region Own

        #region Three-rows

        /// <summary>
        /// If the player has three turns in a line a fourth turn in this line would result in winning
        /// </summary>
        private static ConditionResult OwnXThreeRow(AIGameField field, int player, int x, int y, int z)
        {
            // A winning x row needs the candidate at one end, x equal to 0 or 3, with the three
            // other cells of that row (same y and z) all holding player. The candidate cell itself
            // is never read. The inner positions x = 1 and x = 2 are handled by OwnXTwoAndOneRow.
            // Any other x falls through to None without touching the board.
            if (x == 0)
            {
                // Example: candidate (0,2,1) returns WinOpportunity when (1,2,1), (2,2,1) and
                // (3,2,1) all hold player.
                if (field[x + 1, y, z] == player &&
                    field[x + 2, y, z] == player &&
                    field[x + 3, y, z] == player)
                    return ConditionResult.WinOpportunity;
            }
            else if (x == 3)
            {
                // Mirror of the branch above, stepping toward lower x, so the cells read are x =
                // 2, 1 and 0.
                if (field[x - 1, y, z] == player &&
                     field[x - 2, y, z] == player &&
                     field[x - 3, y, z] == player)
                    return ConditionResult.WinOpportunity;
            }
            // Also reached when any of the three cells is empty or belongs to the other side.
            return ConditionResult.None;
        }

        /// <summary>
        /// Same end-of-row test as OwnXThreeRow, but along y with x and z fixed. Only y of 0 or 3
        /// can yield WinOpportunity, and inner y values are left to OwnYTwoAndOneRow.
        /// </summary>
        private static ConditionResult OwnYThreeRow(AIGameField field, int player, int x, int y, int z)
        {
            if (y == 0)
            {
                if (field[x, y + 1, z] == player &&
                    field[x, y + 2, z] == player &&
                    field[x, y + 3, z] == player)
                    return ConditionResult.WinOpportunity;
            }
            else if (y == 3)
            {
                // For y = 3 the cells read are y = 2, 1 and 0 at the same x and z; e.g. candidate
                // (1,3,2) needs (1,2,2), (1,1,2) and (1,0,2).
                if (field[x, y - 1, z] == player &&
                    field[x, y - 2, z] == player &&
                    field[x, y - 3, z] == player)
                    return ConditionResult.WinOpportunity;
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Tests the stack of four cells that share x and y; the candidate must be the bottom or
        /// top cell, z = 0 or z = 3.
        /// </summary>
        private static ConditionResult OwnZThreeRow(AIGameField field, int player, int x, int y, int z)
        {
            if (z == 0)
            {
                // From z = 0 the cells read are z = 1, 2 and 3 above the candidate.
                if (field[x, y, z + 1] == player &&
                    field[x, y, z + 2] == player &&
                    field[x, y, z + 3] == player)
                    return ConditionResult.WinOpportunity;
            }
            else if (z == 3)
            {
                if (field[x, y, z - 1] == player &&
                    field[x, y, z - 2] == player &&
                    field[x, y, z - 3] == player)
                    return ConditionResult.WinOpportunity;
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Checks the two diagonals of the layer at height z. Only the four corners of that layer,
        /// with x and y each 0 or 3, start such a diagonal; every other pair of x and y returns
        /// None. Each step points from the candidate's corner toward the opposite corner: x = 0
        /// steps +1 and x = 3 steps -1, and the same holds for y.
        /// </summary>
        private static ConditionResult OwnXYThreeRow(AIGameField field, int player, int x, int y, int z)
        {
            if (x == 0)
            {
                if (y == 0)
                {
                    if (field[x + 1, y + 1, z] == player &&
                        field[x + 2, y + 2, z] == player &&
                        field[x + 3, y + 3, z] == player)
                        return ConditionResult.WinOpportunity;
                }
                else if (y == 3)
                {
                    // Corner (0,3) of the layer: the anti-diagonal runs through (1,2), (2,1) and
                    // (3,0) at the same z.
                    if (field[x + 1, y - 1, z] == player &&
                        field[x + 2, y - 2, z] == player &&
                        field[x + 3, y - 3, z] == player)
                        return ConditionResult.WinOpportunity;
                }
            }
            else if (x == 3)
            {
                if (y == 0)
                {
                    if (field[x - 1, y + 1, z] == player &&
                        field[x - 2, y + 2, z] == player &&
                        field[x - 3, y + 3, z] == player)
                        return ConditionResult.WinOpportunity;
                }
                else if (y == 3)
                {
                    // Corner (3,3) looks back along the main layer diagonal through (2,2), (1,1)
                    // and (0,0).
                    if (field[x - 1, y - 1, z] == player &&
                        field[x - 2, y - 2, z] == player &&
                        field[x - 3, y - 3, z] == player)
                        return ConditionResult.WinOpportunity;
                }
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Same corner-diagonal test in the vertical plane at fixed y, pairing x with z. For
        /// example, candidate (3,1,0) needs (2,1,1), (1,1,2) and (0,1,3) to hold player.
        /// </summary>
        private static ConditionResult OwnXZThreeRow(AIGameField field, int player, int x, int y, int z)
        {
            if (x == 0)
            {
                if (z == 0)
                {
                    if (field[x + 1, y, z + 1] == player &&
                        field[x + 2, y, z + 2] == player &&
                        field[x + 3, y, z + 3] == player)
                        return ConditionResult.WinOpportunity;
                }
                else if (z == 3)
                {
                    if (field[x + 1, y, z - 1] == player &&
                        field[x + 2, y, z - 2] == player &&
                        field[x + 3, y, z - 3] == player)
                        return ConditionResult.WinOpportunity;
                }
            }
            else if (x == 3)
            {
                if (z == 0)
                {
                    if (field[x - 1, y, z + 1] == player &&
                        field[x - 2, y, z + 2] == player &&
                        field[x - 3, y, z + 3] == player)
                        return ConditionResult.WinOpportunity;
                }
                else if (z == 3)
                {
                    if (field[x - 1, y, z - 1] == player &&
                        field[x - 2, y, z - 2] == player &&
                        field[x - 3, y, z - 3] == player)
                        return ConditionResult.WinOpportunity;
                }
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Diagonals of the plane at fixed x, so y and z must each be 0 or 3. For example,
        /// candidate (2,0,3) needs (2,1,2), (2,2,1) and (2,3,0).
        /// </summary>
        private static ConditionResult OwnYZThreeRow(AIGameField field, int player, int x, int y, int z)
        {
            if (y == 0)
            {
                if (z == 0)
                {
                    if (field[x, y + 1, z + 1] == player &&
                        field[x, y + 2, z + 2] == player &&
                        field[x, y + 3, z + 3] == player)
                        return ConditionResult.WinOpportunity;
                }
                else if (z == 3)
                {
                    if (field[x, y + 1, z - 1] == player &&
                        field[x, y + 2, z - 2] == player &&
                        field[x, y + 3, z - 3] == player)
                        return ConditionResult.WinOpportunity;
                }
            }
            else if (y == 3)
            {
                if (z == 0)
                {
                    if (field[x, y - 1, z + 1] == player &&
                        field[x, y - 2, z + 2] == player &&
                        field[x, y - 3, z + 3] == player)
                        return ConditionResult.WinOpportunity;
                }
                else if (z == 3)
                {
                    if (field[x, y - 1, z - 1] == player &&
                        field[x, y - 2, z - 2] == player &&
                        field[x, y - 3, z - 3] == player)
                        return ConditionResult.WinOpportunity;
                }
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Space diagonals pass through opposite corners of the whole cube, so the candidate must
        /// be one of the eight corners, with every coordinate 0 or 3. The three nested tests pick
        /// the step sign for each axis. There are four such diagonals, and each is reachable from
        /// both of its ends.
        /// </summary>
        private static ConditionResult OwnXYZThreeRow(AIGameField field, int player, int x, int y, int z)
        {
            if (x == 0)
            {
                if (y == 0)
                {
                    if (z == 0)
                    {
                        if (field[x + 1, y + 1, z + 1] == player &&
                            field[x + 2, y + 2, z + 2] == player &&
                            field[x + 3, y + 3, z + 3] == player)
                            return ConditionResult.WinOpportunity;
                    }
                    else if (z == 3)
                    {
                        if (field[x + 1, y + 1, z - 1] == player &&
                            field[x + 2, y + 2, z - 2] == player &&
                            field[x + 3, y + 3, z - 3] == player)
                            return ConditionResult.WinOpportunity;
                    }
                }
                else if (y == 3)
                {
                    if (z == 0)
                    {
                        // Corner (0,3,0) steps +1 in x, -1 in y and +1 in z, reading (1,2,1),
                        // (2,1,2) and (3,0,3).
                        if (field[x + 1, y - 1, z + 1] == player &&
                            field[x + 2, y - 2, z + 2] == player &&
                            field[x + 3, y - 3, z + 3] == player)
                            return ConditionResult.WinOpportunity;
                    }
                    else if (z == 3)
                    {
                        if (field[x + 1, y - 1, z - 1] == player &&
                            field[x + 2, y - 2, z - 2] == player &&
                            field[x + 3, y - 3, z - 3] == player)
                            return ConditionResult.WinOpportunity;
                    }
                }
            }
            else if (x == 3)
            {
                if (y == 0)
                {
                    if (z == 0)
                    {
                        if (field[x - 1, y + 1, z + 1] == player &&
                            field[x - 2, y + 2, z + 2] == player &&
                            field[x - 3, y + 3, z + 3] == player)
                            return ConditionResult.WinOpportunity;
                    }
                    else if (z == 3)
                    {
                        if (field[x - 1, y + 1, z - 1] == player &&
                            field[x - 2, y + 2, z - 2] == player &&
                            field[x - 3, y + 3, z - 3] == player)
                            return ConditionResult.WinOpportunity;
                    }
                }
                else if (y == 3)
                {
                    if (z == 0)
                    {
                        if (field[x - 1, y - 1, z + 1] == player &&
                            field[x - 2, y - 2, z + 2] == player &&
                            field[x - 3, y - 3, z + 3] == player)
                            return ConditionResult.WinOpportunity;
                    }
                    else if (z == 3)
                    {
                        // Corner (3,3,3) looks back along the main diagonal through (2,2,2),
                        // (1,1,1) and (0,0,0).
                        if (field[x - 1, y - 1, z - 1] == player &&
                            field[x - 2, y - 2, z - 2] == player &&
                            field[x - 3, y - 3, z - 3] == player)
                            return ConditionResult.WinOpportunity;
                    }
                }
            }
            // Any candidate that is not a cube corner lands here directly.
            return ConditionResult.None;
        }
        #endregion

        #region Two-rows

        /// <summary>
        /// If the player has a turn on x-axis next to another of his/her turns
        /// </summary>
        private static ConditionResult OwnXTwoRow(AIGameField field, int player, int x, int y, int z)
        {
            // Each branch places the candidate at one position of the x row. It matches when the
            // candidate would join a pair of the player's cells while the row's remaining cell is
            // still empty (0), leaving three of the four cells owned and the fourth open. At x = 1
            // and x = 2 the pair lies on the far side and the empty cell on the near side.
            if (x == 0)
            {
                // Example: with x = 1 and x = 2 held by player and x = 0 and x = 3 empty, the
                // candidate matches from x = 0 here and also from x = 3 in the last branch.
                if (field[x + 1, y, z] == player &&
                    field[x + 2, y, z] == player &&
                    field[x + 3, y, z] == 0)
                    return ConditionResult.NextToTwoRow;
            }
            else if (x == 1)
            {
                // At x = 1, cells 2 and 3 must be owned and cell 0 empty. A row reading [empty,
                // candidate, P, P] matches; a row reading [P, candidate, P, empty] does not,
                // because cell 3 is read as part of the pair.
                if (field[x + 1, y, z] == player &&
                    field[x + 2, y, z] == player &&
                    field[x - 1, y, z] == 0)
                    return ConditionResult.NextToTwoRow;
            }
            else if (x == 2)
            {
                // At x = 2 the pattern is mirrored: cells 1 and 0 owned and cell 3 empty.
                if (field[x - 1, y, z] == player &&
                    field[x - 2, y, z] == player &&
                    field[x + 1, y, z] == 0)
                    return ConditionResult.NextToTwoRow;
            }
            else if (x == 3)
            {
                if (field[x - 1, y, z] == player &&
                   field[x - 2, y, z] == player &&
                   field[x - 3, y, z] == 0)
                    return ConditionResult.NextToTwoRow;
            }
            // Returned for any x outside 0 to 3 and for every row that fails its branch.
            return ConditionResult.None;
        }

        /// <summary>
        /// Same four-position pattern as OwnXTwoRow, along y with x and z fixed. It also returns
        /// NextToTwoRow, so straight pairs on x and y score alike.
        /// </summary>
        private static ConditionResult OwnYTwoRow(AIGameField field, int player, int x, int y, int z)
        {
            if (y == 0)
            {
                if (field[x, y + 1, z] == player &&
                    field[x, y + 2, z] == player &&
                    field[x, y + 3, z] == 0)
                    return ConditionResult.NextToTwoRow;
            }
            else if (y == 1)
            {
                if (field[x, y + 1, z] == player &&
                    field[x, y + 2, z] == player &&
                    field[x, y - 1, z] == 0)
                    return ConditionResult.NextToTwoRow;
            }
            else if (y == 2)
            {
                // At y = 2: (x,1,z) and (x,0,z) owned, (x,3,z) empty.
                if (field[x, y - 1, z] == player &&
                    field[x, y - 2, z] == player &&
                    field[x, y + 1, z] == 0)
                    return ConditionResult.NextToTwoRow;
            }
            else if (y == 3)
            {
                if (field[x, y - 1, z] == player &&
                    field[x, y - 2, z] == player &&
                    field[x, y - 3, z] == 0)
                    return ConditionResult.NextToTwoRow;
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Same pattern along the z stack. In the ruleset this rule is tagged NormalUp, while the x
        /// and y versions are tagged All.
        /// </summary>
        private static ConditionResult OwnZTwoRow(AIGameField field, int player, int x, int y, int z)
        {
            if (z == 0)
            {
                if (field[x, y, z + 1] == player &&
                    field[x, y, z + 2] == player &&
                    field[x, y, z + 3] == 0)
                    return ConditionResult.NextToTwoRow;
            }
            else if (z == 1)
            {
                // At z = 1: the two cells above are owned and the bottom cell z = 0 is empty.
                if (field[x, y, z + 1] == player &&
                    field[x, y, z + 2] == player &&
                    field[x, y, z - 1] == 0)
                    return ConditionResult.NextToTwoRow;
            }
            else if (z == 2)
            {
                if (field[x, y, z - 1] == player &&
                    field[x, y, z - 2] == player &&
                    field[x, y, z + 1] == 0)
                    return ConditionResult.NextToTwoRow;
            }
            else if (z == 3)
            {
                if (field[x, y, z - 1] == player &&
                    field[x, y, z - 2] == player &&
                    field[x, y, z - 3] == 0)
                    return ConditionResult.NextToTwoRow;
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Diagonal form of the two-row test in the layer at height z, and only the eight cells on
        /// the two layer diagonals can match. Each of the four corners needs the next two diagonal
        /// cells owned and the far corner empty. Each of the four central cells (1,1), (1,2), (2,1)
        /// and (2,2) needs the two cells beyond it owned and the corner behind it empty. A match
        /// yields NextToDiagonalTwoRow rather than NextToTwoRow, so GetScore can weigh diagonal and
        /// straight pairs differently.
        /// </summary>
        private static ConditionResult OwnXYTwoRow(AIGameField field, int player, int x, int y, int z)
        {
            if (x == 0 && y == 0)
            {
                if (field[x + 1, y + 1, z] == player &&
                    field[x + 2, y + 2, z] == player &&
                    field[x + 3, y + 3, z] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            else if (x == 0 && y == 3)
            {
                // Corner (0,3) needs (1,2) and (2,1) owned with (3,0) empty.
                if (field[x + 1, y - 1, z] == player &&
                    field[x + 2, y - 2, z] == player &&
                    field[x + 3, y - 3, z] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            else if (x == 3 && y == 0)
            {
                if (field[x - 1, y + 1, z] == player &&
                    field[x - 2, y + 2, z] == player &&
                    field[x - 3, y + 3, z] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            else if (x == 3 && y == 3)
            {
                if (field[x - 1, y - 1, z] == player &&
                    field[x - 2, y - 2, z] == player &&
                    field[x - 3, y - 3, z] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            else if (x == 1 && y == 1)
            {
                if (field[x + 1, y + 1, z] == player &&
                    field[x + 2, y + 2, z] == player &&
                    field[x - 1, y - 1, z] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            else if (x == 1 && y == 2)
            {
                // (1,2) lies on the anti-diagonal: (2,1) and (3,0) must be owned and the corner
                // (0,3) behind it empty.
                if (field[x + 1, y - 1, z] == player &&
                    field[x + 2, y - 2, z] == player &&
                    field[x - 1, y + 1, z] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            else if (x == 2 && y == 1)
            {
                if (field[x - 1, y + 1, z] == player &&
                    field[x - 2, y + 2, z] == player &&
                    field[x + 1, y - 1, z] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            else if (x == 2 && y == 2)
            {
                // (2,2) lies on the main diagonal: (1,1) and (0,0) owned and (3,3) empty.
                if (field[x - 1, y - 1, z] == player &&
                    field[x - 2, y - 2, z] == player &&
                    field[x + 1, y + 1, z] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// This is the same pattern in the x-z plane.
        /// </summary>
        private static ConditionResult OwnXZTwoRow(AIGameField field, int player, int x, int y, int z)
        {
            // Corners and central cells are taken in the x-z plane at fixed y. For example,
            // candidate (2,0,1) needs (1,0,2) and (0,0,3) owned and (3,0,0) empty.
            if (x == 0 && z == 0)
            {
                if (field[x + 1, y, z + 1] == player &&
                    field[x + 2, y, z + 2] == player &&
                    field[x + 3, y, z + 3] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            else if (x == 0 && z == 3)
            {
                if (field[x + 1, y, z - 1] == player &&
                    field[x + 2, y, z - 2] == player &&
                    field[x + 3, y, z - 3] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            else if (x == 3 && z == 0)
            {
                if (field[x - 1, y, z + 1] == player &&
                    field[x - 2, y, z + 2] == player &&
                    field[x - 3, y, z + 3] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            else if (x == 3 && z == 3)
            {
                if (field[x - 1, y, z - 1] == player &&
                    field[x - 2, y, z - 2] == player &&
                    field[x - 3, y, z - 3] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            else if (x == 1 && z == 1)
            {
                if (field[x + 1, y, z + 1] == player &&
                    field[x + 2, y, z + 2] == player &&
                    field[x - 1, y, z - 1] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            else if (x == 1 && z == 2)
            {
                if (field[x + 1, y, z - 1] == player &&
                    field[x + 2, y, z - 2] == player &&
                    field[x - 1, y, z + 1] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            else if (x == 2 && z == 1)
            {
                if (field[x - 1, y, z + 1] == player &&
                    field[x - 2, y, z + 2] == player &&
                    field[x + 1, y, z - 1] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            else if (x == 2 && z == 2)
            {
                if (field[x - 1, y, z - 1] == player &&
                    field[x - 2, y, z - 2] == player &&
                    field[x + 1, y, z + 1] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Same diagonal two-row test in the y-z plane at fixed x. For example, candidate (0,1,1)
        /// needs (0,2,2) and (0,3,3) owned and (0,0,0) empty.
        /// </summary>
        private static ConditionResult OwnYZTwoRow(AIGameField field, int player, int x, int y, int z)
        {
            if (y == 0 && z == 0)
            {
                if (field[x, y + 1, z + 1] == player &&
                    field[x, y + 2, z + 2] == player &&
                    field[x, y + 3, z + 3] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            else if (y == 0 && z == 3)
            {
                if (field[x, y + 1, z - 1] == player &&
                    field[x, y + 2, z - 2] == player &&
                    field[x, y + 3, z - 3] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            else if (y == 3 && z == 0)
            {
                if (field[x, y - 1, z + 1] == player &&
                    field[x, y - 2, z + 2] == player &&
                    field[x, y - 3, z + 3] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            else if (y == 3 && z == 3)
            {
                if (field[x, y - 1, z - 1] == player &&
                    field[x, y - 2, z - 2] == player &&
                    field[x, y - 3, z - 3] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            else if (y == 1 && z == 1)
            {
                if (field[x, y + 1, z + 1] == player &&
                    field[x, y + 2, z + 2] == player &&
                    field[x, y - 1, z - 1] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            else if (y == 1 && z == 2)
            {
                if (field[x, y + 1, z - 1] == player &&
                    field[x, y + 2, z - 2] == player &&
                    field[x, y - 1, z + 1] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            else if (y == 2 && z == 1)
            {
                if (field[x, y - 1, z + 1] == player &&
                    field[x, y - 2, z + 2] == player &&
                    field[x, y + 1, z - 1] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            else if (y == 2 && z == 2)
            {
                if (field[x, y - 1, z - 1] == player &&
                    field[x, y - 2, z - 2] == player &&
                    field[x, y + 1, z + 1] == 0)
                    return ConditionResult.NextToDiagonalTwoRow;
            }
            // Cells off both diagonals of the y-z plane, such as (x,0,1), always end here.
            return ConditionResult.None;
        }

        #endregion
        #region Two-and-one-rows

        /// <summary>
        /// Covers the inner positions of an x row that OwnXThreeRow skips. A candidate at x = 1 or
        /// x = 2 completes the row when the two cells on one side and the single cell on the other
        /// side all hold player. Together the two rules give WinOpportunity for whichever of the
        /// four cells is the one still missing.
        /// </summary>
        private static ConditionResult OwnXTwoAndOneRow(AIGameField field, int player, int x, int y, int z)
        {
            if (x == 1)
            {
                if (field[x + 1, y, z] == player &&
                    field[x + 2, y, z] == player &&
                    field[x - 1, y, z] == player)
                    return ConditionResult.WinOpportunity;
            }
            else if (x == 2)
            {
                // At x = 2 the cells read are x = 1, x = 0 and x = 3; e.g. candidate (2,0,3) needs
                // (1,0,3), (0,0,3) and (3,0,3).
                if (field[x - 1, y, z] == player &&
                    field[x - 2, y, z] == player &&
                    field[x + 1, y, z] == player)
                    return ConditionResult.WinOpportunity;
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Inner positions y = 1 and y = 2 of a y row. For example, candidate (3,1,0) needs
        /// (3,2,0), (3,3,0) and (3,0,0).
        /// </summary>
        private static ConditionResult OwnYTwoAndOneRow(AIGameField field, int player, int x, int y, int z)
        {
            if (y == 1)
            {
                if (field[x, y + 1, z] == player &&
                    field[x, y + 2, z] == player &&
                    field[x, y - 1, z] == player)
                    return ConditionResult.WinOpportunity;
            }
            else if (y == 2)
            {
                if (field[x, y - 1, z] == player &&
                    field[x, y - 2, z] == player &&
                    field[x, y + 1, z] == player)
                    return ConditionResult.WinOpportunity;
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Inner positions along the z stack. It returns the same WinOpportunity as OwnZThreeRow,
        /// so a full stack is recognised whichever cell is placed last.
        /// </summary>
        private static ConditionResult OwnZTwoAndOneRow(AIGameField field, int player, int x, int y, int z)
        {
            if (z == 1)
            {
                if (field[x, y, z + 1] == player &&
                    field[x, y, z + 2] == player &&
                    field[x, y, z - 1] == player)
                    return ConditionResult.WinOpportunity;
            }
            else if (z == 2)
            {
                if (field[x, y, z - 1] == player &&
                    field[x, y, z - 2] == player &&
                    field[x, y, z + 1] == player)
                    return ConditionResult.WinOpportunity;
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Inner cells of the two diagonals of layer z: (1,1) and (2,2) lie on the main diagonal,
        /// and (1,2) and (2,1) on the anti-diagonal. Each branch reads the two cells on one side
        /// and the corner on the other. With OwnXYThreeRow handling the corners, every position of
        /// either layer diagonal is covered.
        /// </summary>
        private static ConditionResult OwnXYTwoAndOneRow(AIGameField field, int player, int x, int y, int z)
        {
            if (x == 1 && y == 1)
            {
                if (field[x + 1, y + 1, z] == player &&
                    field[x + 2, y + 2, z] == player &&
                    field[x - 1, y - 1, z] == player)
                    return ConditionResult.WinOpportunity;
            }
            else if (x == 1 && y == 2)
            {
                if (field[x + 1, y - 1, z] == player &&
                    field[x + 2, y - 2, z] == player &&
                    field[x - 1, y + 1, z] == player)
                    return ConditionResult.WinOpportunity;
            }
            else if (x == 2 && y == 1)
            {
                // (2,1) on the anti-diagonal reads (1,2) and (0,3) on one side and (3,0) on the
                // other.
                if (field[x - 1, y + 1, z] == player &&
                    field[x - 2, y + 2, z] == player &&
                    field[x + 1, y - 1, z] == player)
                    return ConditionResult.WinOpportunity;
            }
            else if (x == 2 && y == 2)
            {
                if (field[x - 1, y - 1, z] == player &&
                    field[x - 2, y - 2, z] == player &&
                    field[x + 1, y + 1, z] == player)
                    return ConditionResult.WinOpportunity;
            }
            return ConditionResult.None;
        }

        #endregion
        #endregion

        #region Enemy

        #region Three-rows

        /// <summary>
        /// Same end-of-row test as OwnXThreeRow, applied to the other side's marks and returning
        /// PreventDefeat. A mark here takes the last free cell of an x row where the other side
        /// holds the other three cells.
        /// </summary>
        private static ConditionResult EnemyXThreeRow(AIGameField field, int player, int x, int y, int z)
        {
            // The other side's number: player 1 faces 2, and any other value, including 2, faces
            // 1.
            int enemy = player == 1 ? 2 : 1;
            if (x == 0)
            {
                if (field[x + 1, y, z] == enemy &&
                    field[x + 2, y, z] == enemy &&
                    field[x + 3, y, z] == enemy)
                    return ConditionResult.PreventDefeat;
            }
            else if (x == 3)
            {
                if (field[x - 1, y, z] == enemy &&
                    field[x - 2, y, z] == enemy &&
                    field[x - 3, y, z] == enemy)
                    return ConditionResult.PreventDefeat;
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Along y with x and z fixed; the inner positions of the same row are left to
        /// EnemyYTwoAndOneRow.
        /// </summary>
        private static ConditionResult EnemyYThreeRow(AIGameField field, int player, int x, int y, int z)
        {
            int enemy = player == 1 ? 2 : 1;
            if (y == 0)
            {
                if (field[x, y + 1, z] == enemy &&
                    field[x, y + 2, z] == enemy &&
                    field[x, y + 3, z] == enemy)
                    return ConditionResult.PreventDefeat;
            }
            else if (y == 3)
            {
                if (field[x, y - 1, z] == enemy &&
                    field[x, y - 2, z] == enemy &&
                    field[x, y - 3, z] == enemy)
                    return ConditionResult.PreventDefeat;
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Along the z stack: from z = 0 the cells read are z = 1, 2 and 3; from z = 3 they are z =
        /// 2, 1 and 0.
        /// </summary>
        private static ConditionResult EnemyZThreeRow(AIGameField field, int player, int x, int y, int z)
        {
            int enemy = player == 1 ? 2 : 1;
            if (z == 0)
            {
                if (field[x, y, z + 1] == enemy &&
                    field[x, y, z + 2] == enemy &&
                    field[x, y, z + 3] == enemy)
                    return ConditionResult.PreventDefeat;
            }
            else if (z == 3)
            {
                if (field[x, y, z - 1] == enemy &&
                    field[x, y, z - 2] == enemy &&
                    field[x, y, z - 3] == enemy)
                    return ConditionResult.PreventDefeat;
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Layer diagonals of the other side, started from the four corners of layer z, mirroring
        /// OwnXYThreeRow. Non-corner candidates return None without reading the board.
        /// </summary>
        private static ConditionResult EnemyXYThreeRow(AIGameField field, int player, int x, int y, int z)
        {
            int enemy = player == 1 ? 2 : 1;
            if (x == 0)
            {
                if (y == 0)
                {
                    if (field[x + 1, y + 1, z] == enemy &&
                        field[x + 2, y + 2, z] == enemy &&
                        field[x + 3, y + 3, z] == enemy)
                        return ConditionResult.PreventDefeat;
                }
                else if (y == 3)
                {
                    if (field[x + 1, y - 1, z] == enemy &&
                        field[x + 2, y - 2, z] == enemy &&
                        field[x + 3, y - 3, z] == enemy)
                        return ConditionResult.PreventDefeat;
                }
            }
            else if (x == 3)
            {
                if (y == 0)
                {
                    if (field[x - 1, y + 1, z] == enemy &&
                        field[x - 2, y + 2, z] == enemy &&
                        field[x - 3, y + 3, z] == enemy)
                        return ConditionResult.PreventDefeat;
                }
                else if (y == 3)
                {
                    if (field[x - 1, y - 1, z] == enemy &&
                        field[x - 2, y - 2, z] == enemy &&
                        field[x - 3, y - 3, z] == enemy)
                        return ConditionResult.PreventDefeat;
                }
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Diagonals in the x-z plane at fixed y, started from the corners where x and z are each 0
        /// or 3. For example, candidate (0,2,3) reads (1,2,2), (2,2,1) and (3,2,0).
        /// </summary>
        private static ConditionResult EnemyXZThreeRow(AIGameField field, int player, int x, int y, int z)
        {
            int enemy = player == 1 ? 2 : 1;
            if (x == 0)
            {
                if (z == 0)
                {
                    if (field[x + 1, y, z + 1] == enemy &&
                        field[x + 2, y, z + 2] == enemy &&
                        field[x + 3, y, z + 3] == enemy)
                        return ConditionResult.PreventDefeat;
                }
                else if (z == 3)
                {
                    if (field[x + 1, y, z - 1] == enemy &&
                        field[x + 2, y, z - 2] == enemy &&
                        field[x + 3, y, z - 3] == enemy)
                        return ConditionResult.PreventDefeat;
                }
            }
            else if (x == 3)
            {
                if (z == 0)
                {
                    if (field[x - 1, y, z + 1] == enemy &&
                        field[x - 2, y, z + 2] == enemy &&
                        field[x - 3, y, z + 3] == enemy)
                        return ConditionResult.PreventDefeat;
                }
                else if (z == 3)
                {
                    if (field[x - 1, y, z - 1] == enemy &&
                        field[x - 2, y, z - 2] == enemy &&
                        field[x - 3, y, z - 3] == enemy)
                        return ConditionResult.PreventDefeat;
                }
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Diagonals in the y-z plane at fixed x. For example, candidate (1,3,3) reads (1,2,2),
        /// (1,1,1) and (1,0,0).
        /// </summary>
        private static ConditionResult EnemyYZThreeRow(AIGameField field, int player, int x, int y, int z)
        {
            int enemy = player == 1 ? 2 : 1;
            if (y == 0)
            {
                if (z == 0)
                {
                    if (field[x, y + 1, z + 1] == enemy &&
                        field[x, y + 2, z + 2] == enemy &&
                        field[x, y + 3, z + 3] == enemy)
                        return ConditionResult.PreventDefeat;
                }
                else if (z == 3)
                {
                    if (field[x, y + 1, z - 1] == enemy &&
                        field[x, y + 2, z - 2] == enemy &&
                        field[x, y + 3, z - 3] == enemy)
                        return ConditionResult.PreventDefeat;
                }
            }
            else if (y == 3)
            {
                if (z == 0)
                {
                    if (field[x, y - 1, z + 1] == enemy &&
                        field[x, y - 2, z + 2] == enemy &&
                        field[x, y - 3, z + 3] == enemy)
                        return ConditionResult.PreventDefeat;
                }
                else if (z == 3)
                {
                    if (field[x, y - 1, z - 1] == enemy &&
                        field[x, y - 2, z - 2] == enemy &&
                        field[x, y - 3, z - 3] == enemy)
                        return ConditionResult.PreventDefeat;
                }
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Space diagonals of the other side, from the eight cube corners. For example, candidate
        /// (3,0,0) reads (2,1,1), (1,2,2) and (0,3,3).
        /// </summary>
        private static ConditionResult EnemyXYZThreeRow(AIGameField field, int player, int x, int y, int z)
        {
            int enemy = player == 1 ? 2 : 1;
            if (x == 0)
            {
                if (y == 0)
                {
                    if (z == 0)
                    {
                        if (field[x + 1, y + 1, z + 1] == enemy &&
                            field[x + 2, y + 2, z + 2] == enemy &&
                            field[x + 3, y + 3, z + 3] == enemy)
                            return ConditionResult.PreventDefeat;
                    }
                    else if (z == 3)
                    {
                        if (field[x + 1, y + 1, z - 1] == enemy &&
                            field[x + 2, y + 2, z - 2] == enemy &&
                            field[x + 3, y + 3, z - 3] == enemy)
                            return ConditionResult.PreventDefeat;
                    }
                }
                else if (y == 3)
                {
                    if (z == 0)
                    {
                        if (field[x + 1, y - 1, z + 1] == enemy &&
                            field[x + 2, y - 2, z + 2] == enemy &&
                            field[x + 3, y - 3, z + 3] == enemy)
                            return ConditionResult.PreventDefeat;
                    }
                    else if (z == 3)
                    {
                        if (field[x + 1, y - 1, z - 1] == enemy &&
                            field[x + 2, y - 2, z - 2] == enemy &&
                            field[x + 3, y - 3, z - 3] == enemy)
                            return ConditionResult.PreventDefeat;
                    }
                }
            }
            else if (x == 3)
            {
                if (y == 0)
                {
                    if (z == 0)
                    {
                        if (field[x - 1, y + 1, z + 1] == enemy &&
                            field[x - 2, y + 2, z + 2] == enemy &&
                            field[x - 3, y + 3, z + 3] == enemy)
                            return ConditionResult.PreventDefeat;
                    }
                    else if (z == 3)
                    {
                        if (field[x - 1, y + 1, z - 1] == enemy &&
                            field[x - 2, y + 2, z - 2] == enemy &&
                            field[x - 3, y + 3, z - 3] == enemy)
                            return ConditionResult.PreventDefeat;
                    }
                }
                else if (y == 3)
                {
                    if (z == 0)
                    {
                        if (field[x - 1, y - 1, z + 1] == enemy &&
                            field[x - 2, y - 2, z + 2] == enemy &&
                            field[x - 3, y - 3, z + 3] == enemy)
                            return ConditionResult.PreventDefeat;
                    }
                    else if (z == 3)
                    {
                        if (field[x - 1, y - 1, z - 1] == enemy &&
                            field[x - 2, y - 2, z - 2] == enemy &&
                            field[x - 3, y - 3, z - 3] == enemy)
                            return ConditionResult.PreventDefeat;
                    }
                }
            }
            return ConditionResult.None;
        }
        #endregion

        #region Two-rows
        
        /// <summary>
        /// If the enemy has two turns in a line next to another the other turn does not has to be prevented
        /// </summary>
        private static ConditionResult EnemyXTwoRow(AIGameField field, int player, int x, int y, int z)
        {
            // Same four-position pattern as OwnXTwoRow, testing the other side's pair and the
            // empty cell. Every enemy two-row, straight or diagonal, returns NextToEnemyTwoRow, so
            // unlike the player's own rules these do not separate diagonal from straight pairs.
            int enemy = player == 1 ? 2 : 1;
            if (x == 0)
            {
                if (field[x + 1, y, z] == enemy &&
                    field[x + 2, y, z] == enemy &&
                    field[x + 3, y, z] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (x == 1)
            {
                // At x = 1 the other side must hold x = 2 and x = 3 while x = 0 stays empty.
                if (field[x + 1, y, z] == enemy &&
                    field[x + 2, y, z] == enemy &&
                    field[x - 1, y, z] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (x == 2)
            {
                if (field[x - 1, y, z] == enemy &&
                    field[x - 2, y, z] == enemy &&
                    field[x + 1, y, z] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (x == 3)
            {
                if (field[x - 1, y, z] == enemy &&
                   field[x - 2, y, z] == enemy &&
                   field[x - 3, y, z] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Along y: e.g. candidate (2,0,1) matches when (2,1,1) and (2,2,1) belong to the other
        /// side and (2,3,1) is empty.
        /// </summary>
        private static ConditionResult EnemyYTwoRow(AIGameField field, int player, int x, int y, int z)
        {
            int enemy = player == 1 ? 2 : 1;
            if (y == 0)
            {
                if (field[x, y + 1, z] == enemy &&
                    field[x, y + 2, z] == enemy &&
                    field[x, y + 3, z] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (y == 1)
            {
                if (field[x, y + 1, z] == enemy &&
                    field[x, y + 2, z] == enemy &&
                    field[x, y - 1, z] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (y == 2)
            {
                if (field[x, y - 1, z] == enemy &&
                    field[x, y - 2, z] == enemy &&
                    field[x, y + 1, z] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (y == 3)
            {
                if (field[x, y - 1, z] == enemy &&
                    field[x, y - 2, z] == enemy &&
                    field[x, y - 3, z] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Along the z stack; tagged NormalUp in the ruleset like OwnZTwoRow.
        /// </summary>
        private static ConditionResult EnemyZTwoRow(AIGameField field, int player, int x, int y, int z)
        {
            int enemy = player == 1 ? 2 : 1;
            if (z == 0)
            {
                if (field[x, y, z + 1] == enemy &&
                    field[x, y, z + 2] == enemy &&
                    field[x, y, z + 3] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (z == 1)
            {
                if (field[x, y, z + 1] == enemy &&
                    field[x, y, z + 2] == enemy &&
                    field[x, y, z - 1] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (z == 2)
            {
                if (field[x, y, z - 1] == enemy &&
                    field[x, y, z - 2] == enemy &&
                    field[x, y, z + 1] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (z == 3)
            {
                if (field[x, y, z - 1] == enemy &&
                    field[x, y, z - 2] == enemy &&
                    field[x, y, z - 3] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Same eight diagonal cells of layer z as OwnXYTwoRow. For example, candidate (0,3) needs
        /// the other side on (1,2) and (2,1) with (3,0) empty.
        /// </summary>
        private static ConditionResult EnemyXYTwoRow(AIGameField field, int player, int x, int y, int z)
        {
            int enemy = player == 1 ? 2 : 1;
            if (x == 0 && y == 0)
            {
                if (field[x + 1, y + 1, z] == enemy &&
                    field[x + 2, y + 2, z] == enemy &&
                    field[x + 3, y + 3, z] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (x == 0 && y == 3)
            {
                if (field[x + 1, y - 1, z] == enemy &&
                    field[x + 2, y - 2, z] == enemy &&
                    field[x + 3, y - 3, z] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (x == 3 && y == 0)
            {
                if (field[x - 1, y + 1, z] == enemy &&
                    field[x - 2, y + 2, z] == enemy &&
                    field[x - 3, y + 3, z] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (x == 3 && y == 3)
            {
                if (field[x - 1, y - 1, z] == enemy &&
                    field[x - 2, y - 2, z] == enemy &&
                    field[x - 3, y - 3, z] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (x == 1 && y == 1)
            {
                if (field[x + 1, y + 1, z] == enemy &&
                    field[x + 2, y + 2, z] == enemy &&
                    field[x - 1, y - 1, z] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (x == 1 && y == 2)
            {
                if (field[x + 1, y - 1, z] == enemy &&
                    field[x + 2, y - 2, z] == enemy &&
                    field[x - 1, y + 1, z] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (x == 2 && y == 1)
            {
                if (field[x - 1, y + 1, z] == enemy &&
                    field[x - 2, y + 2, z] == enemy &&
                    field[x + 1, y - 1, z] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (x == 2 && y == 2)
            {
                if (field[x - 1, y - 1, z] == enemy &&
                    field[x - 2, y - 2, z] == enemy &&
                    field[x + 1, y + 1, z] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// x-z plane at fixed y. For example, candidate (1,y,2) needs the other side on (2,y,1) and
        /// (3,y,0) with (0,y,3) empty.
        /// </summary>
        private static ConditionResult EnemyXZTwoRow(AIGameField field, int player, int x, int y, int z)
        {
            int enemy = player == 1 ? 2 : 1;
            if (x == 0 && z == 0)
            {
                if (field[x + 1, y, z + 1] == enemy &&
                    field[x + 2, y, z + 2] == enemy &&
                    field[x + 3, y, z + 3] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (x == 0 && z == 3)
            {
                if (field[x + 1, y, z - 1] == enemy &&
                    field[x + 2, y, z - 2] == enemy &&
                    field[x + 3, y, z - 3] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (x == 3 && z == 0)
            {
                if (field[x - 1, y, z + 1] == enemy &&
                    field[x - 2, y, z + 2] == enemy &&
                    field[x - 3, y, z + 3] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (x == 3 && z == 3)
            {
                if (field[x - 1, y, z - 1] == enemy &&
                    field[x - 2, y, z - 2] == enemy &&
                    field[x - 3, y, z - 3] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (x == 1 && z == 1)
            {
                if (field[x + 1, y, z + 1] == enemy &&
                    field[x + 2, y, z + 2] == enemy &&
                    field[x - 1, y, z - 1] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (x == 1 && z == 2)
            {
                if (field[x + 1, y, z - 1] == enemy &&
                    field[x + 2, y, z - 2] == enemy &&
                    field[x - 1, y, z + 1] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (x == 2 && z == 1)
            {
                if (field[x - 1, y, z + 1] == enemy &&
                    field[x - 2, y, z + 2] == enemy &&
                    field[x + 1, y, z - 1] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (x == 2 && z == 2)
            {
                if (field[x - 1, y, z - 1] == enemy &&
                    field[x - 2, y, z - 2] == enemy &&
                    field[x + 1, y, z + 1] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// y-z plane at fixed x. For example, candidate (x,2,1) needs the other side on (x,1,2) and
        /// (x,0,3) with (x,3,0) empty.
        /// </summary>
        private static ConditionResult EnemyYZTwoRow(AIGameField field, int player, int x, int y, int z)
        {
            int enemy = player == 1 ? 2 : 1;
            if (y == 0 && z == 0)
            {
                if (field[x, y + 1, z + 1] == enemy &&
                    field[x, y + 2, z + 2] == enemy &&
                    field[x, y + 3, z + 3] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (y == 0 && z == 3)
            {
                if (field[x, y + 1, z - 1] == enemy &&
                    field[x, y + 2, z - 2] == enemy &&
                    field[x, y + 3, z - 3] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (y == 3 && z == 0)
            {
                if (field[x, y - 1, z + 1] == enemy &&
                    field[x, y - 2, z + 2] == enemy &&
                    field[x, y - 3, z + 3] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (y == 3 && z == 3)
            {
                if (field[x, y - 1, z - 1] == enemy &&
                    field[x, y - 2, z - 2] == enemy &&
                    field[x, y - 3, z - 3] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (y == 1 && z == 1)
            {
                if (field[x, y + 1, z + 1] == enemy &&
                    field[x, y + 2, z + 2] == enemy &&
                    field[x, y - 1, z - 1] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (y == 1 && z == 2)
            {
                if (field[x, y + 1, z - 1] == enemy &&
                    field[x, y + 2, z - 2] == enemy &&
                    field[x, y - 1, z + 1] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (y == 2 && z == 1)
            {
                if (field[x, y - 1, z + 1] == enemy &&
                    field[x, y - 2, z + 2] == enemy &&
                    field[x, y + 1, z - 1] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            else if (y == 2 && z == 2)
            {
                if (field[x, y - 1, z - 1] == enemy &&
                    field[x, y - 2, z - 2] == enemy &&
                    field[x, y + 1, z + 1] == 0)
                    return ConditionResult.NextToEnemyTwoRow;
            }
            return ConditionResult.None;
        }
        #endregion
        #region Two-and-one-rows
        
        /// <summary>
        /// Inner positions x = 1 and x = 2 of an x row whose other three cells all belong to the
        /// other side, so the candidate is that row's only free cell. Together with EnemyXThreeRow,
        /// every position of an x row is covered.
        /// </summary>
        private static ConditionResult EnemyXTwoAndOneRow(AIGameField field, int player, int x, int y, int z)
        {
            int enemy = player == 1 ? 2 : 1;
            if (x == 1)
            {
                if (field[x + 1, y, z] == enemy &&
                    field[x + 2, y, z] == enemy &&
                    field[x - 1, y, z] == enemy)
                    return ConditionResult.PreventDefeat;
            }
            else if (x == 2)
            {
                if (field[x - 1, y, z] == enemy &&
                    field[x - 2, y, z] == enemy &&
                    field[x + 1, y, z] == enemy)
                    return ConditionResult.PreventDefeat;
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Inner positions of a y row. For example, candidate (0,2,3) needs the other side on
        /// (0,1,3), (0,0,3) and (0,3,3).
        /// </summary>
        private static ConditionResult EnemyYTwoAndOneRow(AIGameField field, int player, int x, int y, int z)
        {
            int enemy = player == 1 ? 2 : 1;
            if (y == 1)
            {
                if (field[x, y + 1, z] == enemy &&
                    field[x, y + 2, z] == enemy &&
                    field[x, y - 1, z] == enemy)
                    return ConditionResult.PreventDefeat;
            }
            else if (y == 2)
            {
                if (field[x, y - 1, z] == enemy &&
                    field[x, y - 2, z] == enemy &&
                    field[x, y + 1, z] == enemy)
                    return ConditionResult.PreventDefeat;
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Inner positions of the z stack, the counterpart of EnemyZThreeRow for z = 1 and z = 2.
        /// </summary>
        private static ConditionResult EnemyZTwoAndOneRow(AIGameField field, int player, int x, int y, int z)
        {
            int enemy = player == 1 ? 2 : 1;
            if (z == 1)
            {
                if (field[x, y, z + 1] == enemy &&
                    field[x, y, z + 2] == enemy &&
                    field[x, y, z - 1] == enemy)
                    return ConditionResult.PreventDefeat;
            }
            else if (z == 2)
            {
                if (field[x, y, z - 1] == enemy &&
                    field[x, y, z - 2] == enemy &&
                    field[x, y, z + 1] == enemy)
                    return ConditionResult.PreventDefeat;
            }
            return ConditionResult.None;
        }

        /// <summary>
        /// Inner cells of the layer diagonals. For example, (1,1) needs the other side on (2,2),
        /// (3,3) and (0,0) at the same z.
        /// </summary>
        private static ConditionResult EnemyXYTwoAndOneRow(AIGameField field, int player, int x, int y, int z)
        {
            int enemy = player == 1 ? 2 : 1;
            if (x == 1 && y == 1)
            {
                if (field[x + 1, y + 1, z] == enemy &&
                    field[x + 2, y + 2, z] == enemy &&
                    field[x - 1, y - 1, z] == enemy)
                    return ConditionResult.PreventDefeat;
            }
            else if (x == 1 && y == 2)
            {
                if (field[x + 1, y - 1, z] == enemy &&
                    field[x + 2, y - 2, z] == enemy &&
                    field[x - 1, y + 1, z] == enemy)
                    return ConditionResult.PreventDefeat;
            }
            else if (x == 2 && y == 1)
            {
                if (field[x - 1, y + 1, z] == enemy &&
                    field[x - 2, y + 2, z] == enemy &&
                    field[x + 1, y - 1, z] == enemy)
                    return ConditionResult.PreventDefeat;
            }
            else if (x == 2 && y == 2)
            {
                if (field[x - 1, y - 1, z] == enemy &&
                    field[x - 2, y - 2, z] == enemy &&
                    field[x + 1, y + 1, z] == enemy)
                    return ConditionResult.PreventDefeat;
            }
            return ConditionResult.None;
        }
        #endregion
        #endregion

        #region Others

        /// <summary>
        /// If the turn is in innercube (all coordinates are either one or two)
        /// </summary>
        private static ConditionResult InnerCube(AIGameField field, int player, int x, int y, int z)
        {
            // Example: (1,2,1) gives InInnerCube, while (0,1,1) gives None. The board and player
            // are not read, so only 8 of the cells can match.
            return new[] { x, y, z }.All(i => i == 1 || i == 2) ?
                ConditionResult.InInnerCube :
                ConditionResult.None;
        }

        /// <summary>
        /// Ignores the board, the player and the coordinates, so its result depends only on the
        /// shared generator.
        /// </summary>
        private static ConditionResult Random(AIGameField field, int player, int x, int y, int z)
        {
            // NextDouble returns a value in [0, 1), so the comparison holds for roughly one call
            // in twenty.
            return rand.NextDouble() >= 0.95 ? ConditionResult.Random : ConditionResult.None;
        }

        /// <summary>
        /// Only x and y are tested, so a match covers the whole stack of four cells above each
        /// corner of the x-y square, 16 cells in all; e.g. (0,3,2) matches. Since &amp;&amp; binds
        /// before ||, the four pairs are separate alternatives. The board is not read.
        /// </summary>
        private static ConditionResult CornerField(AIGameField field, int player, int x, int y, int z)
        {
            return x == 0 && y == 0 || x == 0 && y == 3 || x == 3 && y == 0 || x == 3 && y == 3 ?
                ConditionResult.CornerField :
                ConditionResult.None;
        }
        
        /// <summary>
        /// Tests the four central x-y positions, again ignoring z, so 16 cells across all layers
        /// match: (1,2,0) matches and (1,3,0) does not. The board is not read.
        /// </summary>
        private static ConditionResult MiddleField(AIGameField field, int player, int x, int y, int z)
        {
            return x == 1 && y == 1 || x == 1 && y == 2 || x == 2 && y == 1 || x == 2 && y == 2 ?
                ConditionResult.CornerField :
                ConditionResult.None;
        }

        /// <summary>
        /// Returns at the first cell of the block that holds player. Because the block includes the
        /// candidate, a candidate that already holds the player's mark matches as well.
        /// </summary>
        private static ConditionResult NextToOwnField(AIGameField field, int player, int x, int y, int z)
        {
            // Each loop visits the offsets -1, 0 and +1 on its axis, so 27 cells including the
            // candidate cell itself. On the border the index leaves 0..3, so the field indexer
            // must accept it or this rule fails on border cells.
            for (int i = x - 1; i <= x + 1; i++)
                for (int j = y - 1; j <= y + 1; j++)
                    for (int k = z - 1; k <= z + 1; k++)
                        if (field[i, j, k] == player)
                            return ConditionResult.NextToOwnField;

            // Reached only when none of the visited cells holds player, e.g. on an empty board.
            return ConditionResult.None;
        }
        #endregion

        #endregion

        /// <summary>
        /// The score of a result is its numeric enum value, so changing the values of
        /// ConditionResult members changes how every rule is weighted.
        /// </summary>
        public static int GetScore(ConditionResult result)
        {
            return (int)result;
        }

        /// <summary>
        /// Enum.HasFlag keeps an entry whose flags contain every bit set in level. For level Easy,
        /// Random (tagged Easy | Normal) is kept, while a level with bits beyond Easy and Normal
        /// drops it. A level whose value is zero matches every entry. The query is lazy, so the
        /// dictionary is read each time the result is enumerated. The rules come in the
        /// dictionary's key order, which is not promised.
        /// </summary>
        public static IEnumerable<Func<AIGameField, int, int, int, int, ConditionResult>> GetNewRuleset(AIDifficultyLevel level)
        {
            return difficulties.Keys.Where(n => difficulties[n].HasFlag(level));
        }
    }
}
