// Plain stand-in for the Windows API Code Pack's glass window (a Windows shell feature; the code
// pack is not served by any registry here): a plain WPF Window on which glass is never available.
using System.Windows;

namespace Microsoft.WindowsAPICodePack.Shell
{
    public class GlassWindow : Window
    {
        public static bool AeroGlassCompositionEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// Glass is never available, so the window keeps its background.
        /// </summary>
        public void SetAeroGlassTransparency()
        {
        }
    }
}
