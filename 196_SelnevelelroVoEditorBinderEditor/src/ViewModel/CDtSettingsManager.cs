/*
 * Caches binder UI settings and binder system settings in two private dictionaries keyed by nested
 * enums, filled from the static plugin-side CDtBinderSystemSettingsManager. The constructor calls
 * open, which opens the plugin store and force-loads both dictionaries. Properties unbox the
 * cached objects back to their types; ZoomMode is cached as a string and converted in both
 * directions. Most setters change only the in-memory dictionary until Save writes a subset back to
 * the plugin store. The IsConfirmPrintSettingsReset setter instead persists immediately. Reload
 * re-reads the plugin store and refreshes either dictionary according to caller flags. Loading,
 * saving and reloading all hold one static lock, shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel
{
    /// <summary>
    /// 設定管理クラスです。
    /// </summary>
    public class CDtSettingsManager
    {
        #region 定数

        /// <summary>ログ用クラス名。</summary>
        private const string LOG_CLASS_NAME = "CDtSettingsManager";

        #endregion

        #region メンバ変数

        /// <summary>スレッドロックオブジェクト。</summary>
        private static object s_lockObject = new object();

        /// <summary>バインダの設定値格納用ハッシュテーブル。</summary>
        private IDictionary<DtBinderSettingItems, object> m_binderSettingsDictionary;

        /// <summary>バインダのシステム設定値格納用ハッシュテーブル。</summary>
        private IDictionary<DtBinderSystemSettingItems, object>
            m_binderSystemSettingsDictionary;

        #endregion

        #region プロパティ

        /// <summary>
        /// 現在のズーム値。
        /// </summary>
        public double Zoom
        {
            get
            {
                // The cached object is unboxed as double, so the value loaded from the plugin's
                // Zoom, or written by the setter, must be a boxed double. Otherwise this throws
                // InvalidCastException.
                return (double)m_binderSettingsDictionary[DtBinderSettingItems.Zoom];
            }
            set
            {
                // Changes only the in-memory value. It reaches the plugin store only when Save is
                // called, since Zoom is one of the saved keys.
                m_binderSettingsDictionary[DtBinderSettingItems.Zoom] = value;
            }
        }

        /// <summary>
        /// 現在のズームモード。
        /// </summary>
        public DtZoomModes ZoomMode
        {
            get
            {
                // The cached value is a string. For example, "PageAll" parses to
                // DtZoomModes.PageAll, while an unparseable or null string yields ActualSize.
                return convertBEZoomMode((string)m_binderSettingsDictionary[DtBinderSettingItems.ZoomMode]);
            }
            set
            {
                // Cached in string form so that Save writes the same string form back to the
                // plugin store that loading read from it.
                m_binderSettingsDictionary[DtBinderSettingItems.ZoomMode]
                    = convertCommonZoomMode(value);
            }
        }

        /// <summary>
        /// ページリストペインの表示状態を取得。
        /// </summary>
        public Visibility PageListPanelVisiblity
        {
            get
            {
                // Unboxed as Visibility. The setter's value is persisted by Save.
                return (Visibility)m_binderSettingsDictionary[DtBinderSettingItems.PageListPanelVisiblity];
            }
            set
            {
                m_binderSettingsDictionary[DtBinderSettingItems.PageListPanelVisiblity]
                    = value;
            }
        }

        /// <summary>
        /// ページリストペインで選択されているのがページツリーであるか。
        /// </summary>
        public bool IsSelectedPageTree
        {
            get
            {
                // Unboxed as bool. Saved back by Save together with
                // IsSelectedOriginalDocumentList.
                return (bool)m_binderSettingsDictionary[DtBinderSettingItems.IsSelectedPageTree];
            }
            set
            {
                m_binderSettingsDictionary[DtBinderSettingItems.IsSelectedPageTree]
                    = value;
            }
        }

        /// <summary>
        /// ページリストペインで選択されているのが元データリストであるか。
        /// </summary>
        public bool IsSelectedOriginalDocumentList
        {
            get
            {
                return (bool)m_binderSettingsDictionary[DtBinderSettingItems.IsSelectedOriginalDocumentList];
            }
            set
            {
                m_binderSettingsDictionary[DtBinderSettingItems.IsSelectedOriginalDocumentList]
                    = value;
            }
        }

        /// <summary>
        /// ページリストペインの幅。
        /// </summary>
        public double PageListPanelWidth
        {
            get
            {
                // Unboxed as double. Unlike the default width below, this value is included in
                // Save.
                return (double)m_binderSettingsDictionary[DtBinderSettingItems.PageListPanelWidth];
            }
            set
            {
                m_binderSettingsDictionary[DtBinderSettingItems.PageListPanelWidth] = value;
            }
        }

        /// <summary>
        /// ページリストペインのデフォルト幅。
        /// </summary>
        public double DefaultPageListPanelWidth
        {
            get
            {
                // Read-only here: the value comes only from loading and is not written back by
                // Save.
                return (double)m_binderSettingsDictionary[DtBinderSettingItems.DefaultPageListPanelWidth];
            }
        }

        /// <summary>
        /// 中央基準で面付する。
        /// </summary>
        public bool IsCenterImpose
        {
            get
            {
                // Read-only and not included in Save, so it changes only when the binder settings
                // are reloaded.
                return (bool)m_binderSettingsDictionary[DtBinderSettingItems.IsCenterImpose];
            }
        }

        /// <summary>
        /// プレビューをカラーモードで実施するか。
        /// </summary>
        public bool IsPreviewWithColorMode
        {
            get
            {
                // Read under the static lock, the same lock held by open, Reload and Save while
                // the dictionary may be replaced or read as a whole.
                lock(s_lockObject)
                {
                    return (bool)m_binderSettingsDictionary[DtBinderSettingItems.IsPreviewWithColorMode];
                }
            }
            set
            {
                // Written to the in-memory dictionary only; Save persists it as one of its eight
                // keys.
                m_binderSettingsDictionary[DtBinderSettingItems.IsPreviewWithColorMode]
                    = value;
            }
        }

        /// <summary>
        /// プレビューキャッシュイメージの最大枚数の設定値。
        /// </summary>
        public int PreviewCacheThreshold
        {
            get
            {
                // Unboxed as int. Read-only and not saved, so it reflects the last load.
                return (int)m_binderSettingsDictionary[DtBinderSettingItems.PreviewCacheThreshold];
            }
        }

        /// <summary>
        /// プレビューキャッシュイメージの最大枚数の設定値のデフォルト値。
        /// </summary>
        public int DefaultPreviewCacheThreshold
        {
            get
            {
                // Read-only default companion to PreviewCacheThreshold, loaded but never saved.
                return (int)m_binderSettingsDictionary[DtBinderSettingItems.DefaultPreviewCacheThreshold];
            }
        }

        /// <summary>
        /// プロパティパネル(印刷設定)の表示状態を取得/設定。
        /// </summary>
        public Visibility PrintSettingsPanelVisiblity
        {
            get
            {
                // Unboxed as Visibility. The setter's value is included in Save.
                return (Visibility)m_binderSettingsDictionary[DtBinderSettingItems.PrintSettingsPanelVisiblity];
            }
            set
            {
                m_binderSettingsDictionary[DtBinderSettingItems.PrintSettingsPanelVisiblity] = value;
            }
        }

        /// <summary>
        /// 文字を滑らかに描画する。
        /// </summary>
        public bool IsSmoothOfText
        {
            get
            {
                // This and the next two smoothing flags are read-only values taken from the last
                // load and not written by Save.
                return (bool)m_binderSettingsDictionary[DtBinderSettingItems.IsSmoothOfText];
            }
        }

        /// <summary>
        /// 画像を滑らかに描画する。
        /// </summary>
        public bool IsSmoothOfImage
        {
            get
            {
                return (bool)m_binderSettingsDictionary[DtBinderSettingItems.IsSmoothOfImage];
            }
        }

        /// <summary>
        /// 線、図形を滑らかに描画する。
        /// </summary>
        public bool IsSmoothOfGraphics
        {
            get
            {
                return (bool)m_binderSettingsDictionary[DtBinderSettingItems.IsSmoothOfGraphics];
            }
        }

        /// <summary>
        /// 面付けデータ用紙のプリンタサポート範囲内クリップが有効か（SSP52-2291のために追加した設定値）
        /// </summary>
        public bool IsClipByPrintableArea
        {
            get
            {
                lock (s_lockObject)
                {
                    // Read from the system-settings dictionary, which loadBinderSystemSettings
                    // fills and Save never writes. There is no setter.
                    return (bool)m_binderSystemSettingsDictionary[DtBinderSystemSettingItems.IsClipByPrintableArea];
                }
            }
        }

        /// <summary>
        /// JOPTで印刷設定のリセット確認ダイアログを表示するか
        /// </summary>
        public bool IsConfirmPrintSettingsReset
        {
            get
            {
                lock (s_lockObject)
                {
                    // Read under the lock from the system-settings dictionary. The setter below
                    // keeps this cached value in step with the plugin store.
                    return (bool)m_binderSystemSettingsDictionary[DtBinderSystemSettingItems.IsConfirmPrintSettingsReset];
                }
            }
            set
            {
                // The whole reload, save and cache-update sequence runs under the lock, so it
                // cannot interleave with Save or Reload. Reload only refreshes the plugin store;
                // this instance's dictionaries are not rebuilt here.
                lock (s_lockObject)
                {
                    //JOPT経由での変更の場合もあるのでリロードさせる。
                    Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.Reload();
                    //設定値を保存する。

                    IDictionary<Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.DtBinderSystemSettingsKind, bool>
                        binderSystemSettingsToSave = new Dictionary<Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.DtBinderSystemSettingsKind, bool>
                    {
                        { Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.DtBinderSystemSettingsKind.IsConfirmPrintSettingsReset,
                            value }
                    };

                    // The dictionary passed to Save holds a single entry, so only this one system
                    // setting kind is written.
                    Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.Save(
                            binderSystemSettingsToSave);

                    // Updated only after the plugin Save returns. If Save throws, the cached value
                    // keeps its old state.
                    m_binderSystemSettingsDictionary[DtBinderSystemSettingItems.IsConfirmPrintSettingsReset] = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// ファイル拡張子の表示が有効かを取得
        /// </summary>
        public static bool DisplayExtension
        {
            get
            {
                // Starts as true, so if reading the framework setting throws, the warning is
                // logged and true is returned. This static member touches neither the dictionaries
                // nor the lock.
                bool displayExtension = true;
                try
                {
                    displayExtension = CDtSystemSettingsManager.DisplayExtension;
                }
                catch (Exception ex)
                {
                    CDtDefines.Logger.LogWarning("FWのキャッシュ値取得に失敗(DisplayExtension):{0}", ex);
                }

                return displayExtension;
            }
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtSettingsManager()
        {
            // Everything is loaded during construction. open logs and rethrows any exception, so a
            // load failure makes the constructor throw.
            open();
        }

        #region メソッド

        /// <summary>
        /// 設定値を保存する。
        /// </summary>
        public void Save()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".Save");

                // The save dictionary is built and written while the lock is held, so a concurrent
                // Reload cannot swap m_binderSettingsDictionary in the middle of the read.
                lock(s_lockObject)
                {
                    //バインダ設定値をプラグインの設定値に変換する。
                    Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.Save(
                        getBinderPluginSettingsToSave());
                }
            }
            catch (OutOfMemoryException ex)
            {
                // OutOfMemoryException is rethrown after logging.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            catch (Exception ex)
            {
                // Every other exception is only logged, so a failed Save returns normally and the
                // caller is not told.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".Save");
            }
        }

        /// <summary>
        /// 設定値を再ロードする。
        /// </summary>
        public void Reload(IDictionary<DtSettingsType, bool> i_targetTypeDictionary)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".Reload", 
                    "Argument1 = {0}", i_targetTypeDictionary);

                // A null argument is rejected; the catch below logs this exception and rethrows
                // it.
                if(i_targetTypeDictionary == null)
                {
                    throw new ArgumentNullException("i_targetTypeDictionary");
                }
                
                // An empty dictionary is a no-op: the plugin store is not even reloaded.
                if(0 < i_targetTypeDictionary.Count)
                {
                    lock (s_lockObject)
                    {
                        // The plugin store is reloaded whenever the dictionary has any entry, even
                        // if it contains neither known key, before either local dictionary is
                        // rebuilt from it.
                        Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.Reload();

                        if(i_targetTypeDictionary.ContainsKey(DtSettingsType.PluginSettings))
                        {
                            // The entry's value is the force flag. For example, {PluginSettings:
                            // false} keeps the existing cache, because open has already loaded it.
                            // {PluginSettings: true} discards the cache and re-reads all fifteen
                            // values from the freshly reloaded store.
                            bool forceLoadFlag = (i_targetTypeDictionary[DtSettingsType.PluginSettings]);
                            //バインダの設定値を再ロードする。
                            loadBinderSettings(forceLoadFlag);
                        }

                        if(i_targetTypeDictionary.ContainsKey(DtSettingsType.SystemSettings))
                        {
                            // Same flag meaning, applied to the two system settings.
                            bool forceLoadFlag = (i_targetTypeDictionary[DtSettingsType.SystemSettings]);
                            //バインダのシステム設定値を再ロードする。
                            loadBinderSystemSettings(forceLoadFlag);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".Reload");
            }
        }

        /// <summary>
        /// バインダの設定値を開く。
        /// </summary>
        private void open()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".open");

                // The plugin store is opened first because both load methods read its properties.
                // Both loads are forced because the dictionaries are still null at this point.
                lock (s_lockObject)
                {
                    //バインダプラグインの設定値をオープンする。
                    Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.Open();
                    //バインダの設定値をロードする。
                    loadBinderSettings(true);
                    //バインダシステムの設定値をロードする。
                    loadBinderSystemSettings(true);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".open");
            }
        }

        /// <summary>
        /// バインダの設定値をロードする。
        /// </summary>
        /// <param name="i_forceLoad">強制ロードを行うかどうか。
        ///                             true:強制ロードを行う、false:強制ロードはしない。</param>
        private void loadBinderSettings(bool i_forceLoad)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".loadBinderSettings",
                    "Argument1 = {0}", i_forceLoad);

                // Loading happens when the dictionary is null, or when it exists and i_forceLoad
                // is true. An existing dictionary with i_forceLoad false is kept unchanged.
                bool doLoading = false;

                if (m_binderSettingsDictionary != null)
                {
                    if (i_forceLoad)
                    {
                        //強制ロードの場合は設定値のクリア。
                        m_binderSettingsDictionary.Clear();
                        // The field is null from here until the new dictionary is assigned. If a
                        // plugin property read then throws, it stays null, and the next call with
                        // either flag loads it again.
                        m_binderSettingsDictionary = null;
                        doLoading = true;
                    }
                }
                else
                {
                    doLoading = true;
                }
                if (doLoading)
                {
                    // Reads fifteen plugin properties, one for each DtBinderSettingItems member,
                    // so every property getter above finds its key. The collection initializer
                    // adds each key exactly once.
                    m_binderSettingsDictionary = new Dictionary<DtBinderSettingItems, object>
                    {
                        { DtBinderSettingItems.Zoom, 
                            Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.Zoom },
                        { DtBinderSettingItems.ZoomMode, 
                            Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.ZoomMode },
                        { DtBinderSettingItems.PageListPanelVisiblity,
                            Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.PageListPanelVisiblity }, 
                        { DtBinderSettingItems.IsSelectedPageTree, 
                            Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.IsSelectedPageTree }, 
                        { DtBinderSettingItems.IsSelectedOriginalDocumentList, 
                            Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.IsSelectedOriginalDocumentList }, 
                        { DtBinderSettingItems.PageListPanelWidth, 
                            Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.PageListPanelWidth }, 
                        { DtBinderSettingItems.DefaultPageListPanelWidth, 
                            Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.DefaultPageListPanelWidth },
                        { DtBinderSettingItems.IsCenterImpose, 
                            Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.IsCenterImpose },
                        { DtBinderSettingItems.IsPreviewWithColorMode, 
                            Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.IsPreviewWithColorMode },
                        { DtBinderSettingItems.PreviewCacheThreshold, 
                            Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.PreviewCacheThreshold },
                        { DtBinderSettingItems.DefaultPreviewCacheThreshold, 
                            Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.DefaultPreviewCacheThreshold },
                        { DtBinderSettingItems.PrintSettingsPanelVisiblity, 
                            Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.PrintSettingsPanelVisiblity }, 
                        { DtBinderSettingItems.IsSmoothOfText, 
                            Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.IsSmoothOfText }, 
                        { DtBinderSettingItems.IsSmoothOfImage,
                            Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.IsSmoothOfImage }, 
                        { DtBinderSettingItems.IsSmoothOfGraphics, 
                                Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.IsSmoothOfGraphics }
                    };
                }
            }
            catch (Exception ex)
            {
                // Logged and rethrown, so open and Reload see the failure.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".loadBinderSettings");
            }
        }

        /// <summary>
        /// バインダのシステム設定値をロードする。
        /// </summary>
        /// <param name="i_forceLoad">強制ロードを行うかどうか。
        ///                             true:強制ロードを行う、false:強制ロードはしない。</param>
        private void loadBinderSystemSettings(bool i_forceLoad)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".loadBinderSystemSettings",
                    "Argument1 = {0}", i_forceLoad);

                // Same decision rules as loadBinderSettings, applied to the system-settings
                // dictionary.
                bool doLoading = false;

                if (m_binderSystemSettingsDictionary != null)
                {
                    if (i_forceLoad)
                    {
                        m_binderSystemSettingsDictionary.Clear();
                        m_binderSystemSettingsDictionary = null;
                        doLoading = true;
                    }
                }
                else
                {
                    doLoading = true;
                }
                if (doLoading)
                {
                    // Fills both DtBinderSystemSettingItems keys, so both system getters find
                    // their entries.
                    m_binderSystemSettingsDictionary = new Dictionary<DtBinderSystemSettingItems, object>
                        {
                            { DtBinderSystemSettingItems.IsClipByPrintableArea, 
                                Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.IsClipByPrintableArea },
                            { DtBinderSystemSettingItems.IsConfirmPrintSettingsReset, 
                                Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.CDtBinderSystemSettingsManager.IsConfirmPrintSettingsReset }        
                        };
                }

            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".loadBinderSystemSettings");
            }
        }

        /// <summary>
        /// BinderPluginSystemSettingsに格納するためのバインダ設定値を返却。
        /// </summary>
        /// <returns>バインダ設定値。</returns>
        private IDictionary<Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.DtBinderSettingsKind,
            object> getBinderPluginSettingsToSave()
        {
            Dictionary<Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.DtBinderSettingsKind, object>
                returnDictionary = null;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".getBinderPluginSettingsToSave");

                // Only eight of the fifteen cached settings are copied. Default width, center
                // impose, both cache thresholds and the three smoothing flags are never written
                // back. ZoomMode is copied as the cached string.
                returnDictionary = new Dictionary<Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.DtBinderSettingsKind, object>();

                //ズーム値設定値追加。
                returnDictionary.Add(
                    Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.DtBinderSettingsKind.Zoom,
                    m_binderSettingsDictionary[DtBinderSettingItems.Zoom]);

                //ズームモード設定値追加。
                returnDictionary.Add(
                    Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.DtBinderSettingsKind.ZoomMode,
                    m_binderSettingsDictionary[DtBinderSettingItems.ZoomMode]);

                //ページリストペイン表示/非表示設定値追加。
                returnDictionary.Add(
                    Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.DtBinderSettingsKind.PageListPanelVisiblity,
                    m_binderSettingsDictionary[DtBinderSettingItems.PageListPanelVisiblity]);

                //ページリストペイン左側表示実装設定値追加。
                returnDictionary.Add(
                    Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.DtBinderSettingsKind.IsSelectedPageTree,
                    m_binderSettingsDictionary[DtBinderSettingItems.IsSelectedPageTree]);

                //ページリストペイン左側元データリスト表示設定値追加。
                returnDictionary.Add(
                    Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.DtBinderSettingsKind.IsSelectedOriginalDocumentList,
                    m_binderSettingsDictionary[DtBinderSettingItems.IsSelectedOriginalDocumentList]);

                //ページリストペイン幅設定値追加。
                returnDictionary.Add(
                    Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.DtBinderSettingsKind.PageListPanelWidth,
                    m_binderSettingsDictionary[DtBinderSettingItems.PageListPanelWidth]);

                //プロパティペイン(印刷設定)表示/非表示設定値追加。
                returnDictionary.Add(
                    Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.DtBinderSettingsKind.PrintSettingsPanelVisiblity,
                    m_binderSettingsDictionary[DtBinderSettingItems.PrintSettingsPanelVisiblity]);
                
                //プレビュー表示切替設定値追加。
                returnDictionary.Add(
                    Common.EditorSystemSettingsPlugin.BinderSystemSettings.Common.DtBinderSettingsKind.IsPreviewWithColorMode,
                    m_binderSettingsDictionary[DtBinderSettingItems.IsPreviewWithColorMode]);
            }
            finally
            {
                // There is no catch, so a missing key or any other exception goes to Save, which
                // logs it and swallows it unless it is OutOfMemoryException.
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getBinderPluginSettingsToSave",
                    "Return = {0}", returnDictionary);
            }

            return returnDictionary;
        }

        /// <summary>
        /// 文字列型のズームモードからDtZoomModes型のズームモードに変換する。
        /// </summary>
        /// <param name="i_mode">文字列型のズームモード。</param>
        /// <returns>変換結果。</returns>
        private static DtZoomModes convertBEZoomMode(string i_mode)
        {
            // Enum.TryParse resets the out value to the enum's default on failure, which need not
            // be ActualSize, so it is set again explicitly. A null string fails to parse and also
            // yields ActualSize. The parse is case-sensitive in this overload, so "pageall" falls
            // back as well.
            DtZoomModes returnMode = DtZoomModes.ActualSize;
            if (!Enum.TryParse(i_mode, out returnMode))
            {
                returnMode = DtZoomModes.ActualSize;
            }

            return returnMode;
        }

        /// <summary>
        /// DtZoomModes型のズームモードから文字列型のズームモードに変換する。
        /// </summary>
        /// <param name="i_mode">DtZoomModes型のズームモード。</param>
        /// <returns>変換結果。</returns>
        private static string convertCommonZoomMode(DtZoomModes i_mode)
        {
            // Only ActualSize, PageAll and CustomInputZoom are mapped. Any other value becomes
            // "ActualSize". For example, PageAll yields "PageAll", which convertBEZoomMode parses
            // back to PageAll.
            string returnMode = DtZoomModes.ActualSize.ToString();
            switch (i_mode)
            {
                case DtZoomModes.ActualSize:
                    returnMode = DtZoomModes.ActualSize.ToString();
                    break;
                case DtZoomModes.PageAll:
                    returnMode = DtZoomModes.PageAll.ToString();
                    break;
                case DtZoomModes.CustomInputZoom:
                    returnMode = DtZoomModes.CustomInputZoom.ToString();
                    break;
            }
            return returnMode;
        }

        #endregion

        /// <summary>
        /// バインダの設定値格納用ハッシュテーブルのキーを定義する。
        /// </summary>
        private enum DtBinderSettingItems
        {
            /// <summary>ズーム値。</summary>
            Zoom,
            /// <summary>ズームモード。</summary>
            ZoomMode,
            /// <summary>ページリストペインの表示状態。</summary>
            PageListPanelVisiblity,
            /// <summary>ページリストペインで選択されているのがページツリーであるか。</summary>
            IsSelectedPageTree,
            /// <summary>ページリストペインで選択されているのが元データリストであるか。</summary>
            IsSelectedOriginalDocumentList,
            /// <summary>ページリストペインの幅。</summary>
            PageListPanelWidth,
            /// <summary>ページリストペインのデフォルト幅。</summary>
            DefaultPageListPanelWidth,
            /// <summary>中央基準で面付する。</summary>
            IsCenterImpose,  
            /// <summary>プレビューをカラーモードで実施するか</summary>
            IsPreviewWithColorMode,  
            /// <summary>プレビューキャッシュの最大サイズ。</summary>
            PreviewCacheThreshold,
            /// <summary>プレビューキャッシュの最大サイズのデフォルト値</summary>
            DefaultPreviewCacheThreshold,  
            /// <summary>プロパティパネル(印刷設定)表示/非表示設定値追加。</summary>
            PrintSettingsPanelVisiblity,
            /// <summary>文字を滑らかに描画するか。</summary>
            IsSmoothOfText,
            /// <summary>画像を滑らかに描画するか。</summary>
            IsSmoothOfImage,
            /// <summary>線、図形を滑らかに描画するか。</summary>
            IsSmoothOfGraphics
        }


        /// <summary>
        /// バインダのシステム設定値格納用ハッシュテーブルのキーを定義する。
        /// </summary>
        private enum DtBinderSystemSettingItems
        {
            /// <summary>面付けデータ用紙のプリンタサポート範囲内クリップが有効か（SSP52-2291のために追加した設定値） </summary>
            IsClipByPrintableArea,
            /// <summary>印刷設定のリセット確認ダイアログを表示するか</summary>
            IsConfirmPrintSettingsReset
        }
    }
}
