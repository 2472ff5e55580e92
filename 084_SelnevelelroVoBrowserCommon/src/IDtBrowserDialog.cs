using System.Windows;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ブラウザダイアログ (<see cref="CDtBrowserUtility.ShowBrowserDialog"/> で表示するダイアログ)。
    /// </summary>
    public interface IDtBrowserDialog
    {
        /// <summary>
        /// 指定ウィンドウをオーナーにしてモーダル表示します。
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ (null 可)</param>
        /// <returns>ダイアログの応答結果</returns>
        DtBrowserDialogResult ShowBrowserDialog(Window i_owner);

        /// <summary>
        /// モーダル表示します (オーナーはウィンドウハンドルで設定済みか否か)。
        /// </summary>
        /// <param name="i_hasOwner">オーナーのウィンドウハンドルを設定済みの場合 true</param>
        /// <returns>ダイアログの応答結果</returns>
        DtBrowserDialogResult ShowBrowserDialog(bool i_hasOwner);
    }
}
