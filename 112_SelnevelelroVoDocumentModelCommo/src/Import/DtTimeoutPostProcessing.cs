namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// 取込み時のファイル変換がタイムアウトした後の処理(CDtTimeoutEventArgs で呼び出し元が指定)
    /// 値は Writer.FileConvert.DtTimeoutPostProcessing と同じ(Binder.Import がキャストして変換SDKへ返す)
    /// </summary>
    public enum DtTimeoutPostProcessing
    {
        /// <summary>変換処理を継続する</summary>
        Continue = 0,

        /// <summary>変換処理を中止する</summary>
        Cancel = 1,

        /// <summary>変換処理を残りのファイルから再開する</summary>
        Retry = 2,
    }
}
