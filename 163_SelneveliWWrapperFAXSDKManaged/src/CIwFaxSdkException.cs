using System;
using System.Security.Permissions;

using Selnevel.iW.Common.Exception;

namespace Selnevel.iW.Wrapper.FAXSDK.Managed
{
    /// <summary>Runtime Exception of FAX</summary>
    [Serializable()]
    [CLSCompliant(false)]
    public class CIwFaxSdkException : CIwException
    {
        #region エラーメッセージ定義
        /// <summary>Message of IW_E_ADM_MODULE_NOT_FOUND</summary>
        internal const string IW_E_ADM_MODULE_NOT_FOUND = "モジュール(cnfasdkj.dll)が見つかりません。";
        /// <summary>Message of IW_E_ADM_CAINITADMA_NOT_FOUND</summary>
        internal const string IW_E_ADM_CAINITADMA_NOT_FOUND = "モジュール(cnfasdkj.dll)内に\"caInitADMA\"が見つかりません。バージョンが古い可能性があります。";
        /// <summary>Message of IW_E_ADM_CAOPENADDRESSBOOKA_NOT_FOUND</summary>
        internal const string IW_E_ADM_CAOPENADDRESSBOOKA_NOT_FOUND = "モジュール(cnfasdkj.dll)内に\"caOpenAddressBookA\"が見つかりません。バージョンが古い可能性があります。";
        /// <summary>Message of IW_E_ADM_CAGETRECORDIDA_NOT_FOUND</summary>
        internal const string IW_E_ADM_CAGETRECORDIDA_NOT_FOUND = "モジュール(cnfasdkj.dll)内に\"caGetRecordIdA\"が見つかりません。バージョンが古い可能性があります。";
        /// <summary>Message of IW_E_ADM_CAGETPROPSA_NOT_FOUND</summary>
        internal const string IW_E_ADM_CAGETPROPSA_NOT_FOUND = "モジュール(cnfasdkj.dll)内に\"caGetPropsA\"が見つかりません。バージョンが古い可能性があります。";
        /// <summary>Message of IW_E_ADM_CACLOSEADDRESSBOOKA_NOT_FOUND</summary>
        internal const string IW_E_ADM_CACLOSEADDRESSBOOKA_NOT_FOUND = "モジュール(cnfasdkj.dll)内に\"caCloseAddressBookA\"が見つかりません。バージョンが古い可能性があります。";
        /// <summary>Message of IW_E_ADM_CAENDADMA_NOT_FOUND</summary>
        internal const string IW_E_ADM_CAENDADMA_NOT_FOUND = "モジュール(cnfasdkj.dll)内に\"caEndADMA\"が見つかりません。バージョンが古い可能性があります。";
        /// <summary>Message of IW_E_ADM_MAGICNUMBER_MISMATCHED</summary>
        internal const string IW_E_ADM_MAGICNUMBER_MISMATCHED = "FAXドライバアドレス帳取得中にエラー発生：アドレスブックファイルが認識できません。";
        /// <summary>Message of IW_E_ADM_READ_FAILED</summary>
        internal const string IW_E_ADM_READ_FAILED = "FAXドライバアドレス帳取得中にエラー発生：アドレスブックファイルの読み込み時にエラーが発生しました。";
        /// <summary>Message of IW_E_ADM_WRITE_FAILED</summary>
        internal const string IW_E_ADM_WRITE_FAILED = "FAXドライバアドレス帳取得中にエラー発生：アドレスブックファイルの書き込み時にエラーが発生しました。";
        /// <summary>Message of IW_E_ADM_RECORD_NOT_FOUND</summary>
        internal const string IW_E_ADM_RECORD_NOT_FOUND = "FAXドライバアドレス帳取得中にエラー発生：レコードが存在しません。";
        /// <summary>Message of IW_E_ADM_RECORD_DELETED</summary>
        internal const string IW_E_ADM_RECORD_DELETED = "FAXドライバアドレス帳取得中にエラー発生：削除されたレコードです。";
        /// <summary>Message of IW_E_ADM_NOT_ACCESS_ABMAN</summary>
        internal const string IW_E_ADM_NOT_ACCESS_ABMAN = "FAXドライバアドレス帳取得中にエラー発生：アドレスブックマネージャDLLにアクセスできませんでした。";
        /// <summary>Message of IW_E_ADM_INVALID_PARAM</summary>
        internal const string IW_E_ADM_INVALID_PARAM = "FAXドライバアドレス帳取得中にエラー発生：引数エラー";
        /// <summary>Message of IW_E_ADM_UNKNOWN</summary>
        internal const string IW_E_ADM_UNKNOWN = "FAXドライバアドレス帳取得中にエラー発生：その他のエラーです。";
        /// <summary>Message of IW_E_ADM_ALREADY_OPEN</summary>
        internal const string IW_E_ADM_ALREADY_OPEN = "FAXドライバアドレス帳取得中にエラー発生：他のアプリケーションでアドレスブックを編集しています。";
        /// <summary>Message of IW_E_ADM_RETURN_UNKNOWN</summary>
        internal const string IW_E_ADM_RETURN_UNKNOWN = "FAXドライバアドレス帳取得中に想定外のエラーが発生しました。";
        /// <summary>Message of IW_E_FDF_MODULE_NOT_FOUND</summary>
        internal const string IW_E_FDF_MODULE_NOT_FOUND = "モジュール(cnffsdk.dll)が見つかりません。";
        /// <summary>Message of IW_E_FDF_CFSETFAXDATAFILEA_NOT_FOUND</summary>
        internal const string IW_E_FDF_CFSETFAXDATAFILEA_NOT_FOUND = "モジュール(cnffsdk.dll)内に\"cfSetFaxDataFileA\"が見つかりません。バージョンが古い可能性があります。";
        /// <summary>Message of IW_E_FDF_CFDELETEFAXDATAFILEA_NOT_FOUND</summary>
        internal const string IW_E_FDF_CFDELETEFAXDATAFILEA_NOT_FOUND = "モジュール(cnffsdk.dll)内に\"cfDeleteFaxDataFileA\"が見つかりません。バージョンが古い可能性があります。";
        /// <summary>Message of IW_E_FDF_SET_CANNOT_LOADMODULE</summary>
        internal const string IW_E_FDF_SET_CANNOT_LOADMODULE = "FAXデータファイル作成中にエラー発生：FaxDataManagerの本体DLL（CNXDMAN.DLL）がロードできませんでした。";
        /// <summary>Message of IW_E_FDF_SET_INVALID_VERSION</summary>
        internal const string IW_E_FDF_SET_INVALID_VERSION = "FAXデータファイル作成中にエラー発生：FaxDataFile関数群とFaxDataManagerでバージョンに不整合があります。";
        /// <summary>Message of IW_E_FDF_SET_INVALID_PARAMETER</summary>
        internal const string IW_E_FDF_SET_INVALID_PARAMETER = "FAXデータファイル作成中にエラー発生：パラメータエラーもしくはFaxDataManager関数群でエラーが発生しました。";
        /// <summary>Message of IW_E_FDF_SET_INVALID_SEED</summary>
        internal const string IW_E_FDF_SET_INVALID_SEED = "FAXデータファイル作成中にエラー発生：指定されたSEED値が不正（=0）です。";
        /// <summary>Message of IW_E_FDF_SET_INVALID_STATE</summary>
        internal const string IW_E_FDF_SET_INVALID_STATE = "FAXデータファイル作成中にエラー発生：FAXのジョブ管理ステータスエラー";
        /// <summary>Message of IW_E_FDF_SET_POORMEMORY</summary>
        internal const string IW_E_FDF_SET_POORMEMORY = "FAXデータファイル作成中にエラー発生：FaxDataFile関数群内部でワークメモリの確保ができませんでした。";
        /// <summary>Message of IW_E_FDF_SET_VALUE_LENGTH_OVER</summary>
        internal const string IW_E_FDF_SET_VALUE_LENGTH_OVER = "FAXデータファイル作成中にエラー発生：文字列長オーバー";
        /// <summary>Message of IW_E_FDF_SET_UNKNOWN</summary>
        internal const string IW_E_FDF_SET_UNKNOWN = "FAXデータファイル作成中に想定外のエラーが発生しました。";
        /// <summary>Message of IW_E_FDF_DELETE_CANNOT_LOADMODULE</summary>
        internal const string IW_E_FDF_DELETE_CANNOT_LOADMODULE = "FAXデータファイル削除中にエラー発生：FaxDataManagerの本体DLL（CNXDMAN.DLL）がロードできませんでした。";
        /// <summary>Message of IW_E_FDF_DELETE_INVALID_VERSION</summary>
        internal const string IW_E_FDF_DELETE_INVALID_VERSION = "FAXデータファイル削除中にエラー発生：FaxDataFile関数群とFaxDataManagerでバージョンに不整合があります。";
        /// <summary>Message of IW_E_FDF_DELETE_INVALID_PARAMETER</summary>
        internal const string IW_E_FDF_DELETE_INVALID_PARAMETER = "FAXデータファイル削除中にエラー発生：パラメータエラーもしくはFaxDataManager関数群でエラーが発生しました。";
        /// <summary>Message of IW_E_FDF_DELETE_INVALID_SEED</summary>
        internal const string IW_E_FDF_DELETE_INVALID_SEED = "FAXデータファイル削除中にエラー発生：指定されたSEED値が不正（=0）";
        /// <summary>Message of IW_E_FDF_DELETE_POORMEMORY</summary>
        internal const string IW_E_FDF_DELETE_POORMEMORY = "FAXデータファイル削除中にエラー発生：FaxDataFile関数群内部でワークメモリの確保ができませんでした。";
        /// <summary>Message of IW_E_FDF_DELETE_UNKNOWN</summary>
        internal const string IW_E_FDF_DELETE_UNKNOWN = "FAXデータファイル削除中に想定外のエラーが発生しました。";
        #endregion
        #region Error code of FaxSDK
        /// <summary>
        /// Magic numbers don't agree. That isn't the address book file.
        /// </summary>
        internal const uint CAERROR_MAGICNUMBER_MISMATCHED = 0x0001;
        /// <summary>
        /// Input/output error at the time of read.
        /// </summary>
        internal const uint CAERROR_READ_FAILED = 0x0002;
        /// <summary>
        /// Input/output error at the time of write.
        /// </summary>
        internal const uint CAERROR_WRITE_FAILED = 0x0003;
        /// <summary>
        /// The selected record doesn't exist in the address book.
        /// </summary>
        internal const uint CAERROR_RECORD_NOT_FOUND = 0x0004;
        /// <summary>
        /// The selected record has already been deleted.
        /// </summary>
        internal const uint CAERROR_RECORD_DELETED = 0x0005;
        /// <summary>
        /// The Address Book Manager DLL is not found.
        /// </summary>
        internal const uint CAERROR_NOT_ACCESS_ABMAN = 0x0011;
        /// <summary>
        /// Invalid input value was designated.
        /// </summary>
        internal const uint CAERROR_INVALID_PARAM = 0x0012;
        /// <summary>
        /// Unknown error.
        /// </summary>
        internal const uint CAERROR_UNKNOWN = 0x0014;
        /// <summary>
        /// Address Book File is already opened.
        /// </summary>
        internal const uint CAERROR_ALREADY_OPEN = 0x0016;
        //----------------------------------------------
        /// <summary>
        /// The computer has not installed necessary parts.
        /// </summary>
        internal const uint CFERROR_CANNOT_LOADMODULE = 0x80000001;
        /// <summary>
        /// It is data file Version error.
        /// </summary>
        internal const uint CFERROR_INVALID_VERSION = 0x80000002;
        /// <summary>
        /// There is a mistake in parameter other than internal error.
        /// </summary>
        internal const uint CFERROR_INVALID_PARAMETER = 0x80000003;
        /// <summary>
        /// Seed is illegal value.
        /// </summary>
        internal const uint CFERROR_INVALID_SEED = 0x80000004;
        /// <summary>
        /// FaxDataFile is under the practice with another Process.
        /// </summary>
        internal const uint CFERROR_INVALID_STATE = 0x80000005;
        /// <summary>
        /// In secured memory about necessary work.
        /// </summary>
        internal const uint CFERROR_POORMEMORY = 0x80000006;
        #endregion
        #region 生成/破棄
        /// <summary>
        /// Constructor for CIwFaxSdkException
        /// </summary>
        public CIwFaxSdkException()
            : base()
        {
        }

        /// <summary>
        /// Constructor for CIwFaxSdkException
        /// </summary>
        /// <param name="message">error message</param>
        public CIwFaxSdkException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// Constructor for CIwFaxSdkException
        /// </summary>
        /// <param name="message">error message</param>
        /// <param name="innerException">inception Exception object</param>
        public CIwFaxSdkException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
        #endregion

        /// <summary>
        /// Constructor for CIwFaxSdkException
        /// </summary>
        /// <param name="message">error message</param>
        /// <param name="moduleId">module Id id included the error</param>
        /// <param name="returnCode">error code</param>
        public CIwFaxSdkException(string message, string moduleId, int returnCode)
            : base(message, moduleId, returnCode)
        {
        }
    }
}
