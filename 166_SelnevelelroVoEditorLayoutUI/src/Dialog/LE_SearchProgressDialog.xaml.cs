/*
 * Shows a progress window for a page-by-page search. A caller builds it with a cancel callback,
 * the shared view model and an anchor point, then calls SearchProgressChange for each page and
 * SearchComplete at the end. During progress the window captures the mouse and sets a global wait
 * cursor, and SearchComplete restores the arrow cursor, releases the capture and closes the
 * window. A mouse-button handler, the cancel button, Escape and Alt+F4 each set IsSearchCanceled
 * on the view model and call the callback with true. When loaded, the window positions itself so
 * its right edge sits on the anchor point.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Input;

using Selnevel.elroVo.Editor.Layout.UI.ViewModel;
using Selnevel.elroVo.Editor.Layout.UI.Command;
using C = Selnevel.elroVo.Editor.Integrate.Common.CDtCommonDefines;

namespace Selnevel.elroVo.Editor.Layout.UI.Dialog
{
    /// <summary>
    /// LE_SearchProgressDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class LE_SearchProgressDialog : Window
    {
        #region 定数

        private const int CLASS_ID = (int)Layout.UI.ClassID.LE_SearchProgressDialog;
        /// <summary>
        /// Type name used in log entries, found by reflection from the method running the field
        /// initializer, which resolves to this class.
        /// </summary>
        private readonly string DeclaringTypeString = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;
        /// <summary>
        /// Method IDs passed to LE_Exception, so a wrapped error names the member where it was
        /// caught.
        /// </summary>
        private enum Method_ID
        {
            LE_SearchProgressDialog,
            SearchProgressChange,
            SearchComplete,
            CancelProgress,
            OnKeyDown,
            Window_Loaded,
            setSizeAndPosition,
            OnMouseMove,
            CancelProgress_Button
        }


        #endregion

        #region メンバ変数
        /// <summary>
        /// The point the window's top-right corner is aligned to. It is set in the constructor and
        /// used by setSizeAndPosition on load.
        /// </summary>
        private Point m_rightTopPosition;
        /// <summary>
        /// The label text as loaded from XAML, kept as a format string so each progress update
        /// formats the original text rather than the previous result.
        /// </summary>
        private string origMsg;
        /// <summary>
        /// Shared with the caller. The cancel paths set its IsSearchCanceled flag.
        /// </summary>
        private LE_CommonViewModel commonViewModel;
        /// <summary>
        /// メンバ変数宣言
        /// </summary>
        private CancelProgressCallBack m_notifyToCommand;

        #endregion

        /// <summary>
        /// Creates a new instance of the LE_SearchProgressDialog
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public LE_SearchProgressDialog(CancelProgressCallBack notifyCommand, int totalPages, LE_CommonViewModel commonViewModel,Point i_RightTopPosition)
        {
            try
            {
                LE_Defines.LogFunctionStart(this.DeclaringTypeString + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                     totalPages, commonViewModel, i_RightTopPosition);
                InitializeComponent();
                this.commonViewModel = commonViewModel;
                m_notifyToCommand = notifyCommand;
                // Read after InitializeComponent, because the named searchLabel element is only
                // assigned once the XAML has loaded.
                this.origMsg = (string)this.searchLabel.Content;

                m_rightTopPosition = i_RightTopPosition;
            }
            catch (LE_Exception ex)
            {
                // Constructor errors are logged and passed to HandleException instead of being
                // rethrown from here.
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception exExValue = new LE_Exception(CLASS_ID, (int)Method_ID.LE_SearchProgressDialog,
                                                           ex, C.DlgMessageBoxButtonExceptionOccurrence);
                exExValue.HandleException();
            }
            finally
            {
                LE_Defines.LogFunctionEnd(DeclaringTypeString + "."
                   + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

        }

        /// <summary>
        ///   
        ///process the SearchProgress Change command;
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageCount"></param>
        internal void SearchProgressChange(int pageIndex, int pageCount)
        {
            try
            {
                if (null != this)
                {
                    // マウスキャプチャー
                    this.CaptureMouse();
                    //砂時計マウス
                    Mouse.OverrideCursor = Cursors.Wait;

                    // pageIndex fills {0} and pageCount fills {1} of origMsg, using invariant
                    // culture. For example, pageIndex 3 and pageCount 10 put 3 and 10 in those
                    // slots. Capture and the wait cursor are set again on every call.
                    this.searchLabel.Content = String.Format(CultureInfo.InvariantCulture, this.origMsg, pageIndex, pageCount);
                }
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // An LE_Exception is rethrown as it is, so it is not wrapped twice. Every other
                // exception type is wrapped below.
                throw ;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.SearchProgressChange,
                                                          ex, C.DlgMessageBoxButtonExceptionOccurrence);
            }
            finally
            {

            }

        }

        /// <summary>
        /// Process the complete command;
        /// </summary>
        internal void SearchComplete()
        {
            try
            {
           
                // Mouse.OverrideCursor applies to the whole application, so the wait cursor set
                // during progress is cleared before the window closes. Otherwise it would stay in
                // effect afterwards.
                Mouse.OverrideCursor = Cursors.Arrow;
                ReleaseMouseCapture();
                Close();
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.SearchComplete,
                                                          ex, C.DlgMessageBoxButtonExceptionOccurrence);
            }
            finally
            {

            }
        }

        /// <summary>
        /// Notify to command if user cancels;
        /// </summary>
        private void CancelProgress(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The cancel flag is set before the callback runs. This handler itself neither
                // releases the mouse capture nor closes the window.
                this.commonViewModel.IsSearchCanceled = true;
                Mouse.OverrideCursor = Cursors.Arrow;
                this.m_notifyToCommand(true);
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.CancelProgress,
                                                          ex, C.DlgMessageBoxButtonExceptionOccurrence);
            }
            finally
            {

            }
        }

        /// <summary>
        /// This method is used to cancel the Operation clicking the cancle button
        /// </summary>
        private void CancelProgress_Button(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unlike CancelProgress, this path also logs the command before cancelling.
                LE_Defines.LogCommand(this.GetType().FullName + "." +
                            Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), string.Empty);
                this.commonViewModel.IsSearchCanceled = true;
                Mouse.OverrideCursor = Cursors.Arrow;
                this.m_notifyToCommand(true);
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.CancelProgress_Button,
                                                          ex, C.DlgMessageBoxButtonExceptionOccurrence);
            
            }
            finally
            {

            }
        }


        /// <summary>
        /// Cancel when pressing the ESC button or Alt + F4
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                // Escape is read from Key. Alt+F4 arrives as a system key, so F4 is checked on
                // SystemKey with Alt as the only modifier; for example, Ctrl+Alt+F4 does not
                // match.
                if ((e.Key == System.Windows.Input.Key.Escape) ||
                    (e.SystemKey == Key.F4 && Keyboard.Modifiers == ModifierKeys.Alt))
                {
                    // Reuses the mouse handler with a null sender and null args. CancelProgress
                    // reads neither.
                    this.CancelProgress(null, null);
                }
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception exExValue = new LE_Exception(CLASS_ID, (int)Method_ID.OnKeyDown,
                                                           ex, C.DlgMessageBoxButtonExceptionOccurrence);
                exExValue.HandleException();
            }
            finally
            {

            }

        }

        /// <summary>
        /// To initial page before show;
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                setSizeAndPosition();
            }
            catch (LE_Exception ex)
            {
                // Errors in this event handler are logged and handled here rather than rethrown.
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception exExValue = new LE_Exception(CLASS_ID, (int)Method_ID.Window_Loaded,
                                                           ex, C.DlgMessageBoxButtonExceptionOccurrence);
                exExValue.HandleException();
            }
            finally
            {

            }
        }

        /// <summary>
        /// Set the size and position for the searching page
        /// </summary>
        private void setSizeAndPosition()
        {
            try
            {
                InitializeComponent();
                // Shifts left by the window width so the right edge lands on the anchor. For
                // example, an anchor at (800, 100) with Width 300 gives Left 500 and Top 100.
                Point newPoint = new Point(m_rightTopPosition.X - this.Width, m_rightTopPosition.Y);
                // Manual startup location makes the Left and Top values below take effect.
                this.WindowStartupLocation = WindowStartupLocation.Manual;
                this.Left = newPoint.X;
                this.Top = newPoint.Y;
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.setSizeAndPosition,
                                                          ex, C.DlgMessageBoxButtonExceptionOccurrence);
            }
            finally
            {

            }
           
        }

        /// <summary>
        /// Capture the mouse while it is outside the visible area
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                // The position is measured relative to VisibleArea, so its interior runs from 0 to
                // ActualWidth and from 0 to ActualHeight.
                Point currentPoint = e.GetPosition(this.VisibleArea);
                // The bounds are strict, so a point exactly on an edge counts as outside. Inside
                // the area the mouse capture is released; outside it, the mouse is captured.
                if (currentPoint.X > 0 && currentPoint.X < this.VisibleArea.ActualWidth &&
                    currentPoint.Y > 0 && currentPoint.Y < this.VisibleArea.ActualHeight)
                {
                    this.ReleaseMouseCapture();
                }
                else
                {
                    this.CaptureMouse();
                }
            }
            catch (LE_Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                ex.HandleException();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception exExValue = new LE_Exception(CLASS_ID, (int)Method_ID.OnMouseMove,
                                                           ex, C.DlgMessageBoxButtonExceptionOccurrence);
                exExValue.HandleException();
            }
            finally
            {

            }
        }

    }

}
