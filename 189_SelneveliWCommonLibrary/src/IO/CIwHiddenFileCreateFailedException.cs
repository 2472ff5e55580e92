using System;

using Selnevel.iW.Common.Exception;

namespace Selnevel.iW.Common.Library.IO
{
  /// <summary>
  /// 隠しファイルの作成に失敗した時に発生する例外です。
  /// </summary>
  /// <remarks>
  /// LastErrorは失敗の原因を表すWin32エラーコードです
  /// (3:パスが無い、5:アクセス拒否、32:共有違反、33:ロック違反 など)。
  /// </remarks>
  [Serializable, CLSCompliant( false )]
  public class CIwHiddenFileCreateFailedException : CIwException
  {
    /// <summary>
    /// 失敗の原因を表すWin32エラーコード
    /// </summary>
    public int LastError { get; private set; }

    /// <summary>
    /// 指定したエラー メッセージ、エラーコード、内部例外を使用して、
    /// CIwHiddenFileCreateFailedExceptionクラスの新しいインスタンスを初期化します。
    /// </summary>
    /// <param name="message">エラーを説明するメッセージ。</param>
    /// <param name="i_lastError">Win32エラーコード</param>
    /// <param name="innerException">現在の例外の原因となった System.Exception。</param>
    public CIwHiddenFileCreateFailedException( string message, int i_lastError, System.Exception innerException )
      : base( message, innerException )
    {
      LastError = i_lastError;
    }
  }
}
