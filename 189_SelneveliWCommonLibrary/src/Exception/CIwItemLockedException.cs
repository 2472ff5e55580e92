using System.Runtime.Serialization;
using System.Security.Permissions;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using System;

namespace Selnevel.iW.Common.Library.Exception
{
  /// <summary>
  /// 対象データのロック確認エラー
  /// </summary>
  [Serializable]
  [System.CLSCompliant( false )]
  public class CIwItemLockedException : CIwException
  {
    /// <summary>ロック元(ファイル)情報
    /// </summary>
    public DtLockType LockType { get; set; }
    /// <summary>
    ///  CIwItemLockedExceptionクラスの新しいインスタンスを初期化します。
    /// </summary>
    public CIwItemLockedException()
      : base()
    {
    }

    /// <summary>
    /// 指定したエラー メッセージを使用して、
    ///  CIwItemLockedExceptionクラスの新しいインスタンスを
    /// 初期化します。
    /// </summary>
    /// <param name="message">エラーを説明するメッセージ。</param>
    public CIwItemLockedException( string message )
      : base( message )
    {
      // Empty
    }
    /// <summary>
    /// 指定したエラー メッセージを使用して、
    ///  CIwItemLockedExceptionクラスの新しいインスタンスを
    /// 初期化します。
    /// </summary>
    /// <param name="message">エラーを説明するメッセージ。</param>
    /// <param name="i_lockType">ロック元(ファイル)情報</param>
    public CIwItemLockedException( string message, DtLockType i_lockType )
      : base( message )
    {
      // LockType tells whether the lock file (LockFile) or the drawing (OriginalFile) blocked the
      // operation. Constructors without it leave the enum's default value.
      LockType = i_lockType;
    }

    /// <summary>
    /// 指定したエラー メッセージと、この例外の原因である内部例外への参照を使用して、
    ///  CIwItemLockedExceptionクラスの新しいインスタンスを
    /// 初期化します。
    /// </summary>
    /// <param name="message">例外の原因を説明するエラー メッセージ。</param>
    /// <param name="innerException">現在の例外の原因となった System.Exception。innerEx
    /// ception パラメーターが null の場合、現在の例外はどの内部例外によっても生じ
    /// ません。</param>
    public CIwItemLockedException( string message, System.Exception innerException )
      : base( message, innerException )
    {
      // Empty
    }

    /// <summary>
    /// 指定したエラー メッセージ、モジュールID、リターンコードを使用して、
    /// CIwItemLockedExceptionクラスの新しいインスタンスを初期化します。
    /// </summary>
    /// <param name="message">エラーを説明するメッセージ。</param>
    /// <param name="moduleId">モジュールID</param>
    /// <param name="returnCode">リターンコード</param>
    public CIwItemLockedException( string message, string moduleId, int returnCode )
      : base( message, moduleId, returnCode )
    {
      // Empty
    }

    /// <summary>
    /// 指定したエラー メッセージ、ロック元(ファイル)情報、モジュールID、リターンコードを使用して、
    /// CIwItemLockedExceptionクラスの新しいインスタンスを初期化します。
    /// </summary>
    /// <param name="message">エラーを説明するメッセージ。</param>
    /// <param name="i_lockType">ロック元(ファイル)情報</param>
    /// <param name="moduleId">モジュールID</param>
    /// <param name="returnCode">リターンコード</param>
    public CIwItemLockedException( string message, DtLockType i_lockType, string moduleId, int returnCode )
      : base( message, moduleId, returnCode )
    {
      // CIwFileLock raises this with return code 1 when a leftover lock file cannot be deleted and
      // 2 when the lock file cannot be read. Code 3 means a sharing failure on open, and 4 means
      // access denied on a visible lock file or a failed lock file creation.
      LockType = i_lockType;
    }


    /// <summary>
    /// シリアライズされたオブジェクト データを使用して、
    /// CIwItemLockedExceptionクラスの新しいインスタンスを
    /// 初期化します。
    /// </summary>
    /// <param name="info">スローされている例外に関するシリアル化済みオブジェクト データを含む 
    /// System.Runtime.Serialization.SerializationInfo。</param>
    /// <param name="context">転送元または転送先に関するコンテキスト情報を含む 
    /// System.Runtime.Serialization.StreamingContext。</param>
    /// <exception cref="System.ArgumentNullException">info パラメーターが null の場合にスローされます。</exception>
    /// <exception cref="System.Runtime.Serialization.SerializationException">クラス名が null か、HResult がゼロ (0) の場合にスローされます。</exception>
    protected CIwItemLockedException( SerializationInfo info, StreamingContext context )
      : base( info, context )
    {
      // Empty
    }

    [SecurityPermission( SecurityAction.Demand, SerializationFormatter = true )]
    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase",
      Justification = "same as base" )]
    public override void GetObjectData( SerializationInfo info, StreamingContext context )
    {
      // Only base data is written, and this override does not add LockType.
      base.GetObjectData( info, context );
    }
  }
}
