namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// 原稿編集のエディタ間通信 (<see cref="Selnevel.elroVo.Editor.Integrate.Common.CDtEditorComunicationData"/>) の種別。
    /// 他のエディタへページをドラッグアンドドロップで移動・コピーするときに、移動先から移動元へ送る。
    /// </summary>
    public enum DtComunicationKind
    {
        /// <summary>
        /// 他エディタへのページ移動の準備 (移動元はページを移動先の一時フォルダに書き出す)
        /// </summary>
        PrepareMoveToOtherPage,

        /// <summary>
        /// 他エディタへのページ移動の完了 (移動元は移動したページを削除する)
        /// </summary>
        ComplateMoveToOtherPage,
    }
}
