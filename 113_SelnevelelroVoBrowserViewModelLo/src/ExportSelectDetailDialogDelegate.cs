namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System.Collections.Generic;
    using System.Windows;
    using Selnevel.elroVo.Browser.Common;

    /// <summary>
    /// エクスポートする抽出設定を選択するダイアログを表示するデリゲート
    /// </summary>
    /// <param name="i_ownerWindow">オーナーウィンドウ</param>
    /// <param name="i_title">タイトル</param>
    /// <param name="i_description">説明</param>
    /// <param name="i_selectItems">選択肢</param>
    /// <returns>選択された抽出設定</returns>
    public delegate IList<CDtExtractSettingDisplayData> ExportSelectDetailDialogDelegate(Window i_ownerWindow, string i_title, string i_description, IList<CDtExtractSettingDisplayData> i_selectItems);
}
