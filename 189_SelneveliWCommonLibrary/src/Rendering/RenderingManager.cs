/*
 * Decides whether rendering may use the GPU or must be software only. The Default key of the
 * RenderMode section in Common.ini, read from a given folder or from the common application data
 * folder, decides directly when it is 1 (GPU allowed) or 0 (software only). A missing file, a
 * missing key or any other value falls back to a choice by operating system version. Each call
 * reads the file again, so a changed setting applies on the next call.
 */
using System;
using System.IO;
using System.Reflection;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Common.Library.Rendering
{
    /// <summary>
    /// Renderingの設定状態を取得するクラスです
    /// </summary>
    public static class RenderingManager
    {
        /// <summary>
        /// Rendering設定の種類
        /// </summary>
        public enum DtRenderMode
        {
            /// <summary>
            /// ソフトウェア・レンダリングも含みGPUも利用する
            /// </summary>
            Default,
            /// <summary>
            /// ソフトウェアレンダリングのみ行う。
            /// </summary>
            SoftwareOnly,
        }

        // ログ取得用の変数宣言
        private static CIwLogger s_logger;

        // moduleIdentifier
        private const string MODULE_ID = "IWLCommonLib";

        // iniファイル名
        private const string FILE_NAME = "Common.ini";

        /// <summary>
        /// Rendering設定を取得します。
        /// </summary>
        /// <param name="folderPath">Common.iniがあるフォルダパス</param>
        /// <returns>DtRenderMode</returns>
        /// <remarks>iniファイルが無い
        /// もしくは値が正しい値ではない場合は
        /// デフォルト値として返却する。
        ///     ・OSのバージョンが6.0、5.1の場合 ソフトウェアレンダリングのみ
        ///     ・OSのバージョンが上記以外 GPU・ソフトウェアレンダリング両方
        /// </remarks>
        public static DtRenderMode RenderSetting(string folderPath)
        {
            // Path.Combine throws ArgumentNullException when folderPath is null.
            return innerRenderSetting(Path.Combine(folderPath, FILE_NAME));
        }

        /// <summary>
        /// Rendering設定を取得します。
        /// </summary>
        /// <returns>DtRenderMode</returns>
        /// <remarks>iniファイルが無い
        /// もしくは値が正しい値ではない場合は
        /// デフォルト値として返却する。
        ///     ・OSのバージョンが6.0、5.1の場合 ソフトウェアレンダリングのみ
        ///     ・OSのバージョンが上記以外 GPU・ソフトウェアレンダリング両方
        ///     SDK側のiniファイルのみ
        /// </remarks>
        public static DtRenderMode RenderSetting()
        {
            // The folder comes from CIwAppEnvironment.GetCommonAppDataPath for "Common" with the
            // neutral locale.
            return innerRenderSetting(Path.Combine(CIwAppEnvironment.GetCommonAppDataPath("Common", LocaleType.Neutral), FILE_NAME));
        }

        // 設定ファイルを読み込み処理を行います。
        private static DtRenderMode innerRenderSetting(String filePath)
        {
            // The logger is looked up on every call and stored in the static field.
            s_logger = CIwLogManager.GetLogger(MODULE_ID);
            s_logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            DtRenderMode rt = DtRenderMode.SoftwareOnly;

            bool isFileExist = false;
            int config = -1;
            int recoverConfig = -1;
            string strOcVer = "";
            bool backup = false;

            //iniファイルから設定値を取得する
            isFileExist = File.Exists(filePath);
            if (isFileExist)
            {
                // GetPrivateProfileInt returns the -1 default when the section or key is missing,
                // so -1, like an absent file, means no setting.
                config = NativeMethods.GetPrivateProfileInt("RenderMode", "Default", -1, filePath);
            }

            // Only exactly 1 or 0 are honoured; values such as 2 or -1 go to the OS check.
            if (1 == config)
            {
                rt = DtRenderMode.Default;
            }
            else if (0 == config)
            {
                rt = DtRenderMode.SoftwareOnly;
            }
            else
            {
                //setting値がうまく取れなかった場合、OSバージョンから判定
                OperatingSystem ocVer = Environment.OSVersion;
                strOcVer = ocVer.VersionString;
                // NT 5.1 and NT 6.0 get software only; every other version, and any non-NT
                // platform, gets Default.
                if (PlatformID.Win32NT == ocVer.Platform && 5 == ocVer.Version.Major && 1 == ocVer.Version.Minor)
                {
                    // OSが5.1ならソフトウェアレンダリングのみ
                    rt = DtRenderMode.SoftwareOnly;
                }
                else if (PlatformID.Win32NT == ocVer.Platform && 6 == ocVer.Version.Major && 0 == ocVer.Version.Minor)
                {
                    // OSが6.0ならソフトウェアレンダリングのみ
                    rt = DtRenderMode.SoftwareOnly;
                }
                else
                {
                    rt = DtRenderMode.Default;
                }
            }
            s_logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "rt={0},fileExist={1},config={2},OSVersion={3},recoverConfig={4},backup={5}", rt, isFileExist, config, strOcVer, recoverConfig, backup);
            return rt;
        }
    }
}
