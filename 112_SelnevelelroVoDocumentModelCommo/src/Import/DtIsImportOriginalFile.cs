namespace Selnevel.elroVo.DocumentModel.Common.Import
{
    /// <summary>
    /// 取り込んだファイルをオリジナルのアプリケーションファイルとしても取り込むかどうか
    /// </summary>
    public enum DtIsImportOriginalFile
    {
        /// <summary>既定(取り込まない)</summary>
        Default = 0,

        /// <summary>取り込む</summary>
        Yes,

        /// <summary>バインダー以外なら取り込む</summary>
        expect,

        /// <summary>すべて取り込む(IWDは添付しない)</summary>
        AllYes,
    }
}
