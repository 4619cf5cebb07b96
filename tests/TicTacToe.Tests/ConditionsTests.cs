/*
 * Tests the AI's rule set by building fields by hand. Each test places marks for one player, runs
 * every Insane rule on a candidate cell on behalf of player Own, and checks which ConditionResult
 * values the rules return. The last test instead checks which difficulty levels include a rule
 * whose method is named Random.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TicTacToe.Core.AI;
using Xunit;

namespace TicTacToe.Tests
{
    public class ConditionsTests
    {
        /// <summary>
        /// Results always asks for Own, so marks written as Enemy count as the opponent's.
        /// </summary>
        private const int Own = 1;
        private const int Enemy = 2;

        /// <summary>
        /// Writes the same player into each listed cell, where every cell is an {x, y, z} triple.
        /// Cells that are not listed keep the field's starting value.
        /// </summary>
        private static AIGameField Field(int player, params int[][] cells)
        {
            var field = new AIGameField();
            foreach (var cell in cells)
            {
                field[cell[0], cell[1], cell[2]] = player;
            }
            return field;
        }

        private static IEnumerable<ConditionResult> Results(AIGameField field, int x, int y, int z)
        {
            // ToList calls every rule at once for the cell (x, y, z), so any exception from a rule
            // is raised here rather than inside an assert.
            return Conditions.GetNewRuleset(AIDifficultyLevel.Insane).Select(rule => rule(field, Own, x, y, z)).ToList();
        }

        [Fact]
        public void CellCompletingThreeOwnMarksScoresWinOpportunity()
        {
            // The marks at x = 1, 2 and 3 on y = 2, z = 3 leave only x = 0 open in that line.
            var field = Field(Own, new[] { 1, 2, 3 }, new[] { 2, 2, 3 }, new[] { 3, 2, 3 });

            Assert.Contains(ConditionResult.WinOpportunity, Results(field, 0, 2, 3));
            // (0, 1, 3) lies on a different row, so the three marks do not make it a win.
            Assert.DoesNotContain(ConditionResult.WinOpportunity, Results(field, 0, 1, 3));
        }

        [Fact]
        public void CellBlockingThreeEnemyMarksScoresPreventDefeat()
        {
            // The enemy holds three cells of the space diagonal, and (3, 3, 3) is its last free
            // cell.
            var field = Field(Enemy, new[] { 0, 0, 0 }, new[] { 1, 1, 1 }, new[] { 2, 2, 2 });

            Assert.Contains(ConditionResult.PreventDefeat, Results(field, 3, 3, 3));
            // The marks belong to the enemy, so finishing the line counts as blocking and not as
            // winning.
            Assert.DoesNotContain(ConditionResult.WinOpportunity, Results(field, 3, 3, 3));
        }

        [Fact]
        public void NextToOwnFieldSeesOwnMarkOnEitherSide()
        {
            // The own mark is one step away along x in the first two cases, and one step away
            // along each axis at once, (1, 2, 2) from (0, 1, 1), in the third.
            Assert.Contains(ConditionResult.NextToOwnField, Results(Field(Own, new[] { 2, 1, 1 }), 1, 1, 1));
            Assert.Contains(ConditionResult.NextToOwnField, Results(Field(Own, new[] { 0, 1, 1 }), 1, 1, 1));
            Assert.Contains(ConditionResult.NextToOwnField, Results(Field(Own, new[] { 1, 2, 2 }), 0, 1, 1));
            // (3, 1, 1) is two steps from (1, 1, 1), and an enemy mark next door does not count
            // either.
            Assert.DoesNotContain(ConditionResult.NextToOwnField, Results(Field(Own, new[] { 3, 1, 1 }), 1, 1, 1));
            Assert.DoesNotContain(ConditionResult.NextToOwnField, Results(Field(Enemy, new[] { 2, 1, 1 }), 1, 1, 1));
        }

        [Fact]
        public void DiagonalTwoRowScoresNextToDiagonalTwoRowInEveryPlane()
        {
            // Each field holds two own marks on a diagonal inside one plane, and the candidate
            // cell extends that diagonal. For example, (0, 0, 2) continues (1, 1, 2) and (2, 2, 2)
            // in the plane z = 2.
            var xy = Field(Own, new[] { 1, 1, 2 }, new[] { 2, 2, 2 });
            var xz = Field(Own, new[] { 1, 2, 1 }, new[] { 2, 2, 2 });
            var yz = Field(Own, new[] { 2, 1, 1 }, new[] { 2, 2, 2 });

            Assert.Contains(ConditionResult.NextToDiagonalTwoRow, Results(xy, 0, 0, 2));
            Assert.Contains(ConditionResult.NextToDiagonalTwoRow, Results(xz, 0, 2, 0));
            Assert.Contains(ConditionResult.NextToDiagonalTwoRow, Results(yz, 2, 0, 0));
        }

        [Fact]
        public void RandomRuleOnlyAtEasyAndNormal()
        {
            // The rule is found by its delegate's method name, so renaming that method changes
            // this result.
            Func<AIDifficultyLevel, bool> hasRandom =
                level => Conditions.GetNewRuleset(level).Any(rule => rule.Method.Name == "Random");

            Assert.True(hasRandom(AIDifficultyLevel.Easy));
            Assert.True(hasRandom(AIDifficultyLevel.Normal));
            Assert.False(hasRandom(AIDifficultyLevel.Hard));
            Assert.False(hasRandom(AIDifficultyLevel.Insane));
        }
    }
}
