/*
 * Locks a drawing file by keeping a sidecar lock file open beside it. createLockFile runs
 * checkLockFile, which removes a lock file that no handle holds and test-opens the drawing, then
 * creates the lock file and keeps its stream in m_fs. writeLockFile serializes lock info into that
 * stream, readLockFile deserializes it through a separate shared handle, and deleteLockFile closes
 * and removes it. The held m_fs handle is the lock itself: while it is open, another client's
 * exclusive open of the lock file fails and is reported as CIwItemLockedException. Other failures
 * map to CIw exception types with distinct return codes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;

using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Common.Library.Lock
{
  /// <summary>
  /// 図面ファイル操作のファイルロッククラス
  /// </summary>
  internal class CIwFileLock : IDisposable
  {
    #region メンバー定数

    /// <summary> リトライ回数 </summary>
    private const int RETRY_COUNT = 20;
    /// <summary> RETRY時間(ms) </summary>
    private const int WAIT_TIME = 30;

    /// <summary> モジュールID </summary>
    private const string MODULE_ID = "IWL";
    /// <summary> ファイルロック拡張子 </summary>
    private const string EXTENTION = ".~lock";

    #endregion

    #region メンバー変数

    /// <summary>ロック情報格納先ファイルストリーム
    /// </summary>
    private FileStream m_fs;
    /// <summary> ロック対象図面ファイルのパス </summary>
    private string m_filePath;
    /// <summary> ロック情報格納先ファイルのパス </summary>
    private string m_lockFilePath;

    /// <summary> ロガー </summary>
    private static CIwLogger s_logger = CIwLogManager.GetLogger( MODULE_ID );
    /// <summary>Formatter
    /// </summary>
    private static BinaryFormatter s_formatter = new BinaryFormatter { Binder = new LockInfoDataBinder() };

    #endregion

    #region コンストラクタ

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="i_filePath">ロック対象図面ファイルのパス</param>
    internal CIwFileLock( string i_filePath )
    {
      // Only the two paths are stored here; nothing on disk is touched until a method runs.
      m_filePath = i_filePath;
      // The lock file sits in the same folder with the suffix appended to the full name, so
      // "plan.dat" gives "plan.dat.~lock".
      m_lockFilePath = m_filePath + EXTENTION;
    }

    #endregion

    #region メンバ関数

    /// <summary>
    /// ロック状態を確認します。
    /// </summary>
    /// <param name="i_lockMode">ロックモード</param>
    /// <returns>排他状態の場合はfalse、それ以
    /// 外の場合はtrueを返します。</returns>
    /// <exception cref="CIwItemNotFoundException">特定ファイルが存在しない場合</exception>
    /// <exception cref="CIwInvalidOperationException">本処理内で操作不備時</exception>
    /// <exception cref="CIwItemLockedException">特定ファイルの操作が出来ない場合</exception>
    internal Boolean checkLockFile( DtLockMode i_lockMode )
    {
      // 図面ファイルの存在チェック
      if ( !File.Exists( m_filePath ) )
      {
        string message = string.Format( CultureInfo.InvariantCulture, "File not exist:{0}", m_filePath );
        // 【ログ出力】ファイルが存在しない
        s_logger.LogComment( 2, message );
        // Return code 5 marks a missing drawing, while readLockFile reports a missing lock file
        // with code 6.
        throw new CIwItemNotFoundException( message, MODULE_ID, 5 );
      }

      // ロックファイルの存在チェック
      if ( File.Exists( m_lockFilePath ) )
      {
        // ロックファイルのオープンチェック
        checkCanOpened( m_lockFilePath, DtLockType.LockFile );

        // 【ログ出力】ロックファイル存在
        try
        {
          // Reaching this point means the exclusive open just succeeded, so no handle holds the
          // lock file; it is treated as left over, for example after Dispose without
          // deleteLockFile, and removed.
          s_logger.LogWarning( "DeleteFile:{0} at {1}", m_lockFilePath, $"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}" );
          File.Delete( m_lockFilePath );
        }
        catch ( IOException iex )
        {
          // If the delete fails because the file is in use, the drawing is reported as locked by
          // the lock file with return code 1; other IO errors are rethrown unchanged.
          if ( CIwFile.IsFileLocked( iex ) )
          {
            string message = "Lock file exist and can't delete.";
            s_logger.LogComment( 2, message );
            throw new CIwItemLockedException( message, DtLockType.LockFile, MODULE_ID, 1 );
          }
          else
          {
            s_logger.LogComment( 2, $"unexpected Exception 0015" );
            throw;
          }
        }
        catch ( UnauthorizedAccessException )
        {
          s_logger.LogComment( 2, $"0016" );
          throw;
        }
        catch ( System.Exception )
        {
          s_logger.LogComment( 2, $"unexpected Exception 0004" );
          throw;
        }

        // When a leftover lock file was removed, the drawing itself is still opened for checking on
        // this path.
        checkCanOpened( m_filePath, DtLockType.OriginalFile, i_lockMode );
        // Both return paths give true; checkLockFile signals a locked or missing file only by
        // throwing, so callers never get false from it.
        return true;
      }

      // ロックファイルのオープンチェック
      checkCanOpened( m_filePath, DtLockType.OriginalFile, i_lockMode );

      // 【ログ出力】ロック中の図面があるかどうか
      s_logger.LogComment( 2, $"True:Lock file don't exist and Original file can open" );
      return true;
    }

    /// <summary>
    /// ロックファイルの状態を見ながら、生成を行う。
    /// ロックファイルが存在する場合は、削除を行いリトライする。
    /// </summary>
    /// <param name="i_lockMode">ロックモード</param>
    /// <exception cref="CIwItemNotFoundException">特定ファイルが存在しない場合</exception>
    /// <exception cref="CIwInvalidOperationException">本処理内で操作不備時</exception>
    /// <exception cref="CIwItemLockedException">特定ファイルの操作が出来ない場合</exception>
    internal Boolean createLockFile( DtLockMode i_lockMode )
    {
      // FileStreamのインスタンスを開放
      if ( m_fs != null )
      {
        // Closing an earlier handle first means a repeated call on the same instance releases its
        // old lock file, which checkLockFile then opens exclusively and deletes before a new one
        // is created.
        m_fs.Close();
        m_fs = null;
      }

      // ロックファイルの状態を確認、不要の場合は削除する。
      if ( checkLockFile( i_lockMode ) )
      {
        // ロックファイルの作成
        m_fs = createFileStream( m_lockFilePath, DtLockType.LockFile );
      }

      // Reaching this line means the lock file was created and its stream is held in m_fs; every
      // failure before it leaves as an exception.
      return true;
    }

    /// <summary>
    /// ロックファイルをクローズ後に削除を行う
    /// </summary>
    /// <exception cref="CIwInvalidOperationException">本処理内で操作不備時</exception>
    internal Boolean deleteLockFile()
    {
      // nullチェック
      if ( m_fs == null )
        throw new CIwInvalidOperationException( "unexpected operation", MODULE_ID, 7 );

      // Closing first releases this instance's own handle on the lock file, which was requested
      // with FileShare.Read only and so does not allow the delete that follows.
      try
      {
        s_logger.LogComment( 2, "Close File Handle" );
        // Close
        m_fs.Close();
        // Clearing m_fs makes a later deleteLockFile or writeLockFile call throw
        // CIwInvalidOperationException and keeps Dispose from touching the closed stream.
        m_fs = null;

        s_logger.LogWarning( "DeleteFile:{0} at {1}", m_lockFilePath, $"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}" );

        // delete
        File.Delete( m_lockFilePath );
      }
      catch ( IOException iex )
      {
        // When the file is in use elsewhere the delete is skipped and true is still returned; m_fs
        // is already null, and the leftover file is removed by a later checkLockFile once no
        // handle holds it.
        if ( CIwFile.IsFileLocked( iex ) )
        {
          string message = "Lock file exist and can't delete.";
          s_logger.LogComment( 2, message );
          //CanLock で抑止するため、処理は続行する
          return true;
        }
        else
        {
          // 予期せぬエラーが発生しました
          s_logger.LogComment( 2, $"unexpected Exception 0014" );
          throw;
        }
      }
      catch ( System.Exception )
      {
        // 予期せぬエラーが発生しました
        s_logger.LogComment( 2, $"unexpected Exception 0013" );
        throw;
      }

      return true;
    }

    /// <summary>
    /// ロック情報が記載されたファイルを読み込み、
    /// シリアライズ前のオブジェクトを返します。
    /// </summary>
    /// <remarks>
    /// 基本的にロックがかかっている状態なので、同一のクライアントからこのメソッドは呼び出される想定です。
    /// </remarks>
    /// <returns>シリアライズ前のオブジェクト</returns>
    /// <exception cref="CIwItemNotFoundException">特定ファイルが存在しない場合</exception>
    /// <exception cref="CIwInvalidOperationException">本処理内で操作不備時</exception>
    /// <exception cref="CIwItemLockedException">特定ファイルの操作が出来ない場合</exception>
    internal Object readLockFile()
    {
      // ロックファイルの存在チェック
      if ( !File.Exists( m_lockFilePath ) )
      {
        string message = string.Format( CultureInfo.InvariantCulture, "File not exist:{0}", m_lockFilePath );
        // 【ログ出力】ファイルが存在しない
        s_logger.LogComment( 2, message );
        throw new CIwItemNotFoundException( message, MODULE_ID, 6 );
      }

      Object lockInfo;
      lockInfo = null;
      // FileShare.ReadWrite lets this read open succeed while the lock holder keeps its read/write
      // handle, so any client can see who holds the lock.
      try
      {
        // ロックファイル読み込み
        using ( FileStream tmpFs = new FileStream( m_lockFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )
        {
          s_logger.LogComment( 2, $"Deserialize new FileStream Object" );
          // The binder on s_formatter accepts only CIwLockInfoData; any other type name in the
          // stream ends in SerializationException, which is logged below and rethrown.
          lockInfo = s_formatter.Deserialize( tmpFs );
        }
      }
      catch ( IOException iex )
      {
        // A sharing failure becomes CIwItemLockedException with return code 2; other IO errors are
        // rethrown with their own type, so the caller's retry check still sees it.
        if ( CIwFile.IsFileLocked( iex ) )
        {
          string message = "Lock file exist and can't read.";
          s_logger.LogComment( 2, message );
          throw new CIwItemLockedException( message, DtLockType.LockFile, MODULE_ID, 2 );
        }
        else
        {
          s_logger.LogComment( 2, $"0011" );
          throw;
        }
      }
      catch ( System.Exception )
      {
        s_logger.LogComment( 2, $"unexpected Exception 0012" );
        throw;
      }

      return lockInfo;
    }

    /// <summary>
    /// ロック情報が記載されたファイルを書き込みます。
    /// </summary>
    /// <remarks>
    /// 基本的にロックがかかっている状態なので、同一のクライアントからこのメソッドは呼び出される想定です。
    /// </remarks>
    /// <param name="i_obj">シリアライズ対象のオブジェクト</param>
    /// <exception cref="ArgumentNullException">引数のチェック</exception>
    /// <exception cref="CIwInvalidOperationException">本処理内で操作不備時</exception>
    internal void writeLockFile( Object i_obj )
    {
      // ロックを取得していない場合は起こり得ないエラー
      if ( m_fs == null )
      {
        // m_fs is set only by createLockFile, so writing needs a successful lock on this same
        // instance first.
        throw new CIwInvalidOperationException( "unexpected operation", MODULE_ID, 8 );
      }
      if ( i_obj == null )
      {
        throw new ArgumentNullException( string.Format( CultureInfo.InvariantCulture, $"Object is null" ) );
      }

      try
      {
        // ファイルへの書き込み
        s_logger.LogComment( 2, $"Write Serialize data" );
        // Rewinding makes each write serialize from the start of the lock file instead of
        // appending after an earlier record.
        m_fs.Position = 0;
        s_formatter.Serialize( m_fs, i_obj );
        // Flushing pushes the bytes to the file so a reader opening it through its own handle can
        // deserialize them while this handle stays open.
        m_fs.Flush();
      }
      catch ( IOException iex )
      {
        if ( CIwFile.IsDiskFull( iex ) )
        {
          // The original IOException is not attached as the inner exception of the disk-full
          // exception.
          throw new CIwDiskfullException( "This drive is Diskfull Status" );
        }
        else
        {
          throw;
        }
      }
    }

    #endregion

    #region プライベート

    /// <summary>
    /// 特定ファイルのオープンチェックを行う
    /// </summary>
    /// <param name="i_filePath">特定ファイルのパス</param>
    /// <param name="i_lockType">ロック種別</param>
    /// <param name="i_lockMode">ロックモード</param>
    /// <exception cref="CIwItemNotFoundException">特定ファイルが存在しない場合</exception>
    /// <exception cref="CIwInvalidOperationException">本処理内で操作不備時</exception>
    /// <exception cref="CIwItemLockedException">特定ファイルの操作が出来ない場合</exception>
    private static void checkCanOpened( string i_filePath, DtLockType i_lockType, DtLockMode i_lockMode = DtLockMode.None )
    {
      try
      {
        // For the lock file the test is an exclusive open, which fails while any other handle,
        // such as the holder's m_fs, is open on it.
        if ( DtLockType.LockFile == i_lockType )
        {
          //排他オープンのチェック
          using ( new FileStream( i_filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None ) )
          {
          }
        }
        if ( DtLockType.OriginalFile == i_lockType )
        {
          // The drawing is tried up to 21 times, retryCnt 0 through 20; a successful open breaks
          // out, and an IOException that the two-argument IsFileLocked does not accept is rethrown
          // at once.
          for ( Int32 retryCnt = 0; retryCnt <= RETRY_COUNT; retryCnt++ )
          {
            try
            {
              // None asks for read/write access and shares only reading, so it fails if another
              // handle has write access; AllowRead asks only for read access and shares
              // read/write, so it tolerates other writers.
              if ( i_lockMode == DtLockMode.None )
              {
                // 共有オープンのチェック
                using ( new FileStream( i_filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read ) )
                {
                }
                // チェック成功したらリトライループは抜ける
                break;
              }
              else if ( i_lockMode == DtLockMode.AllowRead )
              {
                // 読取専用オープンのチェック
                using ( new FileStream( i_filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) )
                {
                }
                // チェック成功したらリトライループは抜ける
                break;
              }
            }
            catch ( IOException iex)
            {
              // ファイルロック以外起因の例外は限界を待たずに抜ける
              if ( !CIwFile.IsFileLocked( retryCnt, iex ) )
              {
                throw;
              }
            }
          }
        }
      }
      catch ( IOException iex )
      {
        // A lock-related IOException from either check becomes CIwItemLockedException with return
        // code 3 carrying the lock type, so callers can tell whether the lock file or the drawing
        // was busy.
        if ( CIwFile.IsFileLocked( iex ) )
        {
          string message = string.Format( CultureInfo.InvariantCulture, "File exist and can't open. Specified file is Opened:{0}", i_filePath );
          // 【ログ出力】ファイルが存在し、かつオープン出来ない
          s_logger.LogComment( 2, message );
          throw new CIwItemLockedException( message, i_lockType, MODULE_ID, 3 );
        }
        else
        {
          s_logger.LogComment( 2, $"0004" );
          throw;
        }
      }
      catch ( UnauthorizedAccessException )
      {
        // Access denied on the lock file counts as locked, with return code 4, only when the file
        // is not hidden; a hidden lock file and any denial on the drawing rethrow
        // UnauthorizedAccessException, which CIwLockManagerImpl retries.
        if ( DtLockType.LockFile == i_lockType )
        {
          FileSystemInfo fi = new FileInfo( i_filePath );
          //System.IO.File.GetAttributeでは隠しファイルも見えるが、fi.GetSystemInfo()ではメソッドの違いから隠しファイルは見えない。
          //そこで隠しファイルの場合は対象外とする。
          if ( !FileAttributes.Hidden.Equals( ( fi.Attributes & FileAttributes.Hidden ) ) )
          {
            string message = string.Format( CultureInfo.InvariantCulture, "ABox & File exist and can't open. Specified file is Opened:{0}", i_filePath );
            s_logger.LogComment( 2, message );
            throw new CIwItemLockedException( message, i_lockType, MODULE_ID, 4 );
          }
        }
        // 【ログ出力】アクセス権がない等によりオープン出来ない場合
        s_logger.LogComment( 2, $"0017" );
        throw;
      }
      catch ( System.Exception )
      {
        // 予期せぬエラーが発生しました。
        s_logger.LogComment( 2, $"Unexpected Exception 0005" );
        throw;
      }
    }

    /// <summary>
    /// 特定ファイルを作成し、オープンした状態で返却する
    /// </summary>
    /// <param name="i_filePath">Streamをオープンする対象のファイルパス</param>
    /// <param name="i_lockType">ロック種別</param>
    /// <returns>オープンしたStream</returns>
    /// <exception cref="CIwInvalidOperationException">ファイルが存在する場合など</exception>
    /// <exception cref="CIwItemLockedException">ロックファイルが作成できない場合</exception>
    private static FileStream createFileStream( string i_filePath, DtLockType i_lockType )
    {
      FileStream fs = null;
      try
      {
        // Fileの作成 & FileStreamの作成
        s_logger.LogComment( 2, "Create File and FileHandle :{0} at {1}", i_filePath, $"{MethodBase.GetCurrentMethod().DeclaringType.Name}.{MethodBase.GetCurrentMethod().Name}" );
        // FileMode.CreateNew fails when a lock file already exists, and FileShare.Read lets other
        // clients read the lock info while their exclusive open is refused.
        try
        {
          //ロックファイルを共有属性で作成する
          fs = CIwFile.CreateHiddenFile( i_filePath, FileAccess.ReadWrite, FileShare.Read, FileMode.CreateNew );
        }
        catch ( CIwHiddenFileCreateFailedException )
        {
          s_logger.LogComment( 2, $"0015" );
          // A failed hidden-file creation is reported as an invalid operation with return code 9,
          // not as a lock conflict.
          throw new CIwInvalidOperationException( "unexpected operation", MODULE_ID, 9 );
        }
      }
      catch ( IOException iex )
      {
        // FileStreamのインスタンスを開放
        if ( fs != null )
        {
          fs.Close();
          fs = null;
        }
        // Sharing failures become CIwItemLockedException with return code 4, the same code
        // checkCanOpened uses for a denied lock file.
        if ( CIwFile.IsFileLocked( iex ) )
        {
          string message = "File can't open.";
          s_logger.LogComment( 2, message );
          throw new CIwItemLockedException( message, i_lockType, MODULE_ID, 4 );
        }
        else
        {
          // 【ログ出力】予期せぬエラーが発生しました。
          s_logger.LogComment( 2, $"Unexpected Exception 0008" );
          throw;
        }
      }
      catch ( System.Exception )
      {
        // 今後想定の予期せぬ終了時はFileStreamのインスタンスを開放
        s_logger.LogComment( 2, $"0009" );
        if ( fs != null )
        {
          fs.Close();
          fs = null;
        }
        throw;
      }
      return fs;
    }

    /// <summary>
    /// ロック情報の型のみデシリアライズを許可するバインダー
    /// </summary>
    private sealed class LockInfoDataBinder : SerializationBinder
    {
      public override Type BindToType( string assemblyName, string typeName )
      {
        // Only the full type name is compared and the assembly name is ignored, so a
        // CIwLockInfoData record binds whatever assembly name it carries, while every other type
        // is refused.
        if ( typeName == typeof( CIwLockInfoData ).FullName )
        {
          return typeof( CIwLockInfoData );
        }
        throw new SerializationException( string.Format( CultureInfo.InvariantCulture, "Type not allowed:{0}", typeName ) );
      }
    }
    #endregion

    #region IDispose

    /// <summary>
    /// リソースを解放します。
    /// </summary>
    public void Dispose()
    {
      Dispose( true );
      GC.SuppressFinalize( this );
    }

    /// <summary>
    /// ファイナライザ
    /// </summary>
    ~CIwFileLock()
    {
      Dispose( true );
    }

    /// <summary>リソースを解放します。
    /// </summary>
    /// <param name="i_disposing">マネージリソースを解放するかどうか</param>
    protected virtual void Dispose( Boolean i_disposing )
    {
      // Only the lock stream is closed; the lock file stays on disk until a later checkLockFile
      // finds it unheld and deletes it, whereas deleteLockFile removes it at once.
      if ( i_disposing && m_fs != null )
      {
        s_logger.LogComment( 2, $"Execute Dispose" );
        m_fs.Dispose();
        m_fs = null;
      }
    }

    #endregion

  }
}
