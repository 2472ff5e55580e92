/*
 * Holds the managers and shared state that the annotation editor uses in annotation mode, and
 * manages their lifetime in three scopes. Initialize builds the session-wide objects from the
 * editor parameter. Opened builds the per-document PDF model and the managers that wrap it, and
 * Closed, FinalizeModeChange and Dispose release them again; the Create methods add optional
 * managers once each. Each creation and release is announced by property name to registered
 * IContextCallback listeners, which are held only through weak references. Order matters:
 * Initialize must come before Opened, and Opened before the search and source managers, because
 * each step hands on objects built by an earlier one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Status
{
    /// <summary>
    /// アノテーションモードで使用する状態の情報を保持するクラス
    /// </summary>
    internal class CDtAnnotationStatusContext : IDisposable
    {
        #region Member Variables

        /// <summary>
        /// クラス名
        /// </summary>
        private const string TYPE_CLASS_NAME = "CDtAnnotationStatusContext";

        #region 汎用

        /// <summary>
        /// Interfaceの参照
        /// </summary>
        private readonly IList<WeakReference> m_callbacks;

        /// <summary>
        /// <see cref="CDtCommonStatusFacade"/>
        /// </summary>
        protected CDtCommonStatusFacade m_commonFacade;

        /// <summary>
        /// <see cref="CDtCommonUIUtility"/>
        /// </summary>
        protected CDtCommonUIUtility m_commonUIUtility;

        /// <summary>
        /// <see cref="CDtAnnotationCreateManager"/>格納域。
        /// </summary>
        protected CDtAnnotationCreateManager m_createManager;

        /// <summary>
        /// <see cref="CDtSelectionManager"/> 格納域。
        /// </summary>
        protected CDtSelectionManager m_selectionManager;

        /// <summary>
        /// <see cref="CDtAnnotationEditManager"/> 格納域。
        /// </summary>
        protected CDtAnnotationEditManager m_editManager;

        /// <summary>
        /// <see cref="CDtClipboardData"/>格納域。
        /// </summary>
        protected CDtClipboardData m_clipboardDataManager;

        /// <summary>
        /// <see cref="CDtAnnotationSettingsManager"/>格納域。
        /// </summary>
        protected CDtAnnotationSettingsManager m_settingsManager;

        /// <summary>
        /// <see cref="CDtSearchManager"/> 格納域。
        /// </summary>
        private CDtSearchManager m_searchManager;

        /// <summary>
        /// <see cref="CDtUserDataManager"/>格納域。
        /// </summary>
        private CDtUserDataManager m_userDataManager;

        /// <summary>
        /// <see cref="CDtSourceManager"/>格納域。
        /// </summary>
        private CDtSourceManager m_sourceManager;

        /// <summary>
        /// <see cref="CDtDateFormatManager"/>格納域。
        /// </summary>
        private CDtDateFormatManager m_dateFormatManager;

        /// <summary>
        /// <see cref="CDtResidentWindowManager"/>格納域。
        /// </summary>
        private CDtResidentWindowManager m_residentWindowManager;

        /// <summary>
        /// <see cref="CDtSystemSettingsManager"/>格納域。
        /// </summary>
        private CDtSystemSettingsManager m_systemSettingsManager;

        /// <summary>
        /// <see cref="CDtCurrentProperty"/>格納域。
        /// </summary>
        private CDtCurrentProperty m_currentProperty;

        /// <summary>
        /// <see cref="CDtSignatureSettlementExecutor"/>格納域。
        /// </summary>
        private CDtSignatureSettlementExecutor m_signatureSettlementExecutor;

        /// <summary>
        /// <see cref="CDtPDFModelFacade"/>格納域。
        /// </summary>
        private CDtPDFModelFacade m_pdfModelFacade;

        /// <summary>
        /// disposeフラグ
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// 付箋の色設定情報
        /// </summary>
        private CDtStickyNoteColorProperty _stckyNoteProperty;
        #endregion

        #endregion

        #region Property
        #region 汎用

        /// <summary>
        /// <see cref="CDtCommonStatusFacade"/>
        /// </summary>
        public CDtCommonStatusFacade Common
        {
            // Set in Initialize and cleared by Dispose; the UI utility, current property, user
            // data manager and the per-document managers are all built from this facade.
            get { return m_commonFacade; }
        }

        /// <summary>
        /// <see cref="CDtUserDataManager"/>を取得する。
        /// </summary>
        public CDtUserDataManager UserDataManager
        {
            get { return m_userDataManager; }
        }

        /// <summary>
        /// <see cref="CDtSignatureSettlementExecutor"/>を取得する。
        /// </summary>
        internal CDtSignatureSettlementExecutor SignatureSettlementExecutor
        {
            // Built in Initialize, but only initialized against the document and announced to
            // listeners in Opened.
            get { return m_signatureSettlementExecutor; }
        }

        /// <summary>
        /// <see cref="CDtSourceManager"/>を取得する。
        /// </summary>
        internal CDtSourceManager SourceManager
        {
            // Null until CreateSourceManager runs, and null again after Closed or Dispose.
            get { return m_sourceManager; }
        }

        /// <summary>
        /// <see cref="CDtDateFormatManager"/>を取得する。
        /// </summary>
        public CDtDateFormatManager DateFormatManager
        {
            // Null until CreateDateFormatManager runs; after that it is kept until Dispose.
            get { return m_dateFormatManager; }
        }

        /// <summary>
        /// <see cref="CDtResidentWindowManager"/>を取得する。
        /// </summary>
        public CDtResidentWindowManager ResidentWindowManager
        {
            get
            {
                // Unlike the other managers, this one is created lazily on first read, so reading
                // the property has a side effect: the first access sends an initialized notice to
                // listeners.
                if (m_residentWindowManager == null)
                {
                    m_residentWindowManager = new CDtResidentWindowManager();
                    notifyIinitializedProperty("ResidentWindowManager");
                }
                return m_residentWindowManager;
            }
        }

        /// <summary>
        /// <see cref="CDtSystemSettingsManager"/>を取得する。
        /// </summary>
        internal CDtSystemSettingsManager SystemSettingsManager
        {
            // Null until CreateSystemSettingsManager runs; Opened passes whatever this holds at
            // that moment to the signature settlement executor.
            get { return m_systemSettingsManager; }
        }

        /// <summary>
        /// <see cref="CDtCommonUIUtility"/>
        /// </summary>
        public CDtCommonUIUtility UI
        {
            get { return m_commonUIUtility; }
        }

        /// <summary>
        /// <see cref="CDtCurrentProperty"/>を取得する。
        /// </summary>
        internal CDtCurrentProperty CurrentProperty
        {
            get { return m_currentProperty; }
        }

        /// <summary>
        /// 編集モードを取得・設定する。
        /// </summary>
        public DtEditMode CurrentEditMode
        {
            get
            {
                // This and the other properties that read through the current property throw a
                // NullReferenceException before Initialize and after Dispose, because the field is
                // null then.
                return m_currentProperty.CurrentEditMode;
            }
            set
            {
                // The current property is updated before the extend mode, so the two agree once
                // the setter returns; only Grab maps to GrabMode, and any other edit mode maps to
                // NormalMode.
                m_currentProperty.CurrentEditMode = value;
                this.Common.ExtendMode = (value == DtEditMode.Grab) ? DtExtendMode.GrabMode : DtExtendMode.NormalMode;
            }
        }

        /// <summary>
        /// 選択中のアノテーションタイプを取得する。
        /// </summary>
        public AnnotationTypes CurrentAnnotationType
        {
            get { return m_currentProperty.CurrentAnnotationType; }
        }

        /// <summary>
        /// 選択中のアノテーション設定を取得・設定する。
        /// </summary>
        public CDtAbstractAnnotationSettings CurrentAnnotationSettings
        {
            // No copy is kept here; the value lives in the current property object built in
            // Initialize.
            get { return m_currentProperty.CurrentAnnotationSettings; }
            set { m_currentProperty.CurrentAnnotationSettings = value; }
        }

        /// <summary>
        /// お気に入りのアノテーション情報を取得・設定する。
        /// </summary>
        public CDtFavoriteAnnotationData FavoriteAnnotationData
        {
            get { return m_currentProperty.FavoriteAnnotationData; }
            set { m_currentProperty.FavoriteAnnotationData = value; }
        }

        public CDtStickyNoteColorProperty StickyNoteColorProperty
        {
            // Created in Initialize without a notification, and Dispose never announces it, so
            // listeners get no initialized or disposing notice for it.
            get { return _stckyNoteProperty; }
        }
        #endregion

        #region アノテーション

        /// <summary>
        /// <see cref="CDtAnnotationCreateManager"/>を取得する。
        /// </summary>
        internal CDtAnnotationCreateManager CreateManager
        {
            // Per-document manager, like the PDF model, selection, edit, clipboard and settings
            // managers below: set by Opened and cleared by Closed or Dispose.
            get { return m_createManager; }
        }

        /// <summary>
        /// <see cref="CDtSelectionManager"/>を取得する。
        /// </summary>
        internal CDtSelectionManager SelectionManager
        {
            get { return m_selectionManager; }
        }

        /// <summary>
        /// <see cref="CDtAnnotationEditManager"/>を取得する。
        /// </summary>
        internal CDtAnnotationEditManager EditManager
        {
            get { return m_editManager; }
        }

        /// <summary>
        /// <see cref="CDtPDFModelFacade"/>を取得する。
        /// </summary>
        internal CDtPDFModelFacade PDFModel
        {
            get { return m_pdfModelFacade; }
        }

        /// <summary>
        /// アノテーションクリップボードデータを取得する。
        /// </summary>
        internal CDtClipboardData ClipboardData
        {
            get { return m_clipboardDataManager; }
        }

        /// <summary>
        /// <see cref="CDtAnnotationSettingsManager"/>を取得する。
        /// </summary>
        internal CDtAnnotationSettingsManager SettingsManager
        {
            get { return m_settingsManager; }
        }

        /// <summary>
        /// <see cref="CDtSearchManager"/>を取得する。
        /// </summary>
        internal CDtSearchManager SearchManager
        {
            // Exists from CreateSearchManager until FinalizeModeChange or Dispose; Closed leaves
            // it in place.
            get { return m_searchManager; }
        }
        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        internal CDtAnnotationStatusContext()
        {
            // Only the callback list is made here; every manager stays null until Initialize and
            // the other creation methods run.
            m_callbacks = new List<WeakReference>();
        }

        #endregion

        /// <summary>
        /// 文字列表現を返す。
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // Reads the fields instead of the properties, so formatting never triggers the lazy
            // creation of the resident window manager.
            return CIwToStringFormatter.Format( CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "Common", m_commonFacade,
                "UserDataManager", m_userDataManager,
                "SignatureSettlementExecutor", m_signatureSettlementExecutor,
                "SourceManager", m_sourceManager,
                "DateFormatManager", m_dateFormatManager,
                "ResidentWindowManager", m_residentWindowManager,
                "SystemSettingsManager", m_systemSettingsManager,
                "UI", m_commonUIUtility,
                "CurrentProperty", m_currentProperty,
                "CreateManager", m_createManager,
                "SelectionManager", m_selectionManager,
                "EditManager", m_editManager,
                "PDFModel", m_pdfModelFacade,
                "ClipboardData", m_clipboardDataManager,
                "SettingsManager", m_settingsManager,
                "SearchManager", m_searchManager,
                "StickyNoteColorProperty", _stckyNoteProperty
            );
        }

        /// <summary>
        /// オブジェクトが使用していたリソースを解放する。
        /// </summary>
        public void Dispose()
        {
            // Both Dispose overloads share one teardown path; SuppressFinalize follows because the
            // release work has already been done.
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        #region Method

        #region 汎用

        /// <summary>
        /// 初期化する。
        /// </summary>
        internal void Initialize(CDtEditorParameter i_editorParameter, CDtProcManager i_procManager)
        {
            try
            {
                // Logs entry with the editor parameter; the finally block logs exit even if a
                // constructor throws, and the fields set before that point stay in place.
                CDtDefines.LOGGER.LogFunctionStart( TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName( "Initialize" ),
                        "Argument1 = {0}", i_editorParameter );
                // The common facade comes first because the UI utility, current property and user
                // data manager below are all built from it.
                m_commonFacade = new CDtCommonStatusFacade(i_editorParameter);
                notifyIinitializedProperty("Common");
                m_commonUIUtility = new CDtCommonUIUtility(i_editorParameter, m_commonFacade);
                notifyIinitializedProperty("UI");
                m_currentProperty = new CDtCurrentProperty(m_commonFacade);
                notifyIinitializedProperty("CurrentProperty");
                // The signature executor needs the current property, so it is built after it; it
                // is announced only later, in Opened, once it has been initialized against the
                // open document.
                m_signatureSettlementExecutor = new CDtSignatureSettlementExecutor(i_editorParameter, m_currentProperty);
                // i_procManager is used only here, where it is handed to the user data manager.
                m_userDataManager = new CDtUserDataManager(m_commonFacade, m_commonUIUtility, i_procManager);
                notifyIinitializedProperty("UserDataManager");
                _stckyNoteProperty = new CDtStickyNoteColorProperty();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName( "Initialize" ) );
            }
        }

        /// <summary>
        /// <see cref="CDtSearchManager"/>を生成する。
        /// </summary>
        /// <param name="i_searchWordHistories">検索履歴</param>
        /// <param name="i_annotationInfos">アノテーションInfoのリストを示すIEnumerable。</param>
        internal void CreateSearchManager( ObservableCollection<string> i_searchWordHistories
            , IEnumerable<CDtAbstractAnnotationInfo> i_annotationInfos )
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName( "CreateSearchManager" ),
                        "Argument1 = {0} : Argument2 = {1}", i_searchWordHistories
                        , i_annotationInfos );
                // A second call is ignored, together with its history and annotation arguments,
                // until FinalizeModeChange or Dispose clears the field.
                if ( m_searchManager == null )
                {
                    m_searchManager = new CDtSearchManager();
                    // Takes the PDF model built by Opened; before Opened or after Closed the field
                    // is null, and null is what gets passed.
                    m_searchManager.Initialize( m_pdfModelFacade, i_searchWordHistories, i_annotationInfos );
                    // Announced only after Initialize, so listeners that receive the name can
                    // already use the manager.
                    notifyIinitializedProperty( "SearchManager" );
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName( "CreateSearchManager" ) );
            }
        }

        /// <summary>
        /// 検索結果を移動するためのソースを生成する。
        /// </summary>
        /// <param name="i_annotationInfos">アノテーションInfoのリストを示すIEnumerable。</param>
        /// <param name="i_signatureDatas">署名データを示すIEnumerable。</param>
        internal void CreateSourceManager(IEnumerable<CDtAbstractAnnotationInfo> i_annotationInfos, IEnumerable<CDtSignatureData> i_signatureDatas)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("CreateSourceManager"),
                        "Argument1 = {0} : Argument2 = {1}", i_annotationInfos, i_signatureDatas);
                // Same create-once rule: later calls drop their arguments until Closed or Dispose
                // clears the field.
                if (m_sourceManager == null)
                {
                    // Uses the current PDF model, so this belongs after Opened; Closed releases it
                    // before the per-document managers.
                    m_sourceManager = new CDtSourceManager(m_pdfModelFacade, i_annotationInfos, i_signatureDatas);
                    notifyIinitializedProperty("SourceManager");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("CreateSourceManager"));
            }
        }

        /// <summary>
        /// <see cref="CDtDateFormatManager"/>を生成する。
        /// </summary>
        internal void CreateDateFormatManager()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("CreateDateFormatManager"));
                if (m_dateFormatManager == null)
                {
                    m_dateFormatManager = new CDtDateFormatManager();
                    notifyIinitializedProperty("DateFormatManager");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("CreateDateFormatManager"));
            }
        }

        /// <summary>
        /// <see cref="CDtSystemSettingsManager"/>を生成する。
        /// </summary>
        internal void CreateSystemSettingsManager()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("CreateSystemSettingsManager"));
                // Created once and kept across document opens and mode changes; it has to exist
                // before Opened for the signature executor to receive a non-null instance.
                if (m_systemSettingsManager == null)
                {
                    m_systemSettingsManager = new CDtSystemSettingsManager();
                    notifyIinitializedProperty("SystemSettingsManager");
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("CreateSystemSettingsManager"));
            }
        }

        #endregion

        #region アノテーション

        /// <summary>
        /// PDFを開いた時の情報を初期化する。
        /// </summary>
        internal void Opened()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("Opened"));
                // Each call builds fresh instances and overwrites the fields without checking
                // them; Closed is the matching step that announces and clears them.
                m_pdfModelFacade = new CDtPDFModelFacade();
                m_pdfModelFacade.Initialize(m_commonFacade);
                notifyIinitializedProperty("PDFModel");
                // Creation order follows the constructor arguments: the PDF model first, then the
                // managers that take it, and the edit manager only after the selection manager and
                // clipboard it is given.
                m_createManager = new CDtAnnotationCreateManager( m_pdfModelFacade, m_commonFacade );
                notifyIinitializedProperty( "CreateManager" );
                m_selectionManager = new CDtSelectionManager(m_pdfModelFacade);
                notifyIinitializedProperty( "SelectionManager" );
                m_clipboardDataManager = new CDtClipboardData();
                notifyIinitializedProperty("ClipboardData");
                m_editManager = new CDtAnnotationEditManager(m_pdfModelFacade, m_commonFacade, m_selectionManager, m_clipboardDataManager);
                notifyIinitializedProperty( "EditManager" );
                m_settingsManager = new CDtAnnotationSettingsManager(m_commonFacade);
                notifyIinitializedProperty("SettingsManager");
                // Runs last because it needs almost every manager above plus the system settings
                // manager and the common facade's view model; it throws if Initialize has not
                // built the executor.
                m_signatureSettlementExecutor.Initialize(m_pdfModelFacade, m_commonFacade.GetCommonStatusViewModel(),
                    m_selectionManager, m_createManager, m_editManager, m_systemSettingsManager);
                // The notice comes after its Initialize call rather than at construction, so
                // listeners see the executor only once it is wired to the document.
                notifyIinitializedProperty("SignatureSettlementExecutor");
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("Opened"));
            }
        }

        /// <summary>
        /// PDFを閉じた時の情報を初期化する。
        /// </summary>
        internal void Closed()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("Closed"));
                // The source manager was built from the PDF model, so it is released before the
                // per-document managers; the search manager and the session-wide objects are left
                // alone.
                if (m_sourceManager != null)
                {
                    // Listeners are told before Dispose runs and before the field is nulled, so
                    // the property still returns the instance while they handle the notice.
                    notifyDisposingProperty("SourceManager");
                    m_sourceManager.Dispose();
                    m_sourceManager = null;
                }
                disposeForOpen();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("Closed"));
            }
        }

        /// <summary>
        /// モード変更時の後処理を行う。
        /// </summary>
        internal void FinalizeModeChange()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("FinalizeModeChange"));
                // A mode change drops only the search manager, so the next CreateSearchManager
                // builds it again with new history and annotation arguments.
                if (m_searchManager != null)
                {
                    notifyDisposingProperty("SearchManager");
                    m_searchManager.Dispose();
                    m_searchManager = null;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("FinalizeModeChange"));
            }
        }

        /// <summary>
        /// Callbackインスタンスを追加する
        /// </summary>
        /// <param name="i_callback"></param>
        internal void AddCallback(IContextCallback i_callback)
        {
            // The weak reference lets a listener be collected without unregistering; the same
            // listener added twice is notified twice, and dead entries stay in the list until
            // Dispose clears it.
            m_callbacks.Add(new WeakReference(i_callback));
        }

        /// <summary>
        /// Callback先にDelegate内のメソッドを呼出す
        /// </summary>
        /// <param name="i_func">Callback先の呼出すメソッド</param>
        private bool notify(Func<IContextCallback, bool> i_func)
        {
            // Stays true when there is no live callback; otherwise it holds the answer of the last
            // callback called.
            bool ret = true;
            foreach (WeakReference reference in m_callbacks)
            {
                if (reference.IsAlive)
                {
                    // Target is read again after IsAlive because the object can be collected in
                    // between; the null check covers that case.
                    IContextCallback callback = reference.Target as IContextCallback;
                    if (callback != null)
                    {
                        // The first false stops the loop and skips later listeners; both
                        // notification helpers below return true and ignore the result, so every
                        // live listener hears each notice.
                        ret = i_func(callback);
                        if (ret == false)
                            break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// プロパティ名に対応するインスタンスがコンストラクトされたことを通知する
        /// </summary>
        /// <param name="i_propertyName">プロパティ名</param>
        private void notifyIinitializedProperty(string i_propertyName)
        {
            // The name passed matches the public property name, for example "SearchManager", so
            // listeners can tell which getter now returns a new instance.
            this.notify(delegate(IContextCallback callback)
            {
                callback.NotifyIinitializedInstance(i_propertyName);
                return true;
            });
        }

        /// <summary>
        /// プロパティ名に対応するインスタンスが破棄されることを通知する
        /// </summary>
        /// <param name="i_propertyName">プロパティ名</param>
        private void notifyDisposingProperty(string i_propertyName)
        {
            // Sent while the field still holds the instance; callers null the field only after
            // this returns.
            this.notify(delegate(IContextCallback callback)
            {
                callback.NotifyDisposingInstance(i_propertyName);
                return true;
            });
        }

        /// <summary>
        /// オブジェクトが使用していたリソースを解放する。
        /// </summary>
        /// <param name="i_disposing">C#のユーザーコードから解放する場合 <see langword="true"/>;C#のFinalizerから解放する場合 <see langword="false"/> 。</param>
        protected virtual void Dispose(bool i_disposing)
        {
            // Tears down only once; a repeat call, or a call with false, does nothing.
            if (i_disposing && !m_disposed)
            {
                // Teardown runs roughly in reverse of creation: optional managers first, then the
                // per-document ones through disposeForOpen, then the session-wide objects, with
                // the common facade last because most of the others were built from it.
                if (m_systemSettingsManager != null)
                {
                    notifyDisposingProperty("SystemSettingsManager");
                    m_systemSettingsManager.Dispose();
                    m_systemSettingsManager = null;
                }
                if (m_residentWindowManager != null)
                {
                    notifyDisposingProperty("ResidentWindowManager");
                    m_residentWindowManager.Dispose();
                    m_residentWindowManager = null;
                }
                if (m_dateFormatManager != null)
                {
                    notifyDisposingProperty("DateFormatManager");
                    m_dateFormatManager = null;
                }
                if (m_sourceManager != null)
                {
                    notifyDisposingProperty("SourceManager");
                    m_sourceManager.Dispose();
                    m_sourceManager = null;
                }
                if (m_searchManager != null)
                {
                    notifyDisposingProperty("SearchManager");
                    m_searchManager.Dispose();
                    m_searchManager = null;
                }
                // Covers the case where Dispose runs while a document is still open, without
                // Closed having been called first.
                disposeForOpen();
                if (m_userDataManager != null)
                {
                    notifyDisposingProperty("UserDataManager");
                    m_userDataManager.Dispose();
                    m_userDataManager = null;
                }
                if (m_signatureSettlementExecutor != null)
                {
                    notifyDisposingProperty("SignatureSettlementExecutor");
                    m_signatureSettlementExecutor = null;
                }
                if (m_currentProperty != null)
                {
                    notifyDisposingProperty("CurrentProperty");
                    m_currentProperty.Dispose();
                    m_currentProperty = null;
                }
                if (m_commonUIUtility != null)
                {
                    notifyDisposingProperty("UI");
                    m_commonUIUtility.Dispose();
                    m_commonUIUtility = null;
                }
                if (m_commonFacade != null)
                {
                    notifyDisposingProperty("Common");
                    m_commonFacade.Dispose();
                    m_commonFacade = null;
                }
                // Cleared only after every disposing notice has gone out, so listeners hear about
                // each instance before the list is emptied.
                m_callbacks.Clear();
                m_disposed = true;
            }
        }

        /// <summary>
        /// PDF Open中に使用するインスタンスを破棄する
        /// </summary>
        private void disposeForOpen()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("disposeForOpen"));
                // Releases in exactly the reverse of the creation order in Opened, so each manager
                // is announced before the objects it was built from; these instances are only
                // announced and dropped here, not disposed.
                if (m_settingsManager != null)
                {
                    notifyDisposingProperty("SettingsManager");
                    m_settingsManager = null;
                }
                if (m_editManager != null)
                {
                    notifyDisposingProperty("EditManager");
                    m_editManager = null;
                }
                if (m_clipboardDataManager != null)
                {
                    notifyDisposingProperty("ClipboardData");
                    m_clipboardDataManager = null;
                }
                if (m_selectionManager != null)
                {
                    notifyDisposingProperty("SelectionManager");
                    m_selectionManager = null;
                }
                if (m_createManager != null)
                {
                    notifyDisposingProperty("CreateManager");
                    m_createManager = null;
                }
                if (m_pdfModelFacade != null)
                {
                    // The PDF model goes last; until the next Opened, CreateSearchManager and
                    // CreateSourceManager would pass null for it.
                    notifyDisposingProperty("PDFModel");
                    m_pdfModelFacade = null;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_CLASS_NAME + "." + CIwLogger.GetMethodName("disposeForOpen"));
            }
        }

        #endregion

        #endregion

        #region CallBack
        /// <summary>
        /// コールバック用Interface
        /// </summary>
        internal interface IContextCallback
        {
            /// <summary>
            /// Called with the property name after a manager is stored, so that property already
            /// returns the new instance.
            /// </summary>
            void NotifyIinitializedInstance(string i_propertyName);
            /// <summary>
            /// Called with the property name before a manager is released; the property still
            /// returns it during the call.
            /// </summary>
            void NotifyDisposingInstance(string i_propertyName);
        }
        #endregion
    }
}
