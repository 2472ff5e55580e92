/*
 * Keeps one protocol handler entry per registered library and finds the entry that serves a given
 * cabinet path. SetProtocolHandler asks the library manager for its library list and builds a
 * handler and connection manager for each library, skipping any it cannot build.
 * GetProtocolHandler then picks the first entry whose library root is a case-insensitive prefix of
 * the path. If that entry has CanInitialize set, it rebuilds the handler and connection manager in
 * place before returning it. The same object also holds the restriction data that SetRestrictData
 * loads from a handler and the cabinet capability a caller assigns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;


namespace Selnevel.elroVo.HotFolder.AutoImport
{
    /// <summary>
    /// キャビネットデータクラス
    /// </summary>
    public class CDtHotFolderCabinet
    {
        /// <summary>
        /// ログレベル(ステータス)
        /// </summary>
        private const uint LOG_LEVEL_STATUS = 15;

        /// <summary>
        /// プロトコルハンドラの配列
        /// </summary>
        private ArrayList m_protocolHandlerArray;

        /// <summary>
        /// キャビネットの制限データ
        /// </summary>
        private CDtRestrictData m_restrictData;

        /// <summary>
        /// キャビネット機能
        /// </summary>
        private CDtCabinetCapability m_cabinetCapability;

        /// <summary>
        /// キャビネットの制限データ
        /// </summary>
        [CLSCompliant(false)]
        public CDtRestrictData RestrictData
        {
            // Null until SetRestrictData receives a non-null handler or this setter is used; each
            // such SetRestrictData call replaces it, so it holds the rules of the last handler
            // passed.
            get
            {
                return m_restrictData;
            }

            set
            {
                m_restrictData = value;
            }
        }
        
        /// <summary>
        /// キャビネット機能
        /// </summary>
        [CLSCompliant(false)]
        public CDtCabinetCapability CabinetCapability
        {
            // This class only stores the capability; it is whatever the setter last received, and
            // null before that.
            get
            {
                return m_cabinetCapability;
            }

            set
            {
                m_cabinetCapability = value;
            }
        }
        
        /// <summary>
        /// Logger
        /// </summary>
        private CIwLogger m_logger = CIwLogManager.GetLogger("MHA");

        /// <summary>
        /// CDtHotFolderCabinetクラスの初期化。
        /// </summary>
        public CDtHotFolderCabinet()
        {
            // Starts empty. SetProtocolHandler adds one entry per library whose handler could be
            // created, and GetProtocolHandler searches the entries in the order they were added.
            this.m_protocolHandlerArray = new ArrayList();
        }

        /// <summary>
        /// プロトコルハンドラをセットする。
        /// </summary>
        public void SetProtocolHandler()
        {
            // Every failure is logged and swallowed, and entries added before the failure stay in
            // the list, so a caller sees only a shorter list and later lookups that return null.
            try
            {
                this.m_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // Without a library manager instance the list is left exactly as it was.
                if (CDtLibraryManager.GetInstance() != null)
                {
                    this.m_logger.LogComment(LOG_LEVEL_STATUS, "CDtLibraryManager:GetLibraryList at {0}", MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                    // getLibraryList returns null after it has handled an XML load or
                    // duplicate-library error; iterating that null throws, the final catch logs
                    // it, and no entry is added.
                    IList<CDtLibraryData> list = this.getLibraryList();
                    foreach (CDtLibraryData libData in list)
                    {
                        // A library whose plug-in cannot be loaded gives null here and is skipped,
                        // so the other libraries still get entries; the insertion order matters
                        // because GetProtocolHandler takes the first match.
                        CDtProtocolHandlerData protocolData = this.createProtocolHandlerSet(libData);
                        if (protocolData != null)
                        {
                            this.m_protocolHandlerArray.Add(protocolData);
                        }
                    }
                }
            }
            catch (CDtXmlLoadException e)
            {
                this.m_logger.LogErrorException(e);
            }
            catch (CDtLibraryDuplicatedException e)
            {
                this.m_logger.LogErrorException(e);
            }
            catch (XmlException e)
            {
                this.m_logger.LogErrorException(e);
            }
            catch (UnauthorizedAccessException e)
            {
                this.m_logger.LogErrorException(e);
            }
            catch (System.IO.IOException e)
            {
                this.m_logger.LogErrorException(e);
            }
            catch (ArgumentException e)
            {
                this.m_logger.LogErrorException(e);
            }
            catch (Exception e)
            {
                this.m_logger.LogErrorException(e);
            }
            finally
            {
                // Runs after the catch blocks, so the end trace pairs with the start trace even
                // when an exception was logged.
                this.m_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プロトコルハンドラを返す。
        /// </summary>
        /// <param name="CabinetPath">キャビネットパス</param>
        /// <returns>プロトコルハンドラの情報</returns>
        [CLSCompliant(false)]
        public CDtProtocolHandlerData GetProtocolHandler(string CabinetPath)
        {
            // Stays null when no library root matches the path.
            CDtProtocolHandlerData result = null;

            try
            {
                this.m_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "CabinetPath = {0}", CabinetPath);

                // The target and every library root both pass through ConcatSeparator before the
                // prefix test, so they are compared in the same form, and the comparison ignores
                // case.
                string strTargetPath = CDtBrowserPathUtility.ConcatSeparator(CabinetPath);

                int i = -1;
                CDtProtocolHandlerData newProtocolData = null;
                // The search stops at the first match in insertion order, so when one library root
                // is a prefix of another, whichever was added first serves paths under both.
                foreach (CDtProtocolHandlerData protocolData in this.m_protocolHandlerArray)
                {
                    ++i;
                    string libraryPath = CDtBrowserPathUtility.ConcatSeparator(protocolData.LibraryData.LibraryRootPath);
                    if (strTargetPath.StartsWith(libraryPath, StringComparison.OrdinalIgnoreCase))
                    {
                        // Entries made by createProtocolHandlerSet start with CanInitialize false,
                        // so a rebuild happens only after other code sets the flag. The new
                        // handler and connection manager are copied into the existing entry, so
                        // code already holding the entry sees them. Clearing the flag makes later
                        // lookups reuse them.
                        if (protocolData.CanInitialize)
                        {
                            newProtocolData = this.createProtocolHandlerSet(protocolData.LibraryData);
                            protocolData.ProtocolHandler = newProtocolData.ProtocolHandler;
                            protocolData.ConnectionManager = newProtocolData.ConnectionManager;
                            protocolData.CanInitialize = false;
                        }

                        result = protocolData;
                        break;
                    }
                }
            }
            catch (ArgumentNullException e)
            {
                // Only ArgumentNullException is caught; any other exception leaves the method
                // after the finally block logs the end.
                this.m_logger.LogErrorException(e);
            }
            finally
            {
                this.m_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }

            return result;
        }

        /// <summary>
        /// 制約情報をセットします。
        /// </summary>
        /// <param name="i_protocolHandler">プロトコルハンドラ</param>
        [CLSCompliant(false)]
        public void SetRestrictData(IDtProtocolHandler i_protocolHandler)
        {
            // There is no catch here, so exceptions from GetNameRestrict or the CDtRestrictData
            // constructor reach the caller; the finally block still logs the end.
            try
            {
                this.m_logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);

                // A null handler keeps the previous restriction data. Otherwise the data is
                // rebuilt on every call, so checks that follow always use the rules of the handler
                // just passed.
                if (i_protocolHandler != null)
                {
                    string strRestrictData = i_protocolHandler.GetNameRestrict();
                    this.m_restrictData = new CDtRestrictData(strRestrictData);
                }
            }
            finally
            {
                this.m_logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        #region Private Method

        /// <summary>
        /// LibraryListを取得する。
        /// </summary>
        /// <returns>libraryData</returns>
        private IList<CDtLibraryData> getLibraryList()
        {
            // Remains null when either handled exception occurs, and SetProtocolHandler receives
            // it unchanged.
            IList<CDtLibraryData> libraryList = null;

            try
            {
                libraryList = CDtLibraryManager.GetInstance().GetLibraryList();
            }
            catch (CDtXmlLoadException cdtxmle)
            {
                // The user is asked whether to continue. Yes removes every registered library
                // through RemoveAllLibrary. Either answer still returns null, and exception types
                // not caught here go up to SetProtocolHandler.
                this.m_logger.LogErrorException(cdtxmle);

                // XML読込みエラー
                if (CDtXmlFileAccess.ShowMessageBoxYesNo(91, "").MessageResult == DtMessageResult.Yes)
                {
                    CDtLibraryManager.GetInstance().RemoveAllLibrary();
                }
            }
            catch (CDtLibraryDuplicatedException cdtlde)
            {
                this.m_logger.LogErrorException(cdtlde);

                // ライブラリ重複エラー
                if (CDtXmlFileAccess.ShowMessageBoxYesNo(92, "").MessageResult == DtMessageResult.Yes)
                {
                    CDtLibraryManager.GetInstance().RemoveAllLibrary();
                }
            }

            return libraryList;
        }

        /// <summary>
        /// プロトコルハンドラをセットする。
        /// </summary>
        /// <param name="i_libraryData">ライブラリデータ</param>
        /// <returns>プロトコルハンドラ</returns>
        private CDtProtocolHandlerData createProtocolHandlerSet(CDtLibraryData i_libraryData)
        {
            // Returned as null when any of the three caught exceptions occurs; SetProtocolHandler
            // skips such libraries.
            CDtProtocolHandlerData result = null;

            try
            {
                this.m_logger.LogComment(LOG_LEVEL_STATUS, "CDtLibraryManager:CreateProtocolHandler {0} at {1}", i_libraryData.LibraryRootPath, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                // The handler is created first because CreateConnectionManager takes it as an
                // argument.
                IDtProtocolHandler protocolHandler = CDtLibraryManager.GetInstance().CreateProtocolHandler(i_libraryData);

                this.m_logger.LogComment(LOG_LEVEL_STATUS, "CDtLibraryManager:CreateConnectionManager {0} at {1}", i_libraryData.LibraryRootPath, MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
                IDtConnectionManager connectionManager = CDtLibraryManager.GetInstance().CreateConnectionManager(i_libraryData, protocolHandler);

                // The three-argument constructor sets CanInitialize to false, so this entry is not
                // rebuilt by GetProtocolHandler until that flag is set again.
                result = new CDtProtocolHandlerData(protocolHandler, connectionManager, i_libraryData);
                this.m_logger.LogComment(LOG_LEVEL_STATUS, "CreateProtocolHandler:{0}", i_libraryData.LibraryRootPath);
            }
            catch (CDtPlugInLoadException cdtple)
            {
                // On plug-in failures the same status line as on success is written, followed by
                // the error; a CDtArgumentException logs only the error.
                this.m_logger.LogComment(LOG_LEVEL_STATUS, "CreateProtocolHandler:{0}", i_libraryData.LibraryRootPath);
                this.m_logger.LogErrorException(cdtple);
            }
            catch (CDtPlugInNotFoundException cdtpnfe)
            {
                this.m_logger.LogComment(LOG_LEVEL_STATUS, "CreateProtocolHandler:{0}", i_libraryData.LibraryRootPath);
                this.m_logger.LogErrorException(cdtpnfe);
            }
            catch (CDtArgumentException cae)
            {
                this.m_logger.LogErrorException(cae);
            }

            return result;
        }

        #endregion Private Method
    }

    /// <summary>
    /// ライブラリプロトコルハンドラデータ
    /// </summary>
    public class CDtProtocolHandlerData
    {
        /// <summary>
        /// プロトコルハンドラ
        /// </summary>
        private IDtProtocolHandler m_protocolHandler;

        /// <summary>
        /// 接続管理クラス
        /// </summary>
        private IDtConnectionManager m_connectionManager;

        /// <summary>
        /// ライブラリの接続処理をキャンセルしたかどうか
        /// </summary>
        private bool m_isConnectionProcessCanceled;

        /// <summary>
        /// ライブラリデータ
        /// </summary>
        private CDtLibraryData m_libraryData;

        /// <summary>
        /// 初期化可能フラグ
        /// </summary>
        private bool m_canInitialize = true;

        /// <summary>
        /// プロトコルハンドラ
        /// </summary>
        [CLSCompliant(false)]
        public IDtProtocolHandler ProtocolHandler
        {
            get
            {
                return this.m_protocolHandler;
            }

            set
            {
                this.m_protocolHandler = value;
            }
        }

        /// <summary>
        /// 接続管理クラス
        /// </summary>
        [CLSCompliant(false)]
        public IDtConnectionManager ConnectionManager
        {
            get
            {
                return this.m_connectionManager;
            }

            set
            {
                this.m_connectionManager = value;
            }
        }

        /// <summary>
        /// ライブラリの接続処理をキャンセルしたかどうか
        /// </summary>
        public bool IsConnectionProcessCanceled
        {
            get
            {
                return this.m_isConnectionProcessCanceled;
            }

            set
            {
                this.m_isConnectionProcessCanceled = value;
            }
        }

        /// <summary>
        /// ライブラリデータ
        /// </summary>
        [CLSCompliant(false)]
        public CDtLibraryData LibraryData
        {
            get
            {
                return this.m_libraryData;
            }

            set
            {
                this.m_libraryData = value;
            }
        }

        /// <summary>
        /// 初期化可能フラグ
        /// </summary>
        public bool CanInitialize
        {
            // GetProtocolHandler reads this flag to decide whether to rebuild the handler pair,
            // and clears it after the rebuild.
            get
            {
                return m_canInitialize;
            }
            set
            {
                m_canInitialize = value;
            }
        }

        /// <summary>
        /// CDtProtocolHandlerDataクラスのデフォルトコンストラクタ
        /// </summary>
        public CDtProtocolHandlerData()
        {
            // A default-constructed entry starts with CanInitialize true, unlike the
            // three-argument form, and has no library data until LibraryData is set.
            this.m_protocolHandler = null;
            this.m_connectionManager = null;
            this.m_libraryData = null;
            this.m_canInitialize = true;
        }

        /// <summary>
        /// CDtProtocolHandlerDataクラスの初期化
        /// </summary>
        /// <param name="i_protocolHandler">プロトコルハンドラ</param>
        /// <param name="i_connectionManager">コネクションマネージャ</param>
        /// <param name="i_libraryData">ライブラリデータ</param>
        [CLSCompliant(false)]
        public CDtProtocolHandlerData(IDtProtocolHandler i_protocolHandler, IDtConnectionManager i_connectionManager, CDtLibraryData i_libraryData)
        {
            // An entry built from a ready handler pair is marked as already initialized.
            this.m_protocolHandler = i_protocolHandler;
            this.m_connectionManager = i_connectionManager;
            this.m_libraryData = i_libraryData;
            this.m_canInitialize = false;
        }
    }
}
