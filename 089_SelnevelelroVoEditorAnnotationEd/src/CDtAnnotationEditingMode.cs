/*
 * Defines the annotation editing mode. Its constructor builds the mode's UI descriptors: the work
 * pane, the property pane, one ribbon tab, three navigation tabs and the status bar. Every later
 * override forwards its call to a matching handler in the CDtEditingModeDelegates object stored at
 * construction. When that handler is null, the override does nothing or returns a fixed default.
 * The delegate container is the only shared state. It must be non-null before anything else runs,
 * because the constructor reads from it at once and every override dereferences it without a
 * further check.
 */
using Selnevel.elroVo.Editor.Annotation.Editor.Resources;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    /// <summary>
    /// 編集モードクラス
    /// </summary>
    internal class CDtAnnotationEditingMode : CDtEditingMode
    {
        #region 定数

        /// <summary>
        /// 「注釈一覧」タブ : ヘッダー画像ファイル
        /// </summary>
        internal const string NAVI_ANNOTATION_LIST_TAB_HEADER_SOURCE =
            "pack://application:,,,/elroVo.Editor.Annotation.Editor;component/Resources/ImageFiles/tab_annotation_list.png";

        #endregion

        /// <summary>
        /// 編集モードデリゲート群
        /// </summary>
        private CDtEditingModeDelegates m_editingModeDelegates;

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_pluginKey">編集モードキー</param>
        /// <param name="i_getAnnotationRibbonTabDelegate">注釈編集リボンタブ取得デリゲート</param>
        /// <param name="i_editingModeDelegates">編集モードデリゲート群</param>
        internal CDtAnnotationEditingMode(
            string i_pluginKey,
            GetRibbonTabHandler i_getAnnotationRibbonTabDelegate,
            CDtEditingModeDelegates i_editingModeDelegates)
            : base(i_pluginKey, "Annotation", false)
        {
            // Every descriptor below and every override reads from this object, so a null
            // container is rejected before any of them is built.
            if (i_editingModeDelegates == null)
            {
                throw new ArgumentNullException("i_editingModeDelegates");
            }
            // Stored once and never reassigned, so every later call reaches the same handler set.
            this.m_editingModeDelegates = i_editingModeDelegates;

            /// <summary>
            /// ワークペイン情報を生成（ページサムネイル）
            /// </summary>
            this.WorkPaneInfo = new CDtWorkPaneInfo(this.EditModeKey, this.m_editingModeDelegates.GetWorkPaneDelegate, DtWorkPaneStyle.Manuscript);
            // The preview option is set after the work pane info is created, so the constructor
            // alone leaves it at whatever default CDtWorkPaneInfo gives.
            this.WorkPaneInfo.PreviewOption = DtWorkPanePreviewOption.AnnotationEditMode;

            /// <summary>
            /// プロパティペイン(内容)を生成
            /// </summary>
            this.PropertyPaneInfo = new CDtPropertyPaneInfo(
                editModeKey: base.EditModeKey,
                headerText: string.Empty,
                viewDelegate: this.m_editingModeDelegates.GetPropertyPaneDelegate,
                infoDataDelegate: this.m_editingModeDelegates.GetPropertyPaneInfoDataDelegate);

            // Set on the info object right after it is built, before it is exposed to the rest of
            // the editor.
            this.PropertyPaneInfo.CanDelayGetPropertyPane = true;

            /// <summary>
            /// 注釈編集リボン用 : リボンタブ情報を生成
            /// </summary>
            const string TITLE_KEY = "GL_ITE_0002_0006"; // 注釈
            // TryFindResource returns null when the key is missing, and the as-cast yields null
            // when the resource is not a string, so the ribbon header can be null.
            string title = Application.Current.TryFindResource(TITLE_KEY) as string;
            // Only a lambda is stored here, so the view model is fetched from the captured
            // delegate container each time the ribbon tab asks for it, not at construction.
            Func<object> viewModelFunc = () =>
            {
                return i_editingModeDelegates.GetAnnotationRibbonTabViewModelDelegate();
            };
            // Also deferred, so the annotation resource dictionary is only read when the ribbon
            // tab requests it.
            Func<ResourceDictionary> func = () =>
            {
                return CDtAnnotationResourceDictionary.AnnotationRibbonTabResource;
            };
            // The tab is created non-modal and gets the externally supplied ribbon-tab delegate,
            // not one from the delegate container.
            var ribbonTab = new CDtRibbonTabInfo(
                i_editModeKey: this.EditModeKey,
                i_getRibbonTab: i_getAnnotationRibbonTabDelegate,
                i_ribbonTabID: "AnnotationRibbonTab",
                i_ribbonTabHeader: title,
                i_isModal: false,
                i_getViewModel: viewModelFunc,
                i_getResource: func);
            // The annotation tab is the only ribbon tab of this mode.
            List<CDtRibbonTabInfo> tabInfoArray = new List<CDtRibbonTabInfo> { ribbonTab };

            /// <summary>
            /// リボン情報を生成
            /// </summary>
            this.RibbonInfo = new CDtRibbonInfo(this.EditModeKey, tabInfoArray, ribbonTab);
            // The control data list comes from a static member of another class, not from the
            // delegate container.
            this.RibbonInfo.RibbonControlDataList = CDtAnnotationRibbonControlDataList.RibbonControlDataList;

            /// <summary>
            /// ナビゲーションタブ情報「サムネイル」を生成する
            /// </summary>
            CDtNavigationTabInfo thumbnailTab = new CDtNavigationTabInfo(
                this.EditModeKey,
                DtNavigationStyle.Thumbnail,
                null,
                null,
                "ThumbnailNavigationTabItem",
                null,
                null);

            /// <summary>
            /// ナビゲーションタブ情報「注釈」を生成する
            /// </summary>
            const string ANO_TAB_HEADER_KEY = "GL_ANO_0003_0033";
            // The resource key itself is passed as the header text, unlike the ribbon title above,
            // which is looked up through TryFindResource.
            string createNewTabHeader = ANO_TAB_HEADER_KEY;
            // Reuses the class constant, while the third tab below gives its icon path inline.
            string createNewTabIconSource = CDtAnnotationEditingMode.NAVI_ANNOTATION_LIST_TAB_HEADER_SOURCE;
            CDtNavigationTabInfo annotationTab = new CDtNavigationTabInfo(
                editModeKey: this.EditModeKey,
                style: DtNavigationStyle.Individual,
                createNavigationDelegate: this.m_editingModeDelegates.GetNavigationAnnotationListDelegate,
                commandBindingsDelegate: this.m_editingModeDelegates.GetNavigationAnnotationListCommandBindingsDelegate,
                dataTemplateKey: "AnnotationNavigationTabItem",
                headerText: createNewTabHeader,
                headerSource: createNewTabIconSource);

            /// <summary>
            /// ナビゲーションタブ情報「付箋」を生成する
            /// </summary>
            const string SINATURE_TAB_HEADER_KEY = "GL_ANO_0003_0031";
            string createNewTabHeaderAno = SINATURE_TAB_HEADER_KEY;
            // Same pack URI layout as the class constant, pointing at a different image in the
            // same assembly.
            string createNewTabIconSourceAno = "pack://application:,,,/elroVo.Editor.Annotation.Editor;component/Resources/ImageFiles/tab_seal_list.png";
            CDtNavigationTabInfo annotationTab2 = new CDtNavigationTabInfo(
                editModeKey: this.EditModeKey,
                style: DtNavigationStyle.Individual,
                createNavigationDelegate: this.m_editingModeDelegates.GetNavigationSignatureListDelegate,
                commandBindingsDelegate: this.m_editingModeDelegates.GetNavigationSignatureListCommandBindingsDelegate,
                dataTemplateKey: "AnnotationSinatureTabItem",
                headerText: createNewTabHeaderAno,
                headerSource: createNewTabIconSourceAno);

            // The list order (thumbnail, annotation, then the third tab) is the order handed to
            // CDtNavigationInfo.
            List<CDtNavigationTabInfo> tabInfoArrayNavi = new List<CDtNavigationTabInfo> { thumbnailTab, annotationTab, annotationTab2 };
            // thumbnailTab is passed both inside the list and as a separate argument, the same way
            // the ribbon tab is passed to CDtRibbonInfo.
            this.NavigationInfo = new CDtNavigationInfo(this.EditModeKey, this.m_editingModeDelegates.GetNavigationInfoDataDelegate, tabInfoArrayNavi, thumbnailTab);

            /// <summary>
            /// ステータスバー情報を生成
            /// </summary>
            this.StatusBarPaneInfo = new CDtStatusBarPaneInfo(this.EditModeKey, this.m_editingModeDelegates.GetStatusBarDelegate);
        }

        #endregion

        #region 公開ファンクション

        /// <summary>
        /// 編集モードに関する初期化処理を行います。
        /// </summary>
        /// <param name="i_editorParameter">原稿編集ドキュメント情報</param>
        public override void Initialize(CDtEditorParameter i_editorParameter)
        {
            // Without a handler, initialization is a no-op and the editor parameter is ignored.
            if (this.m_editingModeDelegates.InitializeDelegate != null)
            {
                this.m_editingModeDelegates.InitializeDelegate(i_editorParameter);
            }
        }

        /// <summary>
        /// 編集モード変更に関する初期化処理を行います。
        /// </summary>
        public override void ModeChangedInitialize()
        {
            if (this.m_editingModeDelegates.ModeChangedInitializeDelegate != null)
            {
                // The performance measurement brackets only the handler call, and nothing is
                // logged when no handler is set.
                CDtDefines.LOGGER.LogPerformanceStart("ModeChangedInitialize_AE");
                this.m_editingModeDelegates.ModeChangedInitializeDelegate();
                CDtDefines.LOGGER.LogPerformanceEnd("ModeChangedInitialize_AE");
            }
        }

        /// <summary>
        /// 編集モード変更に関する終了処理を行います。
        /// </summary>
        public override void ModeChangedFinalize()
        {
            if (this.m_editingModeDelegates.ModeChangedFinalizeDelegate != null)
            {
                CDtDefines.LOGGER.LogPerformanceStart("#MeasuringPoint_ModeChangedFinalize_AE");
                this.m_editingModeDelegates.ModeChangedFinalizeDelegate();
                CDtDefines.LOGGER.LogPerformanceEnd("ModeChangedFinalize_AE");
            }
        }

        /// <summary>
        /// Undo/Redoコマンド実行後に、ビューモデルの各プロパティを更新します。
        /// </summary>
        /// <param name="i_result">Undo/Redoコマンド実行結果</param>
        /// <param name="i_settedCurrentAndSelectedPageIndex">現在ページのインデックスと選択ページのインデックスを設定したかどうかが返る</param>
        public override void UndoRedoVMUpdate(
            CDtUndoRedoCommandResult i_result,
            out bool i_settedCurrentAndSelectedPageIndex)
        {
            // An out parameter must be assigned on every path, so it defaults to true when no
            // handler is registered.
            i_settedCurrentAndSelectedPageIndex = true;

            // When a handler exists, its return value replaces the default; for example, a handler
            // returning false leaves the caller with false.
            if (this.m_editingModeDelegates.UndoRedoViewModelUpdateDelegate != null)
            {
                i_settedCurrentAndSelectedPageIndex = this.m_editingModeDelegates.UndoRedoViewModelUpdateDelegate(i_result);
            }
        }

        /// <summary>
        /// プレビューの編集中操作を確定させます。
        /// </summary>
        /// <returns>処理結果</returns>
        public override DtFixEditingResult FixEditing()
        {
            // With no handler, there is no edit to fix.
            DtFixEditingResult result = DtFixEditingResult.None;

            // Returns None unless a handler supplies another result.
            if (this.m_editingModeDelegates.FixEditingDelegate != null)
            {
                result = this.m_editingModeDelegates.FixEditingDelegate();
            }

            return result;
        }

        /// <summary>
        /// 「保存」処理の実行可否を判定
        /// </summary>
        /// <returns>実行可能な場合にはtrue、不可能な場合にはfalse</returns>
        public override bool CanSave()
        {
            // Saving is allowed by default when no handler is set.
            bool ret = true;

            if (this.m_editingModeDelegates.CanSaveDelegate != null)
            {
                // The handler's answer fully replaces the default, so a false here blocks the
                // save.
                ret = this.m_editingModeDelegates.CanSaveDelegate();
            }

            return ret;
        }

        /// <summary>
        /// 「保存」処理の終了
        /// </summary>
        public override void SaveFinished()
        {
            // The mode key is handed to the handler so it can tell which mode finished saving.
            if (this.m_editingModeDelegates.SaveFinishedDelegate != null)
            {
                this.m_editingModeDelegates.SaveFinishedDelegate(this.EditModeKey);
            }
        }

        /// <summary>
        /// 「閉じる」処理の実行可否を判定する
        /// </summary>
        /// <returns>実行可能な場合にはtrue、不可能な場合にはfalse</returns>
        public override bool CanClose()
        {
            // Closing is allowed by default when no handler is set.
            bool ret = true;

            if (this.m_editingModeDelegates.CanCloseDelegate != null)
            {
                ret = this.m_editingModeDelegates.CanCloseDelegate();
            }

            return ret;
        }

        /// <summary>
        /// 「閉じる」処理の終了
        /// </summary>
        public override void CloseFinished()
        {
            // Finishing a close runs the configuration-saving handler, not a dedicated close
            // handler.
            if (this.m_editingModeDelegates.SaveConfigurationDataDelegate != null)
            {
                this.m_editingModeDelegates.SaveConfigurationDataDelegate();
            }
        }

        /// <summary>
        /// 「貼り付け」処理の実行可否を判定
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>実行可能な場合にはtrue、不可能な場合にはfalse</returns>
        /// <remarks>
        /// コマンドパラメータは、Pastesコマンドパラメータを参照してください
        /// </remarks>
        public override bool CanPaste(object i_commandParameter)
        {
            // Unlike CanSave and CanClose, paste is refused by default when no handler is set.
            bool ret = false;

            if (this.m_editingModeDelegates.CanPasteDelegate != null)
            {
                ret = this.m_editingModeDelegates.CanPasteDelegate(i_commandParameter);
            }

            return ret;
        }

        /// <summary>
        /// 「貼り付け」処理実行
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <remarks>
        /// コマンドパラメータは、Pastesコマンドパラメータを参照してください
        /// </remarks>
        public override void Paste(object i_commandParameter)
        {
            if (this.m_editingModeDelegates.PasteDelegate != null)
            {
                this.m_editingModeDelegates.PasteDelegate(i_commandParameter);
            }
        }

        /// <summary>
        /// 編集モードの名称を取得します。
        /// </summary>
        /// <returns>編集モードの名称</returns>
        public override string GetModeName()
        {
            // The glossary is loaded before the resource lookup below is made.
            CDtEditingModeDelegates.LoadGlossaryFile();

            const string ANO_MODE_NAME_KEY = "GL_ANO_8000_0000";
            // Returns null when the key is absent from the application resources or is not a
            // string.
            return Application.Current.TryFindResource(ANO_MODE_NAME_KEY) as string;
        }

        /// <summary>
        /// ファイルのインポート処理を行います。
        /// </summary>
        /// <param name="i_fileList">インポートするファイル</param> 
        /// <param name="i_insertToTop">挿入先</param>
        /// <param name="i_isCanShowImportDialog">インポート確認ダイアログを表示するかどうか</param>
        public override void Import(Collection<string> i_fileList, bool i_insertToTop, bool i_isCanShowImportDialog)
        {
            // Without a handler, the import request is silently dropped and all three arguments
            // are ignored.
            if (this.m_editingModeDelegates.ImportDelegate != null)
            {
                this.m_editingModeDelegates.ImportDelegate(i_fileList, i_insertToTop, i_isCanShowImportDialog);
            }
        }

        /// <summary>CabinetExplorer Drag&Dropでファイルを自動インポート
        /// </summary>
        /// <param name="i_fileDialog">ファイルダイアログ</param> 
        public override void CabinetImport(Window i_fileDialog)
        {
            // The window argument is passed straight through to the handler.
            if (this.m_editingModeDelegates.CabinetImport != null)
            {
                this.m_editingModeDelegates.CabinetImport(i_fileDialog);
            }
        }

        /// <summary>インポート情報ファイルを元に、ファイルのインポート処理をおこないます。
        /// </summary>
        /// <param name="i_templateName">テンプレート名</param>
        /// <param name="i_forciblyApplyTemplate">常にテンプレートを適用するかどうか</param>
        public override void ImportFromImportInformationFile(string i_templateName, bool i_forciblyApplyTemplate)
        {
            // The template name and the force flag reach the handler unchanged.
            if (this.m_editingModeDelegates.ImportFromImportInformationFileDelegate != null)
            {
                this.m_editingModeDelegates.ImportFromImportInformationFileDelegate(i_templateName, i_forciblyApplyTemplate);
            }
        }

        /// <summary>
        /// Writer文書から原稿編集文書へのインポート
        /// </summary>
        /// <param name="i_filePath">Writerファイルパス</param>
        /// <param name="i_name">作業ファイル名</param>
        public override void WriterImport(string i_filePath, string i_name)
        {
            // Without a handler, the Writer import does nothing.
            if (this.m_editingModeDelegates.WriterImportDelegate != null)
            {
                this.m_editingModeDelegates.WriterImportDelegate(i_filePath, i_name);
            }
        }

        /// <summary>
        /// インポートの実行可否
        /// </summary>
        /// <returns>実行可能な場合true、実行できない場合false</returns>
        public override bool CanImport()
        {
            // Import is refused by default when no handler is set.
            bool ret = false;

            if (this.m_editingModeDelegates.CanImportDelegate != null)
            {
                ret = this.m_editingModeDelegates.CanImportDelegate();
            }

            return ret;
        }

        /// <summary>
        /// 現在のページインデックスの変更の実行可否
        /// </summary>
        /// <returns>実行可能な場合true、実行できない場合false</returns>
        public override bool CanChangeCurrentPageIndex()
        {
            // The base class answer is the fallback when no handler is set.
            bool ret = base.CanChangeCurrentPageIndex();

            if (this.m_editingModeDelegates.CanChangeCurrentPageIndexDelegate != null)
            {
                // The handler's result replaces the base result outright rather than being
                // combined with it; for example, if base says false and the handler says true,
                // true is returned.
                ret = this.m_editingModeDelegates.CanChangeCurrentPageIndexDelegate();
            }

            return ret;
        }

        /// <summary>
        /// システム設定内容更新に伴う、設定値一時保存クラスのデータ更新
        /// </summary>
        /// <param name="i_updates">更新対象アプリケーション種別</param>
        public override void UpdateSystemSetting(Collection<Selnevel.elroVo.Common.SystemSettings.SystemSettings.DtApplicationType> i_updates)
        {
            // A null collection returns before either the base class or the handler is updated.
            if (i_updates == null)
            {
                return;
            }

            // The base class updates first, then the handler, so the handler runs after the base
            // state has changed.
            base.UpdateSystemSetting(i_updates);

            if (this.m_editingModeDelegates.UpdateSystemSettingDelegate != null)
            {
                this.m_editingModeDelegates.UpdateSystemSettingDelegate(i_updates);
            }
        }

        /// <summary>
        /// クラスインスタンスの文字列表現を返します。
        /// </summary>
        /// <returns>クラスインスタンスの文字列表現</returns>
        public override string ToString()
        {
            // Adds nothing of its own and returns exactly the base class string.
            return base.ToString();
        }

        #endregion
    }
}
