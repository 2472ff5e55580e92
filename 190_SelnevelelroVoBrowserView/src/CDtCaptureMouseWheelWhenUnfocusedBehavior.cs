/*
 * Forwards mouse-wheel messages to editor host windows whose hosted WinForms control is not
 * focused. A process-wide WinForms message filter checks each WM_MOUSEWHEEL and finds the window
 * under the cursor. If that window is the page or thumbnail view of a tracked host whose child
 * control is ready and unfocused, the filter resends the message to it and swallows the original.
 * Hosts enter the shared static set when the attached IsEnabled property turns true on a loaded
 * host, or later on its Loaded event. They leave the set when IsEnabled turns false, and the
 * filter is installed only while the set is non-empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Message = System.Windows.Forms.Message;

namespace Selnevel.elroVo.Browser.View
{
    /// <summary>
    /// Provides a Behavior that captures the Mouse Wheel event when
    /// the attached control does not have focus.
    /// </summary>
    public static class CDtCaptureMouseWheelWhenUnfocusedBehavior
    {
        /// <summary>
        /// Runs for every message the WinForms loop pumps while installed; returning true consumes
        /// the message, false lets it dispatch as usual.
        /// </summary>
        private sealed class CDtMouseWheelMessageFilter : IMessageFilter
        {
            public bool PreFilterMessage(ref System.Windows.Forms.Message m)
            {
                if (m.Msg == WINConst.WM_MOUSEWHEEL)
                {
                    // For WM_MOUSEWHEEL the lParam holds the cursor position in screen
                    // coordinates, so the target is the window under the pointer rather than the
                    // focused one.
                    IntPtr frontWindow = NativeMethods.WindowFromPoint(getLocationFromLParam(m.LParam));

                    // 一括判定
                    foreach (Selnevel.elroVo.Browser.View.CDtEditorProcessHost editorProcessHost in s_trackedHosts)
                    {
                        if (checkStatus(editorProcessHost.WindowsFormsHost)
                        &&  (frontWindow == editorProcessHost.PageViewHandle || frontWindow == editorProcessHost.ThumbnailViewHandle))
                        {
                            // SendMessage delivers the wheel message synchronously to the hovered
                            // view; returning true then stops the original from also reaching the
                            // focused window.
                            NativeMethods.SendMessage(frontWindow, WINConst.WM_MOUSEWHEEL, m.WParam, m.LParam);
                            return true;
                        }
                    }
                }
                return false;
            }

            static System.Drawing.Point getLocationFromLParam(IntPtr i_lParam)
            {
                // The low word is cast to short so coordinates left of the primary monitor keep
                // their sign: a low word of 0xFFF6 gives x = -10, not 65526.
                int x = unchecked((short)((long)i_lParam & 0xFFFF));
                // The high word is shifted down and sign-extended the same way to get y.
                int y = unchecked((short)((long)i_lParam >> 16 & 0xFFFF));

                return new System.Drawing.Point(x, y);
            }
            /// <summary>
            /// True only when the child control exists, is not disposed, has a handle, is visible
            /// and lacks focus; a focused control already receives the wheel itself.
            /// </summary>
            static bool checkStatus(WindowsFormsHost i_host)
            {
                var control = i_host.Child;

                if (control != null
                && !control.IsDisposed
                && control.IsHandleCreated
                && control.Visible
                && !control.Focused
                )
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Shared by the filter and the property callbacks; the HashSet ignores duplicate adds, so
        /// Count tracks distinct hosts.
        /// </summary>
        static readonly HashSet<Selnevel.elroVo.Browser.View.CDtEditorProcessHost> s_trackedHosts = new HashSet<Selnevel.elroVo.Browser.View.CDtEditorProcessHost>();
        static readonly IMessageFilter s_messageFilter = new CDtMouseWheelMessageFilter();

        public static bool GetIsEnabled(DependencyObject obj)
        {
            return obj != null && (bool)obj.GetValue(IsEnabledProperty);
        }

        public static void SetIsEnabled(DependencyObject obj, bool value)
        {
            if (obj != null)
            {
                obj.SetValue(IsEnabledProperty, value);
            }
        }

        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.RegisterAttached(
            "IsEnabled", typeof(bool), typeof(CDtCaptureMouseWheelWhenUnfocusedBehavior),
            new PropertyMetadata(false, onIsEnabledChanged));

        /// <summary>
        /// Only CDtEditorProcessHost instances are handled; the property set on any other object is
        /// stored but has no effect.
        /// </summary>
        static void onIsEnabledChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Selnevel.elroVo.Browser.View.CDtEditorProcessHost host = obj as Selnevel.elroVo.Browser.View.CDtEditorProcessHost;
            if (host == null)
            {
                return;
            }
            
            if ((bool)e.NewValue)
            {
                // A host that is not loaded yet is tracked once it loads. The filter is added only when the
                // set goes from empty to one, and removed only when it empties, so it is installed
                // at most once.
                if (!host.WindowsFormsHost.IsLoaded)
                {
                    trackWhenLoaded(host);
                }
                if (host.WindowsFormsHost.IsLoaded && s_trackedHosts.Add(host) && s_trackedHosts.Count == 1)
                {
                    System.Windows.Forms.Application.AddMessageFilter(s_messageFilter);
                }
            }
            else
            {
                // Remove returns false for a host never added, so a host still waiting for Loaded
                // does not trigger filter removal.
                if (s_trackedHosts.Remove(host) && s_trackedHosts.Count == 0)
                {
                    System.Windows.Forms.Application.RemoveMessageFilter(s_messageFilter);
                }
            }
        }

        static void trackWhenLoaded(Selnevel.elroVo.Browser.View.CDtEditorProcessHost host)
        {
            void onLoaded(object sender, RoutedEventArgs args)
            {
                // The handler unsubscribes itself so it runs once, and rechecks IsEnabled because
                // the property may have been turned off before the host loaded.
                host.WindowsFormsHost.Loaded -= onLoaded;
                if (GetIsEnabled(host) && s_trackedHosts.Add(host) && s_trackedHosts.Count == 1)
                {
                    System.Windows.Forms.Application.AddMessageFilter(s_messageFilter);
                }
            }
            host.WindowsFormsHost.Loaded += onLoaded;
        }
    }
}
