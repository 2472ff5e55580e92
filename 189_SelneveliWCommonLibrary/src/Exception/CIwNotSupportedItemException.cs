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
  public class CIwNotSupportedItemException : CIwException
  {
    /// <summary>
    /// CIwNotSupportedItemExceptionクラスの
    /// 新しいインスタンスを初期化します。
    /// </summary>
    public CIwNotSupportedItemException()
      : base()
    {
    }

    /// <summary>
    /// 指定したエラー メッセージを使用して、
    /// CIwNotSupportedItemExceptionクラスの新しいインスタンスを
    /// 初期化します。
    /// </summary>
    /// <param name="message">エラーを説明するメッセージ。</param>
    public CIwNotSupportedItemException( string message )
      : base( message )
    {
      // Empty
    }

    /// <summary>
    /// 指定したエラー メッセージと、この例外の原因である内部例外への参照を使用して、
    /// CIwNotSupportedItemExceptionクラスの新しいインスタンスを
    /// 初期化します。
    /// </summary>
    /// <param name="message">例外の原因を説明するエラー メッセージ。</param>
    /// <param name="innerException">現在の例外の原因となった System.Exception。innerEx
    /// ception パラメーターが null の場合、現在の例外はどの内部例外によっても生じ
    /// ません。</param>
    public CIwNotSupportedItemException( string message, System.Exception innerException )
      : base( message, innerException )
    {
      // Empty
    }

    /// <summary>
    /// 指定したエラー メッセージ、モジュールID、リターンコードを使用して、
    /// CIwNotSupportedItemExceptionクラスの新しいインスタンスを
    /// 初期化します。
    /// </summary>
    /// <param name="message">エラーを説明するメッセージ。</param>
    /// <param name="moduleId">モジュールID</param>
    /// <param name="returnCode">リターンコード</param>
    public CIwNotSupportedItemException( string message, string moduleId, int returnCode )
      : base( message, moduleId, returnCode )
    {
      // Empty
    }

    /// <summary>
    /// シリアライズされたオブジェクト データを使用して、
    /// CIwNotSupportedItemExceptionクラスの新しいインスタンスを
    /// 初期化します。
    /// </summary>
    /// <param name="info">スローされている例外に関するシリアル化済みオブジェクト データを含む 
    /// System.Runtime.Serialization.SerializationInfo。</param>
    /// <param name="context">転送元または転送先に関するコンテキスト情報を含む 
    /// System.Runtime.Serialization.StreamingContext。</param>
    /// <exception cref="System.ArgumentNullException">info パラメーターが null の場合にスローされます。</exception>
    /// <exception cref="System.Runtime.Serialization.SerializationException">クラス名が null か、HResult がゼロ (0) の場合にスローされます。</exception>
    protected CIwNotSupportedItemException( SerializationInfo info, StreamingContext context )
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
      // This carries no fields beyond the base, so serialization is left entirely to CIwException.
      // The demand limits callers to code holding SerializationFormatter permission.
      base.GetObjectData( info, context );
    }
  }
}
