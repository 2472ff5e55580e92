/*
 * Exposes a set of lazily created settings elements (document edit, print, chapter and page print,
 * page, template, simple manuscript, other) that all share one binder status object. Binder change
 * events from the base class are filtered by IsUpdateNecessary and then routed by Update, each
 * element getting them according to which setting flags changed. InitializeData, DisposeOfData and
 * AbortProcessing call the base class first and then pass the call on to some of the elements.
 * DisposeOfData and AbortProcessing check the backing fields, so elements that were never read are
 * not built just to be cleared. Dispose releases the print settings, print template and manuscript
 * elements once and nulls their fields.
 */
using System;

using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component.Element;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component
{
    /// <summary>
    /// 印刷設定や装丁設定の仮想モデル
    /// </summary>
    public class CDtBinderViewModelComponent : CDtChangedNotifyHandleViewModel, IDisposable
    {
        /// <summary>
        /// ログクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtBinderViewModelComponent";
        /// <summary>
        /// Disposeメソッドが呼び出されたかどうか
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// 文書編集エレメント
        /// </summary>
        private CDtDocumentEditElement _documentEdit;
        /// <summary>
        /// 文書印刷設定エレメント
        /// </summary>
        private CDtPrintSettingsElement _printSettings;
        /// <summary>
        /// 章印刷設定エレメント
        /// </summary>
        private CDtChapterPrintSettingsElement _chapterPrintSettings;
        /// <summary>
        /// 頁印刷設定エレメント
        /// </summary>
        private CDtPagePrintSettingsElement _pagePrintSettings;
        /// <summary>
        /// 頁設定エレメント
        /// </summary>
        private CDtPageSettingsElement _pageSettings;
        /// <summary>
        /// 出力テンプレートエレメント
        /// </summary>
        private CDtPrintTemplateElement _printTemplate;
        /// <summary>
        /// 簡易原稿エレメント
        /// </summary>
        private CDtOriginalDocumentElement _originalDocument;
        /// <summary>
        /// その他の装丁設定エレメント
        /// </summary>
        private CDtOtherSettingsElement _otherSettings;

        /// <summary>
        /// 文書編集エレメントを取得します。
        /// </summary>
        public CDtDocumentEditElement DocumentEdit
        {
            // The element is built on the first read and reused after that, so every caller gets
            // the same instance bound to BinderStatusViewModel.
            get
            {
                if (null == _documentEdit)
                {
                    _documentEdit = new CDtDocumentEditElement(BinderStatusViewModel);
                }
                return (_documentEdit);
            }
        }

        /// <summary>
        /// 文書印刷設定エレメントを取得します。
        /// </summary>
        public CDtPrintSettingsElement PrintSettings
        {
            get
            {
                if (null == _printSettings)
                {
                    _printSettings = new CDtPrintSettingsElement(BinderStatusViewModel);
                }
                return (_printSettings);
            }
        }

        /// <summary>
        /// 章印刷設定エレメントを取得します。
        /// </summary>
        public CDtChapterPrintSettingsElement ChapterPrintSettings
        {
            get
            {
                if (null == _chapterPrintSettings)
                {
                    _chapterPrintSettings = new CDtChapterPrintSettingsElement(BinderStatusViewModel);
                }
                return (_chapterPrintSettings);
            }
        }

        /// <summary>
        /// 頁印刷設定エレメントを取得します。
        /// </summary>
        public CDtPagePrintSettingsElement PagePrintSettings
        {
            get
            {
                if (null == _pagePrintSettings)
                {
                    _pagePrintSettings = new CDtPagePrintSettingsElement(BinderStatusViewModel);
                }
                return (_pagePrintSettings);
            }
        }

        /// <summary>
        /// 頁設定エレメントを取得します。
        /// </summary>
        public CDtPageSettingsElement PageSettings
        {
            get
            {
                if (null == _pageSettings)
                {
                    _pageSettings = new CDtPageSettingsElement(BinderStatusViewModel);
                }
                return (_pageSettings);
            }
        }

        /// <summary>
        /// 出力テンプレートエレメントを取得します。
        /// </summary>
        public CDtPrintTemplateElement PrintTemplate
        {
            get
            {
                if (null == _printTemplate)
                {
                    // The template takes the PrintSettings property, so reading PrintTemplate
                    // first creates the print settings element if it is missing, and the template
                    // holds that same shared instance.
                    _printTemplate = new CDtPrintTemplateElement(PrintSettings, BinderStatusViewModel);
                }
                return (_printTemplate);
            }
        }

        /// <summary>
        /// 簡易原稿エレメントを取得します。
        /// </summary>
        public CDtOriginalDocumentElement OriginalDocument
        {
            get
            {
                if (null == _originalDocument)
                {
                    _originalDocument = new CDtOriginalDocumentElement(BinderStatusViewModel);
                }
                return (_originalDocument);
            }
        }

        /// <summary>
        /// その他の装丁設定エレメントを取得します。
        /// </summary>
        public CDtOtherSettingsElement OtherSettings
        {
            get
            {
                if (null == _otherSettings)
                {
                    _otherSettings = new CDtOtherSettingsElement(BinderStatusViewModel);
                }
                return (_otherSettings);
            }
        }

        // 取り出し型Getとしている同クラス内のプロパティはここより前に記述すること!!
        #region Private Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtBinderViewModelComponent():this(null)
        {
        }
        #endregion Private Constructor
        // 取り出し型Getとしている同クラス内のプロパティはここより前に記述すること!!

        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダ編集ステータス</param>
        public CDtBinderViewModelComponent(CDtBinderStatusViewModel i_binderStatusViewModel)
            : base(i_binderStatusViewModel)
        {
            // The base constructor stores the status object before this body runs, so the lazy
            // getters can use BinderStatusViewModel from the first read; the private parameterless
            // constructor chains here with null.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBinderViewModelComponent.CDtBinderViewModelComponent", "Argument1 = {0}", i_binderStatusViewModel);

                // Starts in the not-disposed state so that the first Dispose(bool) call does its
                // release work.
                m_disposed = false;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBinderViewModelComponent.CDtBinderViewModelComponent");
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// リソースを解放する。
        /// </summary>
        public void Dispose()
        {
            // Managed release runs first, then the garbage collector is told not to finalize this
            // object, because its resources have already been handled.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region protected Method
        /// <summary>
        /// アンマネージドリソースを解放する派生クラスはこのpublic virtual Disposeメソッドをオーバーライドして、
        /// マネージ／アンマネージリソースの破棄処理は
        /// 『protected override void Dispose (bool i_disposing)』メソッドで行っている。
        /// </summary>
        protected virtual void Dispose(bool i_disposing)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtBinderViewModelComponent.Dispose", "Argument1 = {0}", i_disposing);

                // Guards against repeated calls: after the first call m_disposed is true, and
                // later calls do nothing but log.
                if (!m_disposed)
                {
                    // With i_disposing false the element references are left untouched, but the
                    // object is still marked disposed below.
                    if (i_disposing)
                    {
                        // Dispose the managed resources
                        if (null != _printSettings)
                        {
                            // Each element is disposed and its field set to null; a later read of
                            // the property would build a new element.
                            _printSettings.Dispose();
                            _printSettings = null;
                        }
                        if (null != _printTemplate)
                        {
                            _printTemplate.Dispose();
                            _printTemplate = null;
                        }
                        if (null != _originalDocument)
                        {
                            _originalDocument.Dispose();
                            _originalDocument = null;
                        }
                    }
                    // Set outside the i_disposing check, so one call with either argument value
                    // finishes disposal.
                    m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtBinderViewModelComponent.Dispose");
            }
        }
        #endregion

        #region Public Method
        /// <summary>
        /// データの破棄
        /// </summary>
        public override void DisposeOfData()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBinderViewModelComponent.DisposeOfData");

                // The base data is cleared first, then the print settings, page settings and print
                // template elements, each only if it has already been created.
                base.DisposeOfData();

                if (null != _printSettings)
                {
                    _printSettings.DisposeOfData();
                }
                if (null != _pageSettings)
                {
                    _pageSettings.DisposeOfData();
                }
                if (null != _printTemplate)
                {
                    _printTemplate.DisposeOfData();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBinderViewModelComponent.DisposeOfData");
            }
        }

        /// <summary>
        /// 処理の中断
        /// </summary>
        public override void AbortProcessing()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBinderViewModelComponent.AbortProcessing");

                // 親クラスの処理
                base.AbortProcessing();

                // Abort is passed on to the print settings and print template elements only if
                // they exist; null fields are skipped so nothing is created during an abort.
                if (null != _printSettings)
                {
                    _printSettings.AbortProcessing();
                }
                if (null != _printTemplate)
                {
                    _printTemplate.AbortProcessing();
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBinderViewModelComponent.AbortProcessing");
            }
        }

        /// <summary>
        /// 文字列として自身のインスタンスを出力する
        /// </summary>
        /// <returns>String型でインスタンスの文字列を返す。</returns>
        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // Reads the fields rather than the properties so that building the string creates no
            // element; a null field adds nothing, e.g. "PrintSettings: " followed directly by "
            // ChapterPrintSettings: ".
            builder.Append("Base: ").Append(base.ToString());
            builder.Append(" DocumentEdit: ").Append(_documentEdit);
            builder.Append(" PrintSettings: ").Append(_printSettings);
            builder.Append(" ChapterPrintSettings: ").Append(_chapterPrintSettings);
            builder.Append(" PagePrintSettings: ").Append(_pagePrintSettings);
            builder.Append(" PageSettings: ").Append(_pageSettings);
            builder.Append(" PrintTemplate: ").Append(_printTemplate);
            return builder.ToString();
        }

        /// <summary>
        /// 引数に指定されたパラメータで更新が必要かどうかを判断する。
        /// </summary>
        /// <param name="i_args">バインダの状態改定パラメータ</param>
        /// <returns>true:引数に指定されたパラメータで更新が必要な場合  false:上記以外</returns>
        protected override bool IsUpdateNecessary(CDtBinderChangeEventArgs i_args)
        {
            // Null arguments leave this false, so no update is triggered.
            bool returnValue = false;

            if (null != i_args)
            {
                // The seven flags are combined into one mask. For example, flags holding only
                // ChapterPrintSettings give a non-zero AND and the result is true, while flags
                // with none of the seven give 0 and fall through to the manuscript check.
                if (0 != (i_args.ChangedSettingFlags & (CDtBinderChangeEventArgs.DtChangedSettingFlags.BinderSettings |
                                                        CDtBinderChangeEventArgs.DtChangedSettingFlags.ChapterCompositon |
                                                        CDtBinderChangeEventArgs.DtChangedSettingFlags.PageCompositon |
                                                        CDtBinderChangeEventArgs.DtChangedSettingFlags.DocumentPrintSettings |
                                                        CDtBinderChangeEventArgs.DtChangedSettingFlags.ChapterPrintSettings |
                                                        CDtBinderChangeEventArgs.DtChangedSettingFlags.PrintTempate |
                                                        CDtBinderChangeEventArgs.DtChangedSettingFlags.SheetStyles)))
                {
                    returnValue = true;
                }
                if (!returnValue)
                {
                    // When no binder-level flag matches, the static rule of the manuscript element
                    // decides whether its own changes need an update.
                    returnValue = CDtOriginalDocumentElement.IsUpdateNecessary(i_args);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// 引数に指定されたパラメータで状態を更新する。
        /// </summary>
        /// <param name="i_args">バインダの状態改定パラメータ</param>
        protected override void Update(CDtBinderChangeEventArgs i_args)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBinderViewModelComponent.Update", "Argument1 = {0}", "CDtBinderChangeEventArgs");

                if (null != i_args)
                {
                    // The print settings element is refreshed when either the document print
                    // settings or the binder settings changed; for example, a BinderSettings-only
                    // change updates it but not the page settings.
                    if (i_args.ChangedSettingFlags.HasFlag(CDtBinderChangeEventArgs.DtChangedSettingFlags.DocumentPrintSettings) ||
                        i_args.ChangedSettingFlags.HasFlag(CDtBinderChangeEventArgs.DtChangedSettingFlags.BinderSettings))
                    {
                        PrintSettings.Update(i_args);
                    }
                    if (i_args.ChangedSettingFlags.HasFlag(CDtBinderChangeEventArgs.DtChangedSettingFlags.DocumentPrintSettings))
                    {
                        // Page settings react to the DocumentPrintSettings flag alone.
                        PageSettings.Update(i_args);
                    }
                    // The template and the manuscript element get every non-null event and filter
                    // it themselves; reading them here creates them if they do not exist yet.
                    PrintTemplate.Update(i_args);
                    OriginalDocument.Update(i_args);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBinderViewModelComponent.Update");
            }
        }

        /// <summary>
        /// データ初期化の為のメソッド
        /// </summary>
        protected override void InitializeData()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBinderViewModelComponent.InitializeData");

                // 親クラスの処理
                base.InitializeData();

                // After the base data, four elements are initialized in a fixed order, each
                // created by its getter if needed; the print settings come first, so the template
                // reads an initialized instance.
                PrintSettings.InitializeData();
                PageSettings.InitializeData();
                PrintTemplate.InitializeData();
                OriginalDocument.InitializeData();

                // アプリ起動時（サイレント起動を除く）
                if (BinderStatusViewModel.CommonStatusViewModel.IsStarting &&
                    !BinderStatusViewModel.CommonStatusViewModel.IsSilentLaunch)
                {
                    // デバイスケイパビリティキャッシュ確認の保留を設定してクールスタート後のMFD状態確認から抑止する
                    uint uniqueID = BinderStatusViewModel.DeviceCapabilityCacheCheckUniqueID;
                    // Only during a normal (non-silent) startup, the capability cache check that
                    // uses this ID is suspended through the facade access agent.
                    BinderStatusViewModel.GetFacadeAccessAgent().SuspendCapabilityCacheCheck(uniqueID);
                    // The flag records that the suspension was requested, so other code can see
                    // that the check is on hold.
                    BinderStatusViewModel.IsSuspendCapabilityCacheCheck = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBinderViewModelComponent.InitializeData");
            }
        }
        #endregion Public Method
    }
}
