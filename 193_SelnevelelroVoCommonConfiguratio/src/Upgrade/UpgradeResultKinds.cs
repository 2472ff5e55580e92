namespace Selnevel.elroVo.Common.Configuration.Upgrade {
    // The enum of DefineUpgradeImport.cs, which is out of the build (Excluded.props): its
    // UpdateStatusKinds repeats the one in CDtUpgradeHandler.cs.

    /// <summary>
    /// 実行結果種別
    /// </summary>
    public enum UpgradeResultKinds {
        /// <summary>
        /// 実行結果なし
        /// </summary>
        None,
        /// <summary>
        /// 正常終了
        /// </summary>
        OK,
        /// <summary>
        /// 異常終了
        /// </summary>
        NG,
    }
}
