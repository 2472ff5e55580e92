using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using Selnevel.elroVo.Common.SystemSettings.SystemSettings;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// 編集モードの基底クラス。プラグインが提供する編集モードごとに、リボン・ナビゲーション・作業・プロパティ・
    /// ステータスバーの各ペインの情報と、統合エディタから呼び出される処理を持つ。
    /// </summary>
    /// <remarks>
    /// The integrated editor finds a mode by its key (the start mode key of the command line, the
    /// key of an undo/redo result), shows the panes its infos describe and calls the virtual
    /// methods below. A mode overrides what it takes part in; the base answers for a mode that
    /// does not: it allows saving, closing, editing and changing the page, offers no paste and no
    /// import, and reports an undo/redo result as not handled so that the editor updates the view
    /// itself.
    /// </remarks>
    public abstract class CDtEditingMode
    {
        #region コンストラクタ

        /// <summary>
        /// 編集モードを生成する
        /// </summary>
        /// <param name="i_pluginKey">編集モードを提供するプラグインのキー</param>
        /// <param name="i_editModeKey">編集モードのキー</param>
        /// <param name="i_isModal">モーダルな編集モード (他の編集モードから一時的に切り替えて戻る) かどうか</param>
        protected CDtEditingMode(string i_pluginKey, string i_editModeKey, bool i_isModal)
        {
            this.PluginKey = i_pluginKey;
            this.EditModeKey = i_editModeKey;
            this.IsModal = i_isModal;
        }

        #endregion

        #region プロパティ

        /// <summary>編集モードを提供するプラグインのキー</summary>
        public string PluginKey { get; private set; }

        /// <summary>編集モードのキー</summary>
        public string EditModeKey { get; private set; }

        /// <summary>モーダルな編集モードかどうか</summary>
        public bool IsModal { get; private set; }

        /// <summary>リボンの情報</summary>
        public CDtRibbonInfo RibbonInfo { get; protected set; }

        /// <summary>ナビゲーションペインの情報 (ない場合は null)</summary>
        public CDtNavigationInfo NavigationInfo { get; protected set; }

        /// <summary>作業ウィンドウの情報</summary>
        public CDtWorkPaneInfo WorkPaneInfo { get; protected set; }

        /// <summary>プロパティペインの情報 (ない場合は null)</summary>
        public CDtPropertyPaneInfo PropertyPaneInfo { get; protected set; }

        /// <summary>ステータスバーの情報 (ない場合は null)</summary>
        public CDtStatusBarPaneInfo StatusBarPaneInfo { get; protected set; }

        /// <summary>編集モードのリソース (ない場合は null)</summary>
        public ResourceDictionary ModeResource { get; protected set; }

        /// <summary>
        /// この編集モードで使用できない共通機能
        /// </summary>
        public virtual DtFunction DisableFunction
        {
            get { return DtFunction.None; }
        }

        #endregion

        #region 初期化・モード切り替え

        /// <summary>
        /// 編集モードに関する初期化処理を行う (統合エディタが編集モードを登録するときに呼び出す)
        /// </summary>
        /// <param name="i_editorParameter">エディタパラメータ</param>
        public virtual void Initialize(CDtEditorParameter i_editorParameter)
        {
        }

        /// <summary>
        /// この編集モードに切り替わったときの処理を行う
        /// </summary>
        public virtual void ModeChangedInitialize()
        {
        }

        /// <summary>
        /// この編集モードから他の編集モードに切り替わるときの処理を行う
        /// </summary>
        public virtual void ModeChangedFinalize()
        {
        }

        /// <summary>
        /// モーダルな編集モードに切り替えられるかどうか
        /// </summary>
        /// <returns>切り替えられる場合 true</returns>
        public virtual bool CheckCanChangeModalMode()
        {
            return true;
        }

        /// <summary>
        /// 編集モードの名称を取得する
        /// </summary>
        /// <returns>編集モードの名称 (既定はキー)</returns>
        public virtual string GetModeName()
        {
            return this.EditModeKey;
        }

        #endregion

        #region 編集

        /// <summary>
        /// 編集できるかどうか
        /// </summary>
        /// <returns>編集できる場合 true</returns>
        public virtual bool CanEdit()
        {
            return true;
        }

        /// <summary>
        /// 編集中の操作を確定する
        /// </summary>
        /// <returns>確定結果</returns>
        public virtual DtFixEditingResult FixEditing()
        {
            return DtFixEditingResult.Edited;
        }

        /// <summary>
        /// 現在のページを変更できるかどうか
        /// </summary>
        /// <returns>変更できる場合 true</returns>
        public virtual bool CanChangeCurrentPageIndex()
        {
            return true;
        }

        /// <summary>
        /// 貼り付けできるかどうか
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        /// <returns>貼り付けできる場合 true</returns>
        public virtual bool CanPaste(object i_commandParameter)
        {
            return false;
        }

        /// <summary>
        /// 貼り付けを行う
        /// </summary>
        /// <param name="i_commandParameter">コマンドパラメータ</param>
        public virtual void Paste(object i_commandParameter)
        {
        }

        /// <summary>
        /// Undo/Redo の結果をビューモデルに反映する
        /// </summary>
        /// <param name="i_result">Undo/Redo の結果</param>
        public virtual void UndoRedoVMUpdate(CDtUndoRedoCommandResult i_result)
        {
        }

        /// <summary>
        /// Undo/Redo の結果をビューモデルに反映する
        /// </summary>
        /// <param name="i_result">Undo/Redo の結果</param>
        /// <param name="o_handled">現在ページと選択ページをこの編集モードで設定した場合 true (統合エディタは既定の更新を行わない)</param>
        public virtual void UndoRedoVMUpdate(CDtUndoRedoCommandResult i_result, out bool o_handled)
        {
            this.UndoRedoVMUpdate(i_result);
            o_handled = false;
        }

        /// <summary>
        /// Undo/Redo の結果をビューモデルに反映する (統合エディタがページのプロパティ変更を抑止した状態で呼び出す)
        /// </summary>
        /// <param name="i_result">Undo/Redo の結果</param>
        /// <param name="o_handled">現在ページと選択ページをこの編集モードで設定した場合 true</param>
        /// <param name="i_pagePropertyChangedDisabled">ページのプロパティ変更の抑止</param>
        public virtual void UndoRedoVMUpdate(CDtUndoRedoCommandResult i_result, out bool o_handled, CDtPagePropertyChangedDisabled i_pagePropertyChangedDisabled)
        {
            this.UndoRedoVMUpdate(i_result, out o_handled);
        }

        #endregion

        #region 保存・終了

        /// <summary>
        /// 保存できるかどうか
        /// </summary>
        /// <returns>保存できる場合 true</returns>
        public virtual bool CanSave()
        {
            return true;
        }

        /// <summary>
        /// 保存が終わったときの処理を行う
        /// </summary>
        public virtual void SaveFinished()
        {
        }

        /// <summary>
        /// 閉じることができるかどうか
        /// </summary>
        /// <returns>閉じることができる場合 true</returns>
        public virtual bool CanClose()
        {
            return true;
        }

        /// <summary>
        /// 閉じる処理が終わったときの処理を行う
        /// </summary>
        public virtual void CloseFinished()
        {
        }

        /// <summary>
        /// 処理されなかった例外が発生したときの処理を行う
        /// </summary>
        public virtual void OnUnhandledException()
        {
        }

        #endregion

        #region インポート

        /// <summary>
        /// インポートできるかどうか
        /// </summary>
        /// <returns>インポートできる場合 true</returns>
        public virtual bool CanImport()
        {
            return false;
        }

        /// <summary>
        /// ファイルをインポートする
        /// </summary>
        /// <param name="i_fileList">インポートするファイル</param>
        /// <param name="i_insertToTop">先頭に挿入するかどうか</param>
        /// <param name="i_isCanShowImportDialog">インポート確認ダイアログを表示するかどうか</param>
        public virtual void Import(Collection<string> i_fileList, bool i_insertToTop, bool i_isCanShowImportDialog)
        {
        }

        /// <summary>
        /// ライブラリのファイルダイアログで選択されたファイルをインポートする
        /// </summary>
        /// <param name="i_fileDialog">ファイルダイアログ</param>
        public virtual void CabinetImport(Window i_fileDialog)
        {
        }

        /// <summary>
        /// インポート情報ファイルを元にインポートする
        /// </summary>
        /// <param name="i_templateName">テンプレート名</param>
        /// <param name="i_forciblyApplyTemplate">常にテンプレートを適用するかどうか</param>
        public virtual void ImportFromImportInformationFile(string i_templateName, bool i_forciblyApplyTemplate)
        {
        }

        /// <summary>
        /// Writer 文書をインポートする
        /// </summary>
        /// <param name="i_filePath">Writer ファイルパス</param>
        /// <param name="i_name">作業ファイル名</param>
        public virtual void WriterImport(string i_filePath, string i_name)
        {
        }

        #endregion

        #region システム設定

        /// <summary>
        /// システム設定の変更を受け取る (統合エディタが設定を読み直した後、全編集モードに通知する)
        /// </summary>
        /// <param name="i_updates">変更されたアプリケーション種別</param>
        public virtual void UpdateSystemSetting(Collection<DtApplicationType> i_updates)
        {
        }

        /// <summary>
        /// 変更されたシステム設定を適用する (現在の編集モードに通知する)
        /// </summary>
        public virtual void ApplySystemSetting()
        {
        }

        #endregion

        #region Object メンバ

        /// <summary>
        /// 文字列表現を返す
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} PluginKey: {1} EditModeKey: {2} IsModal: {3}", base.ToString(), this.PluginKey, this.EditModeKey, this.IsModal);
        }

        #endregion
    }
}
