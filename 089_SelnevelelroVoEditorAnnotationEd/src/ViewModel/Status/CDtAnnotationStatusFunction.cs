/*
 * Coordinates annotation and signature editing for the editor. It keeps a shared status context
 * and builds an annotation executor over two observable source collections. It exposes relay
 * commands that are created on first use, and most of their execute and can-execute delegates
 * forward to that executor. A per-page flag set tracks which pages' annotation data has been
 * requested from the context's source manager. Document edits, undo/redo results and page changes
 * adjust those flags and queue SourceUpdate on the UI dispatcher at Loaded priority. Initialize
 * must run before executor-based members are used, and InitializeModeChange and FinalizeModeChange
 * bracket each activation of the mode.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using DtRotateAngle = Selnevel.elroVo.DocumentModel.DesktopDocumentModel.DtRotateAngle;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Annotation.Editor.Command;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Status.Function;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Status
{
    //---------------------------------------------------------------------
    /// <summary>
    /// アノテーションモードステータスの機能クラス
    /// </summary>
    /// <remarks>各機能は実行子へ委譲しています。各機能の実行子からの要求は、
    /// 本ステータスクラスに集約しています。</remarks>
    //---------------------------------------------------------------------
    internal class CDtAnnotationStatusFunction : IDisposable
    {
        /// <summary>
        /// コールバックインターフェイス
        /// </summary>
        //---------------------------------------------------------------------
        internal interface IFunctionCallback
        {
            /// <summary>
            /// プロパティ通知
            /// </summary>
            /// <param name="i_propertyName">プロパティ名</param>
            //---------------------------------------------------------------------
            void NotifyFunctionPropertyChanged(string i_propertyName);
        }
        /// <summary>クラス名文字列</summary>
        private const string TYPE_CLASS_NAME = "CDtAnnotationStatusFunction";

        /// <summary>コールバックリスト</summary>
        private readonly IList<WeakReference> m_callbacks;

        /// <summary>アノテーションモードステータスのコンテキスト</summary>
        private CDtAnnotationStatusContext m_annotationStatusContext;

        #region UI流用

        /// <summary>初期フォーカスフラグ</summary>
        private bool m_isInitializeFocus;

        #endregion

        /// <summary>ロードされてるページ情報</summary>
        private CDtAllPageFlags m_loadedPageFlags;

        /// <summary>ページ設定変更リスト</summary>
        protected IList<CDtPageChangeSettings> m_updatePageSettingsList;

        /// <summary>登録された署名の検証結果通知のイベントハンドラ</summary>
        private List<EventHandler<CDtSignatureVerifyEventArgs>> m_signatureVerifiedEventHandlerQueue;

        #region プロパティ

        /// <summary>アノテーションソース更新中フラグ</summary>
        private bool _isUpdatingSource;

        /// <summary>アノテーションソースのコレクション</summary>
        private ObservableCollection<CDtAbstractAnnotationInfo> _annotationSourceCollection;

        /// <summary>署名ソースのコレクション</summary>
        private ObservableCollection<CDtSignatureData> _signatureSourceCollection;

        #endregion
        #region UI流用

        /// <summary>Undo/Redo操作によるページ変更中フラグ</summary>
        private bool m_isPageChangedDuringUndoRedo;

        /// <summary>現在ページアノテーション更新フラグ</summary>
        private bool m_isUpdateCurrentPageAnnotaion;

        #endregion

        #region 初期値

        /// <summary>キャッシュしている出力文書に設定するフォント名(横書き)</summary>
        private string m_cacheHorizontalDefaultFont;

        /// <summary>キャッシュしている出力文書に設定するフォント名(縦書き)</summary>
        private string m_cacheVerticalDefaultFont;

        #endregion

        #region ICommand(キーボードや、メニューのショートカットキー用)

        #region 編集モード

        #region アノテーション選択モード

        /// <summary>アノテーション選択モード切替コマンド</summary>
        private CDtIntegrateRelayCommand _changeSelectAnnotationModeCommand;

        #endregion

        #region 原稿テキスト

        /// <summary>原稿テキスト選択モード切替コマンド</summary>
        private CDtIntegrateRelayCommand _changeSelectManuscriptTextModeCommand;

        #endregion
        #region アノテーション

        #region アノテーション一般

        /// <summary>挿入連続モード切替コマンド</summary>
        private CDtIntegrateRelayCommand _switchInsertSequenceModeCommand;

        /// <summary>アノテーショングループ作成コマンド</summary>
        private CDtEditPageRelayCommand _createAnnotationGroupCommand;

        /// <summary>アノテーショングループ解除コマンド</summary>
        private CDtEditPageRelayCommand _cancelAnnotationGroupCommand;

        /// <summary>署名検証コマンド</summary>
        private CDtIntegrateRelayCommand _inspectWarrantCommand;

        /// <summary>全署名検証コマンド</summary>
        private CDtIntegrateRelayCommand _inspectAllWarrantCommand;

        /// <summary>作成者名編集コマンド</summary>
        private CDtEditPageRelayCommand _editAuthorNameCommand;

        #endregion

        #region 電子署名

        /// <summary>証明書の新規作成コマンド</summary>
        private CDtIntegrateRelayCommand _createCertificateCommand;

        /// <summary>証明書の削除コマンド</summary>
        private CDtIntegrateRelayCommand _deleteCertificateCommand;

        #endregion

        #region 定型句

        /// <summary>定型句の新規作成コマンド</summary>
        private CDtIntegrateRelayCommand _createFavoriteAnnotationCommand;

        /// <summary>定型句の新規登録コマンド</summary>
        private CDtIntegrateRelayCommand _registerFavoriteAnnotationCommand;

        /// <summary>定型句の登録解除コマンド</summary>
        private CDtIntegrateRelayCommand _unregisterFavoriteAnnotationCommand;

        /// <summary>定型句のエクスポートコマンド</summary>
        private CDtIntegrateRelayCommand _exportFavoriteAnnotationCommand;

        /// <summary>定型句の補完切替コマンド</summary>
        private CDtIntegrateRelayCommand _setFavoriteNameCommand;

        /// <summary>定型句の貼り付け設定切替コマンド</summary>
        private CDtIntegrateRelayCommand _switchFavoriteInsertStyleCommand;

        /// <summary>定型句の貼り付け設定一括切替コマンド</summary>
        private CDtIntegrateRelayCommand _setAllFavoriteInsertStyleCommand;

        #endregion

        #endregion

        #endregion

        #endregion

        #region CDtAnnotationStatusFunction

        /// <summary>既定のページ変更通知イベントハンドラ</summary>
        private CDtNotifyPageEdited m_pageEdited;

        /// <summary>処理管理クラス</summary>
        private CDtProcManager m_procManager;

        /// <summary>LaunchDisplayFinish用アノテーション情報更新：UI.Dispatcher用</summary>
        private bool m_isUpdateSourceForLaunchDisplayFinished;

        /// <summary>
        /// 電子署名挿入後の確定状態(挿入前値)
        /// </summary>
        private bool m_settledSignatureWhenInsertInitialValue;

        #region プロパティ

        /// <summary>定型句を出力メニューボタンを可視にするかどうか</summary>
        private bool _isFavoriteAnnotationExportVisible;

        #endregion

        #endregion

        #region インスタンス変数

        /// <summary>破棄済みフラグ</summary>
        private bool m_disposed;

        #endregion

        #region イベント

        /// <summary>
        /// アドバンスドアノテーションコントロールが持つSignatureVerifiedイベントを参加させるためのイベント
        /// </summary>
        internal event EventHandler<CDtSignatureVerifyEventArgs> SignatureVerified
        {
            // While the context has no source manager, the handler is parked in the queue, and
            // ReflectSourceManagerEventHandler later moves queued handlers onto the source
            // manager. The queue is created only by Initialize, so a subscription made with no
            // source manager has a list to go into only after Initialize has run.
            add
            {
                if (this.Context.SourceManager != null)
                {
                    this.Context.SourceManager.SignatureVerified += value;
                }
                else
                {
                    this.m_signatureVerifiedEventHandlerQueue.Add(value);
                }
            }

            // Mirrors add: the handler is removed from the source manager when one exists,
            // otherwise from the queue. A handler that is queued and then removed before the
            // manager exists is therefore never attached.
            remove
            {
                if (this.Context.SourceManager != null)
                {
                    this.Context.SourceManager.SignatureVerified -= value;
                }
                else
                {
                    this.m_signatureVerifiedEventHandlerQueue.Remove(value);
                }
            }
        }

        /// <summary>
        /// アドバンスドアノテーションコントロールが持つPageEditedイベントを参加させるためのハンドラ
        /// </summary>
        internal EventHandler PageEdited
        {
            // The delegate is stored on the page-edited notifier. ExecuteDocumentChange hands it
            // the UI dispatcher to raise it, and UpdateUndoRedoResult raises it directly with
            // NotifyPageEditedEvent.
            get
            {
                return this.m_pageEdited.PageEdited;
            }

            set
            {
                this.m_pageEdited.PageEdited = value;
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// ビューモデルの状態オブジェクトを取得する
        /// </summary>
        //---------------------------------------------------------------------
        internal CDtCommonStatusViewModel ParameterForRelayCommandCanExecute { get; private set; }

        /// <summary>
        /// アノテーション実行クラス
        /// </summary>
        //---------------------------------------------------------------------
        internal CDtAnnotationExecutor AnnotationExecutor { get; private set; }

        /// <summary>
        /// アノテーションモードステータスのコンテキストを取得する
        /// </summary>
        //---------------------------------------------------------------------
        protected CDtAnnotationStatusContext Context
        {
            // Every facade member below (Common, UI, CurrentEditMode, the settings) reads through
            // this context, so the constructor assigns it before anything touches Common.
            get
            {
                return this.m_annotationStatusContext;
            }
        }

        /// <summary>
        /// 現在の編集モードを取得/設定する
        /// </summary>
        //---------------------------------------------------------------------
        public DtEditMode CurrentEditMode
        {
            // The mode lives on the context and is set without a change check or callback
            // notification. Anything that shares the context reads the new value directly.
            set
            {
                this.Context.CurrentEditMode = value;
            }

            get
            {
                return this.Context.CurrentEditMode;
            }
        }

        /// <summary>
        /// 現在のアノテーションタイプを取得する
        /// </summary>
        //---------------------------------------------------------------------
        public AnnotationTypes CurrentAnnotationType
        {
            get
            {
                return this.Context.CurrentAnnotationType;
            }
        }

        /// <summary>
        /// 現在のアノテーション設定を取得/設定する
        /// </summary>
        //---------------------------------------------------------------------
        public CDtAbstractAnnotationSettings CurrentAnnotationSettings
        {
            // Stored on the context. ChangedCurrentProperty acts when the name
            // "CurrentAnnotationSettings" is reported to it, and CancelAddAnnotation reports that
            // name through the callbacks.
            set
            {
                this.Context.CurrentAnnotationSettings = value;
            }

            get
            {
                return this.Context.CurrentAnnotationSettings;
            }
        }

        /// <summary>
        /// UIユーティリティを取得する
        /// </summary>
        //---------------------------------------------------------------------
        public CDtCommonUIUtility UI { get { return this.Context.UI; } }

        /// <summary>
        /// 全体で共有するステータスへのファサード	取得する
        /// </summary>
        //---------------------------------------------------------------------
        public CDtCommonStatusFacade Common { get { return this.Context.Common; } }

        /// <summary>
        /// アノテーションソース更新中フラグを取得/設定する
        /// </summary>
        //---------------------------------------------------------------------
        public bool IsUpdatingSource
        {
            get
            {
                return this._isUpdatingSource;
            }

            // Callbacks fire only on a real change. RequiredSourceUpdate and CompletedSourceUpdate
            // can therefore assign the same value repeatedly without repeated notifications.
            set
            {
                if (this._isUpdatingSource != value)
                {
                    this._isUpdatingSource = value;
                    this.notifyPropertyChanged("IsUpdatingSource");
                }
            }
        }

        /// <summary>
        /// アノテーションソースコレクションを取得/設定する
        /// </summary>
        //---------------------------------------------------------------------
        public ObservableCollection<CDtAbstractAnnotationInfo> AnnotationSourceCollection
        {
            get
            {
                return this._annotationSourceCollection;
            }

            // The check compares references, not contents. Assigning a new empty collection still
            // notifies, while assigning the same instance again does not. Initialize assigns the
            // instance that is also handed to the executor and, later, to CreateSourceManager.
            private set
            {
                if (!Object.ReferenceEquals(this._annotationSourceCollection, value))
                {
                    this._annotationSourceCollection = value;
                    this.notifyPropertyChanged("AnnotationSourceCollection");
                }
            }
        }

        /// <summary>
        /// 署名ソースコレクションを取得/設定する
        /// </summary>
        //---------------------------------------------------------------------
        public ObservableCollection<CDtSignatureData> SignatureSourceCollection
        {
            get
            {
                return this._signatureSourceCollection;
            }

            // Follows the same reference rule as AnnotationSourceCollection. The instance set by
            // Initialize is the one passed to both the executor and CreateSourceManager.
            private set
            {
                if (!Object.ReferenceEquals(this._signatureSourceCollection, value))
                {
                    this._signatureSourceCollection = value;
                    this.notifyPropertyChanged("SignatureSourceCollection");
                }
            }
        }

        /// <summary>
        /// ソース無効フラグを取得/設定する
        /// </summary>
        //---------------------------------------------------------------------
        public bool IsSourceInvalid { get; private set; }

        /// <summary>
        /// 定型句を出力メニューボタンを可視にするかどうか
        /// </summary>
        public bool IsFavoriteAnnotationExportVisible
        {
            get
            {
                return this._isFavoriteAnnotationExportVisible;
            }
            // The constructor sets this once from CDtFavoriteAnnotationFunction. Callbacks are
            // notified only when the value actually changes.
            set
            {
                if (this._isFavoriteAnnotationExportVisible != value)
                {
                    this._isFavoriteAnnotationExportVisible = value;
                    this.notifyPropertyChanged("IsFavoriteAnnotationExportVisible");
                }
            }
        }

        #endregion

        #region ICommand	プロパティ

        /// <summary>
        /// アノテーション選択モード切替コマンドを取得する
        /// </summary>
        //---------------------------------------------------------------------
        public ICommand ChangeSelectAnnotationModeCommand
        {
            // Each command is built on first access and then cached. The can-execute parameter
            // captured is whatever ParameterForRelayCommandCanExecute holds at that moment, and
            // the constructor always sets it first. This command and the manuscript-text command
            // share changeSelectModeExecute, and the target mode comes from the command parameter.
            get
            {
                if (this._changeSelectAnnotationModeCommand == null)
                {
                    this._changeSelectAnnotationModeCommand = new CDtIntegrateRelayCommand(new Action<object>(this.changeSelectModeExecute),
                            new Predicate<object>(this.canChangeSelectModeExecute), this.ParameterForRelayCommandCanExecute, false);
                }
                return this._changeSelectAnnotationModeCommand;
            }
        }

        /// <summary>
        /// 原稿テキスト選択モード切替コマンドを取得する
        /// </summary>
        public ICommand ChangeSelectManuscriptTextModeCommand
        {
            // Uses the same execute delegate as ChangeSelectAnnotationModeCommand. Only its
            // predicate differs, adding the protection-mode check before the shared mode check.
            get
            {
                if (this._changeSelectManuscriptTextModeCommand == null)
                {
                    this._changeSelectManuscriptTextModeCommand = new CDtIntegrateRelayCommand(new Action<object>(this.changeSelectModeExecute),
                            new Predicate<object>(this.canChangeManuscriptTextSelectModeExecute), this.ParameterForRelayCommandCanExecute, false);
                }
                return this._changeSelectManuscriptTextModeCommand;
            }
        }

        /// <summary>
        /// 挿入連続モード切替コマンドを取得する
        /// </summary>
        //---------------------------------------------------------------------
        public ICommand SwitchInsertSequenceModeCommand
        {
            // Its execute delegate commits pending text and clears the selection while in insert
            // mode, and changes nothing else in this class.
            get
            {
                if (this._switchInsertSequenceModeCommand == null)
                {
                    this._switchInsertSequenceModeCommand = new CDtIntegrateRelayCommand(new Action<object>(this.switchInsertSequenceModeExecute),
                            new Predicate<object>(this.canSwitchInsertSequenceMode), this.ParameterForRelayCommandCanExecute);
                }
                return this._switchInsertSequenceModeCommand;
            }
        }

        /// <summary>
        /// アノテーショングループ作成コマンドを取得する
        /// </summary>
        //---------------------------------------------------------------------
        public ICommand CreateAnnotationGroupCommand
        {
            get
            {
                if (this._createAnnotationGroupCommand == null)
                {
                    // Group creation and cancellation are built as CDtEditPageRelayCommand rather
                    // than CDtIntegrateRelayCommand. They share the same can-execute parameter,
                    // and their predicates return false outside annotation mode.
                    this._createAnnotationGroupCommand = new CDtEditPageRelayCommand(new Action<object>(this.createAnnotationGroupExecute),
                            new Predicate<object>(this.canCreateAnnotationGroupExecute), this.ParameterForRelayCommandCanExecute);
                }
                return this._createAnnotationGroupCommand;
            }
        }

        /// <summary>
        /// アノテーショングループの解除コマンドを取得する
        /// </summary>
        //---------------------------------------------------------------------
        public ICommand CancelAnnotationGroupCommand
        {
            get
            {
                if (this._cancelAnnotationGroupCommand == null)
                {
                    this._cancelAnnotationGroupCommand = new CDtEditPageRelayCommand(new Action<object>(this.cancelAnnotationGroupExecute),
                            new Predicate<object>(this.canCancelAnnotationGroupExecute), this.ParameterForRelayCommandCanExecute);
                }
                return this._cancelAnnotationGroupCommand;
            }
        }

        /// <summary>
        /// 署名検証コマンドを取得する
        /// </summary>
        //---------------------------------------------------------------------
        public ICommand InspectWarrantCommand
        {
            get
            {
                if (this._inspectWarrantCommand == null)
                {
                    // The command parameter is passed unchanged to both the executor's check and
                    // its execution, so the binding's parameter is what the executor inspects.
                    this._inspectWarrantCommand = new CDtIntegrateRelayCommand(new Action<object>(this.inspectWarrantExecute),
                            new Predicate<object>(this.canInspectWarrantExecute), this.ParameterForRelayCommandCanExecute);
                }
                return this._inspectWarrantCommand;
            }
        }

        /// <summary>
        /// 全署名検証コマンドを取得する
        /// </summary>
        //---------------------------------------------------------------------
        public ICommand InspectAllWarrantCommand
        {
            get
            {
                if (this._inspectAllWarrantCommand == null)
                {
                    this._inspectAllWarrantCommand = new CDtIntegrateRelayCommand(new Action<object>(this.inspectAllWarrantExecute),
                            new Predicate<object>(this.canInspectAllWarrantExecute), this.ParameterForRelayCommandCanExecute);
                }
                return this._inspectAllWarrantCommand;
            }
        }

        /// <summary>
        /// 作成者名編集コマンドを取得する
        /// </summary>
        //---------------------------------------------------------------------
        public ICommand EditAuthorNameCommand
        {
            get
            {
                if (this._editAuthorNameCommand == null)
                {
                    // This is the only command built with the
                    // DtEditRelayCommandFunction.EditAnnotation argument. Its predicate reads
                    // AnnotationExecutor directly, so Initialize has to have run before the
                    // command is queried.
                    this._editAuthorNameCommand = new CDtEditPageRelayCommand(new Action<object>(this.editAuthorNameExecute),
                            new Predicate<object>(this.canEditAuthorNameExecute), this.ParameterForRelayCommandCanExecute, DtEditRelayCommandFunction.EditAnnotation);
                }
                return this._editAuthorNameCommand;
            }
        }

        /// <summary>
        /// 証明書の新規作成コマンドを取得する
        /// </summary>
        //---------------------------------------------------------------------
        public ICommand CreateCertificateCommand
        {
            get
            {
                if (this._createCertificateCommand == null)
                {
                    // The certificate commands call static members of CDtSignatureEditExecutor, so
                    // they do not depend on the annotation executor. Only the can-execute checks
                    // receive the context.
                    this._createCertificateCommand = new CDtIntegrateRelayCommand(new Action<object>(this.createCertificateExecute),
                            new Predicate<object>(this.canCreateCertificateExecute), this.ParameterForRelayCommandCanExecute);
                }
                return this._createCertificateCommand;
            }
        }

        /// <summary>
        /// 証明書の削除コマンドを取得する
        /// </summary>
        //---------------------------------------------------------------------
        public ICommand DeleteCertificateCommand
        {
            get
            {
                if (this._deleteCertificateCommand == null)
                {
                    this._deleteCertificateCommand = new CDtIntegrateRelayCommand(new Action<object>(this.deleteCertificateExecute),
                            new Predicate<object>(this.canDeleteCertificateExecute), this.ParameterForRelayCommandCanExecute);
                }
                return this._deleteCertificateCommand;
            }
        }

        /// <summary>
        /// 定型句の新規作成コマンドを取得する
        /// </summary>
        //---------------------------------------------------------------------
        public ICommand CreateFavoriteAnnotationCommand
        {
            get
            {
                if (this._createFavoriteAnnotationCommand == null)
                {
                    // Built as CDtEditPageRelayCommand, like the group commands. Execution
                    // forwards the command parameter to the executor's
                    // CreateFavoriteAnnotationExecute, and the check takes no parameter.
                    this._createFavoriteAnnotationCommand = new CDtEditPageRelayCommand(new Action<object>(this.createFavoriteAnnotationExecute),
                            new Predicate<object>(this.canCreateFavoriteAnnotationExecute), this.ParameterForRelayCommandCanExecute, false);
                }
                return this._createFavoriteAnnotationCommand;
            }
        }

        /// <summary>
        /// 定型句の新規登録コマンドを取得する
        /// </summary>
        //---------------------------------------------------------------------
        public ICommand RegisterFavoriteAnnotationCommand
        {
            get
            {
                if (this._registerFavoriteAnnotationCommand == null)
                {
                    this._registerFavoriteAnnotationCommand = new CDtEditPageRelayCommand(new Action<object>(this.registerFavoriteAnnotationExecute),
                            new Predicate<object>(this.canRegisterFavoriteAnnotationExecute), this.ParameterForRelayCommandCanExecute);
                }
                return this._registerFavoriteAnnotationCommand;
            }
        }

        /// <summary>
        /// 定型句の登録解除コマンドを取得する
        /// </summary>
        //---------------------------------------------------------------------
        public ICommand UnregisterFavoriteAnnotationCommand
        {
            get
            {
                if (this._unregisterFavoriteAnnotationCommand == null)
                {
                    // Execution receives the command parameter, but the executor's can-execute
                    // check is called without it.
                    this._unregisterFavoriteAnnotationCommand = new CDtIntegrateRelayCommand(new Action<object>(this.unregisterFavoriteAnnotationExecute),
                            new Predicate<object>(this.canUnregisterFavoriteAnnotationExecute), this.ParameterForRelayCommandCanExecute);
                }
                return this._unregisterFavoriteAnnotationCommand;
            }
        }

        /// <summary>
        /// 定型句のエクスポートコマンドを取得する
        /// </summary>
        //---------------------------------------------------------------------
        public ICommand ExportFavoriteAnnotationCommand
        {
            get
            {
                if (this._exportFavoriteAnnotationCommand == null)
                {
                    // Export and its check go to static CDtFavoriteAnnotationFunction members with
                    // the context, independent of the annotation executor.
                    this._exportFavoriteAnnotationCommand = new CDtIntegrateRelayCommand(new Action<object>(this.exportFavoriteAnnotationExecute),
                            new Predicate<object>(this.canExportFavoriteAnnotationExecute), this.ParameterForRelayCommandCanExecute);
                }
                return this._exportFavoriteAnnotationCommand;
            }
        }

        /// <summary>
        /// 定型句の補完切替コマンドを取得する
        /// </summary>
        //---------------------------------------------------------------------
        public ICommand SetFavoriteNameCommand
        {
            get
            {
                if (this._setFavoriteNameCommand == null)
                {
                    // This and the next two favorite commands follow the same shape: execution
                    // gets the command parameter, and the executor's check is called without it.
                    this._setFavoriteNameCommand = new CDtIntegrateRelayCommand(new Action<object>(this.setFavoriteNameExecute),
                        new Predicate<object>(this.canSetFavoriteNameExecute), this.ParameterForRelayCommandCanExecute);
                }
                return this._setFavoriteNameCommand;
            }
        }

        /// <summary>
        /// 定型句の貼り付け設定切替コマンドを取得する
        /// </summary>
        //---------------------------------------------------------------------
        public ICommand SwitchFavoriteInsertStyleCommand
        {
            get
            {
                if (this._switchFavoriteInsertStyleCommand == null)
                {
                    this._switchFavoriteInsertStyleCommand = new CDtIntegrateRelayCommand(new Action<object>(this.switchFavoriteInsertStyleExecute),
                        new Predicate<object>(this.canSwitchFavoriteInsertStyleExecute), this.ParameterForRelayCommandCanExecute);
                }
                return this._switchFavoriteInsertStyleCommand;
            }
        }

        /// <summary>
        /// 定型句の貼り付け設定一括切替コマンドを取得する
        /// </summary>
        //---------------------------------------------------------------------
        public ICommand SetAllFavoriteInsertStyleCommand
        {
            get
            {
                if (this._setAllFavoriteInsertStyleCommand == null)
                {
                    this._setAllFavoriteInsertStyleCommand = new CDtIntegrateRelayCommand(new Action<object>(this.setAllFavoriteInsertStyleExecute),
                        new Predicate<object>(this.canSetAllFavoriteInsertStyleExecute), this.ParameterForRelayCommandCanExecute);
                }
                return this._setAllFavoriteInsertStyleCommand;
            }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        //---------------------------------------------------------------------
        private CDtAnnotationStatusFunction()
        {
        }

        /// <summary>
        /// 引数付きコンストラクタ
        /// </summary>
        /// <param name="i_editorParameter">編集画面パラメータ</param>
        /// <param name="i_annotationStatusContext">ステータスのコンテキスト</param>
        /// <param name="i_procManager">処理管理クラス</param>
        /// <remarks>コールバック通知用の登録リストを生成する。</remarks>
        //---------------------------------------------------------------------
        public CDtAnnotationStatusFunction(CDtEditorParameter i_editorParameter, CDtAnnotationStatusContext i_annotationStatusContext, CDtProcManager i_procManager)
        {
            // Order matters here. The callback list is created first because the favorite-export
            // property setter at the end notifies through it. The context is set before Common is
            // read for the can-execute parameter. The executor and the source collections are not
            // created here; they wait for Initialize.
            try
            {
                //----- ログ出力：ファンクション開始 -----
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_editorParameter, i_annotationStatusContext, i_procManager);

                //----- コールバック用リストの初期化 -----
                this.m_callbacks = new List<WeakReference>();

                //----- ステータスのコンテキストをセット -----
                this.m_annotationStatusContext = i_annotationStatusContext;

                //----- 全ページフラグ生成 -----
                this.m_loadedPageFlags = new CDtAllPageFlags(false);

                //----- ビューモデルの状態オブジェクトを取得 -----
                this.ParameterForRelayCommandCanExecute = this.Common.GetCommonStatusViewModel();

                //----- 既定のページ変更通知イベントハンドラ生成 -----
                this.m_pageEdited = new CDtNotifyPageEdited();

                #region 処理管理
                // The process manager comes from the caller. The launch-display flag starts false,
                // so InitializeSourceManager does not queue SourceUpdate until
                // UpdateSourceForLaunchDisplayFinished has set it.
                this.m_procManager = i_procManager;
                this.m_isUpdateSourceForLaunchDisplayFinished = false;
                #endregion

                #region 定型句関連
                // Goes through the property setter, so a change would notify callbacks. The list
                // is still empty here, because AddCallback can only be called on the finished
                // instance.
                this.IsFavoriteAnnotationExportVisible = CDtFavoriteAnnotationFunction.IsFavoriteAnnotationExportVisible();
                #endregion
            }
            finally
            {
                //----- ログ出力：ファンクション終了 -----
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion

        #region メソッド

        #region パブリック

        #region オブジェクト

        /// <summary>
        /// オブジェクトの文字列表現を返す
        /// </summary>
        /// <returns>オブジェクトの文字列表現</returns>
        //---------------------------------------------------------------------
        public override string ToString()
        {
            // Formats name/value pairs with the current culture. AnnotationExecutor and both
            // collections remain null until Initialize runs, and the output reflects that.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "AnnotationExecutor", this.AnnotationExecutor,
                "Context", this.Context,
                "IsUpdatingSource", this.IsUpdatingSource,
                "AnnotationSourceCollection", this.AnnotationSourceCollection,
                "SignatureSourceCollection", this.SignatureSourceCollection,
                "IsSourceInvalid", this.IsSourceInvalid);
        }

        #endregion

        #region IDispose

        /// <summary>
        /// IDisposable.Dispose実装
        /// </summary>
        //---------------------------------------------------------------------
        public void Dispose()
        {
            // dispose(true) performs the teardown only on the first call. Later calls find
            // m_disposed set and do nothing.
            this.dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// 画像ソースを更新します
        /// </summary>
        //---------------------------------------------------------------------
        public void SourceUpdate()
        {
            // Runs on the dispatcher at Loaded priority when queued by ExecuteDocumentChange,
            // InitializeSourceManager, UpdateSourceForLaunchDisplayFinished or
            // CompletedSourceUpdate. It does nothing when the context has no source manager.
            try
            {
                //ログ出力：ファンクション開始
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationStatusFunction." + CIwLogger.GetMethodName());

                #region アノテーション個別を更新

                if (this.Context.SourceManager != null)
                {
                    // ページ数が存在する
                    if (0 < this.Common.PageCount)
                    {
                        // A pending page-change list stored by ExecuteDocumentChange is applied
                        // with MovePageAffect only when the source manager has no outstanding
                        // requests. Otherwise, or if MovePageAffect throws ArgumentException, the
                        // source is marked invalid so it is rebuilt instead of shifted. Either way
                        // the list is set to null afterwards, so it is applied at most once.
                        if (this.m_updatePageSettingsList != null)
                        {
                            if (0 == this.Context.SourceManager.RequestCount)
                            {
                                try
                                {
                                    this.Context.SourceManager.MovePageAffect(this.m_updatePageSettingsList);
                                }
                                catch (ArgumentException ex)
                                {
                                    CDtDefines.LOGGER.LogErrorException(ex);
                                    this.IsSourceInvalid = true;
                                }
                            }
                            else
                            {
                                this.IsSourceInvalid = true;
                            }
                            // IsSourceInvalid may still be true from an earlier call, and then the
                            // source is cleared here as well. CompletedSourceUpdate later finds
                            // the flag set once no requests remain, and reloads starting from the
                            // current page.
                            if (this.IsSourceInvalid)
                            {
                                this.m_loadedPageFlags.Reset(0);
                                this.Context.SourceManager.ClearSource();
                            }
                            this.m_updatePageSettingsList = null;
                        }

                        // A positive Count means the flag set still tracks pages. Update receives
                        // false together with UpdateAnnotaionAsync as the per-page loader. When
                        // Check(true) then reports true, the set is reset to zero pages, so later
                        // calls skip this block until something resizes it to the page count.
                        if (0 < this.m_loadedPageFlags.Count)
                        {
                            this.m_loadedPageFlags.Update(false, new Func<int, bool>(this.Context.SourceManager.UpdateAnnotaionAsync));
                            if (this.m_loadedPageFlags.Check(true))
                            {
                                this.m_loadedPageFlags.Reset(0);
                            }
                        }
                    }
                    else
                    {
                        // With zero pages there is nothing to load. The source, any pending
                        // page-change list and the flags are all cleared.
                        this.Context.SourceManager.ClearSource();
                        this.m_updatePageSettingsList = null;
                        this.m_loadedPageFlags.Reset(0);
                    }
                }

                #endregion
            }
            finally
            {
                //ログ出力：ファンクション終了
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationStatusFunction." + CIwLogger.GetMethodName());
            }
        }

        #endregion

        #region インターナル
        /// <summary>
        /// コールバック登録処理
        /// </summary>
        /// <param name="i_callback">コールバックインターフェイス</param>
        /// <remarks>コールバックを弱参照で登録する。</remarks>
        //---------------------------------------------------------------------
        internal void AddCallback(IFunctionCallback i_callback)
        {
            //----- 登録リストに弱参照の参照を追加 -----
            this.m_callbacks.Add(new WeakReference(i_callback));
        }

        /// <summary>
        /// ステータスの初期化を行う
        /// </summary>
        //---------------------------------------------------------------------
        internal void Initialize()
        {
            // Must run before anything that uses AnnotationExecutor or the handler queue. The
            // executor receives m_settledSignatureWhenInsertInitialValue as it stands at this
            // moment. InitializeIsSettledSignatureWhenInsert therefore has to be called first for
            // its result to reach the executor's constructor.
            try
            {
                //----- ログ出力：ファンクション開始 -----
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());

                #region ほかの仕組みを使う

                this.m_signatureVerifiedEventHandlerQueue = new List<EventHandler<CDtSignatureVerifyEventArgs>>();

                #endregion

                #region アノテーションソースを初期化

                // The same two collection instances go to the executor here and to
                // CreateSourceManager later, so the executor and the source manager are given one
                // shared pair of collections.
                this.AnnotationSourceCollection = new ObservableCollection<CDtAbstractAnnotationInfo>();
                this.SignatureSourceCollection = new ObservableCollection<CDtSignatureData>();

                #endregion

                #region アノテーション実行

                this.AnnotationExecutor = new CDtAnnotationExecutor(this.Context, this.AnnotationSourceCollection, this.SignatureSourceCollection,
                                                                    this.m_settledSignatureWhenInsertInitialValue);
                // Subscribed with a new delegate instance. dispose removes a delegate built from
                // the same method and target, and delegate equality matches it.
                this.AnnotationExecutor.SignatureEdit.TemporarySignatureSettled +=
                    new EventHandler(this.TemporarySignatureSettledEventHandler);
                
                #endregion
            }
            finally
            {
                //----- ログ出力：ファンクション終了 -----
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// フォーカスの初期化を行う
        /// </summary>
        //---------------------------------------------------------------------
        internal void InitializeFocus()
        {
            try
            {
                //----- ログ出力：ファンクション開始 -----
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());

                #region UI流用

                // Focus moves to the work pane at most once per activation. The flag is set here
                // and cleared by InitializeModeChange. UpdateUndoRedoResult also sets it when it
                // reselects restored annotations, which suppresses this step.
                if (this.Common.IsFinishedLaunch && !this.m_isInitializeFocus)
                {
                    this.UI.FocusToWorkPane();
                    this.m_isInitializeFocus = true;
                }

                #endregion
            }
            finally
            {
                //----- ログ出力：ファンクション終了 -----
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// モード変更時の初期化を行う。
        /// </summary>
        //---------------------------------------------------------------------
        internal void InitializeModeChange()
        {
            // Called on each entry into the mode and paired with FinalizeModeChange, which undoes
            // the listening, font and source state set here. The steps run in order: reset flags,
            // reset the executor and caches, build or refresh the source manager, switch to
            // annotation selection, start shared listening, then cache and blank the PDF default
            // fonts.
            try
            {
                //----- ログ出力：ファンクション開始 -----
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());

                #region UI流用

                this.m_isInitializeFocus = false;
                this.m_isPageChangedDuringUndoRedo = false;

                #endregion

                #region アノテーション

                this.AnnotationExecutor.InitializeModeChange();
                // PDFModel can be null, so the manuscript text cache is cleared only when a model
                // exists. ResetSearchPages runs in either case.
                if (null != this.Context.PDFModel)
                {
                    //原稿テキストキャッシュ削除
                    this.Context.PDFModel.ClearManuscriptTextCache();
                }
                this.AnnotationExecutor.ResetSearchPages();
                #endregion

                #region ソースマネージャ

                // InitializeSourceManager checks Common.IsOpened first, so before a document is
                // open this step changes nothing.
                this.InitializeSourceManager();

                #endregion

                #region ビヘイビア

                this.CurrentEditMode = DtEditMode.SelectAnnotation;

                #endregion

                #region 共通制御
                // Balanced by StopListening in FinalizeModeChange.
                this.Common.StartListening();
                #endregion

                #region PDF出力フォント

                // setPDFDefaultFont caches only while both cached names are null. If the PDF model
                // is missing here, Opend caches the fonts once a document opens. If the caching
                // already happened here, Opend's call finds both caches filled and leaves them
                // alone.
                this.setPDFDefaultFont();

                #endregion
            }
            finally
            {
                //----- ログ出力：ファンクション終了 -----
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ドキュメントが開いた時にステータス固有の初期化を行います。
        /// </summary>
        //---------------------------------------------------------------------
        internal void Opend()
        {
            try
            {
                //----- ログ出力：ファンクション開始 -----
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());

                #region PDF出力フォント

                // Repeats only the font-caching step of InitializeModeChange. The both-null check
                // inside setPDFDefaultFont keeps the names cached earlier in the activation.
                this.setPDFDefaultFont();

                #endregion
            }
            finally
            {
                //----- ログ出力：ファンクション終了 -----
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ソースマネージャーが作成した後にイベントを設定する。
        /// </summary>
        //---------------------------------------------------------------------
        internal void ReflectSourceManagerEventHandler()
        {
            try
            {
                //----- ログ出力：ファンクション開始 -----
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());

                #region ほかの仕組みを使う

                // Attaches the handlers that the SignatureVerified add accessor queued while no
                // source manager existed. The queue is then cleared, so a second call does not
                // attach them twice. Without a source manager the queue is kept for a later call.
                if (null != this.Context.SourceManager)
                {
                    if (0 < this.m_signatureVerifiedEventHandlerQueue.Count)
                    {
                        foreach (var del in this.m_signatureVerifiedEventHandlerQueue)
                        {
                            this.Context.SourceManager.SignatureVerified += del;
                        }

                        this.m_signatureVerifiedEventHandlerQueue.Clear();
                    }
                }

                #endregion
            }
            finally
            {
                //----- ログ出力：ファンクション終了 -----
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// アノテーション データ更新完了通知プロセスを管理対象に登録する。
        /// </summary>
        internal void RegisterManageProc()
        {
            try
            {
                //----- ログ出力：ファンクション開始 -----
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());

                // Registers the "UpdateCurrentPageAnnotaion" process under the
                // LaunchDisplayFinished section. InitializeSourceManager completes it when it
                // starts no current-page load, and CompleteAnnoUpdateProcHandler completes it when
                // the current page's load finishes.
                this.m_procManager.RegisterManageProc("UpdateCurrentPageAnnotaion", DtProcSection.LaunchDisplayFinished);
            }
            finally
            {
                //----- ログ出力：ファンクション終了 -----
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ソースマネージャーで 画像データ更新完了通知を管理する。
        /// </summary>
        internal void ReflectSourceManagerCompleteAnnoUpdateProcHandler()
        {
            try
            {
                //----- ログ出力：ファンクション開始 -----
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());

                #region UI流用

                if (this.Context.SourceManager != null)
                {
                    // Each call adds one more subscription.
                    // RemoveSourceManagerCompleteAnnoUpdateProcHandler removes it, and dispose
                    // calls that remover.
                    this.Context.SourceManager.CompleteAnnoUpdateProc += this.CompleteAnnoUpdateProcHandler;
                }

                #endregion
            }
            finally
            {
                //----- ログ出力：ファンクション終了 -----
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// ソースマネージャを初期化します。
        /// </summary>
        //---------------------------------------------------------------------
        internal void InitializeSourceManager()
        {
            try
            {
                //----- ログ出力：ファンクション開始 -----
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());

                #region 初期化
                // Nothing happens until a document is open. The source manager is created once,
                // over the shared collections, and reused by later calls.
                if (this.Common.IsOpened)
                {
                    if (this.Context.SourceManager == null)
                    {
                        this.Context.CreateSourceManager(this.AnnotationSourceCollection, this.SignatureSourceCollection);
                    }

                    // Loading is set up only for editable documents. The flags are sized to the
                    // page count with every page false. The current page is requested at once only
                    // while the annotation or signature navigation tab is showing.
                    if (this.Common.CanEdit)
                    {
                        m_isUpdateCurrentPageAnnotaion = false;
                        if (0 < this.Common.PageCount)
                        {
                            this.m_loadedPageFlags.Reset(this.Common.PageCount, false);
                            if (this.Context.SourceManager != null && this.isAnnotaionOrSignatureTabVisible())
                            {
                                this.updateCurrentPageAnnotation();
                                this.m_isUpdateCurrentPageAnnotaion = true;
                            }
                        }
                        // When no current-page load was started here, the managed process is
                        // completed immediately, because CompleteAnnoUpdateProcHandler has no such
                        // load to report.
                        if (!this.m_isUpdateCurrentPageAnnotaion)
                        {
                            this.m_procManager.CompleteManageProc("UpdateCurrentPageAnnotaion");
                        }

                        // SourceUpdate is queued from here only after
                        // UpdateSourceForLaunchDisplayFinished has set its flag. Before that, that
                        // method does the queuing itself.
                        if (this.Common.LaunchDisplayFinished && this.m_isUpdateSourceForLaunchDisplayFinished && 0 < this.Common.PageCount &&
                            this.Context.SourceManager != null)
                        {
                            //Dispatcher（シェルスレッド）を使用したソース非同期更新を行う
                            UI.Dispatcher.BeginInvoke(new Action(this.SourceUpdate), DispatcherPriority.Loaded);
                        }
                    }
                }
                #endregion
            }
            finally
            {
                //----- ログ出力：ファンクション終了 -----
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 電子署名挿入後に確定するかを初期化する
        /// </summary>
        internal void InitializeIsSettledSignatureWhenInsert()
        {
            try
            {
                //----- ログ出力：ファンクション開始 -----
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());

                // Before Initialize has built the executor with its signature editor, the
                // GetFixedSealSize system setting is stored for Initialize to pass to the
                // executor's constructor. After that, the executor reinitializes its own value.
                if (this.AnnotationExecutor == null || this.AnnotationExecutor.SignatureEdit == null)
                {
                    this.m_settledSignatureWhenInsertInitialValue = this.Context.SystemSettingsManager.GetFixedSealSize();
                }
                else
                {
                    this.AnnotationExecutor.InitializeIsSettledSignatureWhenInsert();
                }
            }
            finally
            {
                //----- ログ出力：ファンクション終了 -----
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// アノテーション追加に伴う事前処理
        /// </summary>
        /// <param name="i_annotationType">アノテーションタイプ</param>
        /// <param name="i_annotationData">アノテーションデータ</param>
        //---------------------------------------------------------------------
        internal void PrepareAddAnnotation(AnnotationTypes i_annotationType, object i_annotationData)
        {
            try
            {
                // The selection is cleared before the helper prepares the new annotation, so an
                // insertion never starts with other annotations selected. The false argument
                // matches the one used elsewhere when in insert mode.
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());

                // 追加前にすべてのアノテーションの選択を解除する
                this.AnnotationExecutor.UnSelectAll(false);

                CDtAnnotationCurrentModeChangeHelper.PrepareAddAnnotation(i_annotationType, i_annotationData, this.Context);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 署名挿入に伴う事前処理
        /// </summary>
        /// <param name="i_annotationType">アノテーションタイプ</param>
        /// <param name="i_annotationData">アノテーションデータ</param>
        //---------------------------------------------------------------------
        internal void PrepareAddSignature(AnnotationTypes i_annotationType, object i_annotationData)
        {
            try
            {
                // Follows the same order as PrepareAddAnnotation but calls the signature
                // preparation helper.
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());

                // 追加前にすべてのアノテーションの選択を解除する
                this.AnnotationExecutor.UnSelectAll(false);

                CDtAnnotationCurrentModeChangeHelper.PrepareAddSignature(i_annotationType, i_annotationData, this.Context);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 保存完了時の処理
        /// </summary>
        // ------------------------------------------------------------------------------
        internal void UpdateSaveFinished()
        {
            try
            {
                //----- ログ出力：ファンクション開始 -----
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());

                // After a save, both lists are rebuilt from the source manager, and then the
                // selected annotation is refreshed with the ZIndex key. The rebuild reads
                // Context.SourceManager without a null check, so a source manager has to exist
                // when this runs.
                this.updateAnnotationAndSignatureList();

                //----- ダイナミックに変更した設定の補完 -----
                this.AnnotationExecutor.UpdateSelectedAnnotation(DtUpdateSelecionKey.ZIndex);
            }
            finally
            {
                //----- ログ出力：ファンクション終了 -----
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// UI.Dispacheを用いてソースを更新する
        /// </summary>
        internal void UpdateSourceForLaunchDisplayFinished()
        {
            try
            {
                //----- ログ出力：ファンクション開始 -----
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());

                // Acts only when a document is open and editable and the launch display has
                // finished.
                if (this.Common.IsOpened && this.Common.CanEdit && this.Common.LaunchDisplayFinished)
                {
                    if (0 < this.Common.PageCount && this.Context.SourceManager != null)
                    {
                        // The current-page load is skipped if InitializeSourceManager already
                        // requested it. The full SourceUpdate is queued at Loaded priority in
                        // either case.
                        if(!m_isUpdateCurrentPageAnnotaion)
                        {
                            this.updateCurrentPageAnnotation();
                        }
                        //Dispatcher（シェルスレッド）を使用したソース非同期更新を行う
                        UI.Dispatcher.BeginInvoke(new Action(this.SourceUpdate), DispatcherPriority.Loaded);
                    }
                    // With zero pages, or with a single page while the annotation or signature tab
                    // is visible, the "UpdateAllPageAnnotaion" process is completed here.
                    if(this.Common.PageCount == 0 || (1 == this.Common.PageCount && this.isAnnotaionOrSignatureTabVisible()))
                    {
                        this.m_procManager.CompleteManageProc("UpdateAllPageAnnotaion");
                    }
                    // From now on InitializeSourceManager also queues SourceUpdate itself whenever
                    // its other conditions hold.
                    this.m_isUpdateSourceForLaunchDisplayFinished = true;
                }
            }
            finally
            {
                //----- ログ出力：ファンクション終了 -----
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 付箋アノテーション(テキスト付箋、音声付箋)の色設定を初期化する
        /// </summary>
        //---------------------------------------------------------------------
        internal void UpdateStickyNotePropertyForLaunchDisplayFinished()
        {
            try
            {
                //----- ログ出力：ファンクション開始 -----
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());

                // Text and sound settings are loaded separately from the settings manager, and
                // each goes through the same sticky-note color helper, text first.
                CDtAbstractAnnotationSettings textAnnotationSettings = CDtAnnotationConfigUtility.LoadConfigAnnotation(this.Context.SettingsManager, AnnotationTypes.Text);

                // テキスト注釈の色設定を読み込む(テキスト付箋システム設定から取得する)
                CDtAnnotationCurrentModeChangeHelper.SetStickyNoteColorSettings(this.Context, textAnnotationSettings);

                CDtAbstractAnnotationSettings voiceTextAnnotationSettings = CDtAnnotationConfigUtility.LoadConfigAnnotation(this.Context.SettingsManager, AnnotationTypes.Sound);

                // 音声付箋の色設定を読み込む(音声付箋システム設定から取得する)
                CDtAnnotationCurrentModeChangeHelper.SetStickyNoteColorSettings(this.Context, voiceTextAnnotationSettings);
            }
            finally
            {
                //----- ログ出力：ファンクション終了 -----
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// アノテーション設定のプロパティの変更をハンドリングする
        /// </summary>
        //---------------------------------------------------------------------
        internal void ChangedCurrentProperty(string i_propertyName)
        {
            // Only the "CurrentAnnotationSettings" name is handled; any other name is ignored. The
            // settings manager is told about the new settings first, even when they are null.
            if ("CurrentAnnotationSettings" == i_propertyName)
            {
                // アノテーションの設定変更をマネージャーに通知
                this.Context.SettingsManager.SetAnnotationSettings(this.CurrentAnnotationSettings);

                if (null != this.CurrentAnnotationSettings)
                {
                    // Stamp data is rebuilt only in insert mode or with exactly one selected
                    // annotation. The two e-seal types save text stamp data to the temporary path.
                    // The image type saves image stamp data. Both replace the impression stamp
                    // held by the user data manager.
                    if (this.CurrentEditMode == DtEditMode.InsertAnnotation || this.AnnotationExecutor.GetSelectedAnnotationCount(false) == 1)
                    {
                        if (this.CurrentAnnotationType == AnnotationTypes.ESeal || this.CurrentAnnotationType == AnnotationTypes.TemporaryESeal)
                        {
                            //印影アノテーションの設定
                            CDtStampData impressionStampData = CDtUserStampDataUtility.SaveToTextStampData(
                                this.CurrentAnnotationSettings, this.Common.TemporaryPath);
                            //印影
                            this.Context.UserDataManager.ReplaceImpressionStampData(impressionStampData);
                        }
                        else if (this.CurrentAnnotationType == AnnotationTypes.Image)
                        {
                            // The stamp is built from the object returned by Clone, and the
                            // missing preview size is filled in on that object rather than on
                            // CurrentAnnotationSettings.
                            CDtImageAnnotationSettings imageSettings = (this.CurrentAnnotationSettings as CDtImageAnnotationSettings).Clone();

                            // Without an image source no stamp is replaced. An empty PreviewSize
                            // is first measured from SourceFile so the saved stamp carries a size.
                            if (null != imageSettings.ImageSource)
                            {
                                //サイズが取得できていない場合
                                if (imageSettings.PreviewSize.IsEmpty)
                                {
                                    imageSettings.PreviewSize = CDtAnnotationUIUtility.GetImageSize(imageSettings.SourceFile);
                                }
                                //画像アノテーションの設定
                                CDtStampData impressionStampData = CDtUserStampDataUtility.SaveToImageStampData(
                                    imageSettings, this.Common.TemporaryPath);
                                //印影
                                this.Context.UserDataManager.ReplaceImpressionStampData(impressionStampData);
                            }
                        }
                    }

                    // 付箋アノテーション(テキスト付箋、音声付箋)色変更処理
                    if (this.CurrentAnnotationType == AnnotationTypes.Text || this.CurrentAnnotationType == AnnotationTypes.Sound)
                    {
                        // 選択された注釈の色設定を現在の設定に反映する
                        CDtAnnotationCurrentModeChangeHelper.SetStickyNoteColorSettings(this.Context, this.CurrentAnnotationSettings);
                    }
                }
            }
        }

        /// <summary>
        /// アノテーションの設定状態の変更をハンドリングする
        /// </summary>
        //---------------------------------------------------------------------
        internal void ChangedStateAnnotationSettings(AnnotationTypes i_changedAnnotationType, DtAnnotationSettingsState i_changedState)
        {
            // Only the Initialized state triggers work. The annotation configuration is then
            // reloaded into the settings manager, using the author name from the system settings.
            if (DtAnnotationSettingsState.Initialized == i_changedState)
            {
                // アノテーション設定を読み込む
                CDtAnnotationConfigUtility.LoadConfigAnnotation(CDtAnnotationStatusHelper.GetSystemSettingAuthorName(this.Context), this.Context.SettingsManager);
            }
        }

        /// <summary>
        /// 文書の編集をコールバック対象に通知する。
        /// </summary>
        //---------------------------------------------------------------------
        internal void ExecuteDocumentChange(CDtChangeEventArgs i_args)
        {
            // Reacts only in annotation or signature mode, with a source manager and a non-null
            // page-settings list. Any other change is ignored here.
            if (this.Common.IsCurrentEditMode("Annotation") ||
                this.Common.IsCurrentEditMode("Signature"))
            {
                if (null != this.Context.SourceManager)
                {
                    if (null != i_args.PageSettingsList)
                    {
                        // The page-edited notifier is handed the UI dispatcher before the flag
                        // bookkeeping runs.
                        this.m_pageEdited.BiginInvokePageEditedEvent(UI.Dispatcher);

                        #region UI流用
                        // The flags are first adjusted for deleted, added and moved pages. When
                        // the source manager is refusing asynchronous work, pages updated in place
                        // keep their loaded state.
                        this.updateInfluencePagesAnnotationByModelChange(i_args.PageSettingsList, this.Context.SourceManager.IsRefusingAsync);
                        #endregion

                        //ソース更新可能であれば非同期更新を実施
                        if (!this.Context.SourceManager.IsRefusingAsync)
                        {
                            // ToList copies the page-settings list, so SourceUpdate later works on
                            // its own list rather than the event arguments. Only the latest list
                            // is kept: a second change before SourceUpdate runs replaces the
                            // first.
                            m_updatePageSettingsList = i_args.PageSettingsList.ToList<CDtPageChangeSettings>();

                            // 画面描画処理と競合するため、LoadedにしてCPDFLの処理を最後に回す
                            UI.Dispatcher.BeginInvoke(new Action(SourceUpdate), DispatcherPriority.Loaded);
                        }

                        // The executor's search reset for the edited pages runs whether or not an
                        // update was queued.
                        this.AnnotationExecutor.ConfirmEditedPagesSearchReset(i_args.PageSettingsList);
                    }
                }
            }
        }
        #endregion

        #region 署名用窓口

        #region パブリック

        /// <summary>
        /// 署名モードを開く
        /// </summary>
        //---------------------------------------------------------------------
        internal void OpenSignatureMode()
        {
            try
            {
                //ログ出力：ファンクション開始
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());

                // EditorBehaviorに通知するため、「PreviewMouseDown」以外でモード切り替え処理をやるなら、
                // フォーカスを EditorBehavior に渡しておく必要があります。
                this.UI.FocusToWorkPane();
                this.UI.ChangeMode("Signature");
            }
            finally
            {
                //ログ出力：ファンクション終了
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }
   
        /// <summary>
        /// 署名モードの表示ができるかどうかチェック
        /// </summary>
        /// <returns>判定結果</returns>
        //---------------------------------------------------------------------
        internal bool CanOpenSignatureMode()
        {
            bool re = false;

            // Signature mode can open only from annotation mode, on a valid and editable document
            // that has a PDF model and at least one page.
            if (this.Common.IsValid && this.Common.IsCurrentEditMode("Annotation") &&
                this.Common.IsEditableDocument && this.Context.PDFModel != null && 0 < this.Common.PageCount)
            {
                re = true;
            }
            return re;
        }

        /// <summary>
        /// 署名モードに切り替える準備の操作をする
        /// </summary>
        //---------------------------------------------------------------------
        internal void PrepareChangeSignatureMode()
        {
            if (!this.Common.DisplayedAnnotation)
            {
                // アノテーションが非表示の場合は、メッセージを表示して表示状態にする
                CDtMessageBox.ShowMessageBox("MG_ANO_0145", new string[] { string.Empty });
                // Annotations are made visible only after the message box returns, so the switch
                // to signature mode always continues with annotations shown.
                this.Common.DisplayedAnnotation = true;

            }
        }

        /// <summary>
        /// 署名モードを閉じる
        /// </summary>
        //---------------------------------------------------------------------
        internal void CloseSignatureMode()
        {
            try
            {
                //ログ出力：ファンクション開始
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
                // EditorBehaviorに通知するため、「PreviewMouseDown」以外でモード切り替え処理をやるなら、
                // フォーカスを EditorBehavior に渡しておく必要があります。
                this.UI.FocusToWorkPane();
                this.UI.ReturnMode();
            }
            finally
            {
                //ログ出力：ファンクション終了
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// ページを回転します。
        /// </summary>
        /// <param name="i_rotateAngle">回転量</param>
        //---------------------------------------------------------------------
        internal void RotateCurrentPage(DtRotateAngle i_rotateAngle)
        {
            // Rotation and its check are delegated unchanged to the shared edit commands on
            // Common.
            this.Common.EditCommands.RotateCurrentPageExecute(i_rotateAngle);
        }

        /// <summary>
        /// 現在のページを回転できるかどうかを取得する。
        /// </summary>
        /// <returns>回転できるかどうか</returns>
        //---------------------------------------------------------------------
        internal bool CanRotateCurrentPage()
        {
            return this.Common.EditCommands.CanRotateCurrentPageExecute();
        }

        #region プライベート

        #region プロパティ
        
        /// <summary>
        /// 現在のモードがアノテーション追加モードならtrue、それ以外の場合はfalseを返す
        /// </summary>
        //---------------------------------------------------------------------
        internal bool IsCurrentInsertMode
        {
            get
            {
                // CDtAnnotationStatusHelper decides this from the context.
                // changeSelectModeExecute, switchInsertSequenceModeExecute and ChangingCurrentPage
                // all branch on it.
                return CDtAnnotationStatusHelper.IsInsertMode(this.Context);
            }
        }
        #endregion

        /// <summary>
        /// ドキュメントが開いた後、初期化イベント
        /// </summary>
        //---------------------------------------------------------------------
        internal void FinishedLaunch()
        {
            #region フォーカス初期化

            // InitializeFocus acts only once per activation and only after launch has finished, so
            // repeated calls have no further effect.
            this.InitializeFocus();

            #endregion
        }
        /// <summary>
        /// 表示画像が変更された時の処理
        /// </summary>
        // ------------------------------------------------------------------------------
        internal void ChangedCurrentImage()
        {
            // UpdateUndoRedoResult sets this flag when it changed the page. The restored item is
            // brought into view once the new image is shown, and the flag is then cleared so
            // ordinary page changes do not trigger it.
            if (this.m_isPageChangedDuringUndoRedo)
            {
                //Undo/Redo操作中のページ変更による画面の移動
                this.AnnotationExecutor.ExecuteDelayBringIntoView();

                //ページ変更フラグクリア
                this.m_isPageChangedDuringUndoRedo = false;
            }

            //定型句を出力するコンテキストメニューの表示を抑制するフラグをクリア
            this.AnnotationExecutor.CancelCreateFavoriteAnnotationSuppression();
        }

        /// <summary>
        /// 現在のページが変更中した時の処理
        /// </summary>
        // ------------------------------------------------------------------------------
        internal void ChangingCurrentPage()
        {
            // With pages and a PDF model, the selection is cleared before leaving the page,
            // passing false in insert mode and true otherwise.
            if (0 < this.Common.PageCount)
            {
                if (null != this.Context.PDFModel)
                {
                    if (this.IsCurrentInsertMode)
                    {
                        this.AnnotationExecutor.UnSelectAll(false);
                    }
                    else
                    {
                        this.AnnotationExecutor.UnSelectAll(true);
                    }
                    // ページが変更する直前に現在のページのアノテーション情報を読み込む
                    if (null != this.Context.SourceManager && null == this.m_updatePageSettingsList && this.m_loadedPageFlags.Check(this.Common.CurrentPageIndex, false))
                    {
                        // The page being left is requested only when no page-change list is
                        // waiting for SourceUpdate and Check reports its flag as false. A page
                        // whose load is already recorded is therefore not requested again.
                        this.m_loadedPageFlags.Update(new List<int>() { this.Common.CurrentPageIndex }, this.Context.SourceManager.UpdateAnnotaionAsync);
                    }
                    // Search results are cleared on every page change that has pages and a model,
                    // whether or not a load was requested.
                    this.AnnotationExecutor.ClearSearchResult();
                }
            }
            else
            {
                // With zero pages, the mode falls back to annotation selection with no settings.
                // The override cursor is set with null and AnnotationTypes.Unknown.
                this.AnnotationExecutor.UnSelectAll(true);
                this.CurrentEditMode = DtEditMode.SelectAnnotation;
                this.CurrentAnnotationSettings = null;
                this.UI.SetOverrideCursor(null, AnnotationTypes.Unknown);
            }
        }

        /// <summary>
        /// 現在のページの回転角度の検索ポインタを初期化する。
        /// </summary>
        internal void ChangedCurrentPageAngle()
        {
            // A page-angle change only reinitializes the executor's search pointer; the flags and
            // sources are untouched.
            AnnotationExecutor.InitializeSearchPointer();
        }

        /// <summary>
        /// 表示アノテーションが変更された時の処理
        /// </summary>
        // ------------------------------------------------------------------------------
        internal void ChangedDisplayAnnotation()
        {
            // A pending insertion is cancelled first, and then the selection is cleared with true.
            this.CancelAddAnnotation();
            this.AnnotationExecutor.UnSelectAll(true);
        }

        /// <summary>
        /// アノテーションの追加をキャンセルする
        /// </summary>
        // ------------------------------------------------------------------------------
        internal void CancelAddAnnotation()
        {
            // When the helper reports that no cancellation was needed, the method returns early
            // and the finally block still logs the end. Only a real cancellation notifies
            // callbacks of "CurrentAnnotationSettings".
            try
            {
                //ログ出力：ファンクション開始
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());

                // キャンセル処理が必要なかったら、終わり
                if (!CDtAnnotationCurrentModeChangeHelper.CancelAddAnnotation(this.Context))
                {
                    return;
                }

                this.notifyPropertyChanged("CurrentAnnotationSettings");
            }
            finally
            {
                //ログ出力：ファンクション終了
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }


        /// <summary>
        /// Undo/Redo操作後のデータ更新
        /// </summary>
        // ------------------------------------------------------------------------------
        internal bool UpdateUndoRedoResult(CDtAnnotationUndoRedoCommandResult i_result)
        {
            // Returns true only when the result moved to another page. In that case bringing the
            // item into view is deferred to ChangedCurrentImage.
            bool re = false;
            try
            {
                //ログ出力：ファンクション開始
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_result);

                // A null result skips every step, and false is returned.
                CDtAnnotationUndoRedoCommandResult result = i_result as CDtAnnotationUndoRedoCommandResult;

                if (null != result)
                {
                    if (null != this.Context.SourceManager)
                    {
                        // A result with deletions removes annotations group by group, passing each
                        // group's Key and its members to RemoveAnnotation. Otherwise the listed
                        // annotations are updated in place.
                        if (result.HasDeleteAnnotationList)
                        {
                            //----- ページから削除 -----
                            foreach (var item in result.DeleteAnnotationInfoList)
                            {
                                this.Context.SourceManager.RemoveAnnotation(item.Key, item.ToList());
                            }
                        }
                        else
                        {
                            //----- アノテーションを更新 -----
                            this.Context.SourceManager.UpdateAnnotation(result.UpdateAnnotationInfoList);
                        }
                    }

                    #region UI流用

                    // Changing pages sets m_isPageChangedDuringUndoRedo, so ChangedCurrentImage
                    // brings the restored item into view after the new page is shown. On the same
                    // page, the current page is brought into view at once.
                    if (this.Common.CurrentPageIndex != result.CurrentPageIndex)
                    {
                        this.Common.SetCurrentPageWithSelectPage(result.CurrentPageIndex);
                        this.m_isPageChangedDuringUndoRedo = true;
                        re = true;
                    }
                    else
                    {
                        //----- ページの編集情報の表示 -----
                        this.Common.BringIntoViewCurrentPage();
                    }

                    #endregion

                    //編集ページに通知
                    this.m_pageEdited.NotifyPageEditedEvent();

                    //検索リセット対象ページをクリア
                    this.AnnotationExecutor.ConfirmEditedAnnotationsSearchReset();

                    // Restored selections are selected again, and focus initialization is marked
                    // done so InitializeFocus does not move focus afterwards. Without a selection
                    // everything is deselected and the settings are cleared.
                    if (null != result.SelectedAnnotationInfoList)
                    {
                        this.AnnotationExecutor.SelectUndoRedoAnnotation(result, this.m_isPageChangedDuringUndoRedo);

                        this.m_isInitializeFocus = true;
                    }
                    else
                    {
                        this.AnnotationExecutor.UnSelectAll(true);
                        this.CurrentAnnotationSettings = null;
                    }

                    // 復元したアノテーション項目の選択結果より、モードを変更する
                    if (null == result.SelectedTextPropertySettings)
                    {
                        // The mode is adjusted only when no text-property settings were restored.
                        // In signature mode after a result without deletions, it becomes
                        // SelectTemporarySignature and settle-on-insert is turned off. Either
                        // manuscript mode falls back to SelectManuscript. Grab is kept. Any other
                        // mode becomes SelectAnnotation.
                        if (this.Common.IsCurrentEditMode("Signature") && !result.HasDeleteAnnotationList)
                        {
                            // 電子署名編集モード
                            this.CurrentEditMode = DtEditMode.SelectTemporarySignature;
                            this.AnnotationExecutor.IsSettledSignatureWhenInsert = false;
                        }
                        else if (CurrentEditMode == DtEditMode.SelectManuscript || CurrentEditMode == DtEditMode.InsertManuscript)
                        {
                            CurrentEditMode = DtEditMode.SelectManuscript;
                        }
                        else if (this.CurrentEditMode != DtEditMode.Grab)
                        {
                            // アノテーションハンドツールモードでない場合は
                            // アノテーションの選択モードにする

                            // アノテーション編集モード
                            this.CurrentEditMode = DtEditMode.SelectAnnotation;
                        }
                    }
                }
            }
            finally
            {
                //ログ出力：ファンクション終了
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", re);
            }
            return re;
        }


        /// <summary>
        /// 現在のアノテーション設定を設定する。
        /// 共通関数・アノテーション処理で使用
        /// </summary>
        /// <param name="i_type">アノテーションタイプ</param>
        // ------------------------------------------------------------------------------
        internal void SetCurrentAnnotationSettings(AnnotationTypes i_type)
        {
            // Ignored in protection mode. Otherwise the helper receives the type, the context and
            // the executor's current selection.
            if (!this.Common.IsProtectionMode)
            {
                CDtAnnotationCurrentModeChangeHelper.SetCurrentAnnotationSettings(i_type, this.Context, this.AnnotationExecutor.Selection);
            }
        }

        /// <summary>
        /// モード変更に向けた後始末
        /// </summary>
        // ------------------------------------------------------------------------------
        internal void FinalizeModeChange()
        {
            //----- モード変更時の後始末 -----
            this.AnnotationExecutor.DecideEditingText();

            // Pending text is committed first, then an insertion in progress is cancelled, and
            // only after that is the selection cleared.
            if (this.AnnotationExecutor.IsInsertTracking)
            {
                this.CancelAddAnnotation();
            }
            this.AnnotationExecutor.UnSelectAll(true);

            if (null != this.Context.PDFModel)
            {
                // The names cached by setPDFDefaultFont are written back. The caches are then
                // cleared, so the next InitializeModeChange or Opend caches afresh.
                this.Context.PDFModel.SetDefaultFontName(true, this.m_cacheHorizontalDefaultFont);
                this.Context.PDFModel.SetDefaultFontName(false, this.m_cacheVerticalDefaultFont);
            }

            this.m_cacheHorizontalDefaultFont = null;
            this.m_cacheVerticalDefaultFont = null;
            this.CurrentAnnotationSettings = null;

            this.m_isPageChangedDuringUndoRedo = false;

            // The executor's own teardown runs after the shared settings and undo/redo flag are
            // cleared.
            this.AnnotationExecutor.FinalizeModeChange();

            #region 状態を初期化

            // Balances StartListening in InitializeModeChange.
            this.Common.StopListening();

            #endregion

            // Clearing the source also resets IsSourceInvalid, so the next activation does not
            // start with a forced rebuild. The flags are reset to zero pages even without a source
            // manager.
            if (null != this.Context.SourceManager)
            {
                this.Context.SourceManager.ClearSource();
                this.IsSourceInvalid = false;
            }
            this.m_loadedPageFlags.Reset(0);
        }

        /// <summary>
        /// ソースマネージャーの完了を遮断する。
        /// </summary>
        internal void RemoveSourceManagerCompleteAnnoUpdateProcHandler()
        {
            try
            {
                //----- ログ出力：ファンクション開始 -----
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
                #region UI流用

                if (this.Context.SourceManager != null)
                {
                    this.Context.SourceManager.CompleteAnnoUpdateProc -= this.CompleteAnnoUpdateProcHandler;
                }

                #endregion
            }
            finally
            {
                //----- ログ出力：ファンクション終了 -----
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 文字列選択モードをキャンセルしてアノテーションモードに戻す
        /// </summary>
        // ------------------------------------------------------------------------------
        internal void CancelSelectAreaMode()
        {
            CDtAnnotationCurrentModeChangeHelper.CancelSelectAreaMode(this.Context);
        }

		/// <summary>
        /// ソースの更新を要求する
        /// </summary>
        // ------------------------------------------------------------------------------
		internal void RequiredSourceUpdate()
		{
            // Marks an update as running. CompletedSourceUpdate recomputes the flag from the
            // source manager's outstanding requests.
            this.IsUpdatingSource = true;
		}


        /// <summary>
        /// ソースの更新を完了する
        /// </summary>
        // ------------------------------------------------------------------------------
        internal void CompletedSourceUpdate(CDtSourceUpdateCompletedEventArgs i_args)
        {
            bool isUpdatingSource = false;
            // The update still counts as running while the source manager has outstanding
            // requests.
            if (this.Context.SourceManager != null && 0 < this.Context.SourceManager.RequestCount)
            {
                isUpdatingSource = true;
            }
            // An invalid source is rebuilt only when no requests remain. The flag is cleared, the
            // source is cleared synchronously through Dispatcher.Invoke, the flags are sized to
            // the page count with every page false, the current page is requested, and a full
            // SourceUpdate is queued. IsUpdatingSource therefore stays true in this case.
            if (!isUpdatingSource && this.IsSourceInvalid)
            {
                this.IsSourceInvalid = false;
                if (this.Context.SourceManager != null)
                {
                    isUpdatingSource = true;
                    this.UI.Dispatcher.Invoke(new Action(this.Context.SourceManager.ClearSource));

                    if (0 < this.Common.PageCount)
                    {
                        this.m_loadedPageFlags.Reset(this.Common.PageCount, false);

                        // The current index is clamped into 0..PageCount-1. With 5 pages, an index
                        // of -1 becomes 0 and an index of 7 becomes 4.
                        int targetPage = this.Common.CurrentPageIndex;
                        targetPage = Math.Max(targetPage, 0);
                        targetPage = Math.Min(targetPage, this.Common.PageCount - 1);

                        this.m_loadedPageFlags.Update(new List<int>() { targetPage }, this.Context.SourceManager.UpdateAnnotaionAsync);

                        //Dispatcher（シェルスレッド）を使用したソース非同期更新を行う
                        UI.Dispatcher.BeginInvoke(new Action(this.SourceUpdate), DispatcherPriority.Loaded);
                    }
                }
            }
            this.IsUpdatingSource = isUpdatingSource;

            // The search page is updated for every annotation completion, whether or not a rebuild
            // happened.
            if (i_args != null && i_args.IsAnnotation)
            {
                AnnotationExecutor.UpdateSearchPage(i_args.PageIndex);
            }
        }

        #endregion

        #region ICommand	実装

        #region 編集モード

        #region アノテーション選択モード
        /// <summary>
        /// 編集モードを切り替えます
        /// </summary>
        //---------------------------------------------------------------------
        private void changeSelectModeExecute(object i_parameter)
        {
            // The command parameter has to be a boxed DtEditMode. It is unboxed before any state
            // changes, so a wrong type stops the command before anything is touched.
            try
            {
                //----- ログ出力：コマンド実行 -----
                CDtDefines.LOGGER.LogCommand(GetType().FullName + "." + CIwLogger.GetMethodName(), "Parameter[{0}]", i_parameter);
                //----- ログ出力：ローカルファンクション開始 -----
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_parameter);

                // i_parameterのパラメータを使用します。
                DtEditMode mode = (DtEditMode)i_parameter;

                //モード変更前に入力途中のテキストを確定する
                this.AnnotationExecutor.DecideEditingText();

                //----- キーボードフォーカスをもたせる -----
                CDtUIUtility.SetFocusPane(DtPane.WorkPane);

                // When in insert mode, the settings are kept only for a sequence insert that still
                // has a selected annotation, taken from the executor for the current type.
                // Otherwise they are cleared. The new mode is set only after the settings.
                if (this.IsCurrentInsertMode)
                {
                    int count = this.AnnotationExecutor.GetSelectedAnnotationCount(false);
                        
                    if ((this.AnnotationExecutor.IsInsertSequence && 0 < count))
                    {
                        CDtAbstractAnnotationSettings annotationSettings = this.AnnotationExecutor.GetAnnotationSettings(this.CurrentAnnotationType);
                        this.CurrentAnnotationSettings = annotationSettings;
                    }
                    else
                    {
                        this.CurrentAnnotationSettings = null;
                    }
                }
                this.CurrentEditMode = mode;
            }
            finally
            {
                //ログ出力：ファンクション終了
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 編集モードが切り替えれればtureを返します。
        /// </summary>
        /// <param name="i_parameter">ActionExecuteの一般的パラメータ</param>
        /// <returns>編集モードが切り替えれればtrue、それ以外の場合はfalse</returns>
        private bool canChangeSelectModeExecute(object i_parameter)
        {
            return canChangeSelectMode();
        }
        #endregion

        #region 原稿テキスト
        private bool canChangeManuscriptTextSelectModeExecute(object i_parameter)
        {
            bool re = false;

            // Protection mode blocks manuscript text selection before the shared check runs.
            if (!this.Common.IsProtectionMode)
            {
                re = canChangeSelectMode();
            }
            return re;
        }

        /// <summary>
        /// 編集モードが切り替えれればtureを返します。
        /// </summary>
        /// <returns>編集モードが切り替えれればtrue、それ以外の場合はfalse</returns>
        private bool canChangeSelectMode()
        {
            bool re = false;

            // Requires annotation mode, at least one page and a PDF model. Both selection-mode
            // commands rely on this check.
            if (this.Common.IsCurrentEditMode("Annotation") && 0 < this.Common.PageCount &&
                this.Context.PDFModel != null)
            {
                re = true;
            }
            return re;
        }
        #endregion
        #region アノテーション

        #region アノテーション一般
        private void switchInsertSequenceModeExecute(object i_parameter)
        {
            try
            {
                //----- ログ出力：ローカルファンクション開始 -----
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_parameter);

                if (this.IsCurrentInsertMode)
                {
                    //モード変更前に入力途中のテキストを確定する
                    this.AnnotationExecutor.DecideEditingText();

                    //----- 選択アノテーションの選択を解除する -----
                    this.AnnotationExecutor.UnSelectAll(false);
                }
            }
            finally
            {
                //----- ログ出力：ローカルファンクション終了 -----
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 「挿入連続モード設定」が切り替えれればtureを返します。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>canSwitch</returns>
        //---------------------------------------------------------------------
        private bool canSwitchInsertSequenceMode(object i_parameter)
        {
            bool canSwitch = false;

            try
            {
                // ※セーフティガード(このメニューの機能はアノテーションモードのときのみ有効)
                if (this.Common.IsCurrentEditMode("Annotation") && this.Common.IsEditableDocument)
                {
                    // An insertion in progress allows the switch by itself. Otherwise the shared
                    // page-edit check decides. Any exception yields false, so the command reports
                    // that it cannot execute.
                    if (this.AnnotationExecutor != null)
                    {
                        canSwitch |= this.AnnotationExecutor.IsInsertTracking;
                    }
                    if (!canSwitch)
                    {
                        canSwitch = this.Common.CanEditPageWithoutModeStatus();
                    }
                }
            }
            catch
            {
                //例外は無視する。
                canSwitch = false;
            }
            return canSwitch;
        }

        /// <summary>
        /// アノテーショングループを作成します。
        /// </summary>
        /// <param name="i_parameter">ActionExecuteの一般的パラメータ</param>
        //---------------------------------------------------------------------
        private void createAnnotationGroupExecute(object i_parameter)
        {
            this.AnnotationExecutor.CreateAnnotationGroup();
        }

        /// <summary>
        /// 「アノテーショングループの作成」が実行可能であればtrueを返します。
        /// </summary>
        /// <param name="i_parameter">i_parameter</param>
        /// <returns>canExecute</returns>
        //---------------------------------------------------------------------
        private bool canCreateAnnotationGroupExecute(object i_parameter)
        {
            bool canExecute = false;

            try
            {
                //プラグイン拡張によりメニューコントロールを共有しているので、アノテーションモード固有のコントロールはガードの設定を行う。
                if (this.Common.IsCurrentEditMode("Annotation") && null != this.AnnotationExecutor)
                {
                    // The executor decides only in annotation mode and when an executor exists.
                    // Any exception from its check is treated as false.
                    canExecute = this.AnnotationExecutor.CanCreateAnnotationGroupExecute();
                }
            }
            catch
            {
                //例外は無視する。
                canExecute = false;
            }
            return canExecute;
        }

        /// <summary>
        /// アノテーショングループの解除を行います。
        /// </summary>
        /// <param name="i_parameter">ActionExecuteの一般的パラメータ</param>
        //---------------------------------------------------------------------
        private void cancelAnnotationGroupExecute(object i_parameter)
        {
            this.AnnotationExecutor.CancelAnnotationGroupExecute();
        }

        /// <summary>
        /// アノテーショングループ解除が実行可能であればtrueを返します。
        /// </summary>
        /// <param name="i_parameter">ActionExecuteの一般的パラメータ</param>
        /// <returns>実行可能であればtrue、それ以外の場合はfalse</returns>
        //---------------------------------------------------------------------
        private bool canCancelAnnotationGroupExecute(object i_parameter)
        {
            bool canExecute = false;

            try
            {
                //プラグイン拡張によりメニューコントロールを共有しているので、アノテーションモード固有のコントロールはガードの設定を行う。
                if (this.Common.IsCurrentEditMode("Annotation") && null != this.AnnotationExecutor)
                {
                    // Same guard as group creation: annotation mode and an executor are required,
                    // and exceptions count as false.
                    canExecute = this.AnnotationExecutor.CanCancelAnnotationGroupExecute();
                }
            }
            catch
            {
                //例外は無視する。
                canExecute = false;
            }
            return canExecute;
        }

        /// <summary>
        /// 署名検証します。
        /// </summary>
        /// <param name="i_parameter">ActionExecuteの一般的パラメータ</param>
        //---------------------------------------------------------------------
        private void inspectWarrantExecute(object i_parameter)
        {
            this.AnnotationExecutor.InspectWarrantExecute(i_parameter);
        }

        /// <summary>
        /// 「署名検証」が実行可能であればtrueを返します。
        /// </summary>
        /// <param name="i_parameter">ActionExecuteの一般的パラメータ</param>
        /// <returns>実行可能であればtrue、それ以外の場合はfalse</returns>
        //---------------------------------------------------------------------
        private bool canInspectWarrantExecute(object i_parameter)
        {
            bool canExecute = false;

            try
            {
                //プラグイン拡張によりメニューコントロールを共有しているので、アノテーションモード固有のコントロールはガードの設定を行う。
                if (this.Common.IsCurrentEditMode("Annotation") || this.Common.IsCurrentEditMode("Signature"))
                {
                    // Allowed in both annotation and signature modes. The command parameter
                    // reaches the executor's check unchanged.
                    if (null != this.AnnotationExecutor)
                        canExecute = this.AnnotationExecutor.CanInspectWarrantExecute(i_parameter);
                }
            }
            catch
            {
                //例外は無視する。
                canExecute = false;
            }
            return canExecute;
        }

        /// <summary>
        /// 全署名検証します。
        /// </summary>
        /// <param name="i_parameter">ActionExecuteの一般的パラメータ</param>
        //---------------------------------------------------------------------
        private void inspectAllWarrantExecute(object i_parameter)
        {
            this.AnnotationExecutor.InspectAllWarrantExecute();
        }

        /// <summary>
        /// 「全署名検証」が実行可能であればtrueを返します。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>canExecute</returns>
        //---------------------------------------------------------------------
        private bool canInspectAllWarrantExecute(object i_parameter)
        {
            bool canExecute = false;

            try
            {
                //プラグイン拡張によりメニューコントロールを共有しているので、アノテーションモード固有のコントロールはガードの設定を行う。
                if (this.Common.IsCurrentEditMode("Annotation") || this.Common.IsCurrentEditMode("Signature"))
                {
                    // Not offered while an insertion is in progress, even in signature mode.
                    if (null != this.AnnotationExecutor && true != this.AnnotationExecutor.IsInsertTracking)
                    {
                        canExecute = this.AnnotationExecutor.CanInspectAllWarrantExecute(i_parameter);
                    }
                }
            }
            catch
            {
                //例外は無視する。
                canExecute = false;
            }
            return canExecute;
        }

        /// <summary>
        /// 作成者名の編集を行います。
        /// </summary>
        /// <param name="i_parameter">ActionExecuteの一般的パラメータ</param>
        //---------------------------------------------------------------------
        private void editAuthorNameExecute(object i_parameter)
        {
            this.AnnotationExecutor.EditAuthorNameExecute();
        }

        /// <summary>
        /// 「作成者名の編集」が実行可能であればtrueを返します。
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>canExecute</returns>
        //---------------------------------------------------------------------
        private bool canEditAuthorNameExecute(object i_parameter)
        {
            bool canExecute = false;

            // アノテーション挿入中は false
            if (this.Common.IsCurrentEditMode("Annotation")
                && !(this.AnnotationExecutor.IsInsertTracking))
            {
                // The executor decides only in annotation mode with no insertion in progress.
                canExecute = this.AnnotationExecutor.CanEditAuthorNameExecute();
            }
            return canExecute;
        }
        #endregion

        #region 電子署名
        private void createCertificateExecute(object i_parameter)
        {
            CDtSignatureEditExecutor.CreateCertificateExecute();
        }

        private bool canCreateCertificateExecute(object i_parameter)
        {
            return CDtSignatureEditExecutor.CanCreateCertificateExecute(this.Context);
        }

        private void deleteCertificateExecute(object i_parameter)
        {
            CDtSignatureEditExecutor.DeleteCertificateExecute();
        }

        private bool canDeleteCertificateExecute(object i_parameter)
        {
            return CDtSignatureEditExecutor.CanDeleteCertificateExecute(this.Context);
        }
        #endregion

        #region 定型句
        private void createFavoriteAnnotationExecute(object i_parameter)
        {
            //定型句編集を開始
            this.AnnotationExecutor.CreateFavoriteAnnotationExecute(i_parameter);
        }

        private bool canCreateFavoriteAnnotationExecute(object i_parameter)
        {
            return this.AnnotationExecutor.CanCreateFavoriteAnnotationExecute();
        }

        private void registerFavoriteAnnotationExecute(object i_parameter)
        {
            //定型句の登録を実行
            this.AnnotationExecutor.RegisterFavoriteAnnotationExecute();
        }

        private bool canRegisterFavoriteAnnotationExecute(object i_parameter)
        {
            bool re = false;

            try
            {
                if (this.Common.IsCurrentEditMode("Annotation"))
                {
                    // Registration is checked only in annotation mode, with an executor, and while
                    // no insertion is in progress. Exceptions count as false.
                    if (null != this.AnnotationExecutor && true != this.AnnotationExecutor.IsInsertTracking)
                    {
                        //定型句の登録可否を判定
                        re = this.AnnotationExecutor.CanRegisterFavoriteAnnotationExecute();
                    }
                }
            }
            catch
            {
                //例外は無視する。
                re = false;
            }
            return re;
        }

        private void unregisterFavoriteAnnotationExecute(object i_parameter)
        {
            this.AnnotationExecutor.UnregisterFavoriteAnnotationExecute(i_parameter);
        }

        private bool canUnregisterFavoriteAnnotationExecute(object i_parameter)
        {
            return this.AnnotationExecutor.CanUnregisterFavoriteAnnotationExecute();
        }

        private void exportFavoriteAnnotationExecute(object i_parameter)
        {
            CDtFavoriteAnnotationFunction.ExportFavoriteAnnotationExecute(this.Context);
        }

        private bool canExportFavoriteAnnotationExecute(object i_parameter)
        {
            return CDtFavoriteAnnotationFunction.CanExportFavoriteAnnotationExecute(this.Context);
        }

        private void setFavoriteNameExecute(object i_parameter)
        {
            //定型句の切替を実行
            this.AnnotationExecutor.SetFavoriteNameExecute(i_parameter);
        }

        private bool canSetFavoriteNameExecute(object i_parameter)
        {
            return this.AnnotationExecutor.CanSetFavoriteNameExecute();
        }

        private void switchFavoriteInsertStyleExecute(object i_parameter)
        {
            this.AnnotationExecutor.SwitchFavoriteInsertStyleExecute(i_parameter);
        }

        private bool canSwitchFavoriteInsertStyleExecute(object i_parameter)
        {
            return this.AnnotationExecutor.CanSwitchFavoriteInsertStyleExecute();
        }

        private void setAllFavoriteInsertStyleExecute(object i_parameter)
        {
            this.AnnotationExecutor.SetAllFavoriteInsertStyleExecute(i_parameter);
        }

        private bool canSetAllFavoriteInsertStyleExecute(object i_parameter)
        {
            return this.AnnotationExecutor.CanSetAllFavoriteInsertStyleExecute();
        }
        #endregion

        #endregion

        #endregion

        #endregion

        #region 初期値

        /// <summary>
        /// 開いているファイルの既定フォントを退避し、空に設定する。
        /// </summary>
        // ------------------------------------------------------------------------------
        private void setPDFDefaultFont()
        {
            // Caches only while both cached names are null, so a second call before
            // FinalizeModeChange cannot overwrite the document's names with the empty strings
            // written below. FinalizeModeChange writes the cached names back when the mode ends.
            if (null != this.Context.PDFModel && null == this.m_cacheHorizontalDefaultFont && null == this.m_cacheVerticalDefaultFont)
            {
                this.m_cacheHorizontalDefaultFont = this.Context.PDFModel.GetDefaultFontName(true);
                this.m_cacheVerticalDefaultFont = this.Context.PDFModel.GetDefaultFontName(false);

                this.Context.PDFModel.SetDefaultFontName(true, string.Empty);
                this.Context.PDFModel.SetDefaultFontName(false, string.Empty);
            }
        }

        #endregion

        #region CDtAnnotationStatusFunction

        /// <summary>
        /// アノテーション・署名リスト更新
        /// </summary>
        //---------------------------------------------------------------------
        private void updateAnnotationAndSignatureList()
        {
            // Rebuilds both lists from scratch. The verified-signature list and both sources are
            // cleared, the current page is updated synchronously, and every other page is
            // requested asynchronously. Except drops the current index from 0..PageCount-1; with 4
            // pages and current index 1, page 1 is updated directly and pages 0, 2 and 3
            // asynchronously.
            try
            {
                //----- ログ出力：ファンクション開始 -----
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());

                //署名ソース更新情報リセット
                Context.SourceManager.VerifiedSignatureList.Clear();

                //----- 署名ソースと注釈ソースをクリア -----
                Context.SourceManager.SignatureSource.Clear();
                Context.SourceManager.AnnotationSource.Clear();

                //----- 表示しているページ以外のページ番号 -----
                IEnumerable<int> pageNumbers = Enumerable.Range(0, this.Common.PageCount).Except(Enumerable.Range(this.Common.CurrentPageIndex, 1));

                //----- 表示しているページを更新 -----
                Context.SourceManager.UpdateAnnotation(this.Common.CurrentPageIndex);

                //----- 表示しているページ以外を更新 -----
                foreach (int pageNumber in pageNumbers)
                {
                    // 非同期で更新する
                    Context.SourceManager.UpdateAnnotaionAsync(pageNumber);
                }
            }
            finally
            {
                //----- ログ出力：ファンクション終了 -----
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }
        /// <summary>
        /// 現在ページの注釈情報をソースマネージャーで更新
        /// </summary>
        private void updateCurrentPageAnnotation()
        {
            try
            {
                //ログ出力：ファンクション開始
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());

                // Clamps the current index into 0..PageCount-1 (with 3 pages, -1 becomes 0 and 5
                // becomes 2) and requests that single page through the flag set. Both callers
                // check PageCount > 0 and a source manager first; with zero pages the clamp would
                // yield -1.
                int targetPage = this.Common.CurrentPageIndex;
                targetPage = Math.Max(targetPage, 0);
                targetPage = Math.Min(targetPage, this.Common.PageCount - 1);

                m_loadedPageFlags.Update(new List<int>() { targetPage }, this.Context.SourceManager.UpdateAnnotaionAsync);
            }
            finally
            {
                //ログ出力：ファンクション終了
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 編集したページの情報に合わせて読み込み済みページ情報を更新する
        /// </summary>
        //---------------------------------------------------------------------
        private void updateInfluencePagesAnnotationByModelChange(IList<CDtPageChangeSettings> i_pageSettingsList, bool i_isRefuseUpdate)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_pageSettingsList, i_isRefuseUpdate);

                // While the flags still track pages, they are edited in place in a fixed order:
                // deletions by old index, then insertions by new index, then moves.
                if (this.m_loadedPageFlags.Count > 0)
                {
                    this.updateInfluencePagesAnnotationByPageDeleted(i_pageSettingsList);
                    this.updateInfluencePagesAnnotationByPageAdded(i_pageSettingsList);
                    this.updateInfluencePagesAnnotationByPageMoved(i_pageSettingsList);
                }
                else
                {
                    // 全ページを読み込み済みとし、追加ページのみ未読み込みにする
                    this.m_loadedPageFlags.Reset(this.Common.PageCount, true);
                    // With an empty flag set, every page is marked true and only the added pages
                    // are marked false. For example, in a 5-page document where page 2 was just
                    // added, pages 0, 1, 3 and 4 are true and page 2 is false.
                    IEnumerable<int> changedPageNumbers = i_pageSettingsList.Where(a => a.Kind.Equals(CDtPageChangeSettings.DtKind.Add)).Select(a => a.NewPageIndex);
                    this.m_loadedPageFlags.Update(changedPageNumbers, false);
                }

                // Pages changed in place are marked false only while the source manager accepts
                // asynchronous work. When it refuses, their flags are left as they are.
                if (!i_isRefuseUpdate)
                {
                    // 回転したページを未読み込みにする
                    IEnumerable<int> changedPageNumbers = i_pageSettingsList.Where(a => a.Kind.Equals(CDtPageChangeSettings.DtKind.Update)).Select(a => a.NewPageIndex);
                    this.m_loadedPageFlags.Update(changedPageNumbers, false);
                }

                // The executor's searchable pages follow the adjusted flags.
                this.AnnotationExecutor.UpdateSearchablePages(this.m_loadedPageFlags);
            }
            finally
            {
                //----- ログ出力：ファンクション終了 -----
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// 追加されたページの読み込み済みページ情報を差し込む
        /// </summary>
        //---------------------------------------------------------------------
        private void updateInfluencePagesAnnotationByPageAdded(IList<CDtPageChangeSettings> i_pageSettingsList)
        {
            if (null != i_pageSettingsList)
            {
                // A null list is ignored. The new indexes of added pages go to Insert.
                IEnumerable<int> changedPageNumbers = i_pageSettingsList.Where(a => a.Kind.Equals(CDtPageChangeSettings.DtKind.Add)).Select(a => a.NewPageIndex);
                this.m_loadedPageFlags.Insert(changedPageNumbers);
            }
        }

        /// <summary>
        /// 削除されたページの読み込み済みページ情報を取り除く
        /// </summary>
        //---------------------------------------------------------------------
        private void updateInfluencePagesAnnotationByPageDeleted(IList<CDtPageChangeSettings> i_pageSettingsList)
        {
            if (null != i_pageSettingsList)
            {
                // Deleted pages are identified by their old index, because they have no new one.
                IEnumerable<int> changedPageNumbers = i_pageSettingsList.Where(a => a.Kind.Equals(CDtPageChangeSettings.DtKind.Delete)).Select(a => a.OldPageIndex);
                this.m_loadedPageFlags.Remove(changedPageNumbers);
            }
        }

        /// <summary>
        /// 編集したページの情報のうち移動したページに情報を差し替える
        /// </summary>
        //---------------------------------------------------------------------
        private void updateInfluencePagesAnnotationByPageMoved(IList<CDtPageChangeSettings> i_pageSettingsList)
        {
            if (null != i_pageSettingsList)
            {
                // Moves whose old and new index are equal are dropped. The rest go to Move as
                // (old, new) pairs; a page moved from 3 to 0 yields (3, 0).
                IEnumerable<Tuple<int, int>> pageMoved = i_pageSettingsList
                    .Where(a => a.Kind.Equals(CDtPageChangeSettings.DtKind.Move) && (a.OldPageIndex != a.NewPageIndex))
                    .Select(a => Tuple.Create(a.OldPageIndex, a.NewPageIndex));
                this.m_loadedPageFlags.Move(pageMoved);
            }
        }

        /// <summary>
        /// 内部リソースの破棄
        /// </summary>
        /// <param name="i_disposing">Disposeメソッドを明示的に呼び出された場合はtrue、そうでないなら false。 </param>
        //---------------------------------------------------------------------
        private void dispose(bool i_disposing)
        {
            // Teardown runs once and only for explicit disposal. It removes the source-manager
            // completion handler, the search-manager events and the settled-signature
            // subscription, then empties the callback list so no further property notifications go
            // out. The executor checks let this run even before Initialize.
            if (i_disposing && !this.m_disposed)
            {
                RemoveSourceManagerCompleteAnnoUpdateProcHandler();

                // 各イベントを解除
                if (this.AnnotationExecutor != null && AnnotationExecutor.Search != null)
                {
                    this.AnnotationExecutor.Search.RemoveSearchManagerEvent();
                }
                if (this.AnnotationExecutor != null && AnnotationExecutor.SignatureEdit != null)
                {
                    this.AnnotationExecutor.SignatureEdit.TemporarySignatureSettled -=
                        new EventHandler(this.TemporarySignatureSettledEventHandler);
                }

                //----- コールバック用リソースの破棄 -----
                this.m_callbacks.Clear();

                this.m_disposed = true;
            }
        }

        /// <summary>
        /// プロパティ変更通知
        /// </summary>
        /// <param name="i_propertyName">プロパティ名</param>
        /// <remarks>渡されたプロパティ名で、全てのコールバックに通知を行う。</remarks>
        //---------------------------------------------------------------------
        private void notifyPropertyChanged(string i_propertyName)
        {
            // The lambda always returns true, so every live callback receives the property name.
            this.notify((callback) =>
            {
                callback.NotifyFunctionPropertyChanged(i_propertyName);
                return true;
            });
        }

        /// <summary>
        /// コールバック実行
        /// </summary>
        /// <param name="i_func">通知関数</param>
        /// <returns>コールバックで委譲メソッドの結果を反映する。</returns>
        //---------------------------------------------------------------------
        private bool notify(Func<IFunctionCallback, bool> i_func)
        {
            // Dead weak references are skipped but stay in the list. Iteration stops at the first
            // callback for which the function returns false, and that false is returned. With no
            // live callbacks the result is true.
            bool result = true;
            foreach (WeakReference refer in this.m_callbacks)
            {
                if (refer.IsAlive)
                {
                    IFunctionCallback callback = refer.Target as IFunctionCallback;
                    if (callback != null)
                    {
                        result = i_func(callback);
                        if (!result)
                        {
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// ソース更新完了通知ハンドラ
        /// </summary>
        /// <param name="i_sender">通知したオブジェクト</param>
        /// <param name="i_args">ページ更新完了通知イベントデータ</param>
        //---------------------------------------------------------------------
        private void CompleteAnnoUpdateProcHandler(object i_sender, CDtSourceUpdateCompletedEventArgs i_args)
        {
            try
            {
                //----- ログ出力：ローカルファンクション開始 -----
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_sender, i_args);

                // アノテーション情報ソース更新完了・整合性チェック
                if (m_procManager.CompletePrcStatus == DtProcSection.NotChanged &&
                    this.Common.CurrentPageIndex == i_args.PageIndex)
                {
                    // The managed process is completed only while the process manager still
                    // reports NotChanged and the finished page is the current page. Loads of other
                    // pages do not complete it.
                    m_procManager.CompleteManageProc("UpdateCurrentPageAnnotaion");
                }
            }
            finally
            {
                //----- ログ出力：ローカルファンクション終了 -----
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }

        private bool isAnnotaionOrSignatureTabVisible()
        {
            bool re = false;
            try
            {
                //----- ログ出力：ローカルファンクション開始 -----
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());

                // True only when the navigation pane is visible and its current tab is one of the
                // two annotation or signature tab items. InitializeSourceManager and
                // UpdateSourceForLaunchDisplayFinished use it to decide on an immediate
                // current-page load.
                if (this.Context.Common.IsCurrentNavigationPaneVisible())
                {
                    if (this.Context.Common.IsCurrentNavigationTabMode("AnnotationNavigationTabItem") ||
                         this.Context.Common.IsCurrentNavigationTabMode("AnnotationSinatureTabItem"))
                    {
                        re = true;
                    }
                }
            }
            finally
            {
                //----- ログ出力：ローカルファンクション終了 -----
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", re);
            }
            return re;
        }

        /// <summary>
        /// 一時署名の確定が行われた時のイベントハンドラ
        /// </summary>
        private void TemporarySignatureSettledEventHandler(object i_sender, EventArgs i_e)
        {
            try
            {
                //----- ログ出力：ローカルファンクション開始 -----
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
                // Settling a temporary signature rebuilds both lists, as after a save, but the
                // selected annotation is not refreshed here.
                this.updateAnnotationAndSignatureList();
            }
            finally
            {
                //----- ログ出力：ローカルファンクション終了 -----
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName());
            }
        }
        #endregion

        #endregion
    }
}
