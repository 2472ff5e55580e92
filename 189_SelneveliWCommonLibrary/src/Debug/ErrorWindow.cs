using System;

namespace Selnevel.iW.Common.Library.Debug
{
  /// <summary>
  /// エラーダイアログの表示を制御します（デバッグ用）
  /// </summary>
  /// <remarks>アプリケーションが実行しているプロセスのエラーダイアログの表示制御は
  /// このクラスよりプロセスのエラーモードを設定して行います
  /// </remarks>
  public static class ErrorWindow
  {
    /// <summary>
    /// アプリケーションプロセスのエラーモードを設定します
    /// </summary>
    /// <param name="uMode">エラーモード</param>
    /// <returns>前回セットしたエラーモードの値</returns>
    /// <exception cref="System.Security.VerificationException">
    /// 本メソッドはユーザレベルでの実行されたときにエラー検証のスキップを行います
    /// </exception>
    public static ErrorModes SetErrorMode( ErrorModes uMode )
    {
      // The mode applies to the whole process and replaces the previous one rather than adding to
      // it. Flags combine with |, for example SEM_FAILCRITICALERRORS | SEM_NOGPFAULTERRORBOX = 3.
      // Keep the returned old mode to restore it.
      return NativeMethods.SetErrorMode( uMode );
    }

    /// <summary>
    /// エラー制御モードの種類
    /// </summary>
    [Flags]
    public enum ErrorModes : int
    {
      /// <summary>システム既定のエラー処理</summary>
      SYSTEM_DEFAULT = 0,
      /// <summary>システムエラー時のエラーメッセージ ダイアログ (and the D...A button)</summary>
      SEM_FAILCRITICALERRORS = 1,
      /// <summary>位置合わせエラーを自動的に修正してすべてのデータ アラインメント エラーを抑制</summary>
      SEM_NOALIGNMENTFAULTEXCEPT = 4,
      /// <summary>Windows Error Report ダイアログ（and the Start/Continue/Stop...button）</summary>
      SEM_NOGPFAULTERRORBOX = 2,
      /// <summary>エラー ダイアログ ボックスを無効</summary>
      SEM_NOOPENFILEERRORBOX = 32768,
    }
  }
}
