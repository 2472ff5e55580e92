using System.Runtime.Serialization;
using System.Security.Permissions;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using System;

namespace Selnevel.iW.Common.Library.Exception
{
  /// <summary>
  /// コンポーネント操作エラー
  /// </summary>
  [Serializable]
  [System.CLSCompliant( false )]
  public class CIwInvalidOperationException : CIwException
  {
    /// <summary>
    /// CIwInvalidOperationExceptionクラスの
    /// 新しいインスタンスを初期化します。
    /// </summary>
    public CIwInvalidOperationException()
      : base()
    {
    }

    /// <summary>
    /// 指定したエラー メッセージを使用して、
    /// CIwInvalidOperationExceptionクラスの新しいインスタンスを
    /// 初期化します。
    /// </summary>
    /// <param name="message">エラーを説明するメッセージ。</param>
    public CIwInvalidOperationException( string message )
      : base( message )
    {
      // Empty
    }

    /// <summary>
    /// 指定したエラー メッセージと、この例外の原因である内部例外への参照を使用して、
    /// CIwInvalidOperationExceptionクラスの新しいインスタンスを
    /// 初期化します。
    /// </summary>
    /// <param name="message">例外の原因を説明するエラー メッセージ。</param>
    /// <param name="innerException">現在の例外の原因となった System.Exception。innerEx
    /// ception パラメーターが null の場合、現在の例外はどの内部例外によっても生じ
    /// ません。</param>
    public CIwInvalidOperationException( string message, System.Exception innerException )
      : base( message, innerException )
    {
      // Empty
    }

    /// <summary>
    /// 指定したエラー メッセージ、モジュールID、リターンコードを使用して、
    /// CIwInvalidOperationExceptionクラスの新しいインスタンスを
    /// 初期化します。
    /// </summary>
    /// <param name="message">エラーを説明するメッセージ。</param>
    /// <param name="moduleId">モジュールID</param>
    /// <param name="returnCode">リターンコード</param>
    public CIwInvalidOperationException( string message, string moduleId, int returnCode )
      : base( message, moduleId, returnCode )
    {
      // Empty
    }

    /// <summary>
    /// シリアライズされたオブジェクト データを使用して、
    /// CIwInvalidOperationExceptionクラスの新しいインスタンスを
    /// 初期化します。
    /// </summary>
    /// <param name="info">スローされている例外に関するシリアル化済みオブジェクト データを含む 
    /// System.Runtime.Serialization.SerializationInfo。</param>
    /// <param name="context">転送元または転送先に関するコンテキスト情報を含む 
    /// System.Runtime.Serialization.StreamingContext。</param>
    /// <exception cref="System.ArgumentNullException">info パラメーターが null の場合にスローされます。</exception>
    /// <exception cref="System.Runtime.Serialization.SerializationException">クラス名が null か、HResult がゼロ (0) の場合にスローされます。</exception>
    protected CIwInvalidOperationException( SerializationInfo info, StreamingContext context )
      : base( info, context )
    {
      // Empty
    }

    [SecurityPermission( SecurityAction.Demand, SerializationFormatter = true )]
    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase",
      Justification = "same as base" )]
    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1032",
      Justification = "Constructor for Serialization" )]
    public override void GetObjectData( SerializationInfo info, StreamingContext context )
    {
      // There is no state of its own, so serialization is left to the base. In the lock code, this
      // exception marks a call made in the wrong state under module "IWL". Code 7 means Unlock
      // without a held lock, 8 means a write without a held lock, and 9 means the hidden lock file
      // could not be created.
      base.GetObjectData( info, context );
    }
  }
}
