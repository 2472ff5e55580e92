/*
 * Backs the binder editor's "Other" menu with three lazily built commands: switch to
 * variable-information input, expand all chapters, and fold all chapters. Internal methods offer
 * the same actions, plus selecting the whole document, to other callers. Expand and fold never
 * touch the tree directly. They set TreeExpandRequest, which raises PropertyChanged so a bound
 * view can act on the new value. Both expand and fold availability go through one check: binder
 * edit mode, a visible document tree and a cache with at least one page. Every command and check
 * reads the status view model given to the constructor, and each command getter dereferences it on
 * first read, so it must be non-null by then.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component.Element
{
    /// <summary>
    /// バインダーエディタのメニュー内「その他」のViewModelです
    /// </summary>
    public class CDtOtherSettingsElement : INotifyPropertyChanged
    {
        /// <summary>
        /// ログファイルに記載するクラス名
        /// </summary>        
        private const string LOG_CLASS_NAME = "CDtOtherSettingsElement";

        /// <summary>
        /// 可変情報モード名称
        /// </summary>
        private const string VARIABLE_EDIT_MODE_KEY = "Variable";

        /// <summary>
        /// バインダー編集モード名称
        /// </summary>
        private const string BINDER_EDIT_MODE_KEY = "Binder";

        /// <summary>
        /// バインダー状態管理部VM
        /// </summary>
        private CDtBinderStatusViewModel m_binderStatusViewModel;

        /// <summary>
        /// プロパティ変更通知イベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// ツリーを展開するかどうか
        /// </summary>
        private DtExpandRequest _treeExpandRequest;
        /// <summary>
        /// ツリーを展開するかどうか取得設定 
        /// </summary>
        public DtExpandRequest TreeExpandRequest
        {
            get
            {
                return _treeExpandRequest;
            }
            set
            {
                // The event is raised only when the value actually changes, so a second expand
                // request while the property still holds ExpandAllChapters sends no notification.
                if (_treeExpandRequest != value)
                {
                    _treeExpandRequest = value;
                    OnPropertyChanged("TreeExpandRequest");
                }
            }
        }
        /// <summary>
        /// 可変情報入力タブオープンコマンド
        /// </summary>
        private CDtEditPageRelayCommand _openVariableModeTabCommand;
        /// <summary>
        /// 可変情報入力タブオープンコマンドを取得します
        /// </summary>
        public ICommand OpenVariableModeTabCommand
        {
            get
            {
                if (null == _openVariableModeTabCommand)
                {
                    // The command is built once on first read and cached; CommonStatusViewModel is
                    // read at that moment and handed to the command as its third argument.
                    _openVariableModeTabCommand = new CDtEditPageRelayCommand((o) =>
                    {
                        openVariableModeTabExecute(o as object);
                    },
                    (o) =>
                    {
                        return canOpenVariableModeTabExecute();
                    },
                    m_binderStatusViewModel.CommonStatusViewModel);
                }
                return _openVariableModeTabCommand;
            }
        }

        /// <summary>
        ///"可変情報から入力"ボタンが押下された際の処理を行います
        /// </summary>
        /// <param name="parameter">コマンドパラメータ</param>
        private void openVariableModeTabExecute(object parameter)
        {
            // This switches the UI to the mode keyed "Variable" through the status view model's UI
            // utility; the command parameter plays no part.
            m_binderStatusViewModel.UIUtility.ChangeMode(VARIABLE_EDIT_MODE_KEY);
        }

        /// <summary>
        /// "可変情報から入力"ボタンが押下可能であるかどうか判定します
        /// </summary>
        /// <returns>判定結果</returns>
        private bool canOpenVariableModeTabExecute()
        {
            bool result = false;
            // With no status view model the button stays disabled instead of throwing.
            if (null != m_binderStatusViewModel)
            {
                // The button is enabled only while the current edit mode is "Binder", so it moves
                // the user from binder mode into variable mode and is disabled once that mode is
                // active.
                result = m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode(BINDER_EDIT_MODE_KEY);
            }
            return result;
        }

        /// <summary>
        /// ChapterElementExpandAll用コマンドを保存します
        /// </summary>
        private ICommand _requestExpandAllChaptersCommand;
        /// <summary>
        /// ChapterElementExpandAll用コマンド設定
        /// </summary>
        public ICommand RequestExpandAllChaptersCommand
        {
            get
            {
                if (_requestExpandAllChaptersCommand == null)
                {
                    // Like the variable-mode command this is created lazily and cached, but with
                    // the CDtIntegrateRelayCommand type, and its availability goes through the
                    // logged CanExpandAllChapters path.
                    _requestExpandAllChaptersCommand = new CDtIntegrateRelayCommand(
                        (o) =>
                        {
                            requestExpandAllChaptersCommandExecute(o);
                        },
                        (o) =>
                        {
                            return canRequestExpandAllChaptersCommandExecute(o);
                        },
                        m_binderStatusViewModel.CommonStatusViewModel );
                }
                return _requestExpandAllChaptersCommand;
            }
        }

        /// <summary>
        /// ChapterElementFoldAll用コマンドを保存します
        /// </summary>
        private ICommand _requestFoldAllChaptersCommand;
        /// <summary>
        /// ChapterElementFoldAll用コマンド設定
        /// </summary>
        public ICommand RequestFoldAllChaptersCommand
        {
            get
            {
                if (_requestFoldAllChaptersCommand == null)
                {
                    // This mirrors the expand command: cached after the first read, with
                    // availability from CanFoldAllChapters and execution through
                    // RequestFoldAllChapters.
                    _requestFoldAllChaptersCommand = new CDtIntegrateRelayCommand(
                        (o) =>
                        {
                            requestFoldAllChaptersCommandExecute(o);
                        },
                        (o) =>
                        {
                            return canRequestFoldAllChaptersCommandExecute(o);
                        },
                        m_binderStatusViewModel.CommonStatusViewModel);
                }
                return _requestFoldAllChaptersCommand;
            }
        }

        /// <summary>
        /// CDtOtherSettingsElement生成を禁止します
        /// </summary>
        private CDtOtherSettingsElement()
            :this(null)
        {
        }

        /// <summary>
        /// CDtOtherSettingsElementオブジェクトを初期化します。
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダー状態管理部VM</param>
        public CDtOtherSettingsElement(CDtBinderStatusViewModel i_binderStatusViewModel)
        {
            // The reference is kept as given and shared by all commands and checks below.
            m_binderStatusViewModel = i_binderStatusViewModel;
        }

        /// <summary>
        /// 全章折り畳み/展開操作が可能であるかどうかを確認します
        /// </summary>
        /// <returns>確認結果</returns>
        internal bool CanExpandAllChapters()
        {
            bool result = false;
            try
            {
                // canChangeAllChaptersExpandState catches its own exceptions and answers false, so
                // the result here is simply its answer.
                result = canChangeAllChaptersExpandState();
            }
            finally
            {
                // The end log sits in finally so the returned value is recorded on every exit
                // path.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CanExpandAllChapters", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// 全章展開要求
        /// </summary>
        internal void RequestExpandAllChapters()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".RequestExpandAllChapters");

                // Setting the property is the whole request; the view bound to TreeExpandRequest
                // does the expanding when PropertyChanged arrives.
                TreeExpandRequest = DtExpandRequest.ExpandAllChapters;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".RequestExpandAllChapters");
            }
        }

        /// <summary>
        /// 全章折り畳み/展開操作が可能であるかどうかを確認します
        /// </summary>
        /// <returns>確認結果</returns>
        internal bool CanFoldAllChapters()
        {
            bool result = false;
            try
            {
                // Expand and fold share one availability rule, so whenever one is enabled the
                // other is too.
                result = canChangeAllChaptersExpandState();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CanFoldAllChapters", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// 全章折畳要求
        /// </summary>
        internal void RequestFoldAllChapters()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".RequestFoldAllChapters");

                // The request is handled the same way as expand, only with the FoldAllChapters
                // value.
                TreeExpandRequest = DtExpandRequest.FoldAllChapters;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".RequestFoldAllChapters");
            }
        }

        /// <summary>
        /// ドキュメント全体を選択状態にします
        /// </summary>
        internal void SelectDocumentAll()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".SelectDocumentAll");
                // Selection goes through the selection editor obtained from the status view model,
                // tagged with the OtherUserOperation trigger.
                m_binderStatusViewModel.GetSelectionEditor().SelectDocument(DtSelectionTrigger.OtherUserOperation, true);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".SelectDocumentAll");
            }
        }

        /// <summary>
        /// プロパティの変更操作が行われた場合に実行されるオペレーションを実行します
        /// </summary>
        /// <param name="i_information">プロパティ情報</param>
        protected void OnPropertyChanged(string i_information)
        {
            // With no subscribers nothing is raised.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(i_information));
        }

        /// <summary>
        /// このモードにおける全章折りたたみ、全章展開が可能であるかどうかを取得します
        /// </summary>
        /// <returns>判定結果</returns>
        private bool canChangeAllChaptersExpandState()
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".canChangeAllChaptersExpandState");

                // Both conditions must hold; thanks to short-circuiting, tree visibility is
                // queried only while the mode is "Binder".
                if ( (m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode(BINDER_EDIT_MODE_KEY))
                  && (m_binderStatusViewModel.IsDocumentTreeVisible() == true) )
                {
                    CDtBinderCacheDataManager cacheDataManager = m_binderStatusViewModel.GetCacheDataManager();
                    // A missing cache manager or zero pages blocks the operation; for example, a
                    // page count of 0 gives false and a page count of 3 gives true.
                    if ((null != cacheDataManager) && (( 0 < cacheDataManager.GetPageCount())))
                    {
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the checks, such as a null status view model, is logged and
                // turned into false, so the buttons become disabled rather than the exception
                // reaching the command system.
                CDtDefines.Logger.LogErrorException(ex);
                result = false;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".canChangeAllChaptersExpandState", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// 全章展開ボタンが押下された場合の処理
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        private void requestExpandAllChaptersCommandExecute(object i_parameter)
        {
            // Button execution goes through the internal request method so that the menu path and
            // other callers share the same logging and property update.
            RequestExpandAllChapters();
        }

        /// <summary>
        /// 全章展開ボタンが押下可能であるかどうかを判定します
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        /// <returns>判定結果</returns>
        private bool canRequestExpandAllChaptersCommandExecute(object i_parameter)
        {
            // Availability is routed through CanExpandAllChapters, so each re-evaluation of the
            // command writes a log entry with its result.
            return CanExpandAllChapters();
        }

        /// <summary>
        /// 全章折りたたみボタンが押下された場合の処理
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        private void requestFoldAllChaptersCommandExecute(object i_parameter)
        {
            // Button execution reuses RequestFoldAllChapters for the same shared logging and
            // property update.
            RequestFoldAllChapters();
        }

        /// <summary>
        /// 全章折りたたみボタンが押下可能であるかどうかを判定します
        /// </summary>
        /// <param name="i_parameter">コマンドパラメータ</param>
        /// <returns>判定結果</returns>
        private bool canRequestFoldAllChaptersCommandExecute(object i_parameter)
        {
            // As with expand, every availability query is logged through CanFoldAllChapters.
            return CanFoldAllChapters();
        }
    }
}
