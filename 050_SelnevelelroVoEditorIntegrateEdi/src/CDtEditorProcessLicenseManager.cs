/*
 * Keeps two license wrappers keyed by license type, one for launching the editor and one for
 * output. Both are built together on the first call that runs initialize. Static methods route
 * queries, acquisition, release and mutex release to the matching wrapper. Each wrapper stores its
 * acquire, release and mutex-release arguments and creates its CDtLicenseManager only when first
 * needed. Floating-online checks use the output wrapper, acquirability checks use the launch
 * wrapper, and DisposeLicenseManager frees only the launch wrapper's mutex.
 */
using System.Collections.Generic;
using System.Reflection;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.License.LicenseManager;

namespace Selnevel.elroVo.Editor.Integrate.EditorProcess
{
    /// <summary>
    /// エディタプロセス内のライセンス管理
    /// </summary>
    internal static class CDtEditorProcessLicenseManager
    {
        /// <summary>
        /// Null until initialize first runs, then holds exactly two entries, LaunchEditor and
        /// Output.
        /// </summary>
        private static Dictionary<DtEditorProcessLicenseType, CDtLicenseManagerWrapper> s_LicenseManagerWrappers;

        /// <summary>
        /// 初期化
        /// </summary>
        private static void initialize()
        {
            // Runs only once, so later calls keep the existing wrappers and the managers they have
            // already created.
            if (s_LicenseManagerWrappers == null)
            {
                s_LicenseManagerWrappers = new Dictionary<DtEditorProcessLicenseType, CDtLicenseManagerWrapper>();

                // Read from the current WPF application's resources. If the resource is missing or
                // is not a string, the as cast gives null, and that null is passed to both
                // wrappers as the application name.
                var EditorName = System.Windows.Application.Current.TryFindResource(CDtCommonDefines.EditorNameGlossaryID) as string;

                // The launch license uses the EDITOR mutex suffix and the activation UI (which takes
                // the licensing mutex), and releases that mutex.
                s_LicenseManagerWrappers.Add(DtEditorProcessLicenseType.LaunchEditor, new CDtLicenseManagerWrapper(
                    EditorName, CDtLicenseSuffixMutex.EDITOR,
                    // ライセンス取得引数
                    DtLicenseArgument.LICENSEFUNC_IVL_ISVALIDLICENSE | DtLicenseArgument.LICENSEFUNC_IVL_SHOWACTIVATIONDLG,
                    // ライセンス解放引数
                    DtLicenseArgument.LICENSEFUNC_R_RLEASE,
                    // ライセンス解放引数（ミューテックスの解放）
                    DtLicenseArgument.LICENSEFUNC_RM_RELEASEMUTEX));

                // The output license uses its own EDITORPRINT suffix and only authenticates. Its
                // mutex release argument is LICENSEFUNC_RM_NONE (no mutex to release).
                s_LicenseManagerWrappers.Add(DtEditorProcessLicenseType.Output, new CDtLicenseManagerWrapper(
                    EditorName, CDtLicenseSuffixMutex.EDITORPRINT,
                    // ライセンス取得引数
                    DtLicenseArgument.LICENSEFUNC_IVL_ISVALIDLICENSE,
                    // ライセンス解放引数
                    DtLicenseArgument.LICENSEFUNC_R_RLEASE,
                    // ライセンス解放引数（ミューテックスの解放）
                    DtLicenseArgument.LICENSEFUNC_RM_NONE));
            }
        }

        /// <summary>
        /// フローティングオンラインライセンス判定
        /// </summary>
        /// <returns>
        /// true:フローティングオンライセンス
        /// false:その他
        /// </returns>
        internal static bool IsLicenseTypeFloatingOnline()
        {
            // Starts false, so the end log shows false if the lookup throws before a result is
            // assigned.
            bool ret = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Builds the wrappers on first use so the Output entry exists before it is
                // indexed.
                initialize();

                // 出力用ミューテックスのライセンス判定
                ret = s_LicenseManagerWrappers[DtEditorProcessLicenseType.Output].IsLicenseTypeFloatingOnline();
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "ret={0}", ret);
            }
        }

        /// <summary>
        /// ライセンス取得可能
        /// </summary>
        /// <returns>
        /// true:取得可能
        /// false:取得不可能
        /// </returns>
        internal static bool CanAquiringLicense()
        {
            // Starts true, so if the query throws, the end log records true even though no answer
            // came back.
            bool ret = true;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                initialize();

                // Acquirability is judged on the launch wrapper, not the output one.
                ret = s_LicenseManagerWrappers[DtEditorProcessLicenseType.LaunchEditor].CanAquiringLicense();
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "ret={0}", ret);
            }
        }

        /// <summary>
        /// ライセンス判定
        /// </summary>
        /// <param name="licenseType">ライセンスタイプ</param>
        /// <param name="hideMsgBox">ライセンスメッセージボックスを表示しないフラグ</param>
        /// <returns>
        /// true:ライセンス取得成功
        /// false:ライセンス取得失敗
        /// </returns>
        internal static bool IsValidLicense(DtEditorProcessLicenseType licenseType, bool hideMsgBox = false)
        {
            // A fresh object exists only to satisfy the ref parameter; the information the acquire
            // call writes into it is dropped, and only the bool is returned.
            CDtLicenseInfomation licenseInformation = new CDtLicenseInfomation();
            return IsValidLicense(licenseType, ref licenseInformation, hideMsgBox);
        }

        /// <summary>
        /// ライセンス判定
        /// </summary>
        /// <param name="licenseType">ライセンスタイプ</param>
        /// <param name="io_licenseInformation">ライセンス情報</param>
        /// <param name="hideMsgBox">ライセンスメッセージボックスを表示しないフラグ</param>
        /// <returns>
        /// true:ライセンス取得成功
        /// false:ライセンス取得失敗
        /// </returns>
        internal static bool IsValidLicense(DtEditorProcessLicenseType licenseType, ref CDtLicenseInfomation io_licenseInformation, bool hideMsgBox = false)
        {
            bool ret = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "licenseType={0},hideMsgBox={1}", licenseType, hideMsgBox);
                initialize();

                // A license type other than the two registered ones throws KeyNotFoundException
                // here. On success, io_licenseInformation is replaced by the object the manager
                // returned.
                ret = s_LicenseManagerWrappers[licenseType].AcquireLicense(ref io_licenseInformation, hideMsgBox);
                return ret;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "ret={0}", ret);
            }
        }

        /// <summary>
        /// ライセンス解放
        /// </summary>
        /// <param name="licenseType">ライセンスタイプ</param>
        internal static void ReleaseLicense(DtEditorProcessLicenseType licenseType)
        {
            try
            {
                // No initialize call comes before the lookup, so if no other method has built the
                // dictionary yet, indexing it throws a NullReferenceException; the finally block
                // still logs the end.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // 保持ライセンスの解放
                s_LicenseManagerWrappers[licenseType].ReleaseLicense();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ライセンスマネージャ破棄
        /// </summary>
        internal static void DisposeLicenseManager()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // 保持ミューテックスを解放する
                if (s_LicenseManagerWrappers != null && s_LicenseManagerWrappers.Count > 0 && s_LicenseManagerWrappers[DtEditorProcessLicenseType.LaunchEditor] != null)
                {
                    // Only the launch wrapper's mutex is freed here. If that wrapper's manager was
                    // never created, this call throws, and the catch below handles it.
                    s_LicenseManagerWrappers[DtEditorProcessLicenseType.LaunchEditor].ReleaseMutex();
                }
            }
            catch (System.Exception ex)
            {
                // The exception is logged and not rethrown, so disposal returns normally to its
                // caller.
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ライセンスマネージャラッパークラス
        /// </summary>
        private class CDtLicenseManagerWrapper
        {
            /// <summary>
            /// These arguments are kept from construction. The name and mutex suffix are used once,
            /// when initialize builds the manager; the three argument sets are applied on each
            /// acquire, release and mutex-release call.
            /// </summary>
            private string m_ApplicationName;
            private string m_LicenseSuffixMutexString;
            private DtLicenseArgument m_AcquireLicenseArgument;
            private DtLicenseArgument m_ReleaseLicenseArgument;
            private DtLicenseArgument m_ReleaseMutexArgument;
            /// <summary>
            /// Null until the first CanAquiringLicense, IsLicenseTypeFloatingOnline or
            /// AcquireLicense call on this wrapper.
            /// </summary>
            private CDtLicenseManager m_LicenseManager;

            internal CDtLicenseManagerWrapper(string applicationName, string licenseSuffixMutexString, DtLicenseArgument acquireLicenseArgs, DtLicenseArgument releaseLicenseArgs, DtLicenseArgument releaseMutextArgs)
            {
                this.m_ApplicationName = applicationName;
                this.m_LicenseSuffixMutexString = licenseSuffixMutexString;
                this.m_AcquireLicenseArgument = acquireLicenseArgs;
                this.m_ReleaseLicenseArgument = releaseLicenseArgs;
                this.m_ReleaseMutexArgument = releaseMutextArgs;
            }

            /// <summary>
            /// ライセンス取得可能
            /// </summary>
            /// <returns>取得可能の有無</returns>
            internal bool CanAquiringLicense()
            {
                this.initialize();
                return this.m_LicenseManager.CanAquiringLicense();
            }

            /// <summary>
            /// フローティングオンラインライセンス判定
            /// </summary>
            /// <returns>
            /// true:フローティングオンラインライセンス
            /// false:その他
            /// </returns>
            internal bool IsLicenseTypeFloatingOnline()
            {
                bool ret = false;
                // Uses only the GETLICENSETYPE flag here, not the wrapper's stored acquire
                // arguments.
                this.initialize();
                // Asks for the license type only and compares the reported license type. Any other
                // type gives false.
                if (m_LicenseManager.IsValidLicense(DtLicenseArgument.LICENSEFUNC_IVL_GETLICENSETYPE).LicenseType == AppCertConst.APPCERT_LICENSETYPE_FLOATINGONLINE)
                {
                    ret = true;
                }
                return ret;
            }

            /// <summary>
            /// ライセンス取得
            /// </summary>
            /// <param name="io_licenseInfomation">ライセンス情報</param>
            /// <param name="hideMsgBox">ライセンスメッセージボックスを表示しないフラグ</param>
            /// <returns>
            /// true:ライセンス取得成功
            /// false:ライセンス取得失敗
            /// </returns>
            internal bool AcquireLicense(ref CDtLicenseInfomation io_licenseInfomation, bool hideMsgBox = false)
            {
                this.initialize();
                // The stored flags are copied, so adding the hide flag affects only this call. For
                // example, the launch wrapper with hideMsgBox true asks with ISVALIDLICENSE,
                // SHOWACTIVATIONDLG and HIDE_MESSAGEBOX together.
                DtLicenseArgument args = this.m_AcquireLicenseArgument;
                if (hideMsgBox) args |= DtLicenseArgument.LICENSEFUNC_HIDE_MESSAGEBOX;
                io_licenseInfomation = this.m_LicenseManager.IsValidLicense(args);
                return io_licenseInfomation.Result;
            }

            /// <summary>
            /// ライセンス解放
            /// </summary>
            internal void ReleaseLicense()
            {
                // Does not call initialize, so it relies on an earlier acquire or query having
                // created the manager.
                this.m_LicenseManager.Release(this.m_ReleaseLicenseArgument);
            }

            /// <summary>
            /// ミューテックスの開放
            /// </summary>
            internal void ReleaseMutex()
            {
                // The manager call is skipped when the stored argument carries
                // LICENSEFUNC_RM_NONE, which is how the output wrapper is set up.
                if (!this.m_ReleaseMutexArgument.HasFlag(DtLicenseArgument.LICENSEFUNC_RM_NONE))
                {
                    this.m_LicenseManager.ReleaseMutex(this.m_ReleaseMutexArgument);
                }
            }

            /// <summary>
            /// 初期化
            /// </summary>
            private void initialize()
            {
                // Each wrapper creates its manager once and reuses it for every later call.
                if (this.m_LicenseManager == null)
                {
                    this.m_LicenseManager = new CDtLicenseManager(this.m_ApplicationName, this.m_LicenseSuffixMutexString);
                }
            }
        }
    }
}
