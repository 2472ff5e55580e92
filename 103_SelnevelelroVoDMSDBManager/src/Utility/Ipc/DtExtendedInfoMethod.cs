namespace Selnevel.elroVo.DMS.DBManager.Utility.Ipc
{
    /// <summary>
    /// 拡張情報(ページ数、注釈、サムネイル)のIPC要求の取得方法
    /// </summary>
    public enum DtExtendedInfoMethod
    {
        /// <summary>PDF文書から取得する</summary>
        Pdf,
        /// <summary>注釈の拡張情報を取得する</summary>
        Annotation,
        /// <summary>iwe(iwz)文書の拡張情報を取得する</summary>
        Iwe,
        /// <summary>iwz文書の情報ファイルから取得する</summary>
        IwzInfo,
        /// <summary>すべての拡張情報を取得する</summary>
        All,
        /// <summary>上位で取得した拡張情報を設定する</summary>
        SetDocument,
    }
}
