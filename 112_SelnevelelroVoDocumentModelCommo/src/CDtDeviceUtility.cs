/*
 * Answers printer questions for the document model: which installed printers the application may
 * show, which driver each uses, whether a printer is a CCD printer, writer, fax or none of these,
 * whether booklet output is on, and how many copies it allows. Printer and driver names are read
 * from the Windows spooler and kept in static caches. Printers whose driver matches a model name
 * listed in PrinterInfo.xml, under the common application data folder, are left out of those
 * caches. A printer's driver type comes from an in-memory table, else from printer cache files,
 * else from loading the printer's DEVMODE into a CCD SDK wrapper and reading its items. The caches
 * are guarded by separate lock objects, and ClearInstalledPrinters drops the printer list, the
 * driver name table and both driver type tables so the next call rebuilds them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Xml;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Runtime.InteropServices;

using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.iW.Wrapper.CCDSDK.Managed;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.PrinterCacheManager;

using Selnevel.elroVo.DocumentModel.Common.Exceptions;
#pragma warning disable 1591

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// デバイス操作のユーティリティ・クラス
    /// </summary>
    public static class CDtDeviceUtility
    {
        #region 定数

        /// <summary>ログ出力用のクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtDeviceUtility";

        /// <summary>プリンタ情報ファイル名</summary>
        private const string PRINTER_INFO_FILE = "PrinterInfo.xml";

        /// <summary>無効印刷情報タグ</summary>
        private static string INVALID_PRINTER_INFO_TAG = "InvalidPrinterInfo";

        /// <summary>プリンタ名属性名</summary>
        private static string MODEL_NAME_ATTRIBUTE = "ModelName";

        /// <summary>DEFAULTプリンタ検索許可情報タグ</summary>
        private static string ENABLE_DEFAULT_PRINTER_INFO = "EnableDefaultPrinterInfo";

        #endregion

        #region メンバ変数
        /// <summary>無効プリンタ名を格納したリスト</summary>
        private static List<string> s_invalidPrinterNameList = null;

        /// <summary>無効プリンタ フレンドリー名を格納したリスト</summary>
        private static List<string> s_invalidPrinterFriendlyNameList = new List<string>();

        /// <summary>既定プリンタの検索を許可するプリンタ名リスト</summary>
        private static List<string> s_enableDefaultPrinterNameList = null;

        /// <summary>既定プリンタ名リストの生成を排他制御するロック</summary>
        private static object s_lockObject = new object();

        /// <summary>有効プリンタ名リスト</summary>
        private static List<string> s_validInstalledPrinterList = null;

        /// <summary>有効プリンタ情報リストの生成を排他制御するロック</summary>
        private static object s_lockObjectValidInstalledPrinterList = new object();

        /// <summary>有効プリンタ名対応ドライバ名ハッシュ</summary>
        private static Dictionary<string, string> s_validInstalledDriverNameTable = null;

        /// <summary>有効プリンタドライバ種別テーブル</summary>
        /// <remarks>
        /// ※キーはプリンタ名<br/>
        /// ※値はプリンタドライバ種別
        /// </remarks>
		private static Dictionary<string, DtDeviceDriverType> s_validInstalledDriverTypeTable = null;

        /// <summary>有効プリンタドライバ種別テーブルの生成を排他制御するロック</summary>
        private static object s_lockObjectValidInstalledDriverTypeTable = new object();

        /// <summary>キャッシュに保存していたプリンタドライバ種別テーブル</summary>
        /// <remarks>
        /// ※キーはプリンタ名<br/>
        /// ※値はプリンタドライバ種別
        /// </remarks>
		private static Dictionary<string, DtDeviceDriverType> s_cachePrinterDriverTypeTable = null;

        /// <summary>キャッシュに保存していたプリンタドライバ種別テーブルの生成を排他制御するロック</summary>
        private static object s_lockObjectCachePrinterDriverTypeTable = new object();
        
        #endregion

        #region プロパティ

        /// <summary>
        /// 種類情報リストを取得する
        /// </summary>
		public static ReadOnlyCollection<string> InvalidPrinterModelNames
        {
            get
            {
                // The model list is loaded on first read. When PrinterInfo.xml is absent,
                // initializeInvalidPrinterInfo leaves the field null, so every read repeats the
                // file check and gets an empty collection.
                if (s_invalidPrinterNameList == null)
                {
                    initializeInvalidPrinterInfo();
                }
                // The null-coalescing fallback covers the missing-file case. Callers get a
                // read-only wrapper and cannot add or remove model names through it.
                return (s_invalidPrinterNameList ?? new List<string>()).AsReadOnly();
            }
        }

        /// <summary>
		/// 無効プリンタ フレンドリ名リストを取得する
        /// </summary>
		public static ReadOnlyCollection<string> InvalidPrinterFriendlyNameList
        {
            get
            {
                // The field is created when the type loads and is never replaced, so this never
                // returns null. The wrapper is a view over the shared list, so names added later
                // by AddInvalidPrinterFriendlyName show through it.
                return s_invalidPrinterFriendlyNameList.AsReadOnly();
            }
        }

        #endregion
        
        #region static public メソッド
        /// <summary>
        /// インストール済みプリンタのーリストを取得する。<br/>
        /// </summary>
        /// <returns>
		/// インストール済みのプリンタ名リストを返す。<br/>
        /// </returns>
		public static ReadOnlyCollection<string> GetInstalledPrinters()
        {
            ReadOnlyCollection<string> returnValue = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetInstalledPrinters"));

                // Building and copying happen under the lock that ClearInstalledPrinters and
                // AddInvalidPrinterFriendlyName also take, so the copy never sees a half-built or
                // half-cleared list. createInstalledPrinterInformations takes the same lock again,
                // which Monitor allows on the same thread.
                lock (s_lockObjectValidInstalledPrinterList)
                {
                    // If either cache is null, both are rebuilt, because the list and the driver
                    // name table must describe the same printers.
                    if (s_validInstalledPrinterList == null || s_validInstalledDriverNameTable == null)
                    {
                        createInstalledPrinterInformations();
                    }
                    // A copy is returned rather than a wrapper, so later clearing or removal in
                    // the cache does not change what the caller holds.
                    returnValue = new List<string>(s_validInstalledPrinterList).AsReadOnly();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetInstalledPrinters"), "Return = {0}", returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// インストール済みプリンタのーリストおよびプリンタ情報のキャッシュ情報を削除する。<br/>
        /// </summary>
        public static void ClearInstalledPrinters()
        {
            // Each cache is emptied and then set to null under its own lock. Null is what the
            // getters test before rebuilding, so the next GetInstalledPrinters, GetDriverName or
            // GetDriverType call queries the spooler, the cache files or the SDK again.
            lock (s_lockObjectValidInstalledPrinterList)
            {
                if (s_validInstalledPrinterList != null)
                {
                    s_validInstalledPrinterList.Clear();
                    s_validInstalledPrinterList = null;
                }

                if (s_validInstalledDriverNameTable != null)
                {
                    s_validInstalledDriverNameTable.Clear();
                    s_validInstalledDriverNameTable = null;
                }
            }

            // Types recorded before this point are discarded, so each printer's type is worked out
            // again on its next lookup.
            lock (s_lockObjectValidInstalledDriverTypeTable)
            {
                if (s_validInstalledDriverTypeTable != null)
                {
                    s_validInstalledDriverTypeTable.Clear();
                    s_validInstalledDriverTypeTable = null;
                }
            }

            // Dropping the file-backed table makes getCacheDriverType reread the printer cache
            // files on its next call. The invalid model lists and the friendly name list are not
            // touched here.
            lock (s_lockObjectCachePrinterDriverTypeTable)
            {
                if (s_cachePrinterDriverTypeTable != null)
                {
                    s_cachePrinterDriverTypeTable.Clear();
                    s_cachePrinterDriverTypeTable = null;
                }
            }
        }

        /// <summary>
        /// 既定プリンタを取得する<br/>
        /// </summary>
		/// <returns>
		/// 既定プリンタ名を返す<br/>
		/// </returns>
        public static string GetEnableDefaultPrinterName()
        {
            String returnValue = string.Empty;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetEnableDefaultPrinterName"));

                // The Windows default printer is read first, outside the lock, since the lock
                // guards only the allowed-name list.
                string defaultPrinterName = GetDefaultPrinterName();
                lock (s_lockObject)
                {
                    // Only a default printer whose name is in the EnableDefaultPrinterInfo list is
                    // returned. That list is filled only by readInvalidPrinterInfoXml, which is
                    // reached through InvalidPrinterModelNames. While the list is still null, or
                    // when the default printer is not listed, the result stays an empty string.
                    // List.Contains compares exactly and case-sensitively.
                    if (s_enableDefaultPrinterNameList != null && s_enableDefaultPrinterNameList.Contains(defaultPrinterName) == true)
                    {
                        returnValue = defaultPrinterName;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetEnableDefaultPrinterName"), "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// FAXプリンタかを取得する<br/>
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>
        /// ユーザー設定を返す<br/>
        /// 「true」の場合は、FAXプリンタである<br/>
        /// 「false」の場合は、FAXプリンタではない<br/>
        /// </returns>
		/// <exception cref="System.Exception">
		/// 設定取得に失敗した場合に発生<br />
		/// </exception>
        [SecurityPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
        public static bool IsFax(string i_printerName)
        {
            bool isFax = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("IsFax"), "Argument1 = {0}", i_printerName);

                // Performance logging brackets the whole check, including any SDK probe that
                // GetDriverType makes.
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("IsFax"));

                // A null or empty name returns false without touching the caches or the SDK.
                if (!string.IsNullOrEmpty(i_printerName))
                {
                    // 指定プリンタドライバの種別を取得する
                    DtDeviceDriverType driverType = GetDriverType(i_printerName);
                    // Only CcdFax counts, so CCD printers, writers, unknown CCD drivers and
                    // non-CCD drivers all give false. GetDriverType records each result in its
                    // table, so repeated calls for one printer normally reach the SDK at most once
                    // until ClearInstalledPrinters.
                    if (driverType == DtDeviceDriverType.CcdFax)
                    {
                        isFax = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("IsFax"));
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("IsFax"), "Return = {0}", isFax);
            }
            return isFax;
        }

        /// <summary>
        /// 指定プリンタで冊子設定がAvailableかを取得する
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>
        /// 冊子設定可能ならtrue<br/>
        /// そうでなければfalse
        /// </returns>
        [SecurityPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
        public static bool IsBookletSetting(string i_printerName)
        {
            bool isBooklet = false;
            // pDevMode points into global memory locked through hDevMode. freeDevmode releases the
            // handle, not the pointer, which is why both are kept.
            IntPtr pDevMode = IntPtr.Zero;
            IntPtr hDevMode = IntPtr.Zero;
            CIwCCDAPI ccdSdkWrapper = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("IsBookletSetting"), "Argument1 = {0}", i_printerName);

                // A null or empty name returns false without creating the SDK wrapper.
                if (!string.IsNullOrEmpty(i_printerName))
                {
                    // A fresh SDK wrapper is created for each call and is terminated and disposed
                    // in the finally block, even when DEVMODE initialization failed.
                    ccdSdkWrapper = new CIwCCDAPI();

                    // デバイスコンテキストを初期化(Infoの内部でキャッシュから情報を取得する)
                    pDevMode = getInitializedCcdDriverDevmode(ccdSdkWrapper, i_printerName, ref hDevMode);

                    // プリンタドライバがCCDドライバであることをチェックする
                    if (pDevMode != IntPtr.Zero && getDriverType(ccdSdkWrapper, i_printerName, pDevMode) == DtDeviceDriverType.CcdPrinter)
                    {
                        // A zero pointer means the DEVMODE could not be obtained or the SDK
                        // rejected it. The booklet item is read only for drivers classified as
                        // CcdPrinter, so writers, fax drivers and unknown CCD drivers report
                        // false.
                        try
                        {
                            // 冊子設定の有無を取得する
                            uint bookletMakerState = uint.MaxValue;
                            // The state starts at uint.MaxValue, so if the SDK leaves it unchanged
                            // the check below fails and the result stays false. Only the value 1
                            // means booklet making is on.
                            ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.iwBookletMakerState, pDevMode, ref bookletMakerState);
                            if (bookletMakerState == 1)
                            {
                                isBooklet = true;
                            }
                        }
                        catch (CIwAPIException ciwEx)
                        {
                            // iwArgumentOutOfRange is taken to mean the driver has no booklet
                            // item, and the method returns false. Any other SDK error reaches the
                            // caller after cleanup.
                            if (IwReturnCode.iwArgumentOutOfRange == ciwEx.ErrorCode)
                            {
                                // bookletMakerState値なし
                                // ⇒次の処理へ
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                }

            }
            finally
            {
                // Term runs before Dispose, and the inner finally makes Dispose run even if Term
                // throws.
                if (ccdSdkWrapper != null)
                {
                    try
                    {
                        ccdSdkWrapper.SelnevelDeviceModeTerm();
                    }
                    finally
                    {
                        ccdSdkWrapper.Dispose();
                        ccdSdkWrapper = null;
                    }
                }

                // 現在のデバイスコンテキストを解放する
                freeDevmode(ref hDevMode);
                // By this point freeDevmode has unlocked and freed the memory behind pDevMode, so
                // the pointer is cleared. If initialization had failed,
                // getInitializedCcdDriverDevmode already zeroed hDevMode and the free call did
                // nothing.
                pDevMode = IntPtr.Zero;

                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("IsBookletSetting"), "Return = {0}", isBooklet);
            }

            return isBooklet;
        }

        /// <summary>
        /// プリンタの設定可能な最大印刷部数を返す
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>印刷部数</returns>
        public static int GetMaxCopies(string i_printerName)
        {
			// The initial 1 appears only in the end log when an exception escapes. Every normal
			// path overwrites it.
			int returnValue = 1;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetMaxCopies"), "Argument1 = {0}", i_printerName);

                // Null is rejected explicitly. The catch below logs the exception and rethrows it.
                if (i_printerName == null)
                {
                    throw new ArgumentNullException("i_printerName", "無効なプリンタ名が指定されました");
                }

                // A new PrinterSettings is bound to the default printer. Setting PrinterName
                // retargets it, and MaximumCopies then reports the limit for the named printer.
                PrinterSettings pinterSettings = new PrinterSettings();
                pinterSettings.PrinterName = i_printerName;
                returnValue = pinterSettings.MaximumCopies;
            }
            catch (Exception ex)
            {
                // 予期せぬ例外が発生
                CDtDefines.LOGGER.LogErrorException(ex);
                // Every exception, including the ArgumentNullException above, is logged and
                // rethrown unchanged.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetMaxCopies"), "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        ///デフォルトプリンタ名を取得する
        /// </summary>
        /// <returns>導プリンタ名</returns>
        public static string GetDefaultPrinterName()
        {
			string returnValue = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetDefaultPrinterName"));

                // A new PrinterSettings is bound to the current Windows default printer, so its
                // PrinterName is that printer's name.
                PrinterSettings pinterSettings = new PrinterSettings();
                returnValue = pinterSettings.PrinterName;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetDefaultPrinterName"), "Return = {0}", returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// インストールされているプリンタを検索する
        /// </summary>
        /// <param name="i_searchPrinterName">検索プリンタ名</param>
        /// <returns>
        /// プリンタがインストールされていればTrue
        /// </returns>
        public static bool SearchInstalledPrinter(string i_searchPrinterName)
        {
            bool returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("SearchInstalledPrinter"), "Argument1 = {0}", i_searchPrinterName);

                // An empty driver name tells searchInstalledPrinter to match by printer name
                // alone.
                returnValue = searchInstalledPrinter(i_searchPrinterName, string.Empty);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("SearchInstalledPrinter"), "Return = {0}", returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// インストールされているプリンタを検索する
        /// </summary>
        /// <param name="i_searchPrinterName">検索プリンタ名</param>
        /// <param name="i_searchDriverName">検索プリンタドライバ名</param>
        /// <returns>
        /// プリンタがインストールされていればTrue
        /// </returns>
        public static bool SearchInstalledPrinter(string i_searchPrinterName, string i_searchDriverName)
        {
            bool returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("SearchInstalledPrinter"), "Argument1 = {0} : Argument2 = {1}", i_searchPrinterName, i_searchDriverName);

                // Only the filtered cache from GetInstalledPrinters is searched. A printer left
                // out because of its driver model, or removed by AddInvalidPrinterFriendlyName,
                // reports false even though Windows has it installed.
                returnValue = searchInstalledPrinter(i_searchPrinterName, i_searchDriverName);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("SearchInstalledPrinter"), "Return = {0}", returnValue);
            }
            return returnValue;
        }


		/// <summary>
		/// 指定プリンタアのプリンタ名が同一かをチェックする
		/// </summary>
		/// <param name="i_sourcePrinterName">検査対象のプリンタ名</param>
		/// <param name="i_destPrinterName">比較先のプリンタ名</param>
		/// <returns>
		/// プリンタドライバ名が同じ場合は、「true」<br />
		/// </returns>
        public static bool ComparePrinterName(string i_sourcePrinterName, string i_destPrinterName)
        {
            bool returnValue = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("ComparePrinterName"), "Argument1 = {0} : Argument2 = {1}", i_sourcePrinterName, i_destPrinterName);

				// Null or empty on either side gives false, so two empty names are not equal.
				// Otherwise the comparison is ordinal and ignores case, so "Printer A" matches
				// "PRINTER a". searchInstalledPrinter also uses this method to compare driver
				// names.
				if (!string.IsNullOrEmpty(i_sourcePrinterName) && !string.IsNullOrEmpty(i_destPrinterName)
					&& i_sourcePrinterName.Equals(i_destPrinterName, StringComparison.OrdinalIgnoreCase))
				{
					returnValue = true;
				}
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("ComparePrinterName"), "Return = {0}", returnValue);
            }

            return returnValue;
        }


		

        /// <summary>
        /// プリンタのドライバ名を取得する。
        /// </summary>
        /// <param name="i_printerName">プリンタ名</param>
        /// <returns>
        /// プリンタのドライバ名を返す。<br/>
        /// 対象のプリンタが存在しない場合は、string.Emptyを返す。
        /// </returns>
        public static string GetDriverName(string i_printerName)
        {
            string returnValue = string.Empty;
            // The lock is held across the lazy build and the lookup, so ClearInstalledPrinters or
            // AddInvalidPrinterFriendlyName cannot null or shrink the table between the two steps.
            lock (s_lockObjectValidInstalledPrinterList)
            {
                try
                {
                    CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetDriverName"), "Argument1 = {0}", i_printerName);

                    if (s_validInstalledPrinterList == null || s_validInstalledDriverNameTable == null)
                    {
                        createInstalledPrinterInformations();
                    }

                    // For a null or empty name the lookup is skipped and the initial empty string
                    // is returned. A failed TryGetValue sets returnValue to null, which is why it
                    // is reset to empty below.
                    if (!string.IsNullOrEmpty(i_printerName) && 
						!s_validInstalledDriverNameTable.TryGetValue(i_printerName, out returnValue))
                    {
						returnValue = string.Empty;
                    }
                }
                finally
                {
                    CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetDriverName"), "Return = {0}", returnValue);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// 有効なインストール済みプリンタのプリンタ名リストの先頭のプリンタ名を返す
        /// </summary>
        /// <returns>
        /// 有効なインストールプリンタ名リストが存在する場合、先頭に格納されたプリンタ名を返す。<br/>
        /// 有効なインストールプリンタ名リストが存在しない場合、空文字を返す。
        /// </returns>
        public static string GetFirstPrinterName()
        {
            string returnValue = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetFirstPrinterName"));
                // GetInstalledPrinters builds the caches on first use, so this call may enumerate
                // and open every installed printer.
                ReadOnlyCollection<string> validPrinterList = GetInstalledPrinters();
                // The list is sorted by createInstalledPrinterInformations. The first entry is
                // therefore the lowest name under the default string comparer, not the default
                // printer. An empty list gives an empty string.
                if (validPrinterList.Count > 0)
                {
                    returnValue = validPrinterList[0];
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetFirstPrinterName"), "Return = {0}", returnValue);
            }

            return returnValue;
        }

		/// <summary>
		/// インストールされたプリンタドライバの種類を取得する
		/// </summary>
		/// <param name="i_printerName">プリンタ名</param>
		/// <returns>プリンタドライバの種類</returns>
		/// <remarks>
		/// 引数のプリンタが存在しない場合は、<br />
		/// DtDeviceDriverType.NotCcdを返します。
		/// </remarks>
        public static DtDeviceDriverType GetDriverType(string i_printerName)
        {
            // NotCcd is both the answer for a null or empty name and the value used when the SDK
            // cannot classify the printer.
            DtDeviceDriverType returnValue = DtDeviceDriverType.NotCcd;

            IntPtr pDevMode = IntPtr.Zero;
            IntPtr hDevMode = IntPtr.Zero;
            CIwCCDAPI ccdSdkWrapper = null;

            try
            {
                CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetDriverType"));

                if (!string.IsNullOrEmpty(i_printerName))
                {
					// The whole lookup-or-compute step runs under the type table lock, so two
					// threads asking for the same printer don't both add it. The lock also
					// serializes SDK probes for different printers.
					lock (s_lockObjectValidInstalledDriverTypeTable)
					{
						// キャッシュから取得 
						if (s_validInstalledDriverTypeTable == null ||
							!s_validInstalledDriverTypeTable.TryGetValue(i_printerName, out returnValue))
						{
							// A failed TryGetValue leaves returnValue at the enum's default, so
							// the file cache is consulted next. Only a file result other than
							// NotCcd and the default value is taken. Otherwise the printer is
							// probed through the SDK.
							DtDeviceDriverType driverType = getCacheDriverType(i_printerName);
							if (driverType != DtDeviceDriverType.NotCcd && driverType != default(DtDeviceDriverType))
							{
								returnValue = driverType;
							}

							// Probing runs only when neither table gave a usable type. For
							// example, a printer whose cache file says CcdFax skips the SDK
							// entirely, while one recorded as NotCcd is probed again.
							if (returnValue == DtDeviceDriverType.NotCcd || returnValue == default(DtDeviceDriverType))
							{
								ccdSdkWrapper = new CIwCCDAPI();

								// デバイスコンテキストを初期化(Infoの内部でキャッシュから情報を取得する)
								pDevMode = getInitializedCcdDriverDevmode(ccdSdkWrapper, i_printerName, ref hDevMode);
								// A zero pointer means there was no DEVMODE or SDK initialization
								// failed. This is recorded as NotCcd.
								if (IntPtr.Zero == pDevMode)
								{
									returnValue = DtDeviceDriverType.NotCcd;
								}
								else
								{
									returnValue = getDriverType(ccdSdkWrapper, i_printerName, pDevMode);
								}
							}

							// The in-memory table is created on first use and every computed
							// result is added, NotCcd included, so later calls for this printer
							// come straight from it. Add cannot collide here because the
							// TryGetValue above just failed under the same lock.
							if (s_validInstalledDriverTypeTable == null)
							{
								s_validInstalledDriverTypeTable = new Dictionary<string, DtDeviceDriverType>();
							}
							s_validInstalledDriverTypeTable.Add(i_printerName, returnValue);
						}
					}
                }
            }
            finally
            {
                // The wrapper exists only when the SDK path was taken. A table hit leaves it null
                // and hDevMode zero, so the cleanup below does nothing.
                if (ccdSdkWrapper != null)
                {
                    ccdSdkWrapper.SelnevelDeviceModeTerm();
                    ccdSdkWrapper.Dispose();
                    ccdSdkWrapper = null;
                }
                // 現在のデバイスコンテキストを解放する
                freeDevmode(ref hDevMode);
                CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetDriverType"));
            }
            return returnValue;
        }

        /// <summary>
        /// 引数に指定された印刷名が無効印刷かどうかを判断する
        /// </summary>
		/// <param name="i_searchPrinterName">無効プリンタフレンドリ名</param>
        /// <returns>
        /// 無効プリンタならtrue<br/>
        /// そうでなければfalse
        /// </returns>
        public static bool IsInvalidPrinter(string i_searchPrinterName)
        {
            bool returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("IsInvalidPrinter"), "Argument1 = {0}", i_searchPrinterName);

                // The argument is matched exactly and case-sensitively against the model names
                // from PrinterInfo.xml. createInstalledPrinterInformations passes a driver name
                // here. The friendly name list is not consulted. Reading InvalidPrinterModelNames
                // loads the file on first use.
                if (InvalidPrinterModelNames.Contains(i_searchPrinterName))
                {
                    returnValue = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("IsInvalidPrinter"), "Return = {0}", returnValue);
            }
            return returnValue;
        }

        /// <summary>
        /// Devmodeファイルの存在チェック
        /// </summary>
        /// <param name="i_devmodeFilePath">Devmodeファイルパス</param>
        /// <returns>
        /// Devmodeファイルが存在しているならtrue<br/>
        /// そうでなければfalse<br/>
        /// </returns>
        public static bool IsExistDevmodeFile(string i_devmodeFilePath)
        {
            bool returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("IsExistDevmodeFile"), "Argument1 = {0}", i_devmodeFilePath);
                // Null or empty paths give false without touching the file system. File.Exists
                // also returns false for a directory and for a path the caller cannot access.
                if (!string.IsNullOrEmpty(i_devmodeFilePath) && File.Exists(i_devmodeFilePath))
                {
                    returnValue = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("IsExistDevmodeFile"), "Return = {0}", returnValue);
            }

            return returnValue;
        }

		/// <summary>
		/// 無効プリンタ フレンドリ名情報を追加する
		/// </summary>
		/// <param name="i_invalidPrinterFriendlyName">無効プリンタ フレンドリ名</param>
		public static void AddInvalidPrinterFriendlyName(string i_invalidPrinterFriendlyName)
		{

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("AddInvalidPrinterFriendlyName"), "Argument1 = {0}", i_invalidPrinterFriendlyName);

				// The installed printer lock guards both the friendly name list and the caches. A
				// concurrent GetInstalledPrinters copy therefore sees the printer either still
				// present or already removed, never a state in between.
				lock (s_lockObjectValidInstalledPrinterList)
				{
					// Duplicates are ignored, so adding the same name twice keeps one entry.
					if (!s_invalidPrinterFriendlyNameList.Contains(i_invalidPrinterFriendlyName))
					{
						s_invalidPrinterFriendlyNameList.Add(i_invalidPrinterFriendlyName);
					}

					// Caches that do not exist yet are skipped. The removal affects only the
					// current caches. The rebuild
					// filters by driver model alone, so this printer reappears after
					// ClearInstalledPrinters.
					if (s_validInstalledPrinterList != null)
					{
						s_validInstalledPrinterList.Remove(i_invalidPrinterFriendlyName);
					}

					if (s_validInstalledDriverNameTable != null)
					{
						s_validInstalledDriverNameTable.Remove(i_invalidPrinterFriendlyName);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("AddInvalidPrinterFriendlyName"));
			}
		}


        #endregion

        #region static private メソッド
        /// <summary>
        /// 無効プリンタ情報を初期化する
        /// </summary>
        private static void initializeInvalidPrinterInfo()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("initializeInvalidPrinterInfo"));
                // Loading starts only while both lists are still null. readInvalidPrinterInfoXml
                // creates both together, so after one read neither check passes again.
                lock (s_lockObject)
                {
                    if (s_invalidPrinterNameList == null && s_enableDefaultPrinterNameList == null)
                    {
                        // The path is PrinterInfo.xml inside the DocumentModel folder of the
                        // common application data path. A missing file leaves both lists null.
                        // InvalidPrinterModelNames then reports an empty list, and
                        // GetEnableDefaultPrinterName finds no allowed default printer.
                        string filePath = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", CIwAppEnvironment.GetCommonAppDataPath("DocumentModel", LocaleType.Neutral), PRINTER_INFO_FILE);
                        if (string.IsNullOrEmpty(filePath) == false && File.Exists(filePath) == true)
                        {
                            readInvalidPrinterInfoXml(filePath);
                        } 
                    }
                }
            }
            catch (Exception ex)
            {
                // 予期せぬ例外が発生
                CDtDefines.LOGGER.LogErrorException(ex);
                // Load errors are logged and rethrown to whoever first read
                // InvalidPrinterModelNames.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("initializeInvalidPrinterInfo"));
            }
        }

        /// <summary>
        /// 無効プリンタ情報が記載されているXMLファイルを読み込み
        /// </summary>
        /// <param name="i_xmlFilePath">XMLファイルパス</param>
        private static void readInvalidPrinterInfoXml(string i_xmlFilePath)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("readInvalidPrinterInfoXml"), "Argument1 = {0}", i_xmlFilePath);
                lock (s_lockObject)
                {
                    // The check is repeated because this method takes the lock itself. Both lists
                    // are created before reading, so a read that fails partway leaves them
                    // non-null with whatever was read, and the file is not read again.
                    if (s_invalidPrinterNameList == null && s_enableDefaultPrinterNameList == null)
                    {
                        s_invalidPrinterNameList = new List<string>();
                        s_enableDefaultPrinterNameList = new List<string>();

                        using (XmlTextReader xmlReader = new XmlTextReader(i_xmlFilePath))
                        {
                            // With no resolver, DTDs and external entities referenced by the file
                            // are not fetched.
                            xmlReader.XmlResolver = null;
                            while (xmlReader.Read())
                            {
                                XmlNodeType nodeType = xmlReader.NodeType;

                                // Only element nodes matter, so text, comments and end tags are
                                // skipped. Element names are compared exactly, so a tag with
                                // different casing is ignored. Nesting does not matter, because
                                // the reader visits every element in document order.
                                if (nodeType == XmlNodeType.Element)
                                {
                                    if (xmlReader.Name.Equals(INVALID_PRINTER_INFO_TAG))
                                    {
                                        // 無効プリンタモデル情報
                                        string printerName = xmlReader.GetAttribute(MODEL_NAME_ATTRIBUTE);

                                        // Each model name is stored once. An element without a
                                        // ModelName attribute yields null, which is stored once
                                        // like any other value.
                                        if (s_invalidPrinterNameList.Contains(printerName) == false)
                                        {
                                            s_invalidPrinterNameList.Add(printerName);
                                        }
                                    }
                                    else if (xmlReader.Name.Equals(ENABLE_DEFAULT_PRINTER_INFO))
                                    {
                                        // 既定プリンタ検索許可情報
                                        string printerName = xmlReader.GetAttribute(MODEL_NAME_ATTRIBUTE);

                                        // Allowed default printer names go to their own list with
                                        // the same de-duplication. GetEnableDefaultPrinterName
                                        // matches the default printer's name against this list.
                                        if (s_enableDefaultPrinterNameList.Contains(printerName) == false)
                                        {
                                            s_enableDefaultPrinterNameList.Add(printerName);
                                        }
                                    }
                                }
                            }
                        } // XmlTextReader

                    }
                }
            }
            catch (Exception ex)
            {
                // 予期せぬ例外が発生
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("readInvalidPrinterInfoXml"));
            }
        }

        /// <summary>
        /// 指定プリンタのDEVMODE構造体へのポインタを取得する。<br/>
        /// </summary>
        /// <param name="i_driverName">プリンタ ドライバ名</param>
        /// <param name="io_hDevMode">DEVMODE構造体へのグローバルメモリハンドル</param>
        /// <return>DEVMODE構造体へのポインタ。取得に失敗した場合はIntPtr.Zero。</return>
        private static IntPtr getDevmode(string i_driverName, ref IntPtr io_hDevMode)
        {
            IntPtr pDevMode = IntPtr.Zero;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("getDevmode"), "Argument1 = {0} : Argument2 = {1}", i_driverName, io_hDevMode);

					// The i_driverName argument is used as a printer name. It selects the printer
					// whose current settings GetHdevmode copies into a newly allocated global
					// memory block.
					PrinterSettings printerSettings = new PrinterSettings();
					printerSettings.PrinterName = i_driverName;
                try
                {
                    io_hDevMode = printerSettings.GetHdevmode();
                }
                catch (InvalidPrinterException invalidPrinterEx)
                {
                    // An invalid printer name is rethrown as CDtInvalidPrinterException wrapping
                    // the original exception.
                    throw new CDtInvalidPrinterException(string.Empty, invalidPrinterEx, "DMC", 1);
                }
                if (io_hDevMode != IntPtr.Zero)
                {
                    // The pointer stays valid only while the handle is locked, and freeDevmode
                    // undoes both the lock and the allocation. If GlobalLock fails and the utility
                    // returns no exception object, the method returns zero while io_hDevMode still
                    // holds the allocation.
                    pDevMode = NativeMethods.GlobalLock(io_hDevMode);
                    if (pDevMode == IntPtr.Zero)
                    {
                        Exception win32ApiEx = CDtWin32ApiUtility.GetWin32ApiException(Marshal.GetLastWin32Error(), "GlobalLock", true);
                        // 発生したエラーはそのまま投げる
                        if (win32ApiEx != null)
                        {
                            throw win32ApiEx;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("getDevmode"), "Return = {0} : Result1 = {1}", pDevMode, io_hDevMode);
            }

            return pDevMode;
        }

        /// <summary>
        /// GetDevmode()で取得したDEVMODE構造体へのグローバルメモリハンドルを解体する。<br/>
        /// </summary>
        /// <param name="io_hDevMode">DEVMODE構造体へのグローバルメモリハンドル</param>
        private static void freeDevmode(ref IntPtr io_hDevMode)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("freeDevmode"), "Argument1 = {0}", io_hDevMode);

                // Unlock comes first. GlobalFree sits in the finally block, so the memory is
                // released even if unlocking or logging throws.
                if (io_hDevMode != IntPtr.Zero)
                {
                    NativeMethods.GlobalUnlock(io_hDevMode);
                }
            }
            finally
            {
                if (io_hDevMode != IntPtr.Zero)
                {
                    NativeMethods.GlobalFree(io_hDevMode);
                    // The caller's handle is zeroed through the ref parameter, so a second call on
                    // the same variable does nothing. This happens in GetDriverType and
                    // IsBookletSetting after getInitializedCcdDriverDevmode has already freed the
                    // handle.
                    io_hDevMode = IntPtr.Zero;
                }

                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("freeDevmode"), "Result1 = {0}", io_hDevMode);
            }
        }

        /// <summary>
        /// 有効なインストール済みプリンタ情報を作成する
        /// </summary>
        private static void createInstalledPrinterInformations()
        {
            // Callers already hold this lock. Taking it again is allowed because Monitor locks are
            // reentrant.
            lock (s_lockObjectValidInstalledPrinterList)
            {
                try
                {
                    CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("createInstalledPrinterInformations"));
                    CDtDefines.LOGGER.LogPerformanceStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("createInstalledPrinterInformations"));

                    // Both caches are replaced together with new empty instances and then filled
                    // in step, one entry per visible printer.
                    if (s_validInstalledPrinterList == null || s_validInstalledDriverNameTable == null)
                    {
                        s_validInstalledPrinterList = new List<string>();
                        s_validInstalledDriverNameTable = new Dictionary<string, string>();

                        // プリンタ名の取得
                        foreach (string printerName in PrinterSettings.InstalledPrinters)
                        {
                            // Each printer gets its own spooler handle and buffer. Both are
                            // released in the finally block below, even when the printer is
                            // skipped by continue or by an exception.
                            IntPtr hPrinter = IntPtr.Zero;
                            IntPtr pPrinterInfo = IntPtr.Zero;

                            try
                            {
                                // プリンタへのハンドルを取得
                                if (!NativeMethods.OpenPrinter(printerName, out hPrinter, IntPtr.Zero) || hPrinter == IntPtr.Zero)
                                {
                                    // A failed open, or a zero handle, is turned into an
                                    // exception. The generic catch below then skips only this
                                    // printer.
                                    Exception win32ApiEx = CDtWin32ApiUtility.GetWin32ApiException(Marshal.GetLastWin32Error(), "OpenPrinter", true);
                                    // 発生したエラーはそのまま投げる
                                    if (win32ApiEx != null)
                                    {
                                        throw win32ApiEx;
                                    }
                                }
                                uint needSize = 0;
                                // 必要なサイズを取得
                                NativeMethods.GetPrinter(hPrinter, 2, IntPtr.Zero, 0, out needSize);
                                // The first GetPrinter call passes no buffer and only reports how
                                // many bytes the level 2 (PRINTER_INFO_2) data needs. A size of
                                // zero means even that query failed.
                                if (needSize == 0)
                                {
                                    Exception win32ApiEx = CDtWin32ApiUtility.GetWin32ApiException(Marshal.GetLastWin32Error(), "GetPrinter1", true);
                                    // 発生したエラーはそのまま投げる
                                    if (win32ApiEx != null)
                                    {
                                        throw win32ApiEx;
                                    }
                                }

                                // The buffer is twice the reported size, computed with checked
                                // arithmetic. For example, 1,200 needed bytes become a 2,400-byte
                                // allocation. A size too large for int throws OverflowException,
                                // which skips only this printer.
                                int safeSize = checked(Convert.ToInt32(needSize) * 2);
                                pPrinterInfo = Marshal.AllocHGlobal(safeSize);


                                // プリンタ情報を取得
                                if (!NativeMethods.GetPrinter(hPrinter, 2, pPrinterInfo, checked((uint)safeSize), out needSize) || needSize == 0)
                                {
                                    // The second call fills the buffer. A failure or a zero size
                                    // is again reported as an exception for this printer only.
                                    Exception win32ApiEx = CDtWin32ApiUtility.GetWin32ApiException(Marshal.GetLastWin32Error(), "GetPrinter2", true);
                                    // 発生したエラーはそのまま投げる
                                    if (win32ApiEx != null)
                                    {
                                        throw win32ApiEx;
                                    }
                                }

								// ドライバ名を取得
								string driverName = ((CDtWin32ApiUtility.DT_PRINTER_INFO_2)Marshal.PtrToStructure(pPrinterInfo, typeof(CDtWin32ApiUtility.DT_PRINTER_INFO_2))).pDriverName;

								// 無効印刷情報に登録されているプリンタは除く
								if (!string.IsNullOrEmpty(driverName) && IsInvalidPrinter(driverName))
								{
									// Printers whose driver name is listed as an invalid model are
									// left out of both caches. A printer with an empty driver name
									// is kept.
									continue;
								}

                                // アプリケーションで見えるプリンタ名リストに登録。
                                s_validInstalledPrinterList.Add(printerName);
								// The list and the table gain the same printer name together. This
								// keeps them aligned for GetDriverName and searchInstalledPrinter
								// lookups.
								s_validInstalledDriverNameTable.Add(printerName, driverName);
                            }
                            catch (OutOfMemoryException ex)
                            {
                                CDtDefines.LOGGER.LogErrorException(ex);
                                // Out-of-memory is logged and rethrown, which ends the whole build
                                // instead of skipping one printer.
                                throw;
                            }
                            catch (Exception)
                            {
                                // NOTE:
                                // ここで発生する例外はprintnameからプリンタハンドルの取得や情報取得に失敗した場合
                                // 故にその他のプリンタが取得できないというのは良くない為例外は投げない
                            }
                            finally
                            {
                                // パフォーマンス向上の為、明示的にメモリ解体
                                if (pPrinterInfo != IntPtr.Zero)
                                {
                                    // The buffer is freed for each printer rather than after the
                                    // loop, so at most one PRINTER_INFO_2 buffer is held at a
                                    // time.
                                    Marshal.FreeHGlobal(pPrinterInfo);
                                    pPrinterInfo = IntPtr.Zero;
                                }

                                if (hPrinter != IntPtr.Zero)
                                {
                                    NativeMethods.ClosePrinter(hPrinter);
                                }
                            }
                        }

                        // Sorting uses the default, culture-sensitive string comparer. The driver
                        // name table is keyed by name and needs no order.
                        s_validInstalledPrinterList.Sort();
                    }
                }
                catch (Win32Exception)
                {
                    // A Win32Exception raised outside the per-printer handling leaves both caches
                    // empty but non-null. They are then not rebuilt until ClearInstalledPrinters
                    // is called.
                    s_validInstalledPrinterList = new List<string>();
                    s_validInstalledDriverNameTable = new Dictionary<string,string>();
                }
                finally
                {
                    CDtDefines.LOGGER.LogPerformanceEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("createInstalledPrinterInformations"));
                    CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("createInstalledPrinterInformations"));
                }
            }
        }

        /// <summary>
        /// インストールされているプリンタを検索する
        /// </summary>
        /// <param name="i_searchPrinterName">検索プリンタ名</param>
        /// <param name="i_searchDriverName">検索プリンタドライバ名</param>
        /// <returns>
        /// プリンタがインストールされていればTrue
        /// </returns>
        private static bool searchInstalledPrinter(string i_searchPrinterName, string i_searchDriverName)
        {
            bool returnValue = false;
            
            // Only printers in the filtered cache are candidates. An empty cache gives false at
            // once.
            ReadOnlyCollection<string> validPrinterNameList = GetInstalledPrinters();
            if (validPrinterNameList.Count != 0)
            {
                foreach (string printerName in validPrinterNameList)
                {
					// Printer names match without regard to case. When a driver name is also
					// given, a name match with a different driver is passed over and the loop
					// keeps looking.
					if (ComparePrinterName(printerName, i_searchPrinterName))
					{
						if (!string.IsNullOrEmpty(i_searchDriverName))
						{
							// GetDriverName returns an empty string for a printer it does not
							// know, and ComparePrinterName treats empty as unequal, so such a
							// printer never matches a driver search.
							if (!ComparePrinterName(GetDriverName(printerName), i_searchDriverName))
							{
								continue;
							}
						}

						returnValue = true;
						break;
					}
                }
            }
            return returnValue;
        }

        /// <summary>
        /// CCDドライバの初期化をした後、DevModeを取得する
		/// </summary>
		/// <param name="i_ccdSdkWrapper">SELNEVEL CCD SDKのラッピングクラス</param>
		/// <param name="i_driverName">初期化対象のプリンタ名</param>
		/// <param name="io_hDevMode">DEVMODE構造体へのグローバルメモリハンドル</param>
		/// <returns>
		/// 初期化されたデバイスのDevModeポインタ<br />
		/// nullの場合は未初期化<br />
		/// </returns>
        [SecurityPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
        private static IntPtr getInitializedCcdDriverDevmode(CIwCCDAPI i_ccdSdkWrapper, string i_driverName, ref IntPtr io_hDevMode)
        {
            IntPtr pDevMode = IntPtr.Zero;
            // The handle is zeroed first, so the finally block frees only memory this call
            // allocated.
            io_hDevMode = IntPtr.Zero;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("getInitializedCcdDriverDevmode"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_ccdSdkWrapper, i_driverName, io_hDevMode);

                // デバイスコンテキストを取得、プリンタ情報を取得する
                pDevMode = getDevmode(i_driverName, ref io_hDevMode);

                // Exceptions from getDevmode, such as CDtInvalidPrinterException, are not caught
                // here. They reach the caller after the finally block has released any handle.
                try
                {
                    // プリンタドライバ情報を解析する為、デバイスコンテキストの初期化
                    i_ccdSdkWrapper.SelnevelDeviceModeInit(i_driverName, pDevMode);
                }
                catch (CIwAPIException)
                {
                    // 解析失敗したのでnull返す
                    pDevMode = IntPtr.Zero;
                }
                catch (Exception)
                {
                    // Only CIwAPIException is treated as an unreadable driver and turned into a
                    // zero return. Any other exception is rethrown after cleanup.
                    throw;
                }
            }
            finally
            {
                // 例外発生時や初期化失敗時に中途情報を破棄
                if (pDevMode == IntPtr.Zero && io_hDevMode != IntPtr.Zero)
                {
                    // On any failure the partly acquired memory is freed here. Callers therefore
                    // need to free io_hDevMode only when a non-zero pointer came back, and freeing
                    // again is harmless because the handle is zeroed.
                    freeDevmode(ref io_hDevMode);
                    io_hDevMode = IntPtr.Zero;
                }
                CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("getInitializedCcdDriverDevmode"), "Return = {0} : Result1 = {1}", pDevMode, io_hDevMode);
            }
            return pDevMode;
        }

        /// <summary>
		/// ドライバモデル情報からプリンタ種類情報を取得
        /// </summary>
		/// <param name="i_ccdSdkWrapper">SELNEVEL CCD SDKのラッピングクラス</param>
		/// <param name="i_printerName">プリンタ名</param>
		/// <param name="i_pDevMode">DEVMODE構造体への値</param>
		/// <returns>プリンタ種別</returns>
        [SecurityPermissionAttribute(SecurityAction.Demand, Unrestricted = true)]
        private static DtDeviceDriverType getDriverType(CIwCCDAPI i_ccdSdkWrapper, string i_printerName, IntPtr i_pDevMode)
        {
            DtDeviceDriverType driverType = DtDeviceDriverType.NotCcd;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("getDriverType"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_ccdSdkWrapper, i_printerName, i_pDevMode);

                bool isNotCcdPrinter = false;
                uint deviceVerison = 0;
                try
                {
                    // DeviceVersionでCCDドライバかを判定
                    i_ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.iwDeviceVer, i_pDevMode, ref deviceVerison);
                    // A device version below 0x00010000 is treated as a driver that is not CCD.
                    // For example, 0x0000FFFF gives NotCcd, while 0x00010000 and above go on to
                    // the type check. The thrown CIwAPIException lands in the catch just below,
                    // the same path a failed read takes.
                    if (deviceVerison < 0x00010000)
                    {
                        // CCDドライバではない
                        throw new CIwAPIException();
                    }
                }
                catch (CIwAPIException)
                {
                    isNotCcdPrinter = true;
                    driverType = DtDeviceDriverType.NotCcd;
                }
                catch (Exception)
                {
                    // Only SDK errors mean the driver is not CCD. Anything else propagates.
                    throw;
                }

                if (!isNotCcdPrinter)
                {
                    // 現在の設定モードで、プリンタ種別情報を取得
                    uint printerType = uint.MaxValue;
                    // The type starts at uint.MaxValue, so a value the SDK leaves unchanged can be
                    // recognized below. Errors from this read are not caught and propagate to the
                    // caller.
                    i_ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.iwPrinterType, i_pDevMode, ref printerType);

                    // A value inside the IW_PT_BEGIN..IW_PT_END range means CcdPrinter. A value
                    // inside the IW_PT_DTX_BEGIN..IW_PT_DTX_END range means CcdWriter. Both ranges
                    // include their bounds.
                    if (IwPrinterType.IW_PT_BEGIN <= (IwPrinterType)printerType && (IwPrinterType)printerType <= IwPrinterType.IW_PT_END)
                    {
                        driverType = DtDeviceDriverType.CcdPrinter;
                    }
                    else if (IwPrinterType.IW_PT_DTX_BEGIN <= (IwPrinterType)printerType && (IwPrinterType)printerType <= IwPrinterType.IW_PT_DTX_END)
                    {
                        driverType = DtDeviceDriverType.CcdWriter;
                    }
                    else if (printerType == uint.MaxValue)
                    {
                        // If uint.MaxValue is still in place, the SDK gave no type and the driver
                        // is treated as not CCD.
                        driverType = DtDeviceDriverType.NotCcd;
                    }
                    else
                    {
                        // プリンタ種別情報からは判断できないので、FAXの設定が存在するかどうかで判断する
                        if (isFax(i_ccdSdkWrapper, i_pDevMode))
                        {
                            // Any other type value is settled by the fax mode item: CcdFax if fax
                            // mode is set, otherwise CcdUnknown.
                            driverType = DtDeviceDriverType.CcdFax;
                        }
                        else
                        {
                            // 上記で判定できないもの
                            driverType = DtDeviceDriverType.CcdUnknown;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("getDriverType"), "Return = {0}", driverType);
            }
            return driverType;
        }

        /// <summary>
        /// FAXプリンタか判断する
        /// </summary>
        /// <param name="i_ccdSdkWrapper">CCDのラッピングクラス</param>
        /// <param name="i_pDevMode">DEVMODE構造体へのポインタ</param>
        /// <returns>
        /// FAXプリンタならtrue<br/>
        /// FAX以外ならfalse<br/>
        /// </returns>
        private static bool isFax(CIwCCDAPI i_ccdSdkWrapper, IntPtr i_pDevMode)
        {
            bool returnValue = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("isFax"), "Argument1 = {0} : Argument2 = {1}", i_ccdSdkWrapper, i_pDevMode);

                // A null wrapper gives false.
                if (i_ccdSdkWrapper != null)
                {
                    // FAXモードの格納先を確保する
                    CIwCCD_UInt32 faxMode = new CIwCCD_UInt32();
                    try
                    {
                        i_ccdSdkWrapper.SelnevelDeviceModeExGetItem(IwItemID.iwFaxMode, i_pDevMode, faxMode);
                    }
                    catch (CIwAPIException)
                    {
                        // An SDK error while reading fax mode counts as mode 0. Only a successful
                        // read of exactly 1 marks a fax driver.
                        faxMode.Value = 0;
                    }
                    if (faxMode.Value == 1)
                    {
                        // FAXドライバ
                        returnValue = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("isFax"), "Return = {0}", returnValue);
            }
            return returnValue;
        }

		/// <summary>
		/// キャッシュのドライバ種別情報テーブル情報を初期化する
		/// </summary>
        private static void initializeCacheDriverTypeTable()
        {
            try
            {
                // 各プリンタのドライバタイプを保持したキャッシュファイルの取得
                IList<CDtDriverTypeFile> allDriverTypeFileList = CDtPrinterCacheFileManager.GetDriverTypeDataList();
                // Entries are added one at a time under the lock. The table is created only when
                // at least one cache entry exists, so with no entries it stays null and
                // getCacheDriverType tries again on its next call.
                foreach (CDtDriverTypeFile driverType in allDriverTypeFileList)
                {
                    lock (s_lockObjectCachePrinterDriverTypeTable)
                    {
                        if (s_cachePrinterDriverTypeTable == null)
                        {
                            s_cachePrinterDriverTypeTable = new Dictionary<string, DtDeviceDriverType>();
                        }

                        DtDeviceDriverType outDriverType = DtDeviceDriverType.None;
                        // DriverType strings that don't parse are skipped. Enum.TryParse with this
                        // overload is case-sensitive and also accepts numeric strings.
                        if (Enum.TryParse<DtDeviceDriverType>(driverType.DriverType, out outDriverType) == true)
                        {
                            s_cachePrinterDriverTypeTable.Add(driverType.PrinterName, outDriverType);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, whether reading the cache files or adding an entry, is logged and
                // not rethrown. Entries added before the failure stay in the table.
                CDtDefines.LOGGER.LogErrorException(e);
            }
        }

		/// <summary>
		/// キャッシュからプリンタドライバの種別を求める。
		/// </summary>
		/// <param name="i_printerName">プリンタ名</param>
		/// <returns>Ccdプリンタドライバの種別</returns>
        private static DtDeviceDriverType getCacheDriverType(string i_printerName)
        {
            // None is returned when the table has no entry for the printer.
            DtDeviceDriverType outDriverType = DtDeviceDriverType.None;
            // The lock is held across initialization and lookup. initializeCacheDriverTypeTable
            // takes the same lock again, which Monitor allows on the same thread.
            lock (s_lockObjectCachePrinterDriverTypeTable)
            {
                if (s_cachePrinterDriverTypeTable == null)
                {
                    initializeCacheDriverTypeTable();
                }

                // A null or empty table means no cache entries were loaded, so the lookup is
                // skipped.
                if (s_cachePrinterDriverTypeTable != null && s_cachePrinterDriverTypeTable.Count > 0)
                {
                    DtDeviceDriverType driverType = DtDeviceDriverType.NotCcd;
                    if (s_cachePrinterDriverTypeTable.TryGetValue(i_printerName, out driverType) == true)
                    {
                        outDriverType = driverType;
                    }
                }
            }
            return outDriverType;
        }
        #endregion

    }
}
