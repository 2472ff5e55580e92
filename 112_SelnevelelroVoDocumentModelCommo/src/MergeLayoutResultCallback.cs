namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// 結合オブジェクト配置情報(余白詰め)の結果を通知するデリゲート
    /// </summary>
    /// <param name="i_changeEventArgs">ページ操作の変更点情報</param>
    public delegate void MergeLayoutResultCallback(CDtChangeEventArgs i_changeEventArgs);
}
