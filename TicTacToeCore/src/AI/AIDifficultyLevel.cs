/*
 * Flag values for AI difficulty: each level is one bit, so masks such as All combine several
 * levels.
 */
using System;

namespace TicTacToe.Core.AI
{
    [Flags]
    public enum AIDifficultyLevel
    {
        Easy    = 0x01,
        Normal  = 0x02,
        Hard    = 0x04,
        Insane  = 0x08,

        All = Easy | Normal | Hard | Insane,
        NormalUp = Normal | Hard | Insane,
        HardUp = Hard | Insane
    }
}
