namespace Selnevel.iW.Common.Library.Exception
{
  /// <summary>
  /// ロック元(ファイル)の種別
  /// </summary>
  /// <remarks>
  /// CIwItemLockedExceptionが、操作を妨げたのがロックファイル(他クライアントのロック)か
  /// 図面ファイルそのもの(他で開かれている)かを示します。
  /// 呼出し元が使う他の名前は、そのどちらかと同じ値の別名です。
  /// </remarks>
  public enum DtLockType
  {
    #region ロックファイル
    /// <summary>
    /// ロックファイル(他のクライアントがロックを保持している)
    /// </summary>
    LockFile = 0,

    /// <summary>LockFile の別名</summary>
    Update = LockFile,
    /// <summary>LockFile の別名</summary>
    IwOtherLockedException = LockFile,
    /// <summary>LockFile の別名</summary>
    IwtPathLocked = LockFile,
    /// <summary>LockFile の別名</summary>
    Reservable = LockFile,
    #endregion

    #region 図面ファイル
    /// <summary>
    /// 図面ファイル(他で開かれている)
    /// </summary>
    OriginalFile = 1,

    /// <summary>OriginalFile の別名</summary>
    WndJustLockedException = OriginalFile,
    #endregion
  }
}
