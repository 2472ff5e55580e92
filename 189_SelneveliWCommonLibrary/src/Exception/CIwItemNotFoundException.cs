using System.Runtime.Serialization;
using System.Security.Permissions;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using System;

namespace Selnevel.iW.Common.Library.Exception
{
  /// <summary>
  /// 対象データが見つからないエラー
  /// </summary>
  [Serializable]
  [System.CLSCompliant( false )]
  public class CIwItemNotFoundException : CIwException
  {
    /// <summary>
    /// CIwItemNotFoundExceptionクラスを初期化します。
    /// </summary>
    public CIwItemNotFoundException()
      : base()
    {
    }

    /// <summary>
    /// 指定したエラー メッセージを使用して、
    /// CIwItemNotFoundException クラスを初期化します。
    /// </summary>
    /// <param name="message">エラーを説明するメッセージ。</param>
    public CIwItemNotFoundException( string message )
      : base( message )
    {
      // Empty
    }

    /// <summary>
    /// 指定したエラー メッセージと、この例外の原因である内部例外への参照を使用して、
    ///  CIwItemNotFoundException クラスを初期化します。
    /// </summary>
    /// <param name="message">例外の原因を説明するエラー メッセージ。</param>
    /// <param name="innerException">現在の例外の原因となった System.Exception。innerEx
    /// ception パラメーターが null の場合、現在の例外はどの内部例外によっても生じ
    /// ません。</param>
    public CIwItemNotFoundException( string message, System.Exception innerException )
      : base( message, innerException )
    {
      // Empty
    }

    /// <summary>
    /// 指定したエラー メッセージ、モジュールID、リターンコードを使用して、
    /// CIwItemNotFoundException クラスを初期化します。
    /// </summary>
    /// <param name="message">エラーを説明するメッセージ。</param>
    /// <param name="moduleId">モジュールID</param>
    /// <param name="returnCode">リターンコード</param>
    public CIwItemNotFoundException( string message, string moduleId, int returnCode )
      : base( message, moduleId, returnCode )
    {
      // Empty
    }


    /// <summary>
    /// シリアライズされたオブジェクト データを使用して、
    /// CIwItemNotFoundException クラスを初期化します。
    /// </summary>
    /// <param name="info">スローされている例外に関するシリアル化済みオブジェクト データを含む 
    /// System.Runtime.Serialization.SerializationInfo。</param>
    /// <param name="context">転送元または転送先に関するコンテキスト情報を含む 
    /// System.Runtime.Serialization.StreamingContext。</param>
    /// <exception cref="System.ArgumentNullException">info パラメーターが null の場合にスローされます。</exception>
    /// <exception cref="System.Runtime.Serialization.SerializationException">クラス名が null か、HResult がゼロ (0) の場合にスローされます。</exception>
    protected CIwItemNotFoundException( SerializationInfo info, StreamingContext context )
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
      // There is no state of its own, so serialization is the base's. CIwFileLock raises it under
      // module "IWL" with return code 5 when the drawing is missing and 6 when the lock file to
      // read is missing. Since it is not a FileNotFoundException, the manager's retry loop passes
      // it straight through.
      base.GetObjectData( info, context );
    }
  }
}
