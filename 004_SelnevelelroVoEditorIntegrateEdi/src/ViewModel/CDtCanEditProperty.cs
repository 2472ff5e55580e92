/*
 * Computes whether the document and the selected page may be edited, and publishes the answer as
 * bindable flags that are recomputed when any watched source changes. Each flag has two forms. The
 * WithoutModeStatus form reflects only document state: the document is editable, open or created,
 * not being edited, not importing, and, for pages, has at least one page. The plain form also
 * requires the mode flag set through SetCanEditAssignCurrentEditingMode. Every change goes through
 * updateCanEditProperty, which fills the base flags before the plain ones and then asks WPF to
 * re-query command availability.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using System.Windows.Input;
using System.Reflection;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// 各種編集がユーザーの操作で可能か否かを保持します。
    /// </summary>
    public class CDtCanEditProperty : CDtViewModelBase
    {
        /// <summary>
        /// 共通ステータスビューモデル
        /// </summary>
        private CDtCommonStatusViewModel m_CommonStatusViewModel;

        /// <summary>
        /// 状態の取得・変更が可能であれば true
        /// </summary>
        private bool m_canEditAssingCurrentEditingMode;

        #region Document編集が可能

        /// <summary>
        /// Document編集が可能であれば true
        /// </summary>
        private bool _canEditDocument;

        /// <summary>
        /// Documentに対して編集を行っていいかどうか
        /// ドキュメント操作系モード
        /// </summary>
        public bool CanEditDocument
        {
            get
            {
                return _canEditDocument;
            }
            // Only updateCanEditProperty writes this, so outside code cannot set the flag
            // directly.
            private set
            {
                // The flag is notified only on a real change, so a recomputation that gives the
                // same value raises no PropertyChanged for bindings.
                if (_canEditDocument != value)
                {
                    _canEditDocument = value;
                    NotifyPropertyChanged("CanEditDocument");
                }
            }
        }

        /// <summary>
        /// Document編集が可能であれば true
        /// </summary>
        private bool _canEditDocumentWithoutModeStatus;

        /// <summary>
        /// Documentに対して編集を行っていいかどうか
        /// モード状態
        /// </summary>
        public bool CanEditDocumentWithoutModeStatus
        {
            get
            {
                return _canEditDocumentWithoutModeStatus;
            }
            private set
            {
                // Same change-only notification as the other flags, so repeated updates stay
                // quiet.
                if (_canEditDocumentWithoutModeStatus != value)
                {
                    _canEditDocumentWithoutModeStatus = value;
                    NotifyPropertyChanged("CanEditDocumentWithoutModeStatus");
                }
            }
        }
        #endregion

        #region 選択Pageに対して編集可能

        /// <summary>
        /// 選択Pageに対して編集可能であれば true
        /// </summary>
        private bool _canEditPage;

        /// <summary>
        /// 選択Pageに対して編集を行っていいかどうか。
        /// ドキュメント操作系モード
        /// </summary>
        public bool CanEditPage
        {
            get
            {
                return _canEditPage;
            }
            private set
            {
                if (_canEditPage != value)
                {
                    _canEditPage = value;
                    NotifyPropertyChanged("CanEditPage");
                }
            }
        }

        /// <summary>
        /// 選択Pageに対して編集可能であれば true
        /// </summary>
        private bool _canEditPageWithoutModeStatus;

        /// <summary>
        /// 選択Pageに対して編集を行っていいかどうか。
        /// モード状態
        /// </summary>
        public bool CanEditPageWithoutModeStatus
        {
            get
            {
                return _canEditPageWithoutModeStatus;
            }
            private set
            {
                if (_canEditPageWithoutModeStatus != value)
                {
                    _canEditPageWithoutModeStatus = value;
                    NotifyPropertyChanged("CanEditPageWithoutModeStatus");
                }
            }
        }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="commonStatusVM">共通ステータスビューモデル</param>
        public CDtCanEditProperty(CDtCommonStatusViewModel commonStatusVM)
        {
            // All later logic dereferences the status view model, so a null argument is rejected
            // up front.
            if (commonStatusVM == null)
            {
                throw new ArgumentNullException("commonStatusVM");
            }

            // The mode flag starts as true, so the plain flags equal the WithoutModeStatus flags
            // until a mode turns editing off.
            m_canEditAssingCurrentEditingMode = true;

            m_CommonStatusViewModel = commonStatusVM;
            // The four subscriptions below are the only triggers for recomputation.
            // DocumentViewModel, its Pages collection and ImportProcessor are dereferenced here,
            // so they must already exist when this object is built.
            m_CommonStatusViewModel.PropertyChanged += commonStatusViewModelPropertyChanged;

            m_CommonStatusViewModel.DocumentViewModel.PropertyChanged += documentViewModelPropertyChanged;
            m_CommonStatusViewModel.DocumentViewModel.Pages.CollectionChanged += documentViewModelPagesCollectionChanged;
            m_CommonStatusViewModel.ImportProcessor.PropertyChanged += importProcessorPropertyChanged;

            // The initial computation makes the flags reflect the current state before any change
            // event arrives.
            updateCanEditProperty();
        }

        /// <summary>
        /// 今の編集モードが指定文字列にマッチしたら編集時可能か否かをアサインする。
        /// </summary>
        /// <param name="canEdit"></param>
        /// <param name="currentEditingModeKey"></param>
        public void SetCanEditAssignCurrentEditingMode(bool canEdit, string currentEditingModeKey)
        {
            // The call has effect only when the key names the current edit mode and the value
            // differs. For example, with mode A current, (false, "B") is ignored. (false, "A")
            // clears the flag, so CanEditDocument becomes false while
            // CanEditDocumentWithoutModeStatus keeps its value.
            if (m_CommonStatusViewModel.IsCurrentEditMode(currentEditingModeKey) && m_canEditAssingCurrentEditingMode != canEdit)
            {
                m_canEditAssingCurrentEditingMode = canEdit;
                updateCanEditProperty();
            }
        }

        /// <summary>
        /// 編集が可能かのプロパティを更新する
        /// </summary>
        private void updateCanEditProperty()
        {
            // Order matters. canEditPageWithoutModeStatus reads CanEditDocumentWithoutModeStatus,
            // and canEditDocument and canEditPage read the WithoutModeStatus properties, so the
            // base flags must be set first or these would see stale values.
            CanEditDocumentWithoutModeStatus = canEditDocumentWithoutModeStatus();
            CanEditPageWithoutModeStatus = canEditPageWithoutModeStatus();

            CanEditDocument = canEditDocument();
            CanEditPage = canEditPage();

            // Makes WPF's CommandManager raise RequerySuggested, so commands re-evaluate
            // CanExecute against the new flags.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Documentに編集可能か
        /// 状態はチェックしない
        /// </summary>
        /// <returns>編集可能な場合、true。</returns>
        private bool canEditDocumentWithoutModeStatus()
        {
            bool isCanEdit = true;

            // The checks run in order and the first failing condition gives false. A missing
            // DocumentViewModel also gives false.
            if (m_CommonStatusViewModel.DocumentViewModel != null)
            {
                if (m_CommonStatusViewModel.DocumentViewModel.EditableDocument == false)
                {
                    isCanEdit = false;
                }
                else if (m_CommonStatusViewModel.DocumentViewModel.IsOpenOrCreate == false)
                {
                    isCanEdit = false;
                }
                else if (m_CommonStatusViewModel.IsEditing == true)
                {
                    isCanEdit = false;
                }
                else if (m_CommonStatusViewModel.ImportProcessor.IsImporting == true)
                {
                    isCanEdit = false;
                }
            }
            else
            {
                isCanEdit = false;
            }

            return isCanEdit;
        }

        /// <summary>
        /// Page編集が可能か
        /// 状態はチェックしない
        /// </summary>
        /// <returns></returns>
        private bool canEditPageWithoutModeStatus()
        {
            bool isCanEdit = true;

            if (m_CommonStatusViewModel.DocumentViewModel != null)
            {
                // A document with zero pages gives false. Otherwise the page result simply
                // inherits the document result, so page editing never exceeds document editing.
                if (m_CommonStatusViewModel.DocumentViewModel.PageCount <= 0)
                {
                    isCanEdit = false;
                }
                else
                {
                    isCanEdit = CanEditDocumentWithoutModeStatus;
                }
            }
            else
            {
                isCanEdit = false;
            }

            return isCanEdit;
        }

        /// <summary>
        /// Documentに編集可能か
        /// </summary>
        /// <returns>編集可能な場合、true。</returns>
        private bool canEditDocument()
        {
            // The result is the logical AND of the state-only flag and the mode flag: state true
            // and mode false gives false.
            bool isCanEdit = CanEditDocumentWithoutModeStatus;

            if (isCanEdit == true)
            {
                if (m_canEditAssingCurrentEditingMode == false)
                {
                    isCanEdit = false;
                }
            }

            return isCanEdit;
        }

        /// <summary>
        /// Page編集が可能か
        /// </summary>
        /// <returns></returns>
        private bool canEditPage()
        {
            bool isCanEdit = CanEditPageWithoutModeStatus;

            if (isCanEdit == true)
            {
                if (m_canEditAssingCurrentEditingMode == false)
                {
                    isCanEdit = false;
                }
            }

            return isCanEdit;
        }

        /// <summary>
        /// 共通ステータスビューモデルのプロパティ更新発生時の処理
        /// </summary>
        /// <param name="sender">Event送信元</param>
        /// <param name="e">Event引数</param>
        private void commonStatusViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Start and end logging sit in try/finally, so the end entry is written even if
                // the update throws.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Only IsEditing affects the flags. Other properties of the status view model are
                // ignored.
                switch (e.PropertyName)
                {
                    case "IsEditing":
                        {
                            updateCanEditProperty();
                        }
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DocumentViewModelのプロパティ更新発生時の処理
        /// </summary>
        /// <param name="sender">Event送信元</param>
        /// <param name="e">Event引数</param>
        private void documentViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                switch (e.PropertyName)
                {
                    // These two names correspond to the EditableDocument and IsOpenOrCreate checks
                    // in canEditDocumentWithoutModeStatus.
                    case "IsOpenOrCreate":
                    case "EditableDocument":
                        {
                            updateCanEditProperty();
                        }
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DocumentModelのDocumentImportProcessorのCollectionChanged発生時の処理
        /// </summary>
        /// <param name="i_sender">Event送信元</param>
        /// <param name="i_e">Event引数</param>
        private void documentViewModelPagesCollectionChanged(object i_sender, NotifyCollectionChangedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Add, Remove and Reset trigger a recomputation. Move and Replace fall through
                // with no update.
                switch (i_e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                    case NotifyCollectionChangedAction.Remove:
                    case NotifyCollectionChangedAction.Reset:
                        updateCanEditProperty();
                        break;

                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// DocumentViewModelのProcessorのプロパティ更新発生時の処理
        /// </summary>
        /// <param name="sender">Event送信元</param>
        /// <param name="e">Event引数</param>
        private void importProcessorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                switch (e.PropertyName)
                {
                    // IsImporting is the only processor property read by the editability checks.
                    case "IsImporting":
                        {
                            updateCanEditProperty();
                        }
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
