/*
 * Lets the main window work with the loaded plug-ins. InitializeEditingModes initializes each
 * plug-in with the editor parameter and then registers its editing modes with the mode manager.
 * GetRibbonApplicationMenuItem collects the menu items from all plug-ins, and DisposeEditingModes
 * disposes the loader. Both plug-in walks go in the loader's Plugins order. Once
 * DisposeEditingModes has run, the wrapper no longer holds a loader, so the other two methods
 * belong before it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// メインウィンドウからプラグインを扱う: プラグインを初期化して編集モードを登録し、
    /// アプリケーションメニューの項目を集め、ウィンドウを閉じるときにプラグインを解放する。
    /// </summary>
    internal class CDtEditorPluginLoaderWrapper
    {
        #region フィールド

        /// <summary>プラグインローダー</summary>
        private CDtEditorPluginLoader m_loader;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// プラグインローダーを扱う
        /// </summary>
        /// <param name="i_loader">プラグインを読み込み済みのローダー</param>
        internal CDtEditorPluginLoaderWrapper(CDtEditorPluginLoader i_loader)
        {
            // The loader is required up front, because every method reads it without its own null
            // check.
            if (i_loader == null)
            {
                throw new ArgumentNullException("i_loader");
            }

            this.m_loader = i_loader;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 各プラグインを初期化し、その編集モードを読み込み順に編集モード管理へ登録する
        /// </summary>
        /// <param name="i_editorParameter">エディタパラメータ</param>
        internal void InitializeEditingModes(CDtEditorParameter i_editorParameter)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                foreach (var plugin in this.m_loader.Plugins)
                {
                    IDtEditorPlugin editorPlugin = plugin.Value;
                    // Each plug-in is initialized before its edit modes are requested, so
                    // GetEditMode can rely on the editor parameter it was given.
                    editorPlugin.Initialize(i_editorParameter);

                    Collection<CDtEditingMode> editModeList = editorPlugin.GetEditMode();
                    // A plug-in that returns null simply contributes no modes.
                    if (editModeList != null)
                    {
                        // Registration goes through the view model's mode manager, so the editor
                        // parameter must not be disposed yet, since disposal sets
                        // CommonStatusViewModel to null.
                        i_editorParameter.CommonStatusViewModel.ModeManager.InitializeEditingModes(editModeList, i_editorParameter);
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 各プラグインのアプリケーションメニュー項目を読み込み順に集める
        /// </summary>
        /// <returns>アプリケーションメニュー項目の一覧</returns>
        internal IList<CDtApplicationMenuItemData> GetRibbonApplicationMenuItem()
        {
            // A new list is built on every call, so callers can change it freely.
            List<CDtApplicationMenuItemData> itemList = new List<CDtApplicationMenuItemData>();

            foreach (var plugin in this.m_loader.Plugins)
            {
                IList<CDtApplicationMenuItemData> pluginItems = plugin.Value.GetRibbonApplicationMenuItemList();
                // A null list from a plug-in is skipped. Items are appended in plug-in order and
                // keep each plug-in's own order.
                if (pluginItems != null)
                {
                    itemList.AddRange(pluginItems);
                }
            }

            return itemList;
        }

        /// <summary>
        /// プラグイン (とその編集モード) を解放する
        /// </summary>
        internal void DisposeEditingModes()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // Clearing m_loader after disposal makes a second call a no-op.
                if (this.m_loader != null)
                {
                    // The container disposes every plug-in it created that is IDisposable.
                    this.m_loader.Dispose();
                    this.m_loader = null;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
