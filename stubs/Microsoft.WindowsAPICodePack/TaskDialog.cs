// Plain stand-in for the Windows API Code Pack's task dialog (a Windows shell feature; the code
// pack is not served by any registry here). The platform is never supported, so callers take
// their MessageBox path.
using System;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum TaskDialogStandardIcon
    {
        Error
    }

    public enum TaskDialogExpandedDetailsLocation
    {
        ExpandContent
    }

    public sealed class TaskDialog
    {
        public static bool IsPlatformSupported
        {
            get { return false; }
        }

        public string InstructionText { get; set; }
        public string Text { get; set; }
        public TaskDialogStandardIcon Icon { get; set; }
        public string DetailsExpandedText { get; set; }
        public TaskDialogExpandedDetailsLocation ExpansionMode { get; set; }
        public IntPtr OwnerWindowHandle { get; set; }

        public void Show()
        {
            throw new PlatformNotSupportedException("Task dialogs are not available here.");
        }
    }
}
