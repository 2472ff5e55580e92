/*
 * Holds the callbacks through which the annotation editing mode supplies its panes, navigation
 * tabs, ribbon view model, import, paste, save, undo/redo and permission checks, plus static
 * helpers that load the mode's WPF resources. Each callback is a plain settable property, and the
 * copy constructor duplicates every one of them from another instance. The static helpers work on
 * Application.Current.Resources, so they need a running WPF application. AddApplicationResource
 * calls LoadMessageFile first and then merges the XAML dictionaries not already present, while
 * LoadGlossaryFile and AddSignatureResource register their own files separately. Every helper logs
 * its start and end inside try/finally, so the end entry is written even when loading throws.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.CommonUI.Controls.Common;
    using Selnevel.elroVo.Common.SystemSettings;
    using Selnevel.elroVo.Common.SystemSettings.SystemSettings;
    using Selnevel.elroVo.Editor.Annotation.Editor;
    using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel;
    using Selnevel.elroVo.Editor.Integrate.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
    using Selnevel.elroVo.Library.UI;

    /// <summary>
    /// 注釈編集モードのデリゲート
    /// </summary>
    internal class CDtEditingModeDelegates
    {
        /// <summary>
        /// 注釈用用語辞書ファイル名
        /// </summary>
        private const string ANNOTATION_GLOSSARY_FILE_NAME = "gl_elrovo_annotation_editor.xaml";

        /// <summary>
        /// メッセージXMLのファイル名
        /// </summary>
        private const string MESSAGE_FILE_NAME = "ms_elrovo_annotation_editor.xml";

        /// <summary>
        /// Gets or sets the GetWork pane delegate
        /// </summary>
        internal GetWorkPaneHandler GetWorkPaneDelegate
        {
            // Like every delegate property here, this has no default and stays null until
            // assigned; invoking an unassigned delegate property throws NullReferenceException, so
            // it must be set before the mode uses it.
            get; set;
        }

        /// <summary>
        /// Gets or sets the GetProperty pane delegate
        /// </summary>
        internal GetPropertyPaneHandler GetPropertyPaneDelegate
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the GetStatusBar pane delegate
        /// </summary>
        internal GetStatusBarPaneHandler GetStatusBarDelegate
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the GetNavigation Tab - AnnotatinList delegate
        /// </summary>
        internal GetNavigationTabHandler GetNavigationAnnotationListDelegate
        {
            get; set;
        }
        
        /// <summary>
        /// Gets or sets the GetNavigation Tab - Signature delegate
        /// </summary>
        internal GetNavigationTabHandler GetNavigationSignatureListDelegate
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the GetNavigationInfo delegate
        /// </summary>
        internal GetNavigationInfoDataHandler GetNavigationInfoDataDelegate
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the GetPropertyPaneInfo delegate
        /// </summary>
        internal GetPropertyPaneInfoDataHandler GetPropertyPaneInfoDataDelegate
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the GetNavigation Tab - AnnotatinList の コマンド処理テーブルのデリゲート
        /// </summary>
        internal GetNavigationTabCommandBindingsHandler GetNavigationAnnotationListCommandBindingsDelegate
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the GetNavigation Tab - Signature の コマンド処理テーブルのデリゲート
        /// </summary>
        internal GetNavigationTabCommandBindingsHandler GetNavigationSignatureListCommandBindingsDelegate
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the GetAnnotationRibbonTabViewModel delegate
        /// </summary>
        internal Func<CDtAnnotationRibbonTabViewModel> GetAnnotationRibbonTabViewModelDelegate
        {
            get; set;
        }

        /// <summary>
        /// 読み込みデリゲート
        /// </summary>
        internal Action<System.Collections.ObjectModel.Collection<string>, bool, bool> ImportDelegate
        {
            // The two bool arguments are passed through unnamed, so their meaning is fixed only by
            // whoever assigns this delegate.
            get; set;
        }

        /// <summary>
        /// 読み込みデリゲート（読み込み情報ファイルから）
        /// </summary>
        internal Action<string, bool> ImportFromImportInformationFileDelegate
        {
            get; set;
        }

        /// <summary>
        /// ライタDBからの読み込み
        /// </summary>
        internal Action<string, string> WriterImportDelegate
        {
            get; set;
        }

        /// <summary>
        /// 読み込みコマンドが実行可能かのデリゲート
        /// </summary>
        internal Func<bool> CanImportDelegate
        {
            get; set;
        }

        /// <summary>
        /// キャビネットから直接読み込むデリゲート
        /// </summary>
        internal Action<Window> CabinetImport
        {
            get; set;
        }

        /// <summary>
        /// 初期化デリゲート
        /// </summary>
        internal Action<CDtEditorParameter> InitializeDelegate
        {
            get; set;
        }

        /// <summary>
        /// 編集モード切り替え時の初期化デリゲート
        /// </summary>
        internal Action ModeChangedInitializeDelegate
        {
            get; set;
        }

        /// <summary>
        /// 編集モード切り替え時の後処理デリゲート
        /// </summary>
        internal Action ModeChangedFinalizeDelegate
        {
            get; set;
        }

        /// <summary>
        /// アンドゥ／やり直しViewModel更新デリゲート
        /// </summary>
        internal Func<CDtUndoRedoCommandResult, bool> UndoRedoViewModelUpdateDelegate
        {
            // Unlike most callbacks here, this one returns a value: it receives the undo/redo
            // command result and reports a bool back to the caller.
            get; set;
        }

        /// <summary>
        /// システム設定保存デリゲート
        /// </summary>
        internal Action SaveConfigurationDataDelegate
        {
            get; set;
        }

        /// <summary>
        /// 編集確定デリゲート
        /// </summary>
        internal Func<DtFixEditingResult> FixEditingDelegate
        {
            // Returns a DtFixEditingResult rather than void, so whoever confirms the edit can act
            // on the outcome.
            get; set;
        }

        /// <summary>
        /// 保存完了通知デリゲート
        /// </summary>
        internal Action<string> SaveFinishedDelegate
        {
            get; set;
        }

        /// <summary>
        /// 編集可能かを判定するデリゲート
        /// </summary>
        internal Func<bool> CanEditDelegate
        {
            get; set;
        }

        /// <summary>
        /// 保存可能かどうかを判定するデリゲート
        /// </summary>
        internal Func<bool> CanSaveDelegate
        {
            get; set;
        }

        /// <summary>
        /// モード切り替え可能かどうかを判定するデリゲート
        /// </summary>
        internal Func<bool> CanCloseDelegate
        {
            get; set;
        }

        /// <summary>
        /// ページ切り替え可能かどうかを判定するデリゲート
        /// </summary>
        internal Func<bool> CanChangeCurrentPageIndexDelegate
        {
            get; set;
        }

        /// <summary>
        /// 貼り付け可能かどうかを判定するデリゲート
        /// </summary>
        internal Func<object, bool> CanPasteDelegate
        {
            // Receives the candidate object and returns a bool, so a check can run on the same
            // object before PasteDelegate is invoked with it.
            get; set;
        }

        /// <summary>
        /// 貼り付けデリゲート
        /// </summary>
        internal Action<object> PasteDelegate
        {
            get; set;
        }

        /// <summary>
        /// システム設定を更新するデリゲート
        /// </summary>
        internal Action<Collection<DtApplicationType>> UpdateSystemSettingDelegate
        {
            get; set;
        }

        /// <summary>
        /// モーダルモードに入ることができるかのチェック
        /// </summary>
        internal Func<bool> CheckCanChangeModalModeDelegate
        {
            get; set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtEditingModeDelegates()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_source">デリゲート情報</param>
        internal CDtEditingModeDelegates(CDtEditingModeDelegates i_source)
        {
            // Rejects a null source up front with the parameter name, so a copy never starts from
            // missing data and a caller gets ArgumentNullException instead of a
            // NullReferenceException partway through the copy.
            if (null == i_source)
            {
                throw new ArgumentNullException("i_source", "i_sourceはnullにできません。");
            }

            // All 30 delegate properties are copied, one per line; a property added to this class
            // must also be added to this list, or copies will leave it null. Only references are
            // copied, so both instances share the same delegate objects, but reassigning a
            // property later on one instance does not change the other.
            CabinetImport = i_source.CabinetImport;
            CanChangeCurrentPageIndexDelegate = i_source.CanChangeCurrentPageIndexDelegate;
            CanCloseDelegate = i_source.CanCloseDelegate;
            CanEditDelegate = i_source.CanEditDelegate;
            CanImportDelegate = i_source.CanImportDelegate;
            CanPasteDelegate = i_source.CanPasteDelegate;
            CanSaveDelegate = i_source.CanSaveDelegate;
            FixEditingDelegate = i_source.FixEditingDelegate;
            GetAnnotationRibbonTabViewModelDelegate = i_source.GetAnnotationRibbonTabViewModelDelegate;
            GetNavigationAnnotationListDelegate = i_source.GetNavigationAnnotationListDelegate;
            GetNavigationInfoDataDelegate = i_source.GetNavigationInfoDataDelegate;
            GetNavigationSignatureListDelegate = i_source.GetNavigationSignatureListDelegate;
            GetPropertyPaneDelegate = i_source.GetPropertyPaneDelegate;
            GetPropertyPaneInfoDataDelegate = i_source.GetPropertyPaneInfoDataDelegate;
            GetStatusBarDelegate = i_source.GetStatusBarDelegate;
            GetWorkPaneDelegate = i_source.GetWorkPaneDelegate;
            GetNavigationAnnotationListCommandBindingsDelegate = i_source.GetNavigationAnnotationListCommandBindingsDelegate;
            GetNavigationSignatureListCommandBindingsDelegate = i_source.GetNavigationSignatureListCommandBindingsDelegate;
            ImportDelegate = i_source.ImportDelegate;
            ImportFromImportInformationFileDelegate = i_source.ImportFromImportInformationFileDelegate;
            InitializeDelegate = i_source.InitializeDelegate;
            ModeChangedFinalizeDelegate = i_source.ModeChangedFinalizeDelegate;
            ModeChangedInitializeDelegate = i_source.ModeChangedInitializeDelegate;
            PasteDelegate = i_source.PasteDelegate;
            SaveConfigurationDataDelegate = i_source.SaveConfigurationDataDelegate;
            SaveFinishedDelegate = i_source.SaveFinishedDelegate;
            UndoRedoViewModelUpdateDelegate = i_source.UndoRedoViewModelUpdateDelegate;
            UpdateSystemSettingDelegate = i_source.UpdateSystemSettingDelegate;
            WriterImportDelegate = i_source.WriterImportDelegate;
            CheckCanChangeModalModeDelegate = i_source.CheckCanChangeModalModeDelegate;
        }

        /// <summary>
        /// 注釈用用語辞書ファイルの読み込み
        /// </summary>
        internal static void LoadGlossaryFile()
        {
            try
            {
                // The logged name is built by reflection from the running method, for example
                // "CDtEditingModeDelegates.LoadGlossaryFile"; the same expression is repeated in
                // the finally block so the start and end entries match.
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Hands the application's merged dictionary collection and the glossary file name
                // to the helper, which registers the glossary there.
                CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, ANNOTATION_GLOSSARY_FILE_NAME);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// メッセージファイルの読み込み
        /// </summary>
        internal static void LoadMessageFile()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Starts empty so that LoadXml still receives a caption when the key is not in the
                // application resources.
                string messageBoxTitle = string.Empty;

                // アプリケーションの用語辞書よりメッセージボックスのキャプションを取得する
                if (Application.Current.Resources.Contains(MESSAGEBOX_TITLE_KEY))
                {
                    // TryFindResource returns null when nothing is found, and "as string" also
                    // yields null for a non-string resource, so the caption passed on can be null
                    // as well as empty.
                    messageBoxTitle = Application.Current.TryFindResource(MESSAGEBOX_TITLE_KEY) as string;
                }

                // Loads the message XML with the caption found above; it runs on every call, with
                // no check for an earlier load.
                CDtMessageBoxHelper.LoadXml(MESSAGE_FILE_NAME, messageBoxTitle);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// アプリケーションリソースを追加
        /// </summary>
        internal static void AddApplicationResource()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // メッセージリソースの登録
                LoadMessageFile();

                // すでに登録済みのリソースを抽出する
                List<Uri> sources = Application.Current.Resources.MergedDictionaries.Select(rd => rd.Source).ToList();

                // 更新系も含まれるのでリソースを登録する
                foreach (Uri source in s_applicationResourceSources)
                {
                    // 見つからない場合のみ読込と登録を行う
                    if (!sources.Contains(source))
                    {
                        // A dictionary is loaded only when its URI is not among the Source values
                        // snapshotted before the loop, so calling this method again does not merge
                        // the same dictionary twice.
                        ResourceDictionary rd = Application.LoadComponent(source) as ResourceDictionary;

                        // "as ResourceDictionary" yields null when the XAML root is some other
                        // type, and that source is then skipped without any error.
                        if (rd != null)
                        {
                            // Setting Source to the requested URI is what lets the next call's
                            // snapshot find this entry and skip reloading it.
                            rd.Source = source;
                            // Appended after the existing dictionaries; in WPF a later merged
                            // dictionary takes precedence for duplicate keys, so these entries
                            // override earlier merged ones with the same key.
                            Application.Current.Resources.MergedDictionaries.Add(rd);
                        }
                    }
                }
            }
            finally
            {
                // Runs whether the loop finishes or LoadComponent throws, so each start entry gets
                // a matching end entry.
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 署名スタイルを読み込みます
        /// </summary>
        internal static void AddSignatureResource()
        {
            try
            {
                // The logged name comes from nameof and CIwLogger.GetMethodName rather than
                // reflection, unlike the other helpers in this class.
                CDtDefines.LOGGER.LogFunctionStart(nameof(CDtEditingModeDelegates) + "." + CIwLogger.GetMethodName(nameof(AddSignatureResource)));
                // 署名用スタイルの追加
                CDtResourceHelper.AddApplicationCurrentResource(new Uri("/elroVo.Editor.Annotation.Editor;component/Resources/SignatureStyle.xaml", UriKind.Relative));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(nameof(CDtEditingModeDelegates) + "." + CIwLogger.GetMethodName(nameof(AddSignatureResource)));
            }
        }

        /// <summary>
        /// 用語辞書<メッセージボックスのキャプション>キー
        /// </summary>
        private static string MESSAGEBOX_TITLE_KEY = CDtCommonDefines.EditorNameGlossaryID;

        /// <summary>
        /// リソースのソース定義
        /// </summary>
        private static readonly Uri[] s_applicationResourceSources = new Uri[] {
                // コード内用語辞書
                new Uri("/elroVo.Editor.Annotation.Editor;component/Resources/StringDefineInCode.xaml", UriKind.Relative),
                // 一部処理のスタイル
                new Uri("/elroVo.Editor.Annotation.Editor;component/Resources/AnnotationViewTemplate.xaml", UriKind.Relative),
                };
    }
}
