namespace Selnevel.iW.Common.Library.Lock
{
  /// <summary>
  /// ロックモード
  /// </summary>
  /// <remarks>
  /// CIwFileLockは図面ファイルを、Noneでは読み書き(読取のみ共有)、AllowReadでは読取(読み書き共有)で
  /// 開けるか確認します。呼出し元が使う他の名前は、そのどちらかと同じ値の別名です。
  /// </remarks>
  public enum DtLockMode
  {
    #region 更新ロック
    /// <summary>
    /// 更新のための排他ロック(他者の書き込みを許さない)
    /// </summary>
    None = 0,

    /// <summary>None の別名</summary>
    Update = None,
    /// <summary>None の別名</summary>
    Exclusive = None,
    /// <summary>None の別名</summary>
    EXCLUSIVE = None,
    /// <summary>None の別名</summary>
    Move = None,
    /// <summary>None の別名</summary>
    Ie = None,
    #endregion

    #region 参照ロック
    /// <summary>
    /// 読取専用ロック(他者の読み書きを許す)
    /// </summary>
    AllowRead = 1,

    /// <summary>AllowRead の別名</summary>
    Refer = AllowRead,
    /// <summary>AllowRead の別名</summary>
    IwReadOnly = AllowRead,
    #endregion
  }
}
