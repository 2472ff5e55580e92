/*
 * Defines the record stored in a drawing's lock file and the internal interface for locking
 * drawings. CIwLockInfoData serializes its four string fields, plus Destination when it is
 * non-empty, and its deserialization constructor reads Destination only when the stored record has
 * exactly five members, so records with and without it both load. EvnoBexLockManager lists the
 * check, lock, unlock and read operations that CIwLockManagerImpl carries out over the lock file.
 */
using System;
using Selnevel.iW.Common.Library.Exception;

namespace Selnevel.iW.Common.Library.Lock
{
  /// <summary>ロック情報
  /// ロックファイルにシリアライズする情報
  /// </summary>
  [Serializable]
  public class CIwLockInfoData : System.Runtime.Serialization.ISerializable
  {
    /// <summary>コンストラクタ
    /// </summary>
    public CIwLockInfoData()
    {

    }
    /// <summary>シリアライズ
    /// </summary>
    /// <param name="info">シリアル化情報</param>
    /// <param name="context">ストリーミングコンテキスト</param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1062",
      Justification = "info check null in this method." )]
    protected virtual void GetObjectData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
    {
      // The null check is repeated here because derived classes can reach this protected virtual
      // method without going through the interface wrapper.
      if ( info == null )
      {
        throw new ArgumentNullException( "info" );
      }

      // Each value is stored under a fixed name that the deserialization constructor reads back,
      // so renaming one makes existing lock files unreadable.
      info.AddValue( "CreatedDate", CreatedDate );
      info.AddValue( "Machine", Machine );
      info.AddValue( "Domain", Domain );
      info.AddValue( "User", User );
      // Omitting a null or empty Destination keeps MemberCount at 4, which the constructor uses to
      // decide whether to read it; an empty string therefore comes back as null.
      if ( !String.IsNullOrEmpty( Destination ) )
      {
        info.AddValue( "Destination", Destination );
      }
    }

    /// <summary>
    /// ISerializable
    /// </summary>
    /// <param name="info">シリアル化情報</param>
    /// <param name="context">ストリーミングコンテキスト</param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Security", "CA2123:OverrideLinkDemandsShouldBeIdenticalToBase",
      Justification = "same as base" )]
    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1062",
      Justification = "info check null in other method." )]
    void System.Runtime.Serialization.ISerializable.GetObjectData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
    {
      if ( info == null )
      {
        throw new ArgumentNullException( "info" );
      }
      // The explicit interface method forwards to the protected virtual one, so a derived class
      // can extend the serialized values by overriding it.
      GetObjectData( info, context );
    }
    /// <summary>デシリアライズ
    /// </summary>
    /// <param name="info">シリアル化情報</param>
    /// <param name="context">ストリーミングコンテキスト</param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1032",
      Justification = "Constructor for Serialization" )]
    [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1062",
      Justification = "info check null in this method." )]
    protected CIwLockInfoData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
    {
      if ( info == null )
      {
        throw new ArgumentNullException( "info" );
      }

      // SerializationInfo.GetValue throws SerializationException when a name is absent, so all
      // four of these must be present in every stored record.
      CreatedDate = (System.String)info.GetValue( "CreatedDate", typeof( System.String ) );
      Machine = (System.String)info.GetValue( "Machine", typeof( System.String ) );
      Domain = (System.String)info.GetValue( "Domain", typeof( System.String ) );
      User = (System.String)info.GetValue( "User", typeof( System.String ) );
      // バージョンアップによりMemberCount 5のデータが来る可能性有り
      if ( info.MemberCount == 5 )
      {
        // With only this class's fields, five members means Destination was written and four means
        // it was left out.
        Destination = (System.String)info.GetValue( "Destination", typeof( System.String ) );
      }
      else
      {
        Destination = null;
      }
    }

    /// <summary> 作成日時 </summary>
    public String CreatedDate { get; set; }
    /// <summary> Machine名 </summary>
    public String Machine { get; set; }
    /// <summary> Domain名 </summary>
    public String Domain { get; set; }
    /// <summary> User名 </summary>
    public String User { get; set; }
    /// <summary>開いた場所を表すストリング</summary>
    public String Destination { get; set; }

    /// <summary>
    /// 内容を返す
    /// </summary>
    /// <returns>内容を表す文字列</returns>
    public override String ToString()
    {
      // Produces for example "User:u1;Domain:d1;Machine:m1;CreatedData:t1", with the labels kept
      // as literal text.
      System.Text.StringBuilder sb = new System.Text.StringBuilder()
        .Append( "User:" ).Append( User )
        .Append( ";Domain:" ).Append( Domain )
        .Append( ";Machine:" ).Append( Machine )
        .Append( ";CreatedData:" ).Append( CreatedDate ); // マジック禁止
      // The Destination part is appended only when one is set, mirroring how GetObjectData omits
      // it.
      if ( !String.IsNullOrEmpty( Destination ) )
      {
        sb.Append( ";Destination:" ).Append( Destination ); // マジック禁止
      }
      return sb.ToString();
    }
  }

  /// <summary>
  /// 図面ファイル操作(参照、更新)を排他制御するインターフェース
  /// </summary>
  [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never ), System.CLSCompliant( false )]
  internal interface EvnoBexLockManager : IDisposable
  {
    /// <summary>
    /// ロック状態を確認します。排他状態の場合はfalse、それ以外の場合はtrueを返します。
    /// </summary>
    /// <returns>ロック状態(排他状態の場合はfalse、それ以外の場合はtrue)</returns>
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
    Boolean CanLock();

    /// <summary>ロック状態を確認します。排他状態の場合はfalse、それ以外の場合はtrueを返します。
    /// 読み取り専用ロックチェック可能
    /// </summary>
    /// <returns>ロック状態(排他状態の場合はfalse、それ以外の場合はtrue)</returns>
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
    Boolean CanLock( DtLockMode i_lockMode );

    /// <summary>
    /// 操作要求先の排他的ロック(Lockインスタンス操作用)
    /// </summary>
    /// <exception cref="CIwItemNotFoundException">特定ファイルが存在しない場合</exception>
    /// <exception cref="CIwInvalidOperationException">本処理内で操作不備時</exception>
    /// <exception cref="CIwItemLockedException">特定ファイルの操作が出来ない場合</exception>
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
    void Lock();

    /// <summary>
    /// 操作要求先の排他的ロック(Lockインスタンス操作用)
    /// 読み取り専用ロック可能
    /// </summary>
    /// <exception cref="CIwItemNotFoundException">特定ファイルが存在しない場合</exception>
    /// <exception cref="CIwInvalidOperationException">本処理内で操作不備時</exception>
    /// <exception cref="CIwItemLockedException">特定ファイルの操作が出来ない場合</exception>
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
    void Lock( DtLockMode i_lockMode );

    /// <summary>
    /// 操作要求先の排他的ロック(Lockインスタンス操作用)
    /// 開いた場所を表す引数付き
    /// </summary>
    /// <exception cref="CIwItemNotFoundException">特定ファイルが存在しない場合</exception>
    /// <exception cref="CIwInvalidOperationException">本処理内で操作不備時</exception>
    /// <exception cref="CIwItemLockedException">特定ファイルの操作が出来ない場合</exception>
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
    void Lock( String i_destination );

    /// <summary>操作要求先の排他的ロック(Lockインスタンス操作用)
    /// 開いた場所を表す引数付き
    /// 読み取り専用ロック可能
    /// </summary>
    /// <exception cref="CIwItemNotFoundException">特定ファイルが存在しない場合</exception>
    /// <exception cref="CIwInvalidOperationException">本処理内で操作不備時</exception>
    /// <exception cref="CIwItemLockedException">特定ファイルの操作が出来ない場合</exception>
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
    void Lock( DtLockMode i_lockMode, String i_destination );

    /// <summary>
    /// 操作要求先の排他解除(Lockインスタンス操作用)
    /// </summary>
    /// <exception cref="CIwInvalidOperationException">本処理内で操作不備時</exception>
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
    void Unlock();
    /// <summary>ロック情報の読み込み
    /// </summary>
    /// <returns>ロック情報</returns>
    /// <exception cref="CIwItemNotFoundException">特定ファイルが存在しない場合</exception>
    /// <exception cref="CIwInvalidOperationException">本処理内で操作不備時</exception>
    /// <exception cref="CIwItemLockedException">特定ファイルの操作が出来ない場合</exception>
    [System.ComponentModel.EditorBrowsable( System.ComponentModel.EditorBrowsableState.Never )]
    CIwLockInfoData ReadLockInfo();
  }
}
