namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel
{
    /// <summary>
    /// ベイツ番号の削除結果を表す列挙型
    /// </summary>
    public enum DtRemoveBatesNumberResult
    {
        /// <summary>未実行</summary>
        None = 0,

        /// <summary>ベイツ番号を削除した</summary>
        Succeeded,

        /// <summary>削除対象のベイツ番号がなかった</summary>
        NotExistsBatesNumber,
    }
}
