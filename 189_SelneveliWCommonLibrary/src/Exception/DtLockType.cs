namespace Selnevel.iW.Common.Library.Exception
{
  /// <summary>
  /// ロック元(ファイル)の種別
  /// </summary>
  /// <remarks>
  /// CIwItemLockedExceptionが、操作を妨げたのがロックファイル(他クライアントのロック)か
  /// 図面ファイルそのもの(他で開かれている)かを示します。
  /// </remarks>
  public enum DtLockType
  {
    /// <summary>
    /// ロックファイル(他のクライアントがロックを保持している)
    /// </summary>
    LockFile = 0,

    /// <summary>
    /// 図面ファイル(他で開かれている)
    /// </summary>
    OriginalFile = 1,
  }
}
