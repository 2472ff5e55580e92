/*
 * Holds the install path in one static field shared by the whole process, so the value
 * CDtTherefore sets before its registry work is what GetInstallRegistryList and the [INSTALLDIR]
 * substitution see. When nothing has been set, the first read falls back to
 * CIwAppEnvironment.GetInstallPath and then to the current directory, and caches the result.
 */
using System;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.CustomAction.Wrap
{
	internal static class CDtThereforeUtility
	{
        private static String s_installPath;

        /// <summary>
        /// インストールパスを取得する。
        /// </summary>
        /// <returns>インストールパス</returns>
        /// <remarks>
        /// 未設定の場合は、アプリケーション環境から取得する。
        /// 取得できない場合は、カレントディレクトリを使用する。
        /// </remarks>
        internal static String GetInstallPath()
        {
            if ( null == s_installPath )
            {
                s_installPath = CIwAppEnvironment.GetInstallPath();
                if ( String.IsNullOrEmpty( s_installPath ) )
                {
                    s_installPath = Environment.CurrentDirectory;
                }
            }
            return s_installPath;
        }

		internal static String GetInstallPath(String i_installDir)
		{
			String result = i_installDir;
			if (!result.EndsWith(@"\", StringComparison.OrdinalIgnoreCase))
			{
				result += @"\";
			}
			return result;
		}
        internal static void SetInstallPath( String i_installPath )
        {
            // Setting null makes the next GetInstallPath call repeat the fallback lookup.
            s_installPath = i_installPath;
        }

	}
}
