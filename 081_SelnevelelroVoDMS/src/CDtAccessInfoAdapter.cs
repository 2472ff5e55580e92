/*
 * Wraps an access-information plugin object behind IDtAccessInfo. A constructor casts the plugin
 * once to a base interface and to six versioned extension interfaces, and those fields are
 * assigned only in the constructors. Base members forward straight to m_adaptersView with no null
 * check, so they need a plugin that implements IDtAccessInfoDMS. Each extended member checks its
 * own field first and falls back to null, false or doing nothing when the plugin lacks that
 * interface. The forwarding methods log start and end through CDtAccessLogging.WriteLog, with the
 * end call in a finally so it runs even when the plugin throws; the constructors log through
 * s_logger instead.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS.Exception;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Xml;
using System.Xml.XPath;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// AccessInfo EXEアダプタ
    /// </summary>
    public class CDtAccessInfoAdapter : IDtAccessInfo
    {
        /// <summary>
        /// アクセス情報インタフェース
        /// </summary>
        IDtAccessInfoDMS m_adaptersView = null;
        /// <summary>
        /// アクセス情報拡張インタフェース(Ver3.1)
        /// </summary>
        IDtAccessInfoDMSV310 m_adaptersViewV310 = null;
        /// <summary>
        /// アクセス情報拡張インタフェース(Ver3.3)
        /// </summary>
        IDtAccessInfoDMSV330 m_adaptersViewV330 = null;
        /// <summary>
        /// アクセス情報拡張インタフェース(Ver3.4)
        /// </summary>
        IDtAccessInfoDMSV340 m_adaptersViewV340 = null;
        /// <summary>
        /// アクセス情報拡張インタフェース(Ver4.1)
        /// </summary>
        IDtAccessInfoDMSV410 m_adaptersViewV410 = null;
        /// <summary>
        /// アクセス情報拡張インタフェース(Ver4.2)
        /// </summary>
        IDtAccessInfoDMSV420 m_adaptersViewV420 = null;

        /// <summary>
        /// アクセス情報拡張インタフェース(Ver4.3)
        /// </summary>
        IDtAccessInfoDMSV430 m_adaptersViewV430 = null;

        /// <summary>
        /// ロガー
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("IIDMS.ACCESS");

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_adaptersView">アクセス情報インタフェース</param>
        [CLSCompliant(false)]
        public CDtAccessInfoAdapter(IDtAccessInfoDMS i_adaptersView)
        {
            // The constructors write entry and exit through the shared logger directly rather than
            // through CDtAccessLogging, so their lines carry no request id and no arguments.
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
            try
            {
                // A null view is ignored and the field stays null, so any later base-interface
                // call on this adapter will dereference null.
                if (null != i_adaptersView)
                {
                    // This constructor sets only the base view, so every extended member behaves
                    // as if the plugin had none of the newer interfaces: GetHostData returns null,
                    // the boolean property reads false, and LoadGlossary does nothing.
                    this.m_adaptersView = i_adaptersView;
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_adaptersView">アクセス情報インタフェース</param>
        /// <param name="i_pluginVersion">PlugInバージョン</param>
        [CLSCompliant(false)]
        public CDtAccessInfoAdapter(object i_adaptersView, string i_pluginVersion)
        {
            s_logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);
            try
            {
                // A null plugin leaves all seven fields null, and the finally then takes the plain
                // exit-log branch.
                if (null != i_adaptersView)
                {
                    // Only these exact strings enable the extended interfaces. The comparison
                    // is ordinal, so "3.10", " 3.1" or null fall to the else branch. Any other
                    // version is treated like 3.0 and leaves every extended field null.
                    if (("3.0" == i_pluginVersion) || ("3.1" == i_pluginVersion) || ("3.3" == i_pluginVersion) || ("3.4" == i_pluginVersion)
                        || ("4.1" == i_pluginVersion) || ("4.2" == i_pluginVersion) || ("4.3" == i_pluginVersion))
                    {
                        // Each as-cast yields null when the plugin does not implement that
                        // interface, so the fields are filled independently. For example, a plugin
                        // that implements only the base and V3.1 interfaces gets two non-null
                        // fields, even under version "4.3".
                        this.m_adaptersView = i_adaptersView as IDtAccessInfoDMS;
                        this.m_adaptersViewV310 = i_adaptersView as IDtAccessInfoDMSV310;
                        this.m_adaptersViewV330 = i_adaptersView as IDtAccessInfoDMSV330;
                        this.m_adaptersViewV340 = i_adaptersView as IDtAccessInfoDMSV340;
                        this.m_adaptersViewV410 = i_adaptersView as IDtAccessInfoDMSV410;
                        this.m_adaptersViewV420 = i_adaptersView as IDtAccessInfoDMSV420;
                        // The version string only decides whether the casts are tried, not which
                        // ones succeed, so a plugin passed as "3.0" still gets every extended
                        // interface it actually implements.
                        this.m_adaptersViewV430 = i_adaptersView as IDtAccessInfoDMSV430;
                    }
                    else
                    {
                        // Ver3.0が呼ばれる
                        this.m_adaptersView = i_adaptersView as IDtAccessInfoDMS;
                    }
                }
            }
            finally
            {
                // The exit log reports the version the plugin itself returns from
                // GetPluginVersion, not the i_pluginVersion argument. This makes a mismatch
                // between the requested and actual versions visible in the log.
                if (null != this.m_adaptersView)
                {
                    s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name, "pluginVersion=[{0}]", this.m_adaptersView.GetPluginVersion());
                }
                else
                {
                    s_logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
                }
            }
        }

        /// <summary>
        /// インスタンスを返却します。
        /// </summary>
        /// <returns>ライブラリ情報リスト</returns>
        public IList<CDtLibraryAccessInfo> Execute()
        {
            // WriteLog pairs each value in its params list with the method's parameter at the same
            // position, so values must be passed in declaration order.
            CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_START,
                                        MethodBase.GetCurrentMethod());
            try
            {
                // The plugin's list is returned as is; the adapter neither copies it nor checks it
                // for null.
                return this.m_adaptersView.Execute();
            }
            finally
            {
                CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_END,
                                        MethodBase.GetCurrentMethod());
            }
        }

        /// <summary>
        /// インスタンスを返却します。
        /// </summary>
        /// <param name="i_owner">処理ウィンドウハンドル</param>
        /// <returns>ライブラリ情報リスト</returns>
        public IList<CDtLibraryAccessInfo> Execute(int i_owner)
        {
            // Here i_owner is an int handle rather than a Window, and it is logged as the number
            // given.
            CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_START,
                                        MethodBase.GetCurrentMethod(),
                                        i_owner);
            try
            {
                return this.m_adaptersView.Execute(i_owner);
            }
            finally
            {
                CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_END,
                                        MethodBase.GetCurrentMethod(),
                                        i_owner);
            }
        }

        /// <summary>
        /// ライブラリ検索を実行
        /// </summary>
        /// <param name="i_ownerWindow">アプリケーションウィンドウハンドル</param>
        /// <returns>ライブラリ情報リスト</returns>
        public IList<CDtLibraryAccessInfo> Execute(Window i_ownerWindow)
        {
            CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_START,
                                        MethodBase.GetCurrentMethod(),
                                        i_ownerWindow);
            try
            {
                // This overload and the int overload reach separate plugin methods, so the plugin
                // decides how each kind of owner is used.
                return this.m_adaptersView.Execute(i_ownerWindow);
            }
            finally
            {
                CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_END,
                                        MethodBase.GetCurrentMethod(),
                                        i_ownerWindow);
            }
        }

        /// <summary>
        /// 識別名禁止文字列を設定する
        /// </summary>
        /// <param name="i_restricts">識別名禁止文字列リスト</param>
        public void SetNameRestrict(IList<string> i_restricts)
        {
            CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_START,
                                        MethodBase.GetCurrentMethod(),
                                        i_restricts);
            try
            {
                // Whatever list is set here is replaced by IsValidLibraryPath, which installs the
                // browser reserved words before validating.
                this.m_adaptersView.SetNameRestrict(i_restricts);
            }
            finally
            {
                CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_END,
                                        MethodBase.GetCurrentMethod(),
                                        i_restricts);
            }
        }

        /// <summary>
        /// 削除操作
        /// </summary>
        /// <param name="i_target">削除対象となるライブラリ情報</param>
        public void Delete(CDtLibraryAccessInfo i_target)
        {
            CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_START,
                                        MethodBase.GetCurrentMethod(),
                                        i_target);
            try
            {
                // Exceptions from the plugin's delete pass out unchanged after the end log runs.
                this.m_adaptersView.Delete(i_target);
            }
            finally
            {
                CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_END,
                                        MethodBase.GetCurrentMethod(),
                                        i_target);
            }
        }

        /// <summary>
        /// iW-Common.Data.Access.CDtAccessPlanner.Utility.CDtConnectionManager に対する参照を設定します。
        /// <para>
        /// ネットワークが切断された場合に再接続を行う機能です。
        /// </para>
        /// </summary>
        public object ConnectionManager
        {
            set
            {
                // Neither accessor logs or checks anything; the value is handed to the plugin as
                // an untyped object and read back from it.
                this.m_adaptersView.ConnectionManager = value;
            }

            get
            {
                return this.m_adaptersView.ConnectionManager;
            }
        }

        /// <summary>
        /// VM2 PFと MP40 PF を区別するオプションをポカヨケ Option にアップグレードする。
        /// <para>
        /// Access Info がメソッドを呼出者に返すとき、XML ( XmlNode の IList ) として返すことができるほかは
        /// バージョン 3.0 と同じ仕様です。
        /// </para>
        /// </summary>
        /// <param name="i_optionsNode">Templater AS が読み込んでいた iobemplater.xml （AS が持っている情報）</param>
        /// <returns>アップグレードされたポカヨケオプションを持つ XmlNode の IList</returns>
        public IList<XmlNode> Upgrade(IXPathNavigable i_optionsNode)
        {
            CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_START,
                                        MethodBase.GetCurrentMethod(),
                                        i_optionsNode);
            try
            {
                // Upgrade goes to the base interface, so it works even with a plugin that has no
                // extension interfaces.
                return this.m_adaptersView.Upgrade(i_optionsNode);
            }
            finally
            {
                CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_END,
                                        MethodBase.GetCurrentMethod(),
                                        i_optionsNode);
            }
        }
        
        /// <summary>
        /// Capability 機能
        /// <para>
        /// アクセス情報で落ちないように
        /// </para>
        /// </summary>
        [CLSCompliant(false)]
        public CDtAccessInfoCapability GetCapability()
        {
            CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_START,
                                        MethodBase.GetCurrentMethod());
            try
            {
                // The capability object comes entirely from the plugin, and the adapter adds
                // nothing for the extension interfaces it found.
                return this.m_adaptersView.GetCapability();
            }
            finally
            {
                CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_END,
                                        MethodBase.GetCurrentMethod());
            }
        }
        
        /// <summary>
        /// ライブラリ名が有効かどうか判断する。
        /// </summary>
        /// <param name="libraryName">ライブラリ名</param>
        /// <returns>有効の場合、true。無効の場合、false。</returns>
        public bool IsValidLibraryName(string libraryName)
        {
            CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_START,
                                        MethodBase.GetCurrentMethod(),
                                        libraryName);
            try
            {
                // Only the start entry shows libraryName, because WriteLog writes argument values
                // only for LOG_FUNCTION_START.
                return this.m_adaptersView.IsValidLibraryName(libraryName);
            }
            finally
            {
                CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_END,
                                        MethodBase.GetCurrentMethod(),
                                        libraryName);
            }
        }

        /// <summary>
        /// ライブラリパスが有効かどうか判断する。
        /// </summary>
        /// <param name="libraryPath">ライブラリパス(ホスト名を含む）</param>
        /// <returns>有効の場合、true。無効の場合、false。</returns>
        public bool IsValidLibraryPath(string libraryPath)
        {
            CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_START,
                                        MethodBase.GetCurrentMethod(),
                                        libraryPath);
            try
            {
                // Validation depends on call order. The reserved-word list is pushed into the
                // plugin first, so the path is always checked against the browser reserved words,
                // and any restricts set earlier through SetNameRestrict are overwritten as a side
                // effect.
                var restricts = CDtBrowserReservedWords.Instance.GetBrowserReservedWords();
                this.m_adaptersView.SetNameRestrict(restricts);
                // The result is the plugin's verdict under the list just installed.
                return this.m_adaptersView.IsValidLibraryPath(libraryPath);
            }
            finally
            {
                CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_END,
                                        MethodBase.GetCurrentMethod(),
                                        libraryPath);
            }
        }

        /// <summary>
        /// ライブラリルートを作成する。
        /// </summary>
        /// <param name="i_libAccess">ライブラリアクセス情報(ライブラリパスを含む）</param>
        /// <returns>ライブラリアクセス情報</returns>
        public CDtLibraryAccessInfo CreateLibraryRoot(CDtLibraryAccessInfo i_libAccess)
        {
            CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_START,
                                        MethodBase.GetCurrentMethod(),
                                        i_libAccess);
            try
            {
                return this.m_adaptersView.CreateLibraryRoot(i_libAccess);
            }
            finally
            {
                // WriteLog ignores arguments on the end call, so the root path passed here is
                // evaluated but not written to the log.
                CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_END,
                                        MethodBase.GetCurrentMethod(),
                                        i_libAccess.LibraryRootPath);
            }
        }

        /// <summary>
        /// ライブラリパスからローカルパスに変換する
        /// </summary>
        /// <param name="i_libraryRoot">ライブラリルートパス(ホスト名を含む）</param>
        /// <returns>ローカルパス</returns>
        public string ChangePathFromLibrary(string i_libraryRoot)
        {
            CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_START,
                                        MethodBase.GetCurrentMethod(),
                                        i_libraryRoot);
            try
            {
                // The local path is whatever the plugin maps the library root to; nothing here
                // validates it.
                return this.m_adaptersView.ChangePathFromLibrary(i_libraryRoot);
            }
            finally
            {
                CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_END,
                                        MethodBase.GetCurrentMethod(),
                                        i_libraryRoot);
            }
        }

        /// <summary>
        /// トライアルライブラリか判定する
        /// </summary>
        public bool IsTrialConnection
        {
            get
            {
                return this.m_adaptersView.IsTrialConnection;
            }
            set
            {
                // Neither accessor logs; the flag lives only in the plugin.
                this.m_adaptersView.IsTrialConnection = value;
            }
        }

        /// <summary>
        /// 接続情報を取得する
        /// </summary>
        /// <param name="i_path">ファイルが配置されているパス</param>
        /// <param name="i_timeout">タイムアウト(ms)</param>
        /// <returns>接続情報</returns>
        [CLSCompliant(false)]
        public CDtHostData GetHostData(string i_path, int i_timeout)
        {
            // Only i_path is passed for logging, so the timeout, in milliseconds, never appears in
            // the log even though it is forwarded.
            CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_START,
                                        MethodBase.GetCurrentMethod(),
                                        i_path);
            try
            {
                CDtHostData hostData = null;

                // A V3.1 plugin is required. Without one, the method returns null without
                // contacting anything, so callers must treat null as "no host data available".
                if (null != this.m_adaptersViewV310)
                {
                    hostData = this.m_adaptersViewV310.GetHostData(i_path, i_timeout);
                }

                return hostData;
            }
            finally
            {
                CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_END,
                                        MethodBase.GetCurrentMethod(),
                                        i_path);
            }
        }

        /// <summary>
        /// 各種設定ダイアログを表示する
        /// </summary>
        /// <param name="i_libAccess">ライブラリアクセス情報</param>
        /// <param name="i_force">強制フラグ(true : メッセージを出さない)</param>
        /// <returns>ライブラリアクセス情報</returns>
        public CDtLibraryAccessInfo Execute(CDtLibraryAccessInfo i_libAccess, bool i_force)
        {
            CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_START,
                                        MethodBase.GetCurrentMethod(),
                                        i_libAccess);
            try
            {
                CDtLibraryAccessInfo libAccess = null;

                // Without the V3.3 interface no dialog is shown and the method returns null,
                // whatever i_force says.
                if (null != this.m_adaptersViewV330)
                {
                    libAccess = this.m_adaptersViewV330.Execute(i_libAccess, i_force);
                }

                return libAccess;
            }
            finally
            {
                CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_END,
                                        MethodBase.GetCurrentMethod(),
                                        i_libAccess.LibraryRootPath);
            }
        }

        /// <summary>
        /// ライブラリ検索セットアップダイアログの表示を行います。
        /// </summary>
        /// <param name="i_detailData">ライブラリ検索セットアップダイアログの設定値</param>
        /// <param name="i_owner">親となるアプリケーションウィンドウハンドル、設定しない場合は null</param>
        /// <returns>ライブラリ検索セットアップダイアログの現在の設定値</returns>
        [CLSCompliant(false)]
        public CDtDetailData ShowDetailConfigDialog(CDtDetailData i_detailData, Window i_owner)
        {
            CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_START,
                                        MethodBase.GetCurrentMethod(),
                                        i_detailData);
            try
            {
                CDtDetailData data = null;
                // A null i_owner is forwarded as is, meaning the dialog has no parent window.
                // Without the V3.4 interface the result is null.
                if (null != this.m_adaptersViewV340)
                {
                    data = this.m_adaptersViewV340.ShowDetailConfigDialog(i_detailData, i_owner);
                }

                return data;
            }
            finally
            {
                CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_END,
                                        MethodBase.GetCurrentMethod(),
                                        i_detailData);
            }
        }

        /// <summary>
        /// インポートを許可するか判定する。
        /// </summary>
        /// <param name="i_libraryPath">ライブラリパス</param>
        public void CheckLibraryImport(string i_libraryPath)
        {
            CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_START,
                                        MethodBase.GetCurrentMethod(),
                                        i_libraryPath);
            try
            {
                // The method returns nothing, so the plugin's outcome reaches the caller only
                // through an exception or a side effect. Without the V4.1 interface the call
                // returns normally.
                if (null != this.m_adaptersViewV410)
                {
                    this.m_adaptersViewV410.CheckLibraryImport(i_libraryPath);
                }
            }
            finally
            {
                CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_END,
                                        MethodBase.GetCurrentMethod(),
                                        i_libraryPath);
            }
        }

        /// <summary>
        /// リサイクル結果参照設定ダイアログの削除許可期間設定を利用の場合に、削除許可期間設定処理に先立って、
        /// リサイクル結果参照設定ダイアログのアクセス権限設定を利用するかどうかのチェック処理を行う
        /// </summary>
        public bool IsRecyclerAccessRightAndDeleteTimeWarningMessages
        {
            get
            {
                // The property neither logs nor caches the value; each read and write goes
                // straight to the V4.2 plugin.
                if (null != this.m_adaptersViewV420)
                {
                    return this.m_adaptersViewV420.IsRecyclerAccessRightAndDeleteTimeWarningMessages;        
                }
                else
                {
                    // Without V4.2 the getter always reports false.
                    return false;
                }
            }

            set
            {
                // Without V4.2 the setter drops the value, so a later read still returns false.
                if (null != this.m_adaptersViewV420)
                {
                    this.m_adaptersViewV420.IsRecyclerAccessRightAndDeleteTimeWarningMessages = value;
                }
            }
        }

        /// <summary>
        /// Glossaryロードを行う
        /// </summary>
        public void LoadGlossary()
        {
            CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_START,
                                        MethodBase.GetCurrentMethod());
            try
            {
                // Without the V4.3 interface no glossary is loaded, and the call still logs start
                // and end.
                if (null != this.m_adaptersViewV430)
                {
                    this.m_adaptersViewV430.LoadGlossary();
                }
            }
            finally
            {
                CDtAccessLogging.WriteLog(CDtAccessLogging.LOG_FUNCTION_END,
                                        MethodBase.GetCurrentMethod());
            }
        }
    }
}
