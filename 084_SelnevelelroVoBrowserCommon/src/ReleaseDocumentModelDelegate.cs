namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 外部出力の前に、出力するドキュメントのドキュメントモデルを解放する処理
    /// </summary>
    public delegate void ReleaseDocumentModelDelegate();
}
