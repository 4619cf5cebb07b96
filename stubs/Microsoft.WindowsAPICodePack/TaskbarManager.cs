// Plain stand-in for the Windows API Code Pack's taskbar progress (a Windows shell feature; the
// code pack is not served by any registry here). The platform is never supported, so callers
// leave the taskbar alone.
namespace Microsoft.WindowsAPICodePack.Taskbar
{
    public enum TaskbarProgressBarState
    {
        NoProgress,
        Indeterminate,
        Error
    }

    public sealed class TaskbarManager
    {
        private static readonly TaskbarManager instance = new TaskbarManager();

        public static bool IsPlatformSupported
        {
            get { return false; }
        }

        public static TaskbarManager Instance
        {
            get { return instance; }
        }

        public void SetProgressState(TaskbarProgressBarState state)
        {
        }

        public void SetProgressValue(int currentValue, int maximumValue)
        {
        }
    }
}
