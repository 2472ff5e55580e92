namespace Selnevel.elroVo.Common.Configuration.Import {
    /// <summary>
    /// パッケージインポートの実行状態
    /// </summary>
    public enum DtImportResultKinds {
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

    /// <summary>
    /// 導入時のインポート処理種別(エディタ起動直後に、１回だけ実施するもの)
    /// </summary>
    public enum DtImportMode {
        /// <summary>
        /// なし
        /// </summary>
        None,
        /// <summary>
        /// 取り除き処理が必要だった
        /// </summary>
        Removal,
        /// <summary>
        /// 配布処理が必要だった
        /// </summary>
        Distribution,
    }

    /// <summary>
    /// インポートを実行するかのチェック結果
    /// </summary>
    public enum DtCheckImportPolicyResult {
        /// <summary>
        /// These members have no explicit values, so their order fixes them as 0, 1 and 2.
        /// Reordering them changes any stored or cast value.
        /// </summary>
        Upgrade,
        Import,
        Cancel,
    }

    /// <summary>
    ///インポートステータス確認結果
    /// </summary>
    public enum DtImportStatusKinds {
        /// <summary>
        /// インポート済み
        /// </summary>
        Done,
        /// <summary>
        /// インポート実行中
        /// </summary>
        Processing,
        /// <summary>
        /// インポート前
        /// </summary>
        UnDone,
    }

    /// <summary>
    /// 直近のインポート失敗種別
    /// </summary>
    public enum DtImportErrorType {
        /// <summary>
        /// エラー無し
        /// </summary>
        None,
        /// <summary>
        /// バージョンエラー
        /// </summary>
        VersionError,
        /// <summary>
        /// リソースのコピーに失敗した
        /// </summary>
        ResourceCopyError,
        /// <summary>
        /// ファイルにアクセス出来なかった
        /// </summary>
        IOError,
        /// <summary>
        /// ユーザインポートをキャンセルした
        /// </summary>
        Cancel,
        /// <summary>
        /// 未実装
        /// </summary>
        NotImplemented,
        /// <summary>
        /// アプリの起動が必要
        /// </summary>
        NeedAppRun,
        /// <summary>
        /// アドイン設定ファイルに問題が見つかった時(移行元のFWに存在しないアドイン設定が存在した)
        /// </summary>
        AddinSettingError,
        /// <summary>
        /// 実行に失敗した
        /// </summary>
        Failed,
    }
}
