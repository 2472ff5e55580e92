namespace Selnevel.elroVo.Feeder.FeederSystemSettingsPlugin
{
    /// <summary>
    /// フィーダーシステム設定属性の種類
    /// </summary>            
    public enum DtFeederSettingsKind
    {
        /// <summary>
        /// 自動起動有無
        /// </summary>
        IsAutoLaunch,
        /// <summary>
        /// フィーダーモデル読み取りONリード設定
        /// </summary>
        IsUnReadOnly
    }
    /// <summary>
    /// フィーダーシステム設定データの種類
    /// </summary>            
    public enum DtFeederSettingData
    {
        /// <summary>
        /// 自動起動有無
        /// </summary>
        IsAutoLaunchChecked,
        /// <summary>
        /// フィーダーモデル読み取りONリード設定
        /// </summary>
        IsUnReadOnlyChecked
    }
    /// <summary>
    /// システム設定ファイルの種類
    /// </summary>
    public enum DtFeederSettingFileType
    {
        /// <summary>
        /// 起動ランチャーファイル
        /// </summary>
        LaunchSettingFileType = 0,
        /// <summary>
        ///  システム設定ファイルタイプ
        /// </summary>
        SystemSettingFileType
    }

    /// <summary>
    /// オーバーライトファイルの種類
    /// </summary>
    public enum DtOverWriteFileType
    {
        /// <summary>
        /// オーバーライトしない
        /// </summary>
        None = 0,
        /// <summary>
        /// デフォルトファイル
        /// </summary>
        DefaultSettingFileType,
        /// <summary>
        ///  インポートファイル
        /// </summary>
        ImportSettingFileType
    }

    /// <summary>
    /// フィーダーシステム設定データ操作処理を定義する。
    /// </summary>
    public interface IDtFeederSystemSettingData
    {
        /// <summary>
        ///  ノードを読込む
        /// </summary>
        /// <param name="i_tagInquiry">読込みノード</param>
        /// <param name="i_fileName">副問い合わせ結果</param>
        /// <returns>ノード名</returns>
        string Read(DtFeederSettingData i_tagInquiry, string i_fileName);

        /// <summary>
        ///  ノードを読込む
        /// </summary>
        /// <param name="i_tagInquiry">読み込みノード</param>
        /// <param name="i_filePath">副問合せ結果</param>
        /// <returns>ノード名</returns>
        string ReadEx(DtFeederSettingData i_tagInquiry, string i_filePath);

        /// <summary>
        /// ノードを書き込む
        /// </summary>
        /// <param name="i_fileName">ファイルパス</param>
        /// <returns>設定の有無</returns>
        bool Write(string i_fileName);

        /// <summary>
        /// システム設定のインスタンスの生成をする
        /// </summary>
        /// <param name="i_tagInquiry">入力タグ種類</param>
        /// <param name="i_writeData">入力値</param>
        /// <param name="i_fileName">ファイル名</param>
        void SetNode(DtFeederSettingData i_tagInquiry, string i_writeData, string i_fileName);

        /// <summary>
        /// システム設定のリソース開放
        /// </summary>
        void Dispose();
    }
}
