/*
 * Entry object that the plug-in host builds with a plug-in name and editor parameters. From these
 * it supplies the binder editing mode and the application menu items. The binder status view model
 * is created lazily from the editor parameter and shared: the one editing mode receives it in
 * GetEditModeList, and the menu items take their commands from it. GetEditModeList builds its
 * collection once and registers the binder resources at that time. Dispose releases the editing
 * modes first and then the shared status view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using Selnevel.elroVo.Editor.Binder.Editor.Resources;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Plugin;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Binder.Editor
{
    /// <summary>
    /// 編集モード及びRibbon情報を持つクラスです。
    /// </summary>
    public class CDtBinderEditor : IDisposable
    {
        /// <summary>このクラスの名前</summary>
        private const string LOG_CLASS_NAME = "CDtBinderEditor";

        /// <summary>バインダーモードのキー</summary>
        private const string BINDER_EDIT_MODE_KEY = "Binder";

        /// <summary>バインダーナビゲーションの文書ツリービュータブのキー</summary>
        private const string NAVI_DOCUMENT_TREEVIEW_TAB_KEY = "DocumentNavigationTabItem";

        /// <summary>バインダーナビゲーションの原本ドキュメントリストビュータブのキー</summary>
        private const string NAVI_ORIGINAL_LIST_TAB_KEY = "OriginalListTabItem";

        /// <summary>バインダーのRibbonタブのキー</summary>
        private const string BINDER_RIBBONTAB_KEY = "BinderRibbonTab";

        /// <summary>アプリケーションメニューに表示するテンプレート管理メニュー用のアイコンリソース名</summary>
        private const string APPLICATION_MENU_ICON_TEMPLATE_MANAGEMENT =
            "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/manage_template-l.png";

        /// <summary>アプリケーションメニューに表示するウォーターマーク管理メニュー用のアイコンリソース名</summary>
        private const string APPLICATION_MENU_ICON_WATERMARK_MANAGEMENT =
            "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/manage_watermark-l.png";

        /// <summary>アプリケーションメニューに表示するヘッダー・フッター カスタム管理メニュー用のアイコンリソース名</summary>
        private const string APPLICATION_MENU_ICON_HEADERFOOTERCUSTOMSETTINGS_MANAGEMENT =
            "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/manage_hf-l.png";

        /// <summary>アプリケーションメニューに表示する目次カスタム管理メニュー用のアイコンリソース名</summary>
        private const string APPLICATION_MENU_ICON_INDEXSHEETCUSTOMSETTINGS_MANAGEMENT =
            "pack://application:,,,/elroVo.Editor.Binder.Editor;component/Resources/Images/manage_indexsheet-l.png";

        /// <summary>プラグイン名</summary>
        private string m_plugInName;

        /// <summary>廃棄フラグ</summary>
        private bool m_disposed;

        /// <summary>編集モードリスト</summary>
        private Collection<CDtEditingMode> m_editModeCollection;

        /// <summary>編集モードのパラメータ</summary>
        private CDtEditorParameter m_editorParameter;

        /// <summary>バインダーのステータスビューモデル </summary>
        private CDtBinderStatusViewModel _binderStatusViewModel = null;

        /// <summary>バインダーのステータスビューモデルを設定・取得を行います。</summary>
        /// <value>バインダーのステータスビューモデル</value>
        public CDtBinderStatusViewModel BinderStatusViewModel
        {
            // Created on first read from m_editorParameter. Both GetEditModeList and
            // GetRibbonApplicationMenuItemList read it, so whichever runs first creates the
            // instance they share.
            get
            {
                //バインダーのステータスビューモデルの初期化を行っていなければ、初期化する。
                return this._binderStatusViewModel ??
                       (this._binderStatusViewModel = new CDtBinderStatusViewModel(this.m_editorParameter));
            }
        }

        /// <summary>
        /// コンストラクタ（使用不可）
        /// </summary>
        private CDtBinderEditor()
        {
            // このコンストラクタは使用しないこと
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name='i_plugInName'>[I ] プラグイン名</param>
        /// <param name='i_editorParameter'>[I ] エディタパラメータ</param>
        public CDtBinderEditor(string i_plugInName, CDtEditorParameter i_editorParameter)
        {
            // The finally block writes the end log entry even if logging the arguments throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".CDtBinderEditor",
                                                   CDtDefines.Logger.LogArg2Format, i_plugInName, i_editorParameter);

                // The name and parameter are only stored here. Nothing is built until
                // GetEditModeList or the BinderStatusViewModel getter needs it.
                this.m_plugInName = i_plugInName;
                this.m_editorParameter = i_editorParameter;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".CDtBinderEditor");
            }
        }

        /// <summary>
        /// 自クラスの廃棄処理を行います。
        /// </summary>
        public void Dispose()
        {
            // The disposed flag in the overload turns repeated calls into no-ops.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 自クラスの廃棄処理を行います。
        /// </summary>
        /// <param name='i_isDisposing'>ガーベッジコレクタからの呼び出し判定[true:Dispose, false:デストラクタ]</param>
        protected virtual void Dispose(bool i_isDisposing)
        {
            try
            {
                // The flag is logged so entries show which dispose path ran.
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".Dispose",
                                                        CDtDefines.Logger.LogArgFormat, i_isDisposing);

                // The check and the flag set at the end make disposal run once.
                if (this.m_disposed == false)
                {
                    if (i_isDisposing == true)
                    {
                        // 編集モードリストの廃棄処理
                        if (this.m_editModeCollection != null)
                        {
                            // Only modes that implement IDisposable are disposed. Other entries
                            // are just dropped when the collection is cleared.
                            for (int i = 0; i < this.m_editModeCollection.Count; i++)
                            {
                                // The as cast yields null rather than throwing for modes that do
                                // not implement IDisposable.
                                IDisposable disposable = this.m_editModeCollection[i] as IDisposable;
                                if (disposable != null)
                                {
                                    disposable.Dispose();
                                }
                            }

                            // Nulling the field means a later GetEditModeList call would see null
                            // and build a new collection.
                            this.m_editModeCollection.Clear();
                            this.m_editModeCollection = null;
                        }

                        // Released after the editing modes that were created with it.
                        if (this._binderStatusViewModel != null)
                        {
                            this._binderStatusViewModel.Dispose();
                            this._binderStatusViewModel = null;
                        }

                        // 編集モードのパラメータをnullにする
                        this.m_editorParameter = null;
                    }

                    // Set even when called with false, so a later Dispose(true) skips the managed
                    // cleanup.
                    this.m_disposed = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".Dispose");
            }
        }

        /// <summary>
        /// 編集モード情報のコレクションを取得します。
        /// </summary>
        /// <returns>編集モード情報のコレクション</returns>
        public Collection<CDtEditingMode> GetEditModeList()
        {
            try
            {
                // The finally block logs the returned collection, including when creation throws.
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".GetEditModeList");

                // Resources are registered and the mode is created only on the first call. Later
                // calls return the same collection.
                if (this.m_editModeCollection == null)
                {
                    //バインダー用のリソースファイルを登録
                    CDtResourceManager.AddProcessResource(Application.Current.Resources);

                    // 編集モードリストを作成し、Binder編集モードのインスタンスを作成し、登録する
                    this.m_editModeCollection = new Collection<CDtEditingMode>();
                    // The collection always holds exactly one binder editing mode, built with the
                    // shared status view model. Reading the property here may create that view
                    // model.
                    this.m_editModeCollection.Add(new CDtBinderEditingMode(this.m_plugInName, this.BinderStatusViewModel));
                }
            }
            finally
            {
                // Logs the field's current value, which is null if building the collection failed.
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".GetEditModeList",
                                                 "Return = {0}", this.m_editModeCollection);
            }

            // Callers get the stored collection itself, so changes they make affect what later
            // calls return.
            return this.m_editModeCollection;
        }

        /// <summary>
        /// アプリケーションメニューのメニューアイテムのリストを取得します。
        /// </summary>
        /// <returns>アプリケーションメニューのメニューアイテムのリスト</returns>
        public IList<CDtApplicationMenuItemData> GetRibbonApplicationMenuItemList()
        {

            // Declared outside try so the finally block can log it, even as null.
            List<CDtApplicationMenuItemData> applicationMenuList = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".GetRibbonApplicationMenuItemList");

                // A new list is built on every call, and menu order follows the order of the Add
                // calls below.
                applicationMenuList = new List<CDtApplicationMenuItemData>();
                //WF暫定対応
                CDtApplicationMenuItemData item = new CDtApplicationMenuItemData("GL_BND_0000_1001", true);
                // The first entry is built through the two-argument constructor and has no
                // command. The four entries after it each set header, title and information
                // resource keys, an icon and a command.
                applicationMenuList.Add(item);

                item = new CDtApplicationMenuItemData();
                item.HeaderKey = "GL_BND_0000_1002";
                item.TitleKey = "GL_BND_2000_1007";
                item.InformationKey = "GL_BND_2000_7007";
                item.ImageSourcePath = APPLICATION_MENU_ICON_TEMPLATE_MANAGEMENT;
                // Each command comes from the shared status view model, so reading it here may
                // create that view model.
                item.Command = this.BinderStatusViewModel.ManagementPrintTemplateCommand;
                applicationMenuList.Add(item);

                item = new CDtApplicationMenuItemData();
                item.HeaderKey = "GL_BND_0000_1006";
                item.TitleKey = "GL_BND_2000_1195";
                item.InformationKey = "GL_BND_2000_7195";
                item.ImageSourcePath = APPLICATION_MENU_ICON_INDEXSHEETCUSTOMSETTINGS_MANAGEMENT;
                item.Command = this.BinderStatusViewModel.ManagemenCustomTabCommand;
                applicationMenuList.Add(item);

                item = new CDtApplicationMenuItemData();
                item.HeaderKey = "GL_BND_0000_1007";
                item.TitleKey = "GL_BND_0055_0062"; //ヘッダー・フッター
                item.InformationKey = "GL_BND_2000_7194";
                item.ImageSourcePath = APPLICATION_MENU_ICON_HEADERFOOTERCUSTOMSETTINGS_MANAGEMENT;
                item.Command = this.BinderStatusViewModel.ManagementHeaderFooterCustomSettingsCommand;
                applicationMenuList.Add(item);

                item = new CDtApplicationMenuItemData();
                item.HeaderKey = "GL_BND_0000_1004";
                item.TitleKey = "GL_BND_0055_0055"; //スタンプ
                item.InformationKey = "GL_BND_2000_7177";
                item.ImageSourcePath = APPLICATION_MENU_ICON_WATERMARK_MANAGEMENT;
                item.Command = this.BinderStatusViewModel.ManagementStampCommand;
                applicationMenuList.Add(item);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".GetRibbonApplicationMenuItemList",
                                                 "Return = {0}", applicationMenuList);
            }
            // The list is returned after logging, so callers always receive a fresh instance.
            return applicationMenuList;
        }

        /// <summary>
        /// 文字列に変換した値を取得します。
        /// </summary>
        /// <returns>文字列に変換した値</returns>
        public override string ToString()
        {
            // No separators are added between the two parts.
            StringBuilder result = new StringBuilder();

            result.Append("Base: ").Append(base.ToString());
            // Uses the backing field, so ToString never creates the status view model, and it
            // shows nothing after the value when none exists.
            result.Append("BinderStatusViewModel: ").Append(this._binderStatusViewModel);

            return result.ToString();
        }
    }
}
