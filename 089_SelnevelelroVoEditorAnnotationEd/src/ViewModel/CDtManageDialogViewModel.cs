/*
 * Serves as the base view model for the annotation management dialogs, holding the dialog window,
 * the export button state and a preview key down command. ExportCommand is bound to two virtual
 * hooks that by default do nothing and report false, so a subclass overrides them to offer export.
 * The key command detects a Space press, including one routed through an input method editor, and
 * then calls the virtual ChangeDisplayStatus with the control that raised the event.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using System;
using System.Windows;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel {
    /// <summary>
    /// AnnotationLitsから利用される各管理ダイアログのベースとなるViewModel
    /// </summary>
    public class CDtManageDialogViewModel : CDtViewModelBase {
        /// <summary>
        /// ViewModelに紐づいているダイアログウィンドウ
        /// </summary>
        public Window DialogWindow { get; set; }

        private Visibility _exportVisibility;

        /// <summary>
        /// エクスポートボタン・リストのコンテキストメニューの表示状態
        /// </summary>
        public Visibility ExportVisibility {
            get { return _exportVisibility; }
            // Only derived dialogs can change the visibility; assigning an equal value raises
            // nothing.
            protected set {
                if (_exportVisibility != value) {
                    _exportVisibility = value;
                    this.NotifyPropertyChanged("ExportVisibility");
                }
            }
        }

        /// <summary>
        /// ExportCommand
        /// </summary>
        private CDtRelayCommand _exportCommand;

        /// <summary>
        /// エクスポートコマンド
        /// </summary>
        public ICommand ExportCommand {
            get {
                if (this._exportCommand == null) {
                    // Created on first access with ExportSettingData as the action and
                    // CanExportSettingData as the check. Both are virtual, so overrides in derived
                    // dialogs take effect.
                    this._exportCommand = new CDtRelayCommand(ExportSettingData, CanExportSettingData);
                }

                return this._exportCommand;
            }
        }

        /// <summary>
        /// エクスポートボタンの押下、コンテキストメニューのエクスポートがクリックされた場合に呼び出されます。
        /// </summary>
        /// <param name="i_param"></param>
        protected virtual void ExportSettingData(object i_param) { }

        /// <summary>
        /// エクスポート可能状態であるか評価されます。
        /// </summary>
        /// <param name="i_param"></param>
        /// <returns></returns>
        protected virtual bool CanExportSettingData(object i_param) {
            // Base answer: export is never available unless a subclass overrides this.
            return false;
        }

        /// <summary>
        /// PreviewKeyDownCommand
        /// </summary>
        private ICommand _previewKeyDownCommand;

        /// <summary>
        /// 空白キー操作の実行を定義
        /// </summary>
        public ICommand PreviewKeyDownCommand {
            get {
                if (this._previewKeyDownCommand == null) {
                    // Created once and reused; it wraps ExcutePreviewKeyDownCommand.
                    this._previewKeyDownCommand = new CDtIntegrateRelayCommand(ExcutePreviewKeyDownCommand);
                }

                return this._previewKeyDownCommand;
            }
        }

        /// <summary>
        /// 空白キー操作
        /// </summary>
        /// <param name="i_param"></param>
        protected void ExcutePreviewKeyDownCommand(object i_param) {
            try {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName("ExcutePreviewKeyDownCommand"), "Argument1 = {0}", i_param);

                // i_param must be a CDtTriggerActionCommandArgs whose EventArgs is a KeyEventArgs,
                // since both are dereferenced below.
                CDtTriggerActionCommandArgs eArgs = i_param as CDtTriggerActionCommandArgs;
                KeyEventArgs keyEventArgs = eArgs.EventArgs as KeyEventArgs;
                bool isSpaceKey = false;

                // Three cases count as Space: a plain Space key, a Space handled by the IME and
                // reported in ImeProcessedKey, or an ImeProcessed key while Keyboard.GetKeyStates
                // shows Space held down.
                if ((keyEventArgs.Key == Key.Space) || (keyEventArgs.ImeProcessedKey == Key.Space)) {
                    isSpaceKey = true;
                } else if ((keyEventArgs.Key == Key.ImeProcessed) && ((Keyboard.GetKeyStates(Key.Space) & KeyStates.Down) == KeyStates.Down)) {
                    isSpaceKey = true;
                }

                if (isSpaceKey) {
                    // Receives the trigger's associated object, the list control named in
                    // ChangeDisplayStatus's parameter description.
                    this.ChangeDisplayStatus(eArgs.AssociatedObject);
                }
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName("ExcutePreviewKeyDownCommand"));
            }
        }

        /// <summary>
        /// 表示状態を変更
        /// </summary>
        /// <param name="i_list">リストのオブジェクト</param>
        protected virtual void ChangeDisplayStatus(object i_list) { }
    }
}
