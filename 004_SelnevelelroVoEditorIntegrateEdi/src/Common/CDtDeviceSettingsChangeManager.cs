/*
 * Turns device-change and device-capabilities-change notifications into one detection routine. The
 * routine shows a warning, notifies the first owned window whose DataContext implements
 * IDeviceSettingChange, and asks the document model to confirm and apply the new device settings
 * on the model's task scheduler. Detection can be suppressed: DisableDeviceSettingsChange raises a
 * counter and returns a handle struct whose Dispose lowers it. A notification that arrives while
 * the counter is non-zero only sets a pending flag, and one detection runs when the counter
 * returns to zero. A notification that arrives while detection is already running is dropped, not
 * deferred.
 */
using System;
using System.Reflection;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.Common;


namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// This class manages device setting change.
    /// </summary>
    public class CDtDeviceSettingsChangeManager : IDtDeviceSettingsChangeManager
    {
        /// <summary>
        /// Notes that device setting change are not processing, Indicates that state.
        /// </summary>
        private bool _nonProcessingDeviceSettingsChange = false;
        /// <summary>
        /// Ruibon status view model
        /// </summary>
        private CDtCommonStatusViewModel _commonStatusViewModel = null;


        /// <summary>
        /// Number to DeviceSetting started
        /// </summary>
        private Int32 _disableCount = 0;

        /// <summary>
        /// Number to DeviceSetting started
        /// </summary>
        internal Int32 DisableCount
        {
            // Reads the raw counter; a value above zero means at least one handle from
            // DisableDeviceSettingsChange has not yet been disposed.
            get
            {
                return _disableCount;
            }
            set
            {
                // changeDiableCount runs only on a real change, so assigning the same value never
                // triggers a deferred detection. For example, going from 1 to 0 with a pending
                // notification runs detection once.
                if (!Object.Equals(_disableCount, value))
                {
                    _disableCount = value;
                    this.changeDiableCount();
                }
            }
        }

        /// <summary>
        /// Whether UpdateDeviceCapabilitiesMessage is displayed.
        /// </summary>
        private bool _isNesesarryShowUpdateDeviceCapabilitiesMessage = true;

        /// <summary>
        /// Default Constructor.
        /// </summary>
        private CDtDeviceSettingsChangeManager()
        {
        }

        /// <summary>
        /// Costructor.
        /// </summary>
        /// <param name="i_commonStatusViewModel">The ribbon status viewModel</param>
        public CDtDeviceSettingsChangeManager(CDtCommonStatusViewModel i_commonStatusViewModel)
        {
            this._commonStatusViewModel = i_commonStatusViewModel;
        }

        /// <summary>
        /// Decides whether the warning box is shown on the capabilities-change path only; the
        /// device-change path and the deferred replay always show it.
        /// </summary>
        public bool IsNesesarryShowUpdateDeviceCapabilitiesMessage
        {
            get
            {
                return this._isNesesarryShowUpdateDeviceCapabilitiesMessage;
            }

            set
            {
                this._isNesesarryShowUpdateDeviceCapabilitiesMessage = value;
            }
        }


        #region デバイス変更通知

        /// <summary>
        /// An distribution commands, used in an instance of the DeviceChangeCommand.
        /// </summary>
        private CDtIntegrateRelayCommand _deviceChangeCommand = null;

        private CDtIntegrateRelayCommand _deviceCapabilitiesChangeCommand = null;

        /// <summary>
        /// DeviceSetting is changed
        /// </summary>
        public ICommand DeviceChangeCommand
        {
            get
            {
                // Created lazily on first access, and the same instance is returned afterwards, so
                // bindings all share one command object.
                if (_deviceChangeCommand == null)
                {
                    _deviceChangeCommand = new CDtIntegrateRelayCommand(
                    new Action<Object>(deviceChangeCommand));
                }
                return (_deviceChangeCommand);
            }
        }

        /// <summary>
        /// DeviceCapabilitiesChanged occurred
        /// </summary>
        public ICommand DeviceCapabilitiesChangeCommand
        {
            get
            {
                // Created lazily in the same way as DeviceChangeCommand and kept for later calls.
                if (_deviceCapabilitiesChangeCommand == null)
                {
                    _deviceCapabilitiesChangeCommand = new CDtIntegrateRelayCommand(
                         new Action<Object>(deviceCapabilitiesChangeCommand));
                }
                return (_deviceCapabilitiesChangeCommand);
            }
        }

        /// <summary>
        /// Is run DetectDeviceChange
        /// </summary>
        private bool m_isRunDetectDeviceChange;

        /// <summary>
        /// Called by DeviceChangeCommand.
        /// </summary>
        /// <param name="i_object">Distribution parameters.</param>
        private void deviceChangeCommand(Object i_object)
        {
            try
            {
                // A notification raised while detectDeviceChange is running returns here without
                // setting the pending flag, so it is lost rather than replayed. This also covers
                // notifications raised while its message boxes pump messages.
                if (m_isRunDetectDeviceChange)
                {
                    return;
                }

                if (_disableCount == 0)
                {
                    this.detectDeviceChange("MG_ITE_0134", 29, true);
                }
                else
                {
                    // Any number of notifications during suppression collapse into this one flag,
                    // so re-enabling replays a single detection.
                    this._nonProcessingDeviceSettingsChange = true;
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                // Exceptions other than OutOfMemoryException are logged and swallowed, so a failed
                // detection never propagates out of the command.
                CDtDefines.Logger.LogErrorException(ex);
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Called by DeviceCapabilitiesChangeCommand
        /// </summary>
        /// <param name="i_object">Distribution parameters.</param>
        private void deviceCapabilitiesChangeCommand(Object i_object)
        {
            try
            {
                if (m_isRunDetectDeviceChange)
                {
                    return;
                }

                if (_disableCount == 0)
                {
                    // Any parameter that is not a CDtTriggerActionCommandArgs carrying
                    // CDtDeviceCapabilitiesChangedEventArgs is ignored without action.
                    CDtTriggerActionCommandArgs commandArgs = i_object as CDtTriggerActionCommandArgs;
                    if (commandArgs != null)
                    {
                        CDtDeviceCapabilitiesChangedEventArgs args = commandArgs.EventArgs as CDtDeviceCapabilitiesChangedEventArgs;
                        if (args != null)
                        {
                            // Only a change for the printer of the current document triggers
                            // detection; String.Equals compares ordinally, and two nulls count as
                            // equal.
                            if (String.Equals(_commonStatusViewModel.DocumentViewModel.PrinterName, args.PrinterName))
                            {
                                this.detectDeviceChange("MG_ITE_0134", 40, this.IsNesesarryShowUpdateDeviceCapabilitiesMessage);
                            }
                        }
                    }

                }
                else
                {
                    // Deferred the same way as the device-change path, so the later replay in
                    // changeDiableCount always shows the message, whatever
                    // IsNesesarryShowUpdateDeviceCapabilitiesMessage holds.
                    this._nonProcessingDeviceSettingsChange = true;
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// To detect the device setting change, and call DeviceSettingChange or DeviceSettingsChange method.
        /// </summary>
        /// <param name="i_messageID">PageSetting change message ID</param>
        private void detectDeviceChange(string i_messageID, int i_warningCode, bool i_showMessage)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                // The wait cursor and the reentrancy flag are set before any dialog opens, so
                // commands arriving while the message box is up are ignored. The finally block
                // undoes both.
                Mouse.OverrideCursor = Cursors.Wait;
                _commonStatusViewModel.IsExecutDeviceSettingChange = true;

                m_isRunDetectDeviceChange = true;

                //The confirmation of the change in device setting
                Window currentWindow = CDtUIUtility.GetCurrentThreadWindow();
                var interopHelper = new WindowInteropHelper(currentWindow);
                // GetLastActivePopup returns the most recently active popup owned by the window,
                // or the window itself, so the message box is parented above any dialog already
                // open.
                var lastWindowHandle = CDtWin32Api.GetLastActivePopup(interopHelper.Handle);

                // Display message as a CDtMessageBox: not to change the device settings
                if (i_showMessage)
                {
                    CDtMessageBox.ShowMessageBox(
                        lastWindowHandle,
                        this._commonStatusViewModel.IsSilentLaunch,
                        i_messageID,
                        new[] { CDtMessageBox.FormatWarningCode("ITE", i_warningCode) });
                }

                IDeviceSettingChange deviceSettingChange = null;
                // Scans the windows owned by the current window and stops at the first one whose
                // DataContext implements IDeviceSettingChange; only that one is notified.
                if (currentWindow.OwnedWindows.Count != 0)
                {
                    foreach (System.Windows.Window window in currentWindow.OwnedWindows)
                    {
                        var tempWindow = window;
                        if (tempWindow != null)
                        {
                            // Get the DeviceSettingChange
                            deviceSettingChange = tempWindow.DataContext as IDeviceSettingChange;
                        }

                        if (deviceSettingChange != null)
                        {
                            break;
                        }
                    }
                }

                if (deviceSettingChange != null)
                {
                    // Notify the device setting change
                    deviceSettingChange.DeviceSettingChange();
                }


                CDtDesktopDocumentModel documentModel = this._commonStatusViewModel.DocumentViewModel.DocumentModel;

                // isValidDocument and result are written inside closures run through
                // CDtModelTaskFactory.RunNew on the document's scheduler, and are read right after
                // RunNew returns. If the action has not set them, they keep their initial values
                // (false and OK).
                Boolean isValidDocument = false;
                // 文書が取得できる場合
                Action action1 = (() =>
                {
                    isValidDocument = documentModel.IsValidDocument;
                });
                CDtModelTaskFactory.RunNew(documentModel.TaskScheduler, action1);
                
                if (isValidDocument)
                {
                    DtPrinterConfirmResult result = DtPrinterConfirmResult.OK;

                    // 文書が取得できる場合
                    Action action2 = (() =>
                    {
                        result = documentModel.ConfirmDeviceSettingsChange();
                    });
                    CDtModelTaskFactory.RunNew(documentModel.TaskScheduler, action2);

                    // The result is a flags value, so a missing printer queue and a driver change
                    // can both be reported in the same pass, in that order.
                    if (result.HasFlag(DtPrinterConfirmResult.PrinterQueueNone))
                    {
                        CDtMessageBox.ShowMessageBox(
                            this._commonStatusViewModel.IsSilentLaunch,
                            "MG_ITE_0133",
                            new[] { CDtMessageBox.FormatErrorCode("ITE", 60) });
                    }

                    if (result.HasFlag(DtPrinterConfirmResult.ChangeDriver))
                    {
                        CDtMessageBox.ShowMessageBox(
                             this._commonStatusViewModel.IsSilentLaunch,
                             "MG_ITE_0080",
                             new[] { CDtMessageBox.FormatWarningCode("ITE", 62) });
                    }

                    // DeviceSettingsChange runs whenever the document is valid, whichever flags
                    // the confirmation returned.
                    Action action3 = (() =>
                    {
                        documentModel.DeviceSettingsChange();
                    });
                    CDtModelTaskFactory.RunNew(documentModel.TaskScheduler, action3);
                }
            }
            catch (OutOfMemoryException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                // Logged and swallowed; the finally block still clears the reentrancy flag and the
                // cursor.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
                // Cleared even on failure or when OutOfMemoryException is rethrown, so later
                // notifications are processed again.
                m_isRunDetectDeviceChange = false;
                if (Mouse.OverrideCursor != null)
                {
                    Mouse.OverrideCursor = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// 装置設定変更検知を終了する
        /// </summary>
        /// <returns></returns>
        public IDtDeviceSettingsChangeDisabled DisableDeviceSettingsChange()
        {
            // Each call yields a distinct handle. For example, two calls raise the counter to 2;
            // disposing one leaves 1 with no effect, and disposing the other reaches 0 and replays
            // any pending notification.
            CDtDeviceSettingsChangeDisabled result = new CDtDeviceSettingsChangeDisabled(this);
            this.DisableCount++;
            return result;
        }

        /// <summary>
        /// Change DiableCount
        /// </summary>
        private void changeDiableCount()
        {
            // The pending notification is handled only when the counter reaches exactly zero.
            if (Object.Equals(DisableCount, 0)
               && this._nonProcessingDeviceSettingsChange)
            {
                // If a detection is already running, the pending flag is cleared without a second
                // run.
                if (!m_isRunDetectDeviceChange)
                {
                    this.detectDeviceChange("MG_ITE_0134", 29, true);
                }

                this._nonProcessingDeviceSettingsChange = false;
            }
        }
    }

    /// <summary>
    /// 装置設定変更検知終了管理クラス
    /// </summary>
    public struct CDtDeviceSettingsChangeDisabled : IDtDeviceSettingsChangeDisabled, IDisposable, IEquatable<CDtDeviceSettingsChangeDisabled>
    {
        /// <summary>
        /// インスタンスID
        /// </summary>
        private Guid m_guid;

        #region データメンバ

        /// <summary>
        /// 装置設定変更管理
        /// </summary>
        private CDtDeviceSettingsChangeManager _manager;

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_manager">装置設定変更管理クラス</param>
        internal CDtDeviceSettingsChangeDisabled(CDtDeviceSettingsChangeManager i_manager)
        {
            _manager = i_manager;
            // A new Guid per handle gives each handle its own identity, and equality and the
            // operators compare only this value. Copies of the struct share it, along with the
            // manager reference.
            this.m_guid = System.Guid.NewGuid();
        }

        #region CDtDeviceSettingsChangeDisabled メンバー

        #region IEquatable<CDtDeviceSettingsChangeDisabled> メンバー
        /// <summary>
        /// ハッシュ値を算出します
        /// </summary>
        /// <returns>ハッシュ値</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified System.Object is equal to this instance.
        /// </summary>
        /// <param name="obj">The System.Object to compare with this instance.</param>
        /// <returns>true if the specified System.Object is equal to this instance; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // A boxed value of another type, or null, is never equal.
            if (!(obj is CDtDeviceSettingsChangeDisabled))
            {
                return false;
            }

            return this.Equals((CDtDeviceSettingsChangeDisabled)obj);
        }

        /// <summary>
        /// Structural test of other element and same element.
        /// </summary>
        /// <param name="other">Structural comparison.</param>
        /// <returns>Equivalent with arguments element → true</returns>
        public bool Equals(CDtDeviceSettingsChangeDisabled other)
        {
            if (!(Object.Equals(this.m_guid, other.m_guid)))
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Operator Overload

        /// <summary>
        /// Equals Compare.
        /// </summary>
        /// <param name="left">Comparison</param>
        /// <param name="right">Comparison</param>
        /// <returns>If equivalent → true</returns>
        public static Boolean operator ==(CDtDeviceSettingsChangeDisabled left, CDtDeviceSettingsChangeDisabled right)
        {
            if (!(Object.Equals(left.m_guid, right.m_guid)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Not equals Compare.
        /// </summary>
        /// <param name="left">Comparison</param>
        /// <param name="right">Comparison</param>
        /// <returns>If  not equivalent → true</returns>
        public static Boolean operator !=(CDtDeviceSettingsChangeDisabled left, CDtDeviceSettingsChangeDisabled right)
        {
            if (!(Object.Equals(left.m_guid, right.m_guid)))
            {
                return true;
            }
            return false;
        }
        #endregion
        #endregion

        #region IDtDeviceSettingsChangeDisabled メンバー

        /// <summary>
        /// 装置設定変更検知終了管理クラスで起動した抑止を開放します
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Every call lowers the manager's counter, including calls on copies, so each
                // handle must be disposed exactly once to keep the counter balanced.
                this._manager.DisableCount--;
            }
        }

        #endregion
    }
}
