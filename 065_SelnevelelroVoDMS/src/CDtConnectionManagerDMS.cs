namespace Selnevel.elroVo.DMS
{
    #region インターフェース

    /// <summary>
    /// 接続管理IF
    /// DMS単体用
    /// </summary>
    public interface IDtConnectionManagerDMS
    {
        #region プロパティ

        /// <summary>
        /// 接続可能フラグ
        /// </summary>
        bool CanConnect
        {
            // CanConnect, CanDisconnect and Connected are independent settable flags; nothing here
            // keeps them consistent with each other or with Connect and Disconnect results.
            get;
            set;
        }

        /// <summary>
        /// 切断可能フラグ
        /// </summary>
        bool CanDisconnect
        {
            get;
            set;
        }

        /// <summary>
        /// 接続状態
        /// </summary>
        bool Connected
        {
            // Being writable, this holds the last assigned value, which callers set, not a live
            // query.
            get;
            set;
        }

        #endregion プロパティ


        #region メソッド

        #region 接続管理

        /// <summary>
        /// 認証オブジェクトのセット
        /// </summary>
        /// <param name="i_value">認証オブジェクト</param>
        /// <returns>接続情報</returns>
        bool Connect(object i_value);

        /// <summary>
        /// 認証オブジェクトのセット
        /// </summary>
        /// <param name="i_value">認証オブジェクト</param>
        /// <param name="i_silent">警告表示非表示</param>
        /// <returns>接続情報</returns>
        bool Connect(object i_value, bool i_silent);

        /// <summary>
        /// 接続試行(指定時点の認証情報で接続を試みる）
        /// </summary>
        /// <param name="i_value">認証オブジェクト</param>
        /// <returns>接続結果</returns>
        bool TryConnect(object i_value);

        /// <summary>
        /// 接続(仮接続)
        /// </summary>
        /// <param name="i_value">認証オブジェクト</param>
        /// <returns></returns>
        bool ConnectAs(object i_value);

        /// <summary>
        /// 切断
        /// </summary>
        /// <param name="i_reason">切断理由</param>
        /// <returns></returns>
        bool Disconnect(int i_reason);

        /// <summary>
        /// 戻す
        /// </summary>
        /// <param name="i_value">認証オブジェクト</param>
        /// <returns>前(再)接続に使用した認証オブジェクト</returns>
        string ConnectBack(object i_value);

        /// <summary>
        /// プロトコルハンドラを取得
        /// </summary>
        object ProtocolHandler { get; set; }

        #endregion 接続管理

        /// <summary>
        /// Dmsプラグインバージョンを取得します
        /// </summary>
        /// <returns>Dmsプラグインバージョン</returns>
        string GetPluginVersion();
        #endregion メソッド
    }

    /// <summary>
    /// Adds a dialog-based connect; callers holding only IDtConnectionManagerDMS must type-test for
    /// this interface first.
    /// </summary>
    public interface IDtConnectionManagerDMSTherefore : IDtConnectionManagerDMS
    {
        /// <summary>
        /// The owner is typed object, so the compiler does not check whether a Window or a handle
        /// is passed.
        /// </summary>
        bool ConnectWithThereforeDialog(object i_ownerWindow);
    }

    #endregion インターフェース
}
