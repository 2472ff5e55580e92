namespace Selnevel.iW.Common.Library.Lock
{
  /// <summary>
  /// ロックモード
  /// </summary>
  /// <remarks>
  /// CIwFileLockは図面ファイルを、Noneでは読み書き(読取のみ共有)、AllowReadでは読取(読み書き共有)で
  /// 開けるか確認します。
  /// </remarks>
  public enum DtLockMode
  {
    /// <summary>
    /// 更新のための排他ロック(他者の書き込みを許さない)
    /// </summary>
    None = 0,

    /// <summary>
    /// 読取専用ロック(他者の読み書きを許す)
    /// </summary>
    AllowRead = 1,
  }
}
