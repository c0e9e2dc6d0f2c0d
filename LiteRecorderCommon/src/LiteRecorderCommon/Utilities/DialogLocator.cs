/*
 * Returns the calling thread's active WPF window only when its data context's text names
 * VideoUploadLimitWindow, and returns null otherwise.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using LiteRecorderInterfaces.Controls;
using TechSmith.Win32;

namespace LiteRecorderCommon.Utilities
{
    public class DialogLocator : IDialogLocator
    {
        public Window GetScreencastUploadWarningDialog()
        {
            try
            {
                var activeWindow = User32.GetActiveWindow();
                if (activeWindow != IntPtr.Zero)
                {
                    // FromHwnd returns null for a handle not backed by an HwndSource, which makes
                    // the next line throw. The catch below turns that case, and a null
                    // DataContext, into a null result.
                    HwndSource source = HwndSource.FromHwnd(activeWindow);
                    if (source.RootVisual is Window window)
                    {
                        // Check to see whether the enclosing window contains the window we're looking for.
                        // If so, return it
                        return window.DataContext.ToString().Contains(nameof(VideoUploadLimitWindow))
                            ? window
                            : null;
                    }

                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }
    }
}
