using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.View
{  
    /// <summary>
    /// popup that is non-topmost regardless its parent window(elroVo main window) is or is not topmost.
    /// </summary>
    public class CDtNonTopmostPopup : Popup
    {
        /// <summary>
        /// The requested topmost state, false by default. A change is applied to the z-order at
        /// once through onIsTopmostChanged.
        /// </summary>
        public bool IsTopmost
        {
            get { return (bool)GetValue(IsTopmostProperty); }
            set { SetValue(IsTopmostProperty, value); }
        }

        public static readonly DependencyProperty IsTopmostProperty =
            DependencyProperty.Register("IsTopmost", typeof(bool), typeof(CDtNonTopmostPopup)
                , new FrameworkPropertyMetadata(false, onIsTopmostChanged));
        /// <summary>
        /// constructor
        /// </summary>
        public CDtNonTopmostPopup()
            : base()
        {
            Loaded += onPopupLoaded;
            Unloaded += onPopupUnloaded;
        }

        /// <summary>
        /// initializeation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onPopupLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once. The guard keeps the child handler and the window
            // subscriptions from being added twice.
            if (m_alreadyLoaded)
            {
                return;
            }

            m_alreadyLoaded = true;

            //Following procedure should be executed only once
            if (null != Child)
            {
                // handledEventsToo is true, so clicks are seen even when a control inside the
                // child has already handled them.
                Child.AddHandler(PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(onChildPreviewMouseLeftButtonDown), true);
            }

            m_parentWindow = Window.GetWindow(this);

            // If there is no parent window, do nothing
            if (null == m_parentWindow)
            {
                // Without a window the Activated and Deactivated hooks are never added.
                return;
            }

            m_parentWindow.Activated += onParentWindowActivated;
            m_parentWindow.Deactivated += onParentWindowDeactivated;
        }

        /// <summary>
        /// termination
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onPopupUnloaded(object sender, RoutedEventArgs e)
        {
            if (null == m_parentWindow)
            {
                return;
            }

            m_parentWindow.Activated -= onParentWindowActivated;
            m_parentWindow.Deactivated -= onParentWindowDeactivated;

            // Loaded and Unloaded are detached and m_alreadyLoaded stays true, so an unloaded
            // popup never wires itself up again.
            Loaded -= onPopupLoaded;
            Unloaded -= onPopupUnloaded;
        }

        /// <summary>
        /// the event when elroVo window is activated.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onParentWindowActivated(object sender, System.EventArgs e)
        {
            // This procedure was added since the popup did not seem to be activated when the [Memo Type] combo box is clicked for the first time.

            setTopmostState(true);
        }

        /// <summary>
        /// the event when elroVo window is deactivated.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onParentWindowDeactivated(object sender, System.EventArgs e)
        {
            // If the property IsTopmost is set True and the popup is clicked, and then focus is moved to another window, the popup window behind elroVo window...
            // So change the state back to HWND_BOTTOM

            // This procedure is necessary for following case:
            // 1. Click [Memo Type] button to open popup (popup window is topmost)
            // 2. Click title bar of another window (focus moves to the window, elroVo does not get ActivatedEvent)
            // 3. Click [Memo Type] button again (elroVo get DeactivatedEvent, popup changes its state to non-topmost)
            // 4. Click [Memo Type] button once more (elroVo get ActivatedEvent, popup gets topmost state to display)

            if (!this.IsTopmost)
            {
                // Currently not topmost
                setTopmostState(this.IsTopmost);
            }
        }

        /// <summary>
        /// the event when mouse left button is down on child of the popup.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onChildPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // if message box shows or there is another browser modal dialog or message box
            if (CDtBrowserMessageBoxHelper.IsShowMessageBox ||
                CDtBrowserCheckUtility.IsModalWidowInOwnedWindows(m_parentWindow))
            {
                // Handled keeps the click from reaching the popup content while a message box or
                // an owned modal dialog is open.
                e.Handled = true;
                return;
            }

            // If the popup was not already topmost (before [Memo Type] button is clicked)
            setTopmostState(true);

            // This procedure is necessary for following case:
            // 1. Click the title bar of another non-topmost window (not elroVo) => focus move to the window.
            // 2. Click [Memo Type] button once => Popup becomes topmost window but elroVo does not become activeted.
            // 3. Click [Memo Type] button remain Popup Open and elroVo does not become activeted 
            //    because focus move occured by the user intension to another window after popup show.
            // 4. Click again [Memo Type] button does nothing at all because elroVo does not become focus 
            //    and popup is already opend and top most.

            CDtEditBox editBox;
            if (!m_parentWindow.IsActive &&
                !IsTopmost)
            {
                // elroVo isn't active  and  Popup isn't topmost
                // imitate PreviewMouseDoubleClick's OpenPopupAndTextBoxGotFocus()
                TextBox text = Child as TextBox;
                if (text != null &&
                    text.IsKeyboardFocused)
                {
                    return;
                }
                m_parentWindow.Activate();
                editBox = (m_parentWindow as IDtBrowserWindow).EditBoxControl as CDtEditBox;
                if (editBox != null)
                {
                    editBox.SetPopupFocus();
                }
            }
            else if (m_parentWindow.IsActive &&
                !IsTopmost)
            {
                // elroVo is active  and  Popup isn't topmost
                editBox = (m_parentWindow as IDtBrowserWindow).EditBoxControl as CDtEditBox;
                if (editBox != null)
                {
                    editBox.SetTextBoxKeyboardFocus();
                }
            }
        }

        /// <summary>
        /// the call back for the change of dependency property IsTopmost.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="e"></param>
        private static void onIsTopmostChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var popup = (CDtNonTopmostPopup)obj;

            popup.setTopmostState(popup.IsTopmost);
        }

        /// <summary>
        /// the override function of OnOpened
        /// </summary>
        /// <param name="e"></param>
        protected override void OnOpened(System.EventArgs e)
        {
            // The popup's HwndSource exists once it is open, so the z-order is applied here. Calls
            // made while it is closed return early in setTopmostState without recording a state.
            this.m_appliedTopMost = null;
            setTopmostState(this.IsTopmost);

            base.OnOpened(e);
        }

        /// <summary>
        /// prevent a popup going under main window by clicking right mouse button
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
        {
            if (null == m_parentWindow)
            {
                return;
            }

            // The event is not marked handled, so the right click still reaches the popup content.
            m_parentWindow.Activate();
        }

        /// <summary>
        /// set the topmost state of popup.
        /// </summary>
        /// <param name="isTop"></param>
        private void setTopmostState(bool isTop)
        {
            // Do not send the same state again
            if (this.m_appliedTopMost.HasValue &&
                this.m_appliedTopMost.Value == isTop)
            {
                // Repeats are skipped only after a state was actually recorded. The early returns
                // below record nothing, so the next call tries again.
                return;
            }

            if (null == this.Child)
            {
                return;
            }

            // This is null while the popup is closed.
            var hwnd = PresentationSource.FromVisual(this.Child) as HwndSource;
            if (null == hwnd)
            {
                return;
            }

            IntPtr handle = hwnd.Handle;
            RECT rect;

            // Get the current position
            if (!NativeMethods.GetWindowRect(handle, out rect))
            {
                return;
            }

            // This records true even when isTop is false, so a later request for false is not
            // skipped and is evaluated again.
            if (m_parentWindow.Topmost)
            {
                // If elroVo window is topmost, explicit change of popup's topmost state is not necessary (popup always becomes topmost)
                this.m_appliedTopMost = true;
                return;
            }

            // Open owned windows take precedence. The popup is put behind them and the top or
            // bottom handling below is skipped.
            if (!SetWindowPosOwnedWindows(m_parentWindow, handle, rect))
            {
                if (isTop)
                {
                    // The flags are SWP_NOSIZE, SWP_NOMOVE, SWP_NOREDRAW, SWP_NOACTIVATE and
                    // SWP_NOSENDCHANGING. Only the z-order changes, and the position and size
                    // arguments are ignored.
                    if (!NativeMethods.SetWindowPos(handle, NativeMethods.HWND_TOP, rect.Left, rect.Top, (int)Width, (int)Height, 0x0001 | 0x0002 | 0x0008 | 0x0010 | 0x0400))
                    {
                        var errorCode = Marshal.GetLastWin32Error();
                        CDtDefines.Logger.LogError("setTopmostState: SetWindowPos Error errorCode={0}", errorCode);
                    }
                }
                else
                {
                    // Three steps: bottom, then top, then HWND_NOTOPMOST. The last one clears the
                    // topmost flag and places the popup above all non-topmost windows.
                    if (!NativeMethods.SetWindowPos(handle, NativeMethods.HWND_BOTTOM, rect.Left, rect.Top, (int)Width, (int)Height, 0x0001 | 0x0002 | 0x0008 | 0x0010 | 0x0400))
                    {
                        var errorCode = Marshal.GetLastWin32Error();
                        CDtDefines.Logger.LogError("setTopmostState: SetWindowPos Error HWND_BOTTOM errorCode={0}", errorCode);
                    }

                    // Adjust z-order position. 
                    if (!NativeMethods.SetWindowPos(handle, NativeMethods.HWND_TOP, rect.Left, rect.Top, (int)Width, (int)Height, 0x0001 | 0x0002 | 0x0008 | 0x0010 | 0x0400))
                    {
                        var errorCode = Marshal.GetLastWin32Error();
                        CDtDefines.Logger.LogError("setTopmostState: SetWindowPos Error HWND_TOP errorCode={0}", errorCode);
                    }

                    // Under the other window which its z-order is same as additional popup, due to HWD_TOP. 
                    if (!NativeMethods.SetWindowPos(handle, NativeMethods.HWND_NOTOPMOST, rect.Left, rect.Top, (int)Width, (int)Height, 0x0001 | 0x0002 | 0x0008 | 0x0010 | 0x0400))
                    {
                        var errorCode = Marshal.GetLastWin32Error();
                        CDtDefines.Logger.LogError("setTopmostState: SetWindowPos Error HWND_TOP errorCode={0}", errorCode);
                    }
                }
            }

            // This is recorded even if SetWindowPos failed, because failures are only logged. An
            // identical request after that is skipped.
            this.m_appliedTopMost = isTop;
        }

        /// <summary>
        /// set the topmost state of popup when the window has modal dialog
        /// </summary>
        /// <param name="i_window">
        /// parent window
        /// </param>
        /// <param name="i_popupHandle">
        /// popup window handle
        /// </param>
        /// <param name="i_rect">
        /// popup window rect
        /// </param>
        /// <returns>
        /// result : successful or not
        /// </returns>
        internal bool SetWindowPosOwnedWindows(Window i_window, IntPtr i_popupHandle, RECT i_rect)
        {
            bool result = false;
            if (null == i_window || null == i_window.OwnedWindows || i_window.OwnedWindows.Count == 0)
            {
                return result;
            }

            // if a dialog is open in the window, set the position of the popup to be behind the active dialog.
            foreach (var ownedWindow in i_window.OwnedWindows)
            {
                // Inserting after winHandle puts the popup directly below that window. Each owned
                // window is applied in turn, so the popup ends up below the last one that has a
                // handle.
                IntPtr winHandle = new WindowInteropHelper((Window)ownedWindow).Handle;
                // Windows that have no handle yet have a zero handle and are skipped.
                if (IntPtr.Zero != winHandle)
                {
                    if (!NativeMethods.SetWindowPos(i_popupHandle, winHandle, i_rect.Left, i_rect.Top, (int)Width, (int)Height, 0x0001 | 0x0002 | 0x0008 | 0x0010 | 0x0400))
                    {
                        var errorCode = Marshal.GetLastWin32Error();
                        CDtDefines.Logger.LogError("SetWindowPosOwnedWindows: SetWindowPos Error ownedWindow errorCode={0}", errorCode);
                    }

                    // The result is true as soon as any owned window has a handle, even if its
                    // SetWindowPos call failed.
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// the loaded procedure has already been executed or not.
        /// </summary>
        private bool m_alreadyLoaded;

        /// <summary>
        /// the parent window of popup window.
        /// </summary>
        private Window m_parentWindow;

        /// <summary>
        /// the last applied top most state, null if none applied yet.
        /// </summary>
        private bool? m_appliedTopMost;
    }      
}
