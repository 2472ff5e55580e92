/*
 * Wraps the native FAX data file functions of cnffsdk.dll. The constructor loads the library once
 * and keeps its handle for the object's lifetime. Each public call looks up its export by name,
 * turns it into a delegate and invokes it. Before a data file is created, the job, recipient and
 * cover page objects are length-checked and copied into CoTaskMem blocks, which are held in fields
 * only during the call and freed in a finally block. A false native return is turned into a
 * CIwFaxSdkException, chosen by the error status, and Dispose frees any blocks still held and
 * releases the library handle.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Selnevel.iW.Wrapper.FAXSDK.Managed
{
    /// <remarks>
    /// FAXデータファイル作成関数群ラッパー。<br />
    /// FAXデータファイル作成関数群のUnmanaged関数を呼ぶユーティリティです。<br />
    /// CNFFSDK.DLLを操作します。<br />
    /// </remarks>
    [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
    public class CIwFaxDataFile : CIwCommon
    {
        /// <summary>
        /// Library handle from LoadLibrary; every export lookup goes through it, so it must stay
        /// valid until Dispose, which disposes it and sets it to null.
        /// </summary>
        FaxSdkLoadLibrarySafeHandle m_faxDataFileHandle;
        /// <summary>
        /// Unmanaged copies of the job, the recipient array and the cover page, built for one
        /// CfSetFaxDataFileA call; IntPtr.Zero means nothing is held, which is what both the
        /// finally block and Dispose test before freeing.
        /// </summary>
        IntPtr m_faxJobInfoHandler = IntPtr.Zero;
        IntPtr m_faxRecipientHeadHandler = IntPtr.Zero;
        IntPtr m_faxCoverPageInfoHandler = IntPtr.Zero;

        /// <summary>
        /// コンストラクタ。<br />
        /// CNFFSDK.DLLをロードします。
        /// </summary>
        public CIwFaxDataFile()
        {

            // The library stays loaded from here until Dispose, and every later call depends on
            // it.
            try
            {
                // 開始ログ
                s_logger.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + @"."
                                        + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                //	モジュールのロード
                m_faxDataFileHandle = NativeMethods.LoadLibrary("cnffsdk.dll");
                // An invalid handle means the DLL could not be loaded, so construction fails
                // rather than leaving an object with no exports to call.
                if (m_faxDataFileHandle.IsInvalid)
                {
                    // Win32 APIエラーを取得
                    int errorCode = Marshal.GetLastWin32Error();


                    // エラーログ
                    s_logger.LogError("{0}に失敗しました。エラーコード：{1}", "LoadLibrary", errorCode);

                    // The Win32 error is offset by 10000 to form the exception code, e.g. error
                    // 126 gives 10126; the finally still writes the end log.
                    throw new CIwFaxSdkException("モジュール(cnffsdk.dll)が見つかりません。", MODULE_ID_S_FAXSDK_MANAGED, 10000 + errorCode);
                }
            }
            finally
            {
                //終了ログ
                s_logger.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + @"."
                                    + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }

        }


        #region "API"

        /// <remarks>
        /// FAXデータファイルを作成します。<br />
        /// </remarks>
        [CLSCompliant(false)]
        public void CfSetFaxDataFileA(IntPtr hwnd, string devName, UInt32 seed, CIwFaxJobInfo faxJobInfo, CIwFaxRecipient faxRecipient, CIwFaxCoverPageInfo faxCoverPageInfo)
        {
            // This check sits before the try, so a missing device name, job or recipient throws
            // 40003 with no start or end log and nothing allocated; faxCoverPageInfo is checked
            // later, and only when a cover page is requested.
            if (string.IsNullOrEmpty(devName) || faxJobInfo == null || faxRecipient == null)
            {
                throw new CIwFaxSdkException("FAXデータファイル作成中にエラー発生：パラメータエラーもしくはFaxDataManager関数群でエラーが発生しました。", MODULE_ID_S_FAXSDK_MANAGED, 40003);
            }

            // From here on, the finally block frees whatever unmanaged blocks were stored, whether
            // the call succeeds or throws.
            try
            {
                //開始ログ
                s_logger.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + @"."
                                        + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                //UNMANAGED関数をロード
                IntPtr funPtr = NativeMethods.GetProcAddressA(m_faxDataFileHandle, "cfSetFaxDataFileA");
                // The export is looked up on each call rather than cached; a zero pointer means
                // the loaded DLL lacks it.
                if (funPtr == IntPtr.Zero)
                {
                    // Win32 APIエラーを取得
                    int errorCode = Marshal.GetLastWin32Error();


                    // エラーログ
                    s_logger.LogError("{0}に失敗しました。エラーコード：{1}", "GetProcAddressA", errorCode);

                    throw new CIwFaxSdkException("モジュール(cnffsdk.dll)内に\"cfSetFaxDataFileA\"が見つかりません。バージョンが古い可能性があります。", MODULE_ID_S_FAXSDK_MANAGED, 10000 + errorCode);

                }

                //ファンクションポインタを変換
                var cfSetFaxDataFileAHandler = Marshal.GetDelegateForFunctionPointer(funPtr, typeof(CfSetFaxDataFileAHandler)) as CfSetFaxDataFileAHandler;

                // Receives the native error code; it is read only when the call returns false.
                UInt32 errorStatus = 0u;

                //faxJobInfo
                m_faxJobInfoHandler = checkFaxJobInfo(faxJobInfo);

                //faxRecipient
                m_faxRecipientHeadHandler = checkFaxRecipient(faxRecipient);

                // CoverPageMode 0 sends no cover page, so a null pointer is passed and
                // faxCoverPageInfo may be null; any other mode requires it, else 40003.
                if (faxJobInfo.CoverPageMode == 0)
                {
                    m_faxCoverPageInfoHandler = IntPtr.Zero;
                }
                else
                {
                    //カバーページパラメータチェック
                    if (faxCoverPageInfo == null)
                    {
                        throw new CIwFaxSdkException("FAXデータファイル作成中にエラー発生：パラメータエラーもしくはFaxDataManager関数群でエラーが発生しました。", MODULE_ID_S_FAXSDK_MANAGED, 40003);
                    }

                    //faxCoverPage
                    m_faxCoverPageInfoHandler = checkFaxCoverPageInfo(faxCoverPageInfo);
                }

                //実行
                if (!cfSetFaxDataFileAHandler(hwnd, devName, seed, m_faxJobInfoHandler, m_faxRecipientHeadHandler, m_faxCoverPageInfoHandler, ref errorStatus))
                {
                    //エラーログ
                    s_logger.LogError("{0}に失敗しました。エラーコード：{1}", "cfSetFaxDataFileA", errorStatus);

                    // The status is read as signed and Int32.MaxValue is added, so codes from
                    // 0x80000001 upward map to 0, 1, 2 and so on; e.g. 0x80000003 becomes
                    // -2147483645 + 2147483647 = 2, FS_ERR_INVALID_PARAM. unchecked keeps the
                    // addition from throwing, and 0x80000000 gives -1 while 0 gives
                    // Int32.MaxValue, both landing in default.
                    switch (unchecked((int)errorStatus + Int32.MaxValue))
                    {
                        //FS_ERR_OPEN
                        case 0:
                            throw new CIwFaxSdkException("FAXデータファイル作成中にエラー発生：FaxDataManagerの本体DLL（CNXDMAN.DLL）がロードできませんでした。", MODULE_ID_S_FAXSDK_MANAGED, 40001);
                        //FS_ERR_VERSION
                        case 1:
                            throw new CIwFaxSdkException("FAXデータファイル作成中にエラー発生：FaxDataFile関数群とFaxDataManagerでバージョンに不整合があります。", MODULE_ID_S_FAXSDK_MANAGED, 40002);
                        //FS_ERR_INVALID_PARAM
                        case 2:
                            throw new CIwFaxSdkException("FAXデータファイル作成中にエラー発生：パラメータエラーもしくはFaxDataManager関数群でエラーが発生しました。", MODULE_ID_S_FAXSDK_MANAGED, 40003);
                        //FS_ERR_INVALID_SEED
                        case 3:
                            throw new CIwFaxSdkException("FAXデータファイル作成中にエラー発生：指定されたSEED値が不正（=0）です。", MODULE_ID_S_FAXSDK_MANAGED, 40004);
                        //FS_ERR_JOB
                        case 4:
                            throw new CIwFaxSdkException("FAXデータファイル作成中にエラー発生：FAXのジョブ管理ステータスエラー", MODULE_ID_S_FAXSDK_MANAGED, 40005);
                        //FS_ERR_MEMORY
                        case 5:
                            throw new CIwFaxSdkException("FAXデータファイル作成中にエラー発生：FaxDataFile関数群内部でワークメモリの確保ができませんでした。", MODULE_ID_S_FAXSDK_MANAGED, 40006);
                        // Any status outside 0x80000001 to 0x80000006 ends here as 40000.
                        default:
                            throw new CIwFaxSdkException("FAXデータファイル作成中に想定外のエラーが発生しました。", MODULE_ID_S_FAXSDK_MANAGED, 40000);
                    }
                }
            }
            finally
            {
                // Runs on success and on every exception, so the unmanaged copies live only for
                // this call; resetting each field to zero keeps Dispose from freeing the same
                // block again.
                if (m_faxJobInfoHandler != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(m_faxJobInfoHandler);
                    m_faxJobInfoHandler = IntPtr.Zero;
                }

                if (m_faxRecipientHeadHandler != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(m_faxRecipientHeadHandler);
                    m_faxRecipientHeadHandler = IntPtr.Zero;
                }

                if (m_faxCoverPageInfoHandler != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(m_faxCoverPageInfoHandler);
                    m_faxCoverPageInfoHandler = IntPtr.Zero;
                }

                //終了ログ
                s_logger.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + @"."
                                        + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <remarks>
        /// FAXデータファイルを削除します。<br />
        /// </remarks>
        [CLSCompliant(false)]
        public void CfDeleteFaxDataFileA(UInt32 seed)
        {
            // Deleting takes only the seed and builds no unmanaged blocks, so this finally only
            // logs.
            try
            {
                //開始ログ
                s_logger.LogFunctionStart(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + @"."
                                        + System.Reflection.MethodInfo.GetCurrentMethod().Name);

                //UNMANAGED関数をロード
                IntPtr funPtr = NativeMethods.GetProcAddressA(m_faxDataFileHandle, "cfDeleteFaxDataFileA");
                // Same per-call export lookup as in CfSetFaxDataFileA; a zero pointer means the
                // DLL lacks this export.
                if (funPtr == IntPtr.Zero)
                {
                    // Win32 APIエラーを取得
                    int errorCode = Marshal.GetLastWin32Error();


                    // エラーログ
                    s_logger.LogError("{0}に失敗しました。エラーコード：{1}", "GetProcAddressA", errorCode);

                    throw new CIwFaxSdkException("モジュール(cnffsdk.dll)内に\"cfDeleteFaxDataFileA\"が見つかりません。バージョンが古い可能性があります。", MODULE_ID_S_FAXSDK_MANAGED, 10000 + errorCode);

                }

                //ファンクションポインタを変換
                var cfDeleteFaxDataFileAHandler = Marshal.GetDelegateForFunctionPointer(funPtr, typeof(CfDeleteFaxDataFileAHandler)) as CfDeleteFaxDataFileAHandler;

                UInt32 errorStatus = 0u;

                //実行
                if (!cfDeleteFaxDataFileAHandler(seed, ref errorStatus))
                {
                    //エラーログ
                    s_logger.LogError("{0}に失敗しました。エラーコード：{1}", "cfDeleteFaxDataFileA", errorStatus);

                    // Same mapping as in CfSetFaxDataFileA, except that 4 has no case here and
                    // falls to default (40000).
                    switch (unchecked((int)errorStatus + Int32.MaxValue))
                    {
                        //FS_ERR_OPEN
                        case 0:
                            throw new CIwFaxSdkException("FAXデータファイル削除中にエラー発生：FaxDataManagerの本体DLL（CNXDMAN.DLL）がロードできませんでした。", MODULE_ID_S_FAXSDK_MANAGED, 40001);
                        //FS_ERR_VERSION
                        case 1:
                            throw new CIwFaxSdkException("FAXデータファイル削除中にエラー発生：FaxDataFile関数群とFaxDataManagerでバージョンに不整合があります。", MODULE_ID_S_FAXSDK_MANAGED, 40002);
                        //FS_ERR_INVALID_PARAM
                        case 2:
                            throw new CIwFaxSdkException("FAXデータファイル削除中にエラー発生：パラメータエラーもしくはFaxDataManager関数群でエラーが発生しました。", MODULE_ID_S_FAXSDK_MANAGED, 40003);
                        //FS_ERR_INVALID_SEED
                        case 3:
                            throw new CIwFaxSdkException("FAXデータファイル削除中にエラー発生：指定されたSEED値が不正（=0）", MODULE_ID_S_FAXSDK_MANAGED, 40004);
                        //FS_ERR_MEMORY
                        case 5:
                            throw new CIwFaxSdkException("FAXデータファイル削除中にエラー発生：FaxDataFile関数群内部でワークメモリの確保ができませんでした。", MODULE_ID_S_FAXSDK_MANAGED, 40006);
                        default:
                            throw new CIwFaxSdkException("FAXデータファイル削除中に想定外のエラーが発生しました。", MODULE_ID_S_FAXSDK_MANAGED, 40000);
                    }
                }
            }
            finally
            {
                //終了ログ
                s_logger.LogFunctionEnd(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.Name + @"."
                                    + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region "InternalMethod"
        /// <summary>
        /// FAXジョブ情報チェック
        /// </summary>
        static IntPtr checkFaxJobInfo(CIwFaxJobInfo faxJobInfo)
        {
            // Declared outside the try so the catch can free a block allocated before the failure.
            IntPtr FaxJobInfoHandle = IntPtr.Zero;

            try
            {
                //faxJobInfoに値をセットする
                DT_FAXJOBINFO faxJobInfo_Win = new DT_FAXJOBINFO();

                // The struct's own size field is set to its marshaled size, cast to Int16.
                faxJobInfo_Win.faxJobInfoSize = (Int16)Marshal.SizeOf(typeof(DT_FAXJOBINFO));
                faxJobInfo_Win.faxJobInfoMask = faxJobInfo.FaxJobInfoMask;
                faxJobInfo_Win.transMode = faxJobInfo.TransMode;
                faxJobInfo_Win.coverPageMode = faxJobInfo.CoverPageMode;
                faxJobInfo_Win.broadcastSpec = faxJobInfo.BroadcastSpec;
                faxJobInfo_Win.totalAddress = faxJobInfo.TotalAddress;

                // PrefixNumber is tested against a limit of 5 before anything is allocated, so a
                // failure here leaves the handle zero.
                if (IsByteCountOver(faxJobInfo.PrefixNumber, 5))
                {
                    s_logger.LogError("{0}に失敗しました。エラーコード：{1}", "PREFIXNUMBER", FaxSdkErrorCode.FAXSDK_FDF_VALUE_LENGTH_OVER);
                    throw new CIwFaxSdkException("FAXデータファイル作成中にエラー発生：文字列長オーバー（PREFIXNUMBER）", MODULE_ID_S_FAXSDK_MANAGED, 40007);
                }

                faxJobInfo_Win.prefixNumber = faxJobInfo.PrefixNumber;
                faxJobInfo_Win.lineSecection = faxJobInfo.LineSecection;

                // From here the block belongs to the caller: CfSetFaxDataFileA stores it in
                // m_faxJobInfoHandler and frees it in its finally.
                FaxJobInfoHandle = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(DT_FAXJOBINFO)));
                Marshal.StructureToPtr(faxJobInfo_Win, FaxJobInfoHandle, true);

                return FaxJobInfoHandle;
            }
            catch (System.Exception ex)
            {
                // エラーログ
                s_logger.LogErrorException(ex);

                //領域を開放する
                if (FaxJobInfoHandle != IntPtr.Zero)
                {
                    // Frees only a block this method allocated, then the exception is rethrown
                    // unchanged.
                    Marshal.FreeCoTaskMem(FaxJobInfoHandle);
                    FaxJobInfoHandle = IntPtr.Zero;
                }

                // 例外スロー
                throw;
            }
        }

        /// <summary>
        /// 送信先情報チェック
        /// </summary>
        static IntPtr checkFaxRecipient(CIwFaxRecipient faxRecipient)
        {
            IntPtr faxRecipientHandle = IntPtr.Zero;

            try
            {
                // The recipient count sizes both the unmanaged block and the loop below.
                int faxRecipientSum = faxRecipient.GetFaxRecipientSum();

                DT_FAXRECIPIENT[] faxRecipientList = new DT_FAXRECIPIENT[faxRecipientSum];
                faxRecipientList = faxRecipient.GetFaxRecipientList();

                // One contiguous block of faxRecipientSum elements, each the marshaled size of
                // DT_FAXRECIPIENT; with 3 recipients of size S the elements are written at offsets
                // 0, S and 2S, and the native call receives the start of the block.
                faxRecipientHandle = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(DT_FAXRECIPIENT)) * faxRecipientSum);
                IntPtr ptrInt = faxRecipientHandle;

                for (int cnt = 0; cnt < faxRecipientSum; cnt++)
                {
                    //文字数チェック
                    faxRecipientList[cnt].toName = checkParameterRange(faxRecipientList[cnt].toName, 85);

                    // Each string field is tested against its own limit, and the first one over
                    // throws; the catch then frees the whole block, including elements already
                    // written.
                    if (IsByteCountOver(faxRecipientList[cnt].toNumber, 45))
                    {
                        s_logger.LogError("{0}に失敗しました。エラーコード：{1}", "TONUMBER", FaxSdkErrorCode.FAXSDK_FDF_VALUE_LENGTH_OVER);
                        throw new CIwFaxSdkException("FAXデータファイル作成中にエラー発生：文字列長オーバー（TONUMBER）", MODULE_ID_S_FAXSDK_MANAGED, 40007);
                    }

                    bool checkHyphen = false;

                    if (faxRecipientList[cnt].toNumber != null)
                    {
                        // toNumber is tested twice: as given against 45 and, with every '-'
                        // removed, against 38, so hyphens count only toward the first limit. A
                        // null toNumber skips this second test.
                        checkHyphen = IsByteCountOver(faxRecipientList[cnt].toNumber.Replace("-", ""), 38);
                    }

                    if (checkHyphen)
                    {
                        s_logger.LogError("{0}に失敗しました。エラーコード：{1}", "TONUMBER(-)", FaxSdkErrorCode.FAXSDK_FDF_VALUE_LENGTH_OVER);
                        throw new CIwFaxSdkException("FAXデータファイル作成中にエラー発生：文字列長オーバー（TONUMBER(-)）", MODULE_ID_S_FAXSDK_MANAGED, 40007);
                    }

                    if (IsByteCountOver(faxRecipientList[cnt].toCompany, 40))
                    {
                        s_logger.LogError("{0}に失敗しました。エラーコード：{1}", "TOCOMPANY", FaxSdkErrorCode.FAXSDK_FDF_VALUE_LENGTH_OVER);
                        throw new CIwFaxSdkException("FAXデータファイル作成中にエラー発生：文字列長オーバー（TOCOMPANY）", MODULE_ID_S_FAXSDK_MANAGED, 40007);
                    }

                    if (IsByteCountOver(faxRecipientList[cnt].toDepartment, 40))
                    {
                        s_logger.LogError("{0}に失敗しました。エラーコード：{1}", "TODEPARTMENT", FaxSdkErrorCode.FAXSDK_FDF_VALUE_LENGTH_OVER);
                        throw new CIwFaxSdkException("FAXデータファイル作成中にエラー発生：文字列長オーバー（TODEPARTMENT）", MODULE_ID_S_FAXSDK_MANAGED, 40007);
                    }

                    // Exception codes differ by field: 40008 for toFCode, 40009 for its password,
                    // 40010 for the ISDN subaddress and 40007 for the other text fields.
                    if (IsByteCountOver(faxRecipientList[cnt].toFCode, 20))
                    {
                        s_logger.LogError("{0}に失敗しました。エラーコード：{1}", "TOFCODE", FaxSdkErrorCode.FAXSDK_FDF_VALUE_LENGTH_OVER);
                        throw new CIwFaxSdkException("FAXデータファイル作成中にエラー発生：文字列長オーバー（TOFCODE）", MODULE_ID_S_FAXSDK_MANAGED, 40008);
                    }

                    if (IsByteCountOver(faxRecipientList[cnt].toFCodePassword, 20))
                    {
                        s_logger.LogError("{0}に失敗しました。エラーコード：{1}", "TOFCODEPASSWORD", FaxSdkErrorCode.FAXSDK_FDF_VALUE_LENGTH_OVER);
                        throw new CIwFaxSdkException("FAXデータファイル作成中にエラー発生：文字列長オーバー（TOFCODEPASSWORD）", MODULE_ID_S_FAXSDK_MANAGED, 40009);
                    }

                    if (IsByteCountOver(faxRecipientList[cnt].toISDNSubaddress, 19))
                    {
                        s_logger.LogError("{0}に失敗しました。エラーコード：{1}", "TOISDNSUBADDRESS", FaxSdkErrorCode.FAXSDK_FDF_VALUE_LENGTH_OVER);
                        throw new CIwFaxSdkException("FAXデータファイル作成中にエラー発生：文字列長オーバー（TOISDNSUBADDRESS）", MODULE_ID_S_FAXSDK_MANAGED, 40010);
                    }

                    if (IsByteCountOver(faxRecipientList[cnt].toIPFAXNumber, 120))
                    {
                        s_logger.LogError("{0}に失敗しました。エラーコード：{1}", "TOIPFAXNUMBER", FaxSdkErrorCode.FAXSDK_FDF_VALUE_LENGTH_OVER);
                        throw new CIwFaxSdkException("FAXデータファイル作成中にエラー発生：文字列長オーバー（TOIPFAXNUMBER）", MODULE_ID_S_FAXSDK_MANAGED, 40007);
                    }

                    // The numeric type and mode fields are tested through their invariant-culture
                    // decimal text against a limit of 3, e.g. 100 becomes "100".
                    string valueToType = faxRecipientList[cnt].toDialNumberType.ToString(CultureInfo.InvariantCulture);

                    if (valueToType != null && IsByteCountOver(valueToType, 3))
                    {
                        s_logger.LogError("{0}に失敗しました。エラーコード：{1}", "TOIPFAXTYPE", FaxSdkErrorCode.FAXSDK_FDF_VALUE_LENGTH_OVER);
                        throw new CIwFaxSdkException("FAXデータファイル作成中にエラー発生：文字列長オーバー（TOIPFAXTYPE）", MODULE_ID_S_FAXSDK_MANAGED, 40011);
                    }

                    string valueToMode = faxRecipientList[cnt].toCommunicationMode.ToString(CultureInfo.InvariantCulture);

                    if (valueToMode != null && IsByteCountOver(valueToMode, 3))
                    {
                        s_logger.LogError("{0}に失敗しました。エラーコード：{1}", "TOIPFAXMODE", FaxSdkErrorCode.FAXSDK_FDF_VALUE_LENGTH_OVER);
                        throw new CIwFaxSdkException("FAXデータファイル作成中にエラー発生：文字列長オーバー（TOIPFAXMODE）", MODULE_ID_S_FAXSDK_MANAGED, 40012);
                    }

                    // Writes the element into its slot, then moves the pointer forward by the
                    // element's marshaled size to the next slot.
                    Marshal.StructureToPtr(faxRecipientList[cnt], ptrInt, true);
                    ptrInt = (IntPtr)((long)(ptrInt) + (Marshal.SizeOf(faxRecipientList[cnt])));
                }

                return faxRecipientHandle;
            }
            catch (System.Exception ex)
            {
                // エラーログ
                s_logger.LogErrorException(ex);

                //領域を開放する
                if (faxRecipientHandle != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(faxRecipientHandle);
                    faxRecipientHandle = IntPtr.Zero;
                }

                // 例外スロー
                throw;
            }
        }

        /// <summary>
        /// カバーページ情報チェック
        /// </summary>
        static IntPtr checkFaxCoverPageInfo(CIwFaxCoverPageInfo faxCoverPageInfo)
        {
            IntPtr faxCoverPageInfoHandle = IntPtr.Zero;

            try
            {
                //faxCoverPageInfoに値をセットする
                DT_FAXCOVERPAGEINFO faxCoverPageInfo_Win = new DT_FAXCOVERPAGEINFO();

                // As with the job info, the struct's own size field holds its marshaled size.
                faxCoverPageInfo_Win.faxCpInfoSize = (Int16)Marshal.SizeOf(typeof(DT_FAXCOVERPAGEINFO));
                faxCoverPageInfo_Win.faxDescriptionMask = faxCoverPageInfo.FaxDescriptionMask;

                //文字数チェック
                faxCoverPageInfo_Win.fromName = checkParameterRange(faxCoverPageInfo.FromName, 85);
                // FromNumber goes through checkParameterRange with 45 and then checkFaxNumber with
                // 38, the same two limits applied to a recipient's toNumber.
                string serchFromNum = checkParameterRange(faxCoverPageInfo.FromNumber, 45);

                faxCoverPageInfo_Win.fromNumber = checkFaxNumber(serchFromNum, 38);

                faxCoverPageInfo_Win.fromCompany = checkParameterRange(faxCoverPageInfo.FromCompany, 40);
                faxCoverPageInfo_Win.fromDepartment = checkParameterRange(faxCoverPageInfo.FromDepartment, 40);
                // Each field has its own limit, from 30 for Notice up to 255 for Comment.
                faxCoverPageInfo_Win.notice = checkParameterRange(faxCoverPageInfo.Notice, 30);
                faxCoverPageInfo_Win.comment = checkParameterRange(faxCoverPageInfo.Comment, 255);
                faxCoverPageInfo_Win.templateName = checkParameterRange(faxCoverPageInfo.TemplateName, 31);
                faxCoverPageInfo_Win.fromNumberEx = checkParameterRange(faxCoverPageInfo.FromNumberEx, 120);

                // Ownership passes to CfSetFaxDataFileA, which stores the pointer in
                // m_faxCoverPageInfoHandler and frees it after the native call.
                faxCoverPageInfoHandle = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(DT_FAXCOVERPAGEINFO)));
                Marshal.StructureToPtr(faxCoverPageInfo_Win, faxCoverPageInfoHandle, true);

                return faxCoverPageInfoHandle;
            }
            catch (System.Exception ex)
            {
                // エラーログ
                s_logger.LogErrorException(ex);

                //領域を開放する
                if (faxCoverPageInfoHandle != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(faxCoverPageInfoHandle);
                    faxCoverPageInfoHandle = IntPtr.Zero;
                }

                // 例外スロー
                throw;
            }
        }
        #endregion



        /// <summary>
        /// .Netオブジェクトの開放処理
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The finally in CfSetFaxDataFileA zeroes these fields after each call, so this frees
            // only blocks still held; m_disposed guards the freeing.
            if (!m_disposed)
            {
                if (m_faxJobInfoHandler != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(m_faxJobInfoHandler);
                    m_faxJobInfoHandler = IntPtr.Zero;
                }

                if (m_faxRecipientHeadHandler != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(m_faxRecipientHeadHandler);
                    m_faxRecipientHeadHandler = IntPtr.Zero;
                }

                if (m_faxCoverPageInfoHandler != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(m_faxCoverPageInfoHandler);
                    m_faxCoverPageInfoHandler = IntPtr.Zero;
                }
            }

            // Win32リソースハンドル破棄
            if (m_faxDataFileHandle != null && !m_faxDataFileHandle.IsInvalid)
            {
                m_faxDataFileHandle.Dispose();
                m_faxDataFileHandle = null;
            }

            // The base class runs its own disposal after the library handle is released.
            base.Dispose(disposing);
        }

        #region "Delegate"
        /// <summary>
        /// Must match the native export's parameter order and types; with no marshaling attributes
        /// the string is passed as an ANSI pointer, matching the A-suffixed export, and the error
        /// status comes back through the ref UInt32.
        /// </summary>
        private delegate Boolean CfSetFaxDataFileAHandler(
                      IntPtr hwnd,
                      String lptPrinterName,
                      UInt32 dwSeed,
                      IntPtr lpCfJobInfo,
                      IntPtr lpCfRecipient,
                      IntPtr lpCfCpInfo,
                      ref UInt32 lpdwError);

        /// <summary>
        /// Same error-status convention as the create delegate, with only the seed as input.
        /// </summary>
        private delegate Boolean CfDeleteFaxDataFileAHandler(
                    UInt32 dwSeed,
                    ref UInt32 lpdwError);
        #endregion
    }
}
