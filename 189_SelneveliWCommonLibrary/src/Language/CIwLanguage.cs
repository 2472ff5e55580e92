/*
 * Reads, lists and switches the application's display language. GetCurrentLocale and
 * GetSupportedLocaleList take locale records from CIwAppEnvironment and fill in display names
 * through getLocaleName, which calls a native function into a fixed-size buffer.
 * GetSupportedLocaleList also adds the locale the application supports by default, keeps one entry
 * per locale code and drops entries whose name lookup fails. SetLocale validates a record and
 * passes its code and id to CIwAppEnvironment, and InitializeSetLocale resets the selected
 * language through the native library, logging failures only as warnings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Common.Library.Language
{
    /// <summary>
    /// 言語設定情報取得クラス
    /// </summary>
    public static class CIwLanguage
    {
        private const string moduleId = "IWLCommonLib";

        /// <summary>
        /// Created once at type initialization under the module id above and shared by every method
        /// here.
        /// </summary>
        private static CIwLogger logger = CIwLogManager.GetLogger(moduleId);

        private const UInt32 ISMULTILOCALE_CHECK_NUM = 1;               // MultiLocale確認用参照サイズ
        /// <summary>
        /// Counted in characters: it sets both the StringBuilder capacity and the size passed to
        /// the native call.
        /// </summary>
        private const Int32  LOCALE_DISPLAYNAME_BUFFER = 256;           // ロケール名取得用バッファサイズ

        /// <summary>
        /// 現在の言語情報を取得する
        /// </summary>
        /// <returns>現在の言語情報(Null：言語情報の取得に失敗)</returns>
        public static CIwLocaleData GetCurrentLocale()
        {
            logger.LogFunctionStart(MethodInfo.GetCurrentMethod().Name);
            CIwLocaleData currentLocale = null;
            try
            {
                // 現在のロケール設定値を取得
                currentLocale = CIwAppEnvironment.GetLocale(CIwAppEnvironment.DetermineLocaleType());
                // A record without a LocaleId cannot be named, since getLocaleName hands that id
                // to the native lookup.
                if ((currentLocale == null) || (currentLocale.LocaleId == null))
                {
                    // 現在のロケール設定値が取得できない場合は、nullを返す
                    return (null);
                }

                // ロケール名を取得する
                getLocaleName(currentLocale);
            }
            finally
            {
                logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().Name);
            }

            // Reached only when the name lookup succeeded; a failed lookup throws
            // InvalidOperationException past this point to the caller.
            return (currentLocale);     // 取得したロケール情報
        }

        /// <summary>
        /// インストールされている言語情報のリストを取得する
        /// </summary>
        /// <returns>各言語情報のリスト</returns>
        public static IList<CIwLocaleData> GetSupportedLocaleList()
        {
            logger.LogFunctionStart(MethodInfo.GetCurrentMethod().Name);
            IList<CIwLocaleData> localDataList = null;
            try
            {
                // 当アプリがインストールしたサポート言語一覧リストを取得
                localDataList = CIwAppEnvironment.GetLocaleList();

                // 当アプリのインストール言語に当アプリが元来対応している言語を追加
                CIwLocaleData origSuppLocale =
                    CIwAppEnvironment.GetLocale(RegistryLocaleType.OriginalLocaleString);
                // Added only when it has a code, because removeOverlap keys entries by LocaleCode.
                if ((origSuppLocale != null) && (!string.IsNullOrEmpty(origSuppLocale.LocaleCode)))
                {
                    // Appended last, so if an installed entry has the same code, this record
                    // replaces it in removeOverlap.
                    localDataList.Add(origSuppLocale);
                }

                // 重複しているロケール情報を削除
                removeOverlap(localDataList);

                // 上記のリストに自動でロケールの表示名を取得して設定する
                for (int i = 0; i < localDataList.Count; ++i)
                {
                    // One failing entry does not abort the list; only InvalidOperationException
                    // from getLocaleName is caught.
                    try
                    {
                        getLocaleName(localDataList[i]);
                    }
                    catch (InvalidOperationException)
                    {
                        logger.LogWarning("Failed GetLocaleName");
                        // 取得失敗時はリストから削除する
                        localDataList.RemoveAt(i);
                        // Steps back because RemoveAt shifts the next entry into slot i: for [A,
                        // B, C] with B failing at i = 1, i drops to 0, the loop raises it to 1 and
                        // C is processed next.
                        --i;
                    }
                }
            }
            finally
            {
                logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().Name);
            }

            // Can be shorter than the installed list once duplicates and failed lookups are
            // removed.
            return (localDataList);     // 各言語情報のリスト
        }

        /// <summary>
        /// 設定言語を切り替える
        /// </summary>
        /// <param name="i_localeData">変更後のロケール情報</param>
        public static void SetLocale(CIwLocaleData i_localeData)
        {
            // Rejects a missing record, or a null id or code, with ArgumentNullException before
            // anything is stored.
            if ((i_localeData == null) || (i_localeData.LocaleId == null) || (i_localeData.LocaleCode == null))
            {
                string msg = "Argument is Null";
                throw new ArgumentNullException("i_localeData", msg);
            }

            if (string.IsNullOrEmpty(i_localeData.LocaleCode) || string.IsNullOrEmpty(i_localeData.LocaleCode))
            {
                throw new ArgumentException("Argument is Empty");
            }

            // 次アプリ起動時に読み込まれる言語情報をレジストリに設定する
            CIwAppEnvironment.SetTempSelectedLanguage(i_localeData.LocaleCode, i_localeData.LocaleId);
        }

        /// <summary>
        /// 言語情報を初期化する
        /// </summary>
        /// <remarks>アンインストール時に使用</remarks>
        public static void InitializeSetLocale()
        {
            // 「選択言語」の初期化（無効な言語を選択言語としないため）
            uint iwLibRet = NativeMethods.IwLib_SetRegistrySelectedLanguage();
            if (iwLibRet != Constants.FERR_OK)
            {
                // The failure is logged and otherwise ignored; the method carries on and never
                // throws on it.
                logger.LogWarning("IwLib_SetRegistrySelectedLanguage failed.({0})", iwLibRet.ToString(CultureInfo.InvariantCulture));
            }

            // 選択言語相当言語ディレクトリが削除されることを確認する（ログのみ）
            if (CIwAppEnvironment.checkSelectedLanguagePath())
            {
                // Only a warning is logged; nothing else changes either way.
                logger.LogWarning("Now Initilizing... Selected Language "
                                        + "was already uninstalled.");
            }
        }

        /// <summary>
        /// ロケール名を取得する
        /// </summary>
        /// <param name="io_localeData">ロケール情報(in:ロケールID, out:ロケール名)</param>
        private static void getLocaleName(CIwLocaleData io_localeData)
        {
            // The id is copied into a StringBuilder so it is marshalled as a Unicode string to the
            // native function.
            StringBuilder wlanId = new StringBuilder(io_localeData.LocaleId);
            StringBuilder wlocname = new StringBuilder(LOCALE_DISPLAYNAME_BUFFER);
            // Passed by reference, so the native side receives the buffer length and can write a
            // value back; only the return code is checked.
            UInt32 wlocnamecch = LOCALE_DISPLAYNAME_BUFFER;
            if (NativeMethods.IwLib_GetLocaleDisplayName(wlanId, wlocname, ref wlocnamecch) != Constants.FERR_OK)
            {
                // GetSupportedLocaleList catches this and drops the entry, while GetCurrentLocale
                // lets it reach its caller.
                throw new InvalidOperationException();
            }
            // Written only after success, so a failed lookup leaves the record's LocaleString
            // unchanged.
            io_localeData.LocaleString = wlocname.ToString();
        }

        /// <summary>
        /// 二重登録されている言語情報を削除する
        /// </summary>
        /// <param name="io_localeDataList">ロケール情報リスト</param>
        private static void removeOverlap(IList<CIwLocaleData> io_localeDataList)
        {
            // Keyed by locale code, so every entry needs a non-null LocaleCode; the Dictionary
            // indexer throws ArgumentNullException on a null key.
            IDictionary<string, CIwLocaleData> localeData = new Dictionary<string, CIwLocaleData>();

            // Assigning through the indexer keeps the last entry for each code: [en(a), ja, en(b)]
            // leaves en(b) and ja.
            foreach (CIwLocaleData localeElem in io_localeDataList)
            {
                // ロケールコードKeyでDictionaryに追加
                localeData[localeElem.LocaleCode] = localeElem;
            }

            // 元ListをClearして、Dictionaryに格納されたユニークなデータを入れなおす
            io_localeDataList.Clear();

            // The rebuilt list follows the dictionary's enumeration order, not the original list
            // order.
            foreach (CIwLocaleData localeElem in localeData.Values)
            {
                io_localeDataList.Add(localeElem);
            }
        }

        /// <summary>
        /// 言語情報関連Native関数の呼出部
        /// </summary>
        static internal class NativeMethods
        {
            /// <summary>
            /// ロケール名の取得
            /// </summary>
            /// <remarks>
            /// OS依存情報の取得とはいえ、Win7/Vistaで使用できるInput語、UI語のリスト
            /// （以下）取得はIwlibの実装が面倒なので、SDKで実装しています
            ///    ISO639-3/ISO3166 two-letter form対応 ex. ja_JP/en_US
            ///    Win7 Input語の取得：GetUserLanguageList関数
            ///        （MSDN：http://msdn.microsoft.com/ja-jp/library/dd318708%28v=VS.85%29.aspx）
            ///    Win7 UI語の取得   ：GetUserPreferredUILanguages関数
            ///        （MSDN：http://msdn.microsoft.com/ja-jp/library/dd318840%28VS.85%29.aspx）
            ///    Vista Input語の取得：PROPID_PROPTAG_ADDTNL_LANGID_BYTE_ARRAY
            ///    Vista UI語の取得    ：PROPID_PROPTAG_UI_LANGID
            /// Win7の動的リソース機能（LIPファイル）には非対応です。
            /// </remarks>
            [DllImport("cniwlib2.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            internal static extern UInt32 IwLib_GetLocaleDisplayName(StringBuilder id, StringBuilder buffer, ref UInt32 size);   // ロケール名の取得

            /// <summary>
            /// 選択言語をレジストリから削除する。
            /// </summary>
            [DllImport("cniwlib2.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            internal static extern UInt32 IwLib_SetRegistrySelectedLanguage();
        }
    }
}
