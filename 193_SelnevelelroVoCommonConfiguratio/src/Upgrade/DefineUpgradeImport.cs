using System.Windows;

namespace Selnevel.elroVo.Common.Configuration.Upgrade {
    /// <summary>
    /// アップグレード実行状況
    /// </summary>
    public enum  UpdateStatusKinds {
        /// <summary>
        /// アップグレード済み
        /// </summary>
        Done,
        /// <summary>
        /// アップグレード実行中
        /// </summary>
        Processing,
        /// <summary>
        /// アップグレード不要
        /// </summary>
        NotNeed,
        /// <summary>
        /// アップグレード未実施
        /// </summary>
        UnDone,
    }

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
