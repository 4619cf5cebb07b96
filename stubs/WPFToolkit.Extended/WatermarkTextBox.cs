// Replacement for the Extended WPF Toolkit's WatermarkTextBox (not served by any registry here):
// the program uses it as a plain TextBox.
using System.Windows.Controls;

namespace Microsoft.Windows.Controls
{
    public class WatermarkTextBox : TextBox
    {
    }
}
