/*
 * Implements EvnoBexLockManager for one drawing path by delegating to a CIwFileLock and retrying
 * its file operations. Lock creates the lock file and writes a CIwLockInfoData with machine,
 * domain, user, UTC time and an optional destination; ReadLockInfo reads it back, CanLock only
 * checks, and Unlock deletes it. CanLock, Lock and ReadLockInfo retry up to ten times, 10 ms
 * apart, when an attempt fails with exactly FileNotFoundException or UnauthorizedAccessException;
 * any other exception, including the CIw exceptions from CIwFileLock, propagates at once. Dispose
 * and Close release the stream without deleting the lock file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Reflection;
using System.Diagnostics;

using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Common.Library.Lock
{
  /// <summary>
  /// 図面ファイル操作のファイルロック機能実装クラス
  /// </summary>
  /// <remarks>
  /// 他クライアントでのロック状態はロックデータ(メタデータ)ファイルの存在で判断するのみです。
  /// </remarks>
  public class CIwLockManagerImpl : EvnoBexLockManager
  {
    #region メンバー定数

    /// <summary> リトライの回数 </summary>
    private const int RETRY_COUNT = 10;
    /// <summary> 次のリトライまでの待機時間 </summary>
    private const int WAIT_TIME = 10; // ms

    #endregion

    #region メンバー変数

    /// <summary>ロックに使用するロックファイル</summary>
    private CIwFileLock m_fl;

    /// <summary> ロガー </summary>
    private static CIwLogger s_logger = CIwLogManager.GetLogger( "IWL" );

    #endregion

    #region コンストラクタ

    /// <summary>
    /// ロック機能実装クラスのインスタンスを初期化します。
    /// </summary>
    /// <param name="i_filePath">図面ファイルのパス</param>
    public CIwLockManagerImpl( String i_filePath )
    {
      // The CIwFileLock belongs to this instance and is disposed with it; after Dispose m_fl is
      // null, so the instance must not be used again.
      m_fl = new CIwFileLock( i_filePath );
    }

    #endregion

    #region EvnoBexLockManager メンバ

    /// <summary>
    /// ロック状態を確認します。排他状態の場合はfalse、それ以外の場合はtrueを返します。
    /// </summary>
    /// <returns>ロック状態(排他状態の場合はfalse、それ以外の場合はtrue)</returns>
    public Boolean CanLock()
    {
      return CanLockCore( DtLockMode.None );
    }

    /// <summary>
    /// ロック状態を確認します。排他状態の場合はfalse、それ以外の場合はtrueを返します。
    /// 読み取り専用ロックチェック可能
    /// </summary>
    /// <returns>ロック状態(排他状態の場合はfalse、それ以外の場合はtrue)</returns>
    public Boolean CanLock( DtLockMode i_lockMode )
    {
      return CanLockCore( i_lockMode );
    }

    /// <summary>
    /// ロック状態を確認します。排他状態の場合はfalse、それ以外の場合はtrueを返します。
    /// 読み取り専用ロックチェック可能
    /// </summary>
    /// <returns>ロック状態(排他状態の場合はfalse、それ以外の場合はtrue)</returns>
    private Boolean CanLockCore( DtLockMode i_lockMode )
    {
      try
      {
        s_logger.LogFunctionStart( $"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}" );
        Boolean canFlag = false;
        // With RETRY_COUNT 10 the loop makes at most 11 attempts: for retryCnt 0 to 9 a retryable
        // exception sleeps and continues, and at retryCnt 10 isRetryException returns false so the
        // exception is rethrown.
        for ( Int32 retryCnt = 0; retryCnt <= RETRY_COUNT; retryCnt++ )
        {
          try
          {
            // checkLockFile returns true or throws, so a busy drawing or lock file reaches the
            // caller as CIwItemLockedException rather than as a false result.
            canFlag = m_fl.checkLockFile( i_lockMode );
            //ロックファイルから情報を取れていればリトライループは抜ける
            if ( canFlag )
            {
              break;
            }
          }
          catch ( System.Exception ex )
          {
            //リトライ回数内、または対象外の例外の場合
            if ( !isRetryException( retryCnt, ex ) )
            {
              throw;
            }
          }
        }
        return canFlag;
      }
      catch ( System.Exception )
      {
        throw;
      }
      finally
      {
        s_logger.LogFunctionEnd( $"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}" );
      }
    }

    /// <summary>
    /// 操作要求先の排他的ロック
    /// </summary>
    /// <exception cref="CIwItemNotFoundException">特定ファイルが存在しない場合</exception>
    /// <exception cref="CIwInvalidOperationException">本処理内で操作不備時</exception>
    /// <exception cref="CIwItemLockedException">特定ファイルの操作が出来ない場合</exception>
    public void Lock()
    {
      LockCore( DtLockMode.None, null );
    }
    /// <summary>
    /// 開いた場所を表す文字列付きでロックする
    /// </summary>
    /// <param name="i_destination">開いた場所を表す文字列</param>
    /// <exception cref="CIwItemNotFoundException">特定ファイルが存在しない場合</exception>
    /// <exception cref="CIwInvalidOperationException">本処理内で操作不備時</exception>
    /// <exception cref="CIwItemLockedException">特定ファイルの操作が出来ない場合</exception>
    public void Lock( String i_destination )
    {
      LockCore( DtLockMode.None, i_destination );
    }
    /// <summary>
    /// 操作要求先の排他的ロック
    /// </summary>
    /// <param name="i_lockMode">ロックモード</param>
    /// <exception cref="CIwItemNotFoundException">特定ファイルが存在しない場合</exception>
    /// <exception cref="CIwInvalidOperationException">本処理内で操作不備時</exception>
    /// <exception cref="CIwItemLockedException">特定ファイルの操作が出来ない場合</exception>
    public void Lock( DtLockMode i_lockMode )
    {
      LockCore( i_lockMode );
    }

    /// <summary>
    /// 開いた場所を表す文字列付きでロックする
    /// </summary>
    /// <param name="i_lockMode">ロックモード</param>
    /// <param name="i_destination">開いた場所を表す文字列</param>
    /// <exception cref="CIwItemNotFoundException">特定ファイルが存在しない場合</exception>
    /// <exception cref="CIwInvalidOperationException">本処理内で操作不備時</exception>
    /// <exception cref="CIwItemLockedException">特定ファイルの操作が出来ない場合</exception>
    public void Lock( DtLockMode i_lockMode, String i_destination )
    {
      LockCore( i_lockMode, i_destination );
    }

    /// <summary>
    /// 操作要求先の排他的ロック
    /// </summary>
    /// <param name="i_lockMode">ロックモード</param>
    /// <exception cref="CIwItemNotFoundException">特定ファイルが存在しない場合</exception>
    /// <exception cref="CIwInvalidOperationException">本処理内で操作不備時</exception>
    /// <exception cref="CIwItemLockedException">特定ファイルの操作が出来ない場合</exception>
    private void LockCore( DtLockMode i_lockMode )
    {
      LockCore( i_lockMode, null );
    }
    /// <summary>
    /// 操作要求先の排他的ロック
    /// </summary>
    /// <param name="i_lockMode">ロックモード</param>
    /// <param name="i_destination">開いた場所を示す文字列</param>
    /// <exception cref="CIwItemNotFoundException">特定ファイルが存在しない場合</exception>
    /// <exception cref="CIwInvalidOperationException">本処理内で操作不備時</exception>
    /// <exception cref="CIwItemLockedException">特定ファイルの操作が出来ない場合</exception>
    private void LockCore( DtLockMode i_lockMode, String i_destination )
    {
      try
      {
        s_logger.LogFunctionStart( $"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}", "LockMode={0}", new object[] { i_lockMode } );
        for ( Int32 retryCnt = 0; retryCnt <= RETRY_COUNT; retryCnt++ )
        {
          try
          {
            // If an attempt fails after the lock file was created, the next attempt's
            // createLockFile closes that stream and checkLockFile then deletes the unheld file
            // before creating a fresh one.
            m_fl.createLockFile( i_lockMode );
            CIwLockInfoData data = getLockInfo( i_destination );
            // Writing uses the stream that createLockFile just stored, so the order create, build,
            // write cannot change.
            m_fl.writeLockFile( data );
            break;
          }
          catch ( System.Exception ex )
          {
            //リトライ回数内、または対象外の例外の場合
            if ( !isRetryException( retryCnt, ex ) )
            {
              throw;
            }
          }
        }
      }
      catch
      {
        throw;
      }
      finally
      {
        s_logger.LogFunctionEnd( $"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}" );
      }
    }

    /// <summary>
    /// 操作要求先の排他解除
    /// </summary>
    /// <exception cref="CIwInvalidOperationException">本処理内で操作不備時</exception>
    public void Unlock()
    {
      try
      {
        s_logger.LogFunctionStart( $"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}" );
        // Unlock is not retried; calling it without a prior successful Lock throws
        // CIwInvalidOperationException from deleteLockFile.
        m_fl.deleteLockFile();
      }
      catch ( System.Exception )
      {
        throw;
      }
      finally
      {
        s_logger.LogFunctionEnd( $"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}" );
      }
    }

    /// <summary>
    /// ロック情報の読み込み
    /// </summary>
    /// <returns>ロック情報</returns>
    /// <exception cref="CIwItemNotFoundException">特定ファイルが存在しない場合</exception>
    /// <exception cref="CIwInvalidOperationException">本処理内で操作不備時</exception>
    /// <exception cref="CIwItemLockedException">特定ファイルの操作が出来ない場合</exception>
    public CIwLockInfoData ReadLockInfo()
    {
      try
      {
        s_logger.LogFunctionStart( $"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}" );
        CIwLockInfoData data = null;
        for ( Int32 retryCnt = 0; retryCnt <= RETRY_COUNT; retryCnt++ )
        {
          try
          {
            // A lock file that is already missing raises CIwItemNotFoundException, whose exact
            // type is not FileNotFoundException, so it is not retried; a FileNotFoundException
            // from the open itself is retried.
            data = (CIwLockInfoData)m_fl.readLockFile();
            break;
          }
          catch ( System.Exception ex )
          {
            //リトライ回数内、または対象外の例外の場合
            if ( !isRetryException( retryCnt, ex ) )
            {
              throw;
            }
          }
        }
        return data;
      }
      catch ( System.Exception )
      {
        throw;
      }
      finally
      {
        s_logger.LogFunctionEnd( $"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}" );
      }
    }

    /// <summary>
    /// EvnoBexLockManager.Dispose
    /// </summary>
    public void Dispose()
    {
      Dispose( true );
      GC.SuppressFinalize( this );
    }

    /// <summary>
    /// Public Dispose procedure
    /// </summary>
    /// <param name="disposing">Whether or not to run managed code</param>
    protected virtual void Dispose( Boolean disposing )
    {
      // Disposing the CIwFileLock closes its stream but leaves the lock file in place; only Unlock
      // deletes it.
      if ( disposing && m_fl != null )
      {
        s_logger.LogComment( 2, $"Execute Dispose" );
        m_fl.Dispose();
        m_fl = null;
      }
    }

    /// <summary>
    /// ファイナライザ
    /// </summary>
    ~CIwLockManagerImpl()
    {
      Dispose( true );
    }

    /// <summary>
    ///  ２重化用Close
    /// </summary>
    public void Close()
    {
      // Close does exactly what Dispose does and likewise does not delete the lock file.
      Dispose();
    }

    #endregion

    #region メンバ関数

    /// <summary>
    /// マシン名、ユーザ名、現在時刻を含むロック情報を取得します。
    /// </summary>
    /// <param name="i_destination">ロックかける場所を表す文字列</param>
    /// <returns>ロック情報</returns>
    private static CIwLockInfoData getLockInfo( String i_destination )
    {
      // CreatedDate is converted to UTC and formatted with the invariant round-trip "o" pattern,
      // giving an ISO 8601 string that ends in "Z".
      CIwLockInfoData data = new CIwLockInfoData
      {
        Machine = System.Environment.MachineName,
        Domain = System.Environment.UserDomainName,
        User = System.Environment.UserName,
        CreatedDate = DateTime.Now.ToUniversalTime().ToString( "o", CultureInfo.InvariantCulture )
      };
      // Leaving Destination null for a null or empty argument makes GetObjectData omit it, so the
      // record serializes with four members instead of five.
      if ( !String.IsNullOrEmpty( i_destination ) )
      {
        data.Destination = i_destination;
      }
      return data;
    }

    /// <summary>
    /// 再試行すべき例外かを判定します
    /// </summary>
    /// <param name="i_retryCnt">リトライ回数</param>
    /// <param name="i_ex">発生した例外</param>
    /// <returns>再試行する場合はtrue</returns>
    private static Boolean isRetryException( Int32 i_retryCnt, System.Exception i_ex )
    {
      //ファイルが無い、アクセス権がない
      if ( i_ex.GetType() == typeof( FileNotFoundException ) ||
           i_ex.GetType() == typeof( UnauthorizedAccessException ) )
      {
        //リトライ上限まで
        if ( i_retryCnt < RETRY_COUNT )
        {
          // GetType equality matches only these exact types, not subclasses; since only retryCnt 0
          // to 9 sleep, a fully retried operation waits at least 100 ms before the eleventh
          // failure is rethrown.
          Thread.Sleep( WAIT_TIME );
          // Frame 1 is the method that called logwrite, which is isRetryException here.
          logwrite( 1 );
          // The logged count is one-based, so the first retry after retryCnt 0 logs 1.
          s_logger.LogComment( 2, "Sleep retry-count={0} : method={1} : ex={2} : message={3}", i_retryCnt + 1, MethodBase.GetCurrentMethod().Name, i_ex.GetType().Name, i_ex.Message );
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// フレーム番号の行の位置をログに出力します。
    /// </summary>
    /// <param name="i_frame">フレーム番号</param>
    private static void logwrite( int i_frame )
    {
      // File name and line number come from debug symbols; without them GetFileLineNumber returns
      // 0 and GetFileName returns null.
      StackFrame sf = new StackFrame( i_frame, true );
      s_logger.LogComment( 2, "LineNumber={0} : method={1} : FileName={2}", sf.GetFileLineNumber(), sf.GetMethod().Name, sf.GetFileName() );
    }

    #endregion

  }
}
