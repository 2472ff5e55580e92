/*
 * Installs and uninstalls an Office toolbar, returning 0 for success and 1016 for failure.
 * CA_Install, CA_Uninstall and CA_Rollback normalize the install directory with getInstallPath,
 * then call DoInstall or DoUninstall. Each of those builds its own CDtOfficeToolbarInstall, sets
 * the path and product name, runs Install or Uninstall, and then asks whether the toolbar is
 * registered. The public methods turn that answer into the return code, so no installer state is
 * shared between calls. Exceptions in CA_Install and CA_Uninstall are caught, logged with their
 * whole inner-exception chain, and reported as 1016.
 */
using System;

using Selnevel.elroVo.OfficeToolbar;

using Selnevel.elroVo.CustomAction.Wrap;

namespace Selnevel.elroVo.CustomAction.OfficeToolbar
{
    /// <summary>
    /// OfficeツールバーモジュールのCA関数を定義したクラス
    /// </summary>
    internal class CDtOfficeToolbar : LogBase
    {
        /// <summary>
        /// ログ出力カテゴリ
        /// </summary>
        protected override string LOG_CATEGORY
        {
            // Returns a fixed string, so every instance logs under the same category.
            get
            {
                return "CA.OfficeToolbar";
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtOfficeToolbar()
        {
            return;
        }

        /// <summary>
        /// OfficeToolbarのインストールを行う。
        /// </summary>
        /// <param name="i_installDir">インストールディレクトリ</param>
        /// <param name="i_productName">プロダクト名</param>
        /// <returns>成否</returns>
        public uint CA_Install(String i_installDir, String i_productName)
        {   
            // ▼メソッド開始▼
            writeFunctionStart();

            // Any exception from path handling or the installer calls is caught below and becomes
            // 1016 instead of propagating. For example, a null i_installDir makes EndsWith in
            // getInstallPath throw NullReferenceException, which ends here as 1016.
            try
            {
                // ● ツールバーファイルの設置
                // ・インストールパスの取得
                String InstallPath = getInstallPath(i_installDir);

                // ・ツールバーファイルの設置 呼び出し
                writeLogComment("CallMethod 'DllInfomationOperator.DoInstall' (Start)");
                // Success is judged by whether the toolbar reports as registered after installing,
                // not by the Install call itself.
                bool result = DoInstall( InstallPath, i_productName);
                writeLogComment("CallMethod 'DllInfomationOperator.DoInstall' (End)");

                // ・戻り値の確認
                if (result)
                {
                    writeLogComment("CallMethodResult 'DllInfomationOperator.DoInstall' (Regist Complete)");
                    writeFunctionEnd();
                    return 0u;
                }
                else
                {
                    writeLogComment("CallMethodResult 'DllInfomationOperator.DoInstall' (Regist NotComplete)");
                    writeFunctionEnd();
                    // A toolbar that is not registered after the install gets the same 1016 as the
                    // exception path, so the caller cannot tell these cases apart.
                    return 1016u;
                }
            }
            catch (Exception e)
            {
                writeLogComment("{0}", e.Message);

                // Logs each exception in the chain with its index, starting with the outer one at
                // [0], until InnerException is null. The do-while guarantees the caught exception
                // is logged at least once. An exception wrapping one inner exception gives two
                // entries, [0] and [1].
                Exception wk_e = e;
                int count = 0;
                do
                {
                    writeLogComment("[{0}]{1}", count, wk_e.ToString());
                    count++;
                    wk_e = wk_e.InnerException;
                }
                while (wk_e != null);
                writeFunctionEnd();

                return 1016u;
            }
        }

        /// <summary>
        /// OfficeToolbarのアンインストールを行う。
        /// </summary>
        /// <param name="i_installDir">インストールディレクトリ</param>
        /// <param name="i_productName">プロダクト名</param>
        /// <returns>成否</returns>
        public uint CA_Uninstall(String i_installDir, String i_productName)
        {
            // ▼メソッド開始▼
            writeFunctionStart();

            // As in CA_Install, exceptions are caught and reported as 1016.
            try
            {
                // ● ツールバーファイルのアンインストール
                //・アンインストールパスの取得
                string InstallPath = getInstallPath( i_installDir);
                
                writeFunctionStart();
                writeLogComment("MakeInstance 'DllInfomationOperator' (End)");

                //・ツールバープラグインのアンインストール
                writeLogComment("CallMethod 'DllInfomationOperator.DoUninstall' (Start)");
                // DoUninstall returns whether the toolbar is still registered, so true here means
                // the removal did not take effect.
                bool result = DoUninstall( InstallPath, i_productName);
                writeLogComment("CallMethod 'DllInfomationOperator.DoUninstall' (Start)");

                //・戻り値の確認
                if (result)
                {
                    // A toolbar still registered gives 1016, and one no longer registered gives 0,
                    // the reverse of CA_Install's mapping of the same flag.
                    writeLogComment("CallMethodResult 'DllInfomationOperator.DoUninstall' (Regist NotComplete)");
                    // The returned code is also written to the end-of-function log entry.
                    writeFunctionEnd("result={0}", 1016u);
                    return 1016u;
                }
                else
                {
                    writeLogComment("CallMethodResult 'DllInfomationOperator.DoUninstall' (Regist Complete)");
                    writeFunctionEnd("result={0}", 0u);
                    return 0u;
                }
            }
            catch (Exception e)
            {
                writeLogComment("{0}", e.Message);

                // Same chain walk as in CA_Install: index and full text of each nested exception.
                Exception wk_e = e;
                int count = 0;
                do
                {
                    writeLogComment("[{0}]{1}", count, wk_e.ToString());
                    count++;
                    wk_e = wk_e.InnerException;
                }
                while (wk_e != null);

                writeFunctionEnd();

                return 1016u;
            }
        }

        /// <summary>
        /// OfficeToolbarのアンインストールを行う。
        /// </summary>
        /// <param name="i_installDir">インストールディレクトリ</param>
        /// <param name="i_productName">プロダクト名</param>
        /// <returns>成否</returns>
        public uint CA_Rollback(String i_installDir, String i_productName)
        {
            // ▼メソッド開始▼
            writeFunctionStart();

            // ● ツールバーファイルのアンインストール 呼び出し
            uint result = CA_Uninstall(i_installDir, i_productName);

            writeFunctionEnd();

            // Rollback is a full uninstall, and the code passes through unchanged. It is 0 when
            // the toolbar is gone, and 1016 when it is still registered or CA_Uninstall caught an
            // exception.
            return result;
        }

        /// <summary>
        /// インストールディレクトリを取得する
        /// </summary>
        /// <param name="i_installDir">インストールディレクトリ</param>
        /// <returns>インストールディレクトリ</returns>
        private static string getInstallPath(String i_installDir)
        {
            String InstallPath = i_installDir;
            // Ensures the path ends with exactly the one separator it was given or one added here.
            // "C:\App" becomes "C:\App\", "C:\App\" stays as is, and an empty string becomes "\".
            // Ignoring case has no effect on a backslash.
            if (!InstallPath.EndsWith("\\", StringComparison.OrdinalIgnoreCase))
            {
                InstallPath += "\\";
            }
            return InstallPath;
        }

        /// <summary>
        /// インストールを行う
        /// </summary>
        /// <param name="i_installPath">インストールパス</param>
        /// <param name="i_productName">プロダクト名</param>
        /// <returns>成否</returns>
        private bool DoInstall(string i_installPath, string i_productName)
        {
            // ▼メソッド開始▼
            Int32 result = 0;
            // Both placeholders receive the local result, which is 0 at this point, so the start
            // entry shows "0 0".
            writeFunctionStart("{0} {1}", result, result);

            // ● CDtOfficeToolbarInstallインスタンスの生成
            CDtOfficeToolbarInstall Install = new CDtOfficeToolbarInstall();

            // ● インストールパスの設定
            writeLogComment("SetPath 'CDtOfficeToolbarInstall.Install' (Start)");
            // A new installer is configured on each call, with the path first and then the name,
            // before Install runs.
            Install.SetInstallPath(i_installPath);
            writeLogComment("SetPath 'CDtOfficeToolbarInstall.Install' (End)");

            // ● アプリケーション名の設定
            writeLogComment("SetApplicationName 'CDtOfficeToolbarInstall.Install' (Start)");
            Install.SetApplicationName(i_productName);
            writeLogComment("SetApplicationName 'CDtOfficeToolbarInstall.Install' (End)");

            // ● インストール処理
            writeLogComment("CallMethod 'CDtOfficeToolbarInstall.Install' (Start)");
            Install.Install();
            writeLogComment("CallMethod 'CDtOfficeToolbarInstall.Install' (End)");


            // ● OfficeToolbarプラグイン存在チェック
            writeLogComment("GetStatus 'CDtOfficeToolbarInstall.IsOfficeToolbarRegistered' (Start)");
            // The method's result is this registration check, taken after Install has returned.
            bool isRegistered = Install.IsOfficeToolbarRegistered();
            writeLogComment("GetStatus 'CDtOfficeToolbarInstall.IsOfficeToolbarRegistered' (End)");
            return isRegistered;
        }

        /// <summary>
        /// アンインストールを行う
        /// </summary>
        /// <param name="i_installPath">インストールパス</param>
        /// <param name="i_productName">プロダクト名</param>
        /// <returns>成否</returns>
        private bool DoUninstall(string i_installPath, string i_productName)
        {
            // ▼メソッド開始▼
            Int32 result = 0;
            writeFunctionStart("{0} {1}", result, result);

            // ● CDtOfficeToolbarInstallインスタンスの生成
            CDtOfficeToolbarInstall UnInstall = new CDtOfficeToolbarInstall();

            // ● インストールパスの設定
            writeLogComment("SetPath 'CDtOfficeToolbarInstall.Install' (Start)");
            UnInstall.SetInstallPath(i_installPath);
            writeLogComment("SetPath 'CDtOfficeToolbarInstall.Install' (End)");

            // ● アプリケーション名の設定
            writeLogComment("SetApplicationName 'CDtOfficeToolbarInstall.Install' (Start)");
            UnInstall.SetApplicationName(i_productName);
            writeLogComment("SetApplicationName 'CDtOfficeToolbarInstall.Install' (End)");

            // ● アンインストール処理
            writeLogComment("CallMethod 'CDtOfficeToolbarInstall.Uninstall' (Start)");
            UnInstall.Uninstall();
            writeLogComment("CallMethod 'CDtOfficeToolbarInstall.Uninstall' (End)");


            // ● OfficeToolbarプラグイン存在チェック
            writeLogComment("GetStatus 'CDtOfficeToolbarInstall.IsOfficeToolbarRegistered' (Start)");
            // After Uninstall, true means the toolbar is still reported as registered.
            bool isRegistered = UnInstall.IsOfficeToolbarRegistered();
            // Both branches return the same value, and only the logged text differs between them.
            if (isRegistered)
            {
                writeLogComment("GetStatus 'CDtOfficeToolbarInstall.IsOfficeToolbarRegistered' (End)(Exists or not officeInstalled)");
                return isRegistered;
            }
            else
            {
                writeLogComment("GetStatus 'CDtOfficeToolbarInstall.IsOfficeToolbarRegistered' (End)(NotExists)");
                return isRegistered;
            }
        }
    }

}
