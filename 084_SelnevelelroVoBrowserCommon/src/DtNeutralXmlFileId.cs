namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ニュートラル/ローカライズデータフォルダからディスク上で読むXMLファイルの識別ID。
    /// この値はプログラムデータ扱いにならない (CDtXmlFileList.IsBrowserProgramDataXmlId)。
    /// </summary>
    public enum DtNeutralXmlFileId
    {
        /// <summary>
        /// 値なし (共通ローカライズフォルダで一致しないファイルも 0 のまま)
        /// </summary>
        None = 0,

        /// <summary>
        /// Device設定情報 (DeviceSetting.xml)
        /// </summary>
        DeviceSetting = 999,

        /// <summary>
        /// 一覧にないファイル
        /// </summary>
        UnKnown = 1000
    }
}
