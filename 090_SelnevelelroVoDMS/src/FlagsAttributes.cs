namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// ライブラリランチャー単位のフラグ管理クラス
    /// </summary>
    [System.Flags]
    public enum FlagsAttributes
    {
        /// <summary>
        /// 何も設定を行わない時の初期値
        /// </summary>
        None = 0x00,

        /// <summary>
        /// ホットフォルダ情報 利用フラグ
        /// </summary>
        EnableHotFolder = 0x01,

        /// <summary>
        /// ローカル情報 利用フラグ
        /// </summary>
        EnableLocalLibrary = 0x02,
    }
}
