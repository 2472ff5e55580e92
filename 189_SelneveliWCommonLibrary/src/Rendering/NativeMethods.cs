using System.Runtime.InteropServices;

namespace Selnevel.iW.Common.Library.Rendering
{
    /// <summary>
    /// 設定ファイル(INI)読み込みのWin32 API呼出し部
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// INIファイルから整数値を読み込む
        /// </summary>
        /// <param name="lpAppName">セクション名</param>
        /// <param name="lpKeyName">キー名</param>
        /// <param name="nDefault">キーが無い場合の値</param>
        /// <param name="lpFileName">INIファイルのパス</param>
        /// <returns>読み込んだ値</returns>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetPrivateProfileIntW")]
        internal static extern int GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName);
    }
}
