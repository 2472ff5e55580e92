using System.Collections;

namespace Selnevel.elroVo.Common.Scan.Twain
{
    /// <summary>
    /// スキャンして保存したファイルパス一覧を受け取るデリゲート
    /// </summary>
    /// <param name="i_sFiles">[in] スキャンしたファイルパス一覧</param>
    public delegate void ScannedFilesHandler(ArrayList i_sFiles);

    /// <summary>
    /// スキャナ選択ダイアログで変更されたドライバ名を受け取るデリゲート
    /// </summary>
    /// <param name="i_driverName">[in] ドライバ名</param>
    public delegate void ChangedDriverNameHandler(string i_driverName);
}
