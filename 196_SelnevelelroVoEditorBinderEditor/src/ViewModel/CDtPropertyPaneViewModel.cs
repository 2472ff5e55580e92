/*
 * Builds the property pane's print template, print settings and page settings child view models,
 * plus its editing commands, each lazily on first read and cached in a field. The binder view
 * model component and status view model come from the internal constructor and are handed to the
 * child view models when they are created. All commands except select-all are fetched from the
 * component's DocumentEdit by routed command id, tagged with this class's name. Select-all is
 * built locally and forwards to the component's OtherSettings. Both dependencies must be set
 * before any getter runs, since the getters dereference them.
 */
using System;
using Selnevel.elroVo.CommonUI.MVVMToolKit;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
    /// <summary>
    /// プロパティペインのViewModel。
    /// </summary>
    public class CDtPropertyPaneViewModel : CDtViewModelBase
    {
        #region メンバ変数

        /// <summary>クラス名</summary>
        private const string CLASS_NAME = "CDtPropertyPaneViewModel";

        /// <summary>バインダーの状態を管理するViewModel。</summary>
        private CDtBinderStatusViewModel m_binderStatusViewModel;

        /// <summary>バインダのViewModelをまとめたフォルダコンポーネント。</summary>
        private Component.CDtBinderViewModelComponent m_binderViewModelComponent;

        /// <summary>印刷テンプレートのViewModel。</summary>
        private CDtPrintTemplateViewModel _printTemplateViewModel;

        /// <summary>印刷設定のViewModel。</summary>
        private CDtPrintSettingsViewModel _printSettingsViewModel;

        /// <summary>ページ設定のViewModel。</summary>
        private CDtPageSettingsViewModel _pageSettingsViewModel;

        /// <summary>選択部分削除コマンド</summary>
        private Integrate.Editor.Common.CDtEditDocumentRelayCommand _deleteDocumentItemsCommand;

        /// <summary>切り取りコマンド</summary>
        private Integrate.Editor.Common.CDtEditDocumentRelayCommand _cutCommand;

        /// <summary>コピーコマンド</summary>
        private Integrate.Editor.Common.CDtEditDocumentRelayCommand _copyCommand;

        /// <summary>ブランクページ挿入コマンド</summary>
        private Integrate.Editor.Common.CDtEditDocumentRelayCommand _insertBlankPageCommand;

        /// <summary>回転コマンド</summary>
        private Integrate.Editor.Common.CDtEditDocumentRelayCommand _rotatePagesCommand;

        /// <summary>ドキュメント全選択コマンド</summary>
        private Integrate.Editor.Common.CDtIntegrateRelayCommand _selectDocumentAllCommand;

        /// <summary>章のリネームコマンド</summary>
        private Integrate.Editor.Common.CDtEditDocumentRelayCommand _beginRenameChapterCommand;

        #endregion

        #region プロパティ

        /// <summary>印刷テンプレートのViewModel。</summary>
        public CDtPrintTemplateViewModel PrintTemplateViewModel
        {
            get
            {
                // Created on the first read and cached, so every later read returns the same
                // instance. The component reference passed in is whatever the constructor stored
                // at that moment.
                if(_printTemplateViewModel == null)
                {
                    _printTemplateViewModel = new CDtPrintTemplateViewModel(m_binderViewModelComponent);
                }
                return _printTemplateViewModel;
            }
        }

        /// <summary>印刷設定のViewModel。</summary>
        public CDtPrintSettingsViewModel PrintSettingsViewModel
        {
            get
            {
                // Same lazy pattern as the print template view model. It receives only the binder
                // view model component.
                if (_printSettingsViewModel == null)
                {
                    _printSettingsViewModel = new CDtPrintSettingsViewModel(m_binderViewModelComponent);
                }
                return _printSettingsViewModel;
            }
        }

        /// <summary>ページ設定のViewModel。</summary>
        public CDtPageSettingsViewModel PageSettingsViewModel
        {
            get
            {
                // This is the only child view model that also receives the binder status view
                // model, in addition to the component.
                if (_pageSettingsViewModel == null)
                {
                    _pageSettingsViewModel = new CDtPageSettingsViewModel(m_binderStatusViewModel,m_binderViewModelComponent);
                }
                return _pageSettingsViewModel;
            }
        }

        /// <summary>バインダーの状態を管理するViewModel。</summary>
        public CDtBinderStatusViewModel BinderStatusViewModel
        {
            // Returns the status view model injected in the constructor as it is, with no lazy
            // creation. The select-all command reads it to get CommonStatusViewModel.
            get { return m_binderStatusViewModel; }
        }

        /// <summary>選択部分削除コマンド</summary>
        public System.Windows.Input.ICommand DeleteDocumentItemsCommand
        {
            get
            {
                // Fetched once from DocumentEdit, keyed by the routed command id and this class's
                // name, then reused. The cast exposes the edit command through the ICommand
                // interface that the view binds to.
                if (_deleteDocumentItemsCommand == null)
                {
                    _deleteDocumentItemsCommand = m_binderViewModelComponent.DocumentEdit.GetEditDocumentRelayCommand(
                        DtEditRoutedCommand.DeleteDocumentItems, CLASS_NAME);
                }
                return (System.Windows.Input.ICommand)_deleteDocumentItemsCommand;
            }
        }

        /// <summary>切り取りコマンド</summary>
        public System.Windows.Input.ICommand CutCommand
        {
            get
            {
                if (_cutCommand == null)
                {
                    // Same fetch-once pattern, with the Cut routed command id.
                    _cutCommand = m_binderViewModelComponent.DocumentEdit.GetEditDocumentRelayCommand(
                        DtEditRoutedCommand.Cut, CLASS_NAME);
                }
                return (System.Windows.Input.ICommand)_cutCommand;
            }
        }

        /// <summary>コピーコマンド</summary>
        public System.Windows.Input.ICommand CopyCommand
        {
            get
            {
                if (_copyCommand == null)
                {
                    // Same fetch-once pattern, with the Copy routed command id.
                    _copyCommand = m_binderViewModelComponent.DocumentEdit.GetEditDocumentRelayCommand(
                        DtEditRoutedCommand.Copy, CLASS_NAME);
                }
                return (System.Windows.Input.ICommand)_copyCommand;
            }
        }

        /// <summary>ブランクページ挿入コマンド</summary>
        public System.Windows.Input.ICommand InsertBlankPageCommand
        {
            get
            {
                if (_insertBlankPageCommand == null)
                {
                    // Same fetch-once pattern, with the InsertBlankPage routed command id.
                    _insertBlankPageCommand = m_binderViewModelComponent.DocumentEdit.GetEditDocumentRelayCommand(
                        DtEditRoutedCommand.InsertBlankPage, CLASS_NAME);
                }
                return (System.Windows.Input.ICommand)_insertBlankPageCommand;
            }
        }

        /// <summary>回転コマンド</summary>
        public System.Windows.Input.ICommand RotatePagesCommand
        {
            get
            {
                if (_rotatePagesCommand == null)
                {
                    // Same fetch-once pattern, with the RotatePages routed command id.
                    _rotatePagesCommand = m_binderViewModelComponent.DocumentEdit.GetEditDocumentRelayCommand(
                        DtEditRoutedCommand.RotatePages, CLASS_NAME);
                }
                return (System.Windows.Input.ICommand)_rotatePagesCommand;
            }
        }

        /// <summary>ドキュメント全選択コマンド</summary>
        public System.Windows.Input.ICommand SelectDocumentAllCommand
        {
            get
            {
                if (_selectDocumentAllCommand == null)
                {
                    // Unlike the other commands, this one is constructed here rather than fetched
                    // from DocumentEdit. Its execute delegate is selectDocumentAllCommandExecute,
                    // null is passed as the second argument, and the status view model's
                    // CommonStatusViewModel is passed as the third. The status view model must
                    // therefore be non-null on first read.
                    _selectDocumentAllCommand = new Integrate.Editor.Common.CDtIntegrateRelayCommand(selectDocumentAllCommandExecute, 
                        null, BinderStatusViewModel.CommonStatusViewModel);
                }
                return (System.Windows.Input.ICommand)_selectDocumentAllCommand;
            }
        }

        /// <summary>章のリネームコマンド</summary>
        public System.Windows.Input.ICommand BeginRenameChapterCommand
        {
            get
            {
                if (_beginRenameChapterCommand == null)
                {
                    // Uses the RenameChapter routed command id, although the field and property
                    // are named for beginning a rename.
                    _beginRenameChapterCommand = m_binderViewModelComponent.DocumentEdit.GetEditDocumentRelayCommand(
                        DtEditRoutedCommand.RenameChapter, CLASS_NAME);
                }
                return (System.Windows.Input.ICommand)_beginRenameChapterCommand;
            }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtPropertyPaneViewModel()
            : base()
        {
            // The private constructor only writes a start/end log pair. The internal constructor
            // chains to it through this(), so this logging runs before the dependencies are
            // assigned.
            try
            {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + ".コンストラクタ");
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + ".コンストラクタ");
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダーの状態を管理するViewModel。</param>
        /// <param name="i_binderViewModelComponent">バインダのViewModelをまとめたフォルダコンポーネント。</param>
        internal CDtPropertyPaneViewModel(CDtBinderStatusViewModel i_binderStatusViewModel,
            Component.CDtBinderViewModelComponent i_binderViewModelComponent)
            : this()
        {
            try
            {
                // Logs both arguments through their formatted string form before they are stored.
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + ".コンストラクタ", 
                    "Argument1 = {0} : Argument2 = {1}", 
                    i_binderStatusViewModel, i_binderViewModelComponent);

                // Stored as given, with no null check. A null value only surfaces later, when a
                // lazy getter dereferences it.
                m_binderStatusViewModel = i_binderStatusViewModel;

                m_binderViewModelComponent = i_binderViewModelComponent;
            }
            finally
            {
                // Runs from finally, so the end entry is logged even if the assignments or the
                // start logging throw.
                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + ".コンストラクタ", null, null);
            }
        }

        #endregion

        #region Overrideメソッド

        /// <summary>
        /// 文字列表現情報を提供。
        /// </summary>
        /// <returns>String</returns>
        public override string ToString()
        {
            // Formats only the base class's string. None of this class's fields appear in the
            // result.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                "base : {0}", base.ToString());
        }
        #endregion

        #region イベント

        /// <summary>
        /// ドキュメント全選択コマンドの処理。
        /// </summary>
        /// <param name="i_parameter">イベント引数。</param>
        private void selectDocumentAllCommandExecute(object i_parameter)
        {
            // The command parameter is ignored; selecting all documents is delegated entirely to
            // the component's OtherSettings.
            m_binderViewModelComponent.OtherSettings.SelectDocumentAll();
        }

        #endregion
    }
}
