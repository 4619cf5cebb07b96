using System;

namespace _3DTicTacToe.Updater
{
    /// <summary>
    /// A newer version of the program, as UpdateWindow shows it.
    /// </summary>
    class Update
    {
        public Version Version { get; set; }

        public string WhatsNew { get; set; }
    }
}
