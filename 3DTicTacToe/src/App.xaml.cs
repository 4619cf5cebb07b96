/*
 * Loads the statistics database on a background task while the start window opens at once, and
 * saves the database when the application exits. If loading faults, the error is passed back to
 * the UI thread, data collection is switched off, and the user sees a task dialog with the stack
 * trace, or a plain message box where task dialogs are unsupported.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.WindowsAPICodePack.Dialogs;
using TicTacToe.Core.Statistics;
using _3DTicTacToe.UI;

namespace _3DTicTacToe
{
    internal partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Initialization runs off the UI thread so that a slow database load does not hold up
            // the start window shown below.
            Task.Factory.StartNew(() => { DatabaseManager.Initialize(); })
                .ContinueWith(task =>
                {
                    if (!task.IsFaulted)
                    {
                        return;
                    }
                    // The continuation runs on a pool thread, so the dialog has to be shown
                    // through the Dispatcher. InnerException unwraps the AggregateException that a
                    // faulted task carries.
                    Dispatcher.Invoke(new Action(() => ShowDatabaseError(task.Exception.InnerException)), new object[0]);
                });

            new StartWindow().Show();
        }

        private static void ShowDatabaseError(Exception error)
        {
            DatabaseManager.EnableDataCollection = false;

            if (TaskDialog.IsPlatformSupported)
            {
                Window activeWindow = Current.Windows.Cast<Window>().SingleOrDefault(w => w.IsActive);
                var dialog = new TaskDialog
                {
                    InstructionText = "Error loading statistics database.",
                    Text = "Details: " + error.Message,
                    Icon = TaskDialogStandardIcon.Error,
                    DetailsExpandedText = error.StackTrace,
                    ExpansionMode = TaskDialogExpandedDetailsLocation.ExpandContent,
                    // With no active window (another program has the focus) the dialog has no owner.
                    OwnerWindowHandle = activeWindow != null ? activeWindow.GetHandle() : IntPtr.Zero
                };
                dialog.Show();
                return;
            }

            MessageBox.Show("Error loading statistics database" + Environment.NewLine + Environment.NewLine + error.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            DatabaseManager.Instance.Save();
        }
    }
}
