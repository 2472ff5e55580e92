/*
 * Static file helpers shared by the library: XML and byte saves, XML loads with a backup copy, and
 * copy, move, delete and attribute changes. Most operations run through executeWithRetry, which
 * repeats an action while IsFileLocked classifies the IOException as a sharing or lock violation,
 * sleeping between tries. Saves write a uniquely named temporary file in the target folder and
 * then call Replace. Load keeps a _bak copy and falls back to it when the file no longer parses.
 * getWin32Error derives error codes from exceptions for the lock and disk-full checks, and
 * disk-full IOExceptions are rethrown as CIwDiskfullException.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security;
using System.Threading;
using System.Xml;

using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Common.Library.IO
{
  /// <summary>
  /// ファイル操作クラス
  /// </summary>
  /// <remarks>
  /// 他プロセスが開いているために失敗した操作(共有違反・ロック違反)は、WAIT_TIME間隔で
  /// RETRY_COUNT回まで再試行します。XMLの保存は同じフォルダの一時ファイルに書いてから置き換えるため、
  /// 書き込みに失敗しても元のファイルは残ります。
  /// </remarks>
  [CLSCompliant( false )]
  public static class CIwFile
  {
    #region メンバー定数

    /// <summary> モジュールID </summary>
    private const string MODULE_ID = "IWLCommonLib";
    /// <summary> リトライ回数 </summary>
    private const int RETRY_COUNT = 20;
    /// <summary> RETRY時間(ms) </summary>
    private const int WAIT_TIME = 30;
    /// <summary> バックアップファイル名の接尾辞(拡張子の前に付ける) </summary>
    private const string BACKUP_SUFFIX = "_bak";
    /// <summary> 一時ファイルの拡張子 </summary>
    private const string TEMP_EXTENSION = ".tmp";

    /// <summary> Win32エラーの HRESULT の上位ワード(FACILITY_WIN32) </summary>
    private const int HRESULT_FACILITY_WIN32 = unchecked( (int)0x80070000 );

    #endregion

    #region メンバー変数

    /// <summary> ロガー(CIwDirectory、CIwPairActionと共用) </summary>
    internal static CIwLogger s_logger = CIwLogManager.GetLogger( MODULE_ID );

    #endregion

    #region XMLファイル

    /// <summary>
    /// XMLファイルを読み込む。
    /// </summary>
    /// <param name="io_document">読み込み先のXmlDocument(nullの時は新しいXmlDocumentを返す)</param>
    /// <param name="i_filePath">読み込むファイルのパス</param>
    /// <param name="codeCheck">true:読み込めたファイルをバックアップ(名前_bak.拡張子)に残し、
    /// XMLとして読めないファイルはバックアップから復元する。false:そのまま読み込む。</param>
    /// <exception cref="XmlException">XMLとして読めず、復元できるバックアップも無い場合</exception>
    public static void Load( ref XmlDocument io_document, string i_filePath, bool codeCheck = true )
    {
      s_logger.LogFunctionStart( "CIwFile." + CIwLogger.GetMethodName(), "Path={0};CodeCheck={1}", i_filePath, codeCheck );
      try
      {
        if ( io_document == null )
        {
          // A null document is replaced here and returned to the caller through the ref parameter;
          // a document the caller supplies is loaded in place.
          io_document = new XmlDocument();
        }
        // The ref parameter cannot be captured by the lambdas below, so a local copy of the
        // reference is used instead.
        XmlDocument document = io_document;
        string backupFilePath = getBackupFilePath( i_filePath );

        try
        {
          // XmlException is not an IOException, so a parse failure is not retried. Only an
          // XmlException reaches the backup path below; other IOExceptions, including locks that
          // outlast the retries, propagate as they are.
          executeWithRetry( () => loadCore( document, i_filePath ) );
        }
        catch ( XmlException ex )
        {
          // Without codeCheck, or with no backup on disk, the original parse error goes to the
          // caller.
          if ( !codeCheck || !File.Exists( backupFilePath ) )
          {
            throw;
          }

          // 壊れたファイルはバックアップから読み直し、バックアップで置き換える
          s_logger.LogWarning( "Load failed, restore from backup:{0} ({1})", backupFilePath, ex.Message );
          // If the backup does not parse either, this XmlException leaves Load with no further
          // fallback.
          executeWithRetry( () => loadCore( document, backupFilePath ) );
          // The good copy overwrites the broken file. If this copy fails, its exception leaves
          // Load even though the document already holds the backup's content.
          Copy( backupFilePath, i_filePath, true );
          // Returning here skips the backup step, since the backup is the file that was just
          // restored.
          return;
        }

        if ( codeCheck )
        {
          // 読み込めたファイルを次回の復元用に残す。残せなくても読み込みは成功とする。
          try
          {
            // The backup is written only after a successful parse, so it holds a file that parsed
            // at that moment.
            Copy( i_filePath, backupFilePath, true );
          }
          catch ( System.Exception ex ) when ( ex is IOException || ex is UnauthorizedAccessException )
          {
            s_logger.LogWarning( "Backup not written:{0} ({1})", backupFilePath, ex.Message );
          }
        }
      }
      finally
      {
        s_logger.LogFunctionEnd( "CIwFile." + CIwLogger.GetMethodName() );
      }
    }

    /// <summary>
    /// XMLファイルを書き込む。
    /// </summary>
    /// <param name="i_document">保存するXmlDocument</param>
    /// <param name="i_filePath">保存先のパス</param>
    /// <exception cref="CIwDiskfullException">ディスクの空きが無い場合</exception>
    public static void Save( XmlDocument i_document, string i_filePath )
    {
      // The argument is checked before logging starts, so a null document throws without any log
      // entries.
      if ( i_document == null )
      {
        throw new ArgumentNullException( "i_document" );
      }
      s_logger.LogFunctionStart( "CIwFile." + CIwLogger.GetMethodName(), "Path={0}", i_filePath );
      try
      {
        // The document is written into the temporary stream; the real file is touched only by the
        // final Replace.
        saveCore( i_filePath, fs => i_document.Save( fs ) );
      }
      finally
      {
        s_logger.LogFunctionEnd( "CIwFile." + CIwLogger.GetMethodName() );
      }
    }

    /// <summary>
    /// データをファイルに書き込む。
    /// </summary>
    /// <param name="i_data">保存するデータ</param>
    /// <param name="i_filePath">保存先のパス</param>
    /// <exception cref="CIwDiskfullException">ディスクの空きが無い場合</exception>
    public static void Save( byte[] i_data, string i_filePath )
    {
      if ( i_data == null )
      {
        throw new ArgumentNullException( "i_data" );
      }
      s_logger.LogFunctionStart( "CIwFile." + CIwLogger.GetMethodName(), "Path={0};Length={1}", i_filePath, i_data.Length );
      try
      {
        // Writes the whole array; an empty array gives an empty file after the replace.
        saveCore( i_filePath, fs => fs.Write( i_data, 0, i_data.Length ) );
      }
      finally
      {
        s_logger.LogFunctionEnd( "CIwFile." + CIwLogger.GetMethodName() );
      }
    }

    #endregion

    #region ファイル操作

    /// <summary>
    /// ファイルを置き換える。置き換え先が無い場合は移動する。
    /// </summary>
    /// <param name="i_sourceFilePath">新しい内容のファイル(処理後は無くなる)</param>
    /// <param name="i_destFilePath">置き換え先のファイル</param>
    public static void Replace( string i_sourceFilePath, string i_destFilePath )
    {
      s_logger.LogFunctionStart( "CIwFile." + CIwLogger.GetMethodName(), "Source={0};Dest={1}", i_sourceFilePath, i_destFilePath );
      try
      {
        executeWithRetry( () =>
        {
          // The existence check sits inside the retried action, so every attempt decides again
          // between Replace and Move.
          if ( File.Exists( i_destFilePath ) )
          {
            // No backup file is kept and metadata errors are ignored; the source file no longer
            // exists afterwards.
            File.Replace( i_sourceFilePath, i_destFilePath, null, true );
          }
          else
          {
            File.Move( i_sourceFilePath, i_destFilePath );
          }
        } );
      }
      finally
      {
        s_logger.LogFunctionEnd( "CIwFile." + CIwLogger.GetMethodName() );
      }
    }

    /// <summary>
    /// ファイルをコピーする。
    /// </summary>
    /// <param name="i_sourceFilePath">コピー元</param>
    /// <param name="i_destFilePath">コピー先</param>
    /// <param name="i_overwrite">コピー先を上書きするか</param>
    /// <param name="i_removeReadOnly">コピー先の読み取り専用属性を外すか</param>
    /// <exception cref="CIwDiskfullException">ディスクの空きが無い場合</exception>
    public static void Copy( string i_sourceFilePath, string i_destFilePath, bool i_overwrite = false, bool i_removeReadOnly = false )
    {
      s_logger.LogFunctionStart( "CIwFile." + CIwLogger.GetMethodName(), "Source={0};Dest={1};Overwrite={2};RemoveReadOnly={3}",
                                 i_sourceFilePath, i_destFilePath, i_overwrite, i_removeReadOnly );
      try
      {
        try
        {
          // Disk-full is tested after the retries. A disk-full IOException is never a lock, so it
          // arrives on the first failing attempt.
          executeWithRetry( () => File.Copy( i_sourceFilePath, i_destFilePath, i_overwrite ) );
        }
        catch ( IOException ex ) when ( IsDiskFull( ex ) )
        {
          throw new CIwDiskfullException( "This drive is Diskfull Status", ex );
        }

        if ( i_removeReadOnly )
        {
          // Runs only after a successful copy; an error here is not converted to
          // CIwDiskfullException.
          RemoveAttributes( i_destFilePath, FileAttributes.ReadOnly );
        }
      }
      finally
      {
        s_logger.LogFunctionEnd( "CIwFile." + CIwLogger.GetMethodName() );
      }
    }

    /// <summary>
    /// ファイルを削除する。ファイルが無い場合は何もしない。
    /// </summary>
    /// <param name="i_filePath">削除するファイル</param>
    /// <param name="i_removeReadOnly">読み取り専用属性を外してから削除するか</param>
    public static void Delete( string i_filePath, bool i_removeReadOnly = false )
    {
      s_logger.LogFunctionStart( "CIwFile." + CIwLogger.GetMethodName(), "Path={0};RemoveReadOnly={1}", i_filePath, i_removeReadOnly );
      try
      {
        // A missing file returns without a delete or a warning entry.
        if ( !File.Exists( i_filePath ) )
        {
          return;
        }

        if ( i_removeReadOnly )
        {
          // File.Delete throws UnauthorizedAccessException on a read-only file, so the flag is
          // cleared first when the caller asks for it.
          RemoveAttributes( i_filePath, FileAttributes.ReadOnly );
        }

        // Every real delete is logged at warning level with its path.
        s_logger.LogWarning( "DeleteFile:{0} at {1}", i_filePath, "CIwFile." + CIwLogger.GetMethodName() );
        executeWithRetry( () => File.Delete( i_filePath ) );
      }
      finally
      {
        s_logger.LogFunctionEnd( "CIwFile." + CIwLogger.GetMethodName() );
      }
    }

    /// <summary>
    /// 隠し属性のファイルを作成して開く。
    /// </summary>
    /// <param name="i_filePath">ファイルのパス</param>
    /// <param name="i_access">アクセス</param>
    /// <param name="i_share">共有</param>
    /// <param name="i_mode">作成モード</param>
    /// <returns>開いたファイルストリーム</returns>
    /// <exception cref="CIwHiddenFileCreateFailedException">作成できない場合(LastErrorに原因)</exception>
    public static FileStream CreateHiddenFile( string i_filePath, FileAccess i_access, FileShare i_share, FileMode i_mode )
    {
      FileStream fs = null;
      try
      {
        // 既存の隠しファイルはCreateで開けないため、開いてから切り詰める
        FileMode openMode = ( i_mode == FileMode.Create ) ? FileMode.OpenOrCreate : i_mode;
        fs = new FileStream( i_filePath, openMode, i_access, i_share );
        if ( i_mode == FileMode.Create )
        {
          // Truncating after opening gives the same empty file that FileMode.Create would.
          fs.SetLength( 0 );
        }
        // The hidden flag is added to the current attributes rather than replacing them, and it is
        // set only after the stream is open.
        File.SetAttributes( i_filePath, File.GetAttributes( i_filePath ) | FileAttributes.Hidden );
        return fs;
      }
      catch ( System.Exception ex ) when ( ex is IOException || ex is UnauthorizedAccessException )
      {
        // The stream is closed before the exception is wrapped, so no handle stays open on the
        // file.
        if ( fs != null )
        {
          fs.Close();
        }
        // The derived Win32 code goes into both the log entry and the new exception as LastError.
        int lastError = getWin32Error( ex );
        s_logger.LogComment( CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "CreateHiddenFile failed. path={0} LastError={1}", i_filePath, lastError );
        throw new CIwHiddenFileCreateFailedException(
          string.Format( CultureInfo.InvariantCulture, "Failed CreateFile. path={0}, LastError={1}", i_filePath, lastError ), lastError, ex );
      }
    }

    #endregion

    #region 属性

    /// <summary>
    /// ファイルから属性を取り除く。
    /// </summary>
    /// <param name="i_filePath">対象ファイル</param>
    /// <param name="i_removeAttributes">取り除く属性</param>
    public static void RemoveAttributes( string i_filePath, FileAttributes i_removeAttributes )
    {
      FileAttributes attributes = File.GetAttributes( i_filePath );
      // Attributes are written only when at least one of the bits is set. For example, ReadOnly |
      // Archive with ReadOnly removed becomes Archive, and a file without ReadOnly is not written
      // at all.
      if ( ( attributes & i_removeAttributes ) != 0 )
      {
        File.SetAttributes( i_filePath, attributes & ~i_removeAttributes );
      }
    }

    /// <summary>
    /// ファイルから属性を取り除く。失敗は記録のみ行う。
    /// </summary>
    /// <param name="i_filePath">対象ファイル</param>
    /// <param name="i_removeAttributes">取り除く属性</param>
    /// <returns>成功:true、失敗:false</returns>
    public static bool TryRemoveAttributes( string i_filePath, FileAttributes i_removeAttributes )
    {
      try
      {
        RemoveAttributes( i_filePath, i_removeAttributes );
        return true;
      }
      catch ( System.Exception ex ) when ( isFileAccessException( ex ) )
      {
        // Only the listed access errors are caught and logged; any other exception still
        // propagates.
        s_logger.LogErrorException( ex );
        return false;
      }
    }

    /// <summary>
    /// ファイルの属性を設定する。失敗は記録のみ行う。
    /// </summary>
    /// <param name="i_filePath">対象ファイル</param>
    /// <param name="i_attributes">設定する属性</param>
    /// <returns>成功:true、失敗:false</returns>
    public static bool TrySetAttributes( string i_filePath, FileAttributes i_attributes )
    {
      try
      {
        // Replaces the whole attribute set, unlike RemoveAttributes.
        File.SetAttributes( i_filePath, i_attributes );
        return true;
      }
      catch ( System.Exception ex ) when ( isFileAccessException( ex ) )
      {
        s_logger.LogErrorException( ex );
        return false;
      }
    }

    #endregion

    #region 空き容量

    /// <summary>
    /// パスのあるドライブの空き容量を取得する。
    /// </summary>
    /// <param name="i_path">パス</param>
    /// <returns>空き容量(バイト)</returns>
    public static long GetFreeSpace( string i_path )
    {
      // Relative paths are made absolute first; for example, C:\data\a.xml reads the free space of
      // C:\.
      DriveInfo drive = new DriveInfo( Path.GetPathRoot( Path.GetFullPath( i_path ) ) );
      // AvailableFreeSpace is the space usable by the current user, which can be less than the
      // drive's total free space.
      return drive.AvailableFreeSpace;
    }

    /// <summary>
    /// パスのあるドライブに、サイズの指定倍の空きがあるか確認する。
    /// </summary>
    /// <param name="i_size">必要なサイズ(バイト)</param>
    /// <param name="i_times">倍数</param>
    /// <param name="i_path">パス</param>
    /// <exception cref="CIwDiskfullException">空きが足りない場合</exception>
    public static void CheckFreeSpace( long i_size, int i_times, string i_path )
    {
      long freeSpace = GetFreeSpace( i_path );
      // For example, a 100 MB file checked with times 2 needs at least 200 MB free; exactly 200 MB
      // passes.
      if ( freeSpace < i_size * i_times )
      {
        string message = string.Format( CultureInfo.InvariantCulture, "Not enough free space. path={0} free={1} size={2} times={3}",
                                        i_path, freeSpace, i_size, i_times );
        s_logger.LogWarning( message );
        throw new CIwDiskfullException( message );
      }
    }

    #endregion

    #region 例外の判定

    /// <summary>
    /// 他プロセスが開いているための失敗(共有違反・ロック違反)か判定する。
    /// </summary>
    /// <param name="i_ex">入出力例外</param>
    /// <returns>共有違反・ロック違反ならtrue</returns>
    public static bool IsFileLocked( IOException i_ex )
    {
      int error = getWin32Error( i_ex );
      return error == (int)NativeMethods.SystemErrorCode.SHARING_VIOLATION
          || error == (int)NativeMethods.SystemErrorCode.LOCK_VIOLATION;
    }

    /// <summary>
    /// 再試行すべきロック失敗か判定する。再試行する場合はWAIT_TIME待ってからtrueを返す。
    /// </summary>
    /// <param name="i_retryCount">試行の番号(0から)</param>
    /// <param name="i_ex">入出力例外</param>
    /// <returns>ロック失敗で、番号がRETRY_COUNT未満ならtrue</returns>
    public static bool IsFileLocked( int i_retryCount, IOException i_ex )
    {
      // Numbers 0 to 19 sleep and retry, so executeWithRetry makes up to 21 attempts with 20 waits
      // of 30 ms, about 600 ms in all, before the 21st failure is rethrown.
      if ( i_retryCount < RETRY_COUNT && IsFileLocked( i_ex ) )
      {
        s_logger.LogComment( CIwLogger.LogLevel.LOG_LEVEL_MESSAGE, "Sleep retry-count={0} : ex={1} : message={2}", i_retryCount + 1, i_ex.GetType().Name, i_ex.Message );
        Thread.Sleep( WAIT_TIME );
        return true;
      }
      return false;
    }

    /// <summary>
    /// 再試行で解消し得る失敗(ロック・アクセス拒否)か判定する。待機は呼出し元が行う。
    /// </summary>
    /// <param name="i_retryCount">試行の番号(0から)</param>
    /// <param name="i_ex">例外</param>
    /// <returns>再試行すべきならtrue</returns>
    public static bool IsRetryException( int i_retryCount, System.Exception i_ex )
    {
      // Uses the same limit of 20 as IsFileLocked but does not sleep.
      if ( i_retryCount >= RETRY_COUNT )
      {
        return false;
      }
      IOException ioException = i_ex as IOException;
      // Unlike IsFileLocked, access denied also counts as retryable here.
      return ( ioException != null && IsFileLocked( ioException ) ) || i_ex is UnauthorizedAccessException;
    }

    /// <summary>
    /// ディスクの空き不足による失敗か判定する。
    /// </summary>
    /// <param name="i_ex">入出力例外</param>
    /// <returns>ディスクフルならtrue</returns>
    public static bool IsDiskFull( IOException i_ex )
    {
      int error = getWin32Error( i_ex );
      return error == (int)NativeMethods.SystemErrorCode.DISK_FULL
          || error == (int)NativeMethods.SystemErrorCode.HANDLE_DISK_FULL;
    }

    #endregion

    #region プライベート

    /// <summary>
    /// ロック失敗を再試行しながら処理を行う。
    /// </summary>
    private static void executeWithRetry( Action i_action )
    {
      // The loop has no bound of its own; it ends when the action succeeds or when IsFileLocked
      // returns false.
      for ( int retryCount = 0; ; retryCount++ )
      {
        try
        {
          i_action();
          return;
        }
        catch ( IOException ex )
        {
          // Only IOException is examined, so UnauthorizedAccessException and other exceptions
          // leave at once without retries.
          if ( !IsFileLocked( retryCount, ex ) )
          {
            throw;
          }
        }
      }
    }

    /// <summary>
    /// 共有読み取りでXMLを読み込む。
    /// </summary>
    private static void loadCore( XmlDocument io_document, string i_filePath )
    {
      // FileShare.Read lets other readers open the file during the load while writers are refused.
      using ( FileStream fs = new FileStream( i_filePath, FileMode.Open, FileAccess.Read, FileShare.Read ) )
      {
        io_document.Load( fs );
      }
    }

    /// <summary>
    /// 同じフォルダの一時ファイルに書き込み、書き終えてから保存先と置き換える。
    /// </summary>
    private static void saveCore( string i_filePath, Action<FileStream> i_write )
    {
      string fullPath = Path.GetFullPath( i_filePath );
      // The temporary file sits beside the target with a 32-digit hexadecimal GUID in its name, so
      // conf.xml becomes conf.xml.<guid>.tmp; CreateNew below refuses any name that already
      // exists.
      string tempFilePath = Path.Combine( Path.GetDirectoryName( fullPath ),
                                          Path.GetFileName( fullPath ) + "." + Guid.NewGuid().ToString( "N" ) + TEMP_EXTENSION );
      try
      {
        // CreateNew fails instead of overwriting when the name exists, and FileShare.None keeps
        // other processes out while the file is written.
        using ( FileStream fs = new FileStream( tempFilePath, FileMode.CreateNew, FileAccess.Write, FileShare.None ) )
        {
          i_write( fs );
        }
        // Replace runs only after the stream is closed, so the target is swapped for a complete
        // file.
        Replace( tempFilePath, fullPath );
      }
      catch ( IOException ex ) when ( IsDiskFull( ex ) )
      {
        // Disk-full from the write or from Replace becomes CIwDiskfullException, and other
        // failures pass through unchanged; the finally block removes the temporary file in either
        // case.
        throw new CIwDiskfullException( "This drive is Diskfull Status", ex );
      }
      finally
      {
        // 失敗時に残った一時ファイルを消す(成功時は置き換えで無くなっている)
        if ( File.Exists( tempFilePath ) )
        {
          try
          {
            File.Delete( tempFilePath );
          }
          catch ( IOException ex )
          {
            // A failed cleanup is only logged, so it does not hide the exception that ended the
            // save.
            s_logger.LogErrorException( ex );
          }
          catch ( UnauthorizedAccessException ex )
          {
            s_logger.LogErrorException( ex );
          }
        }
      }
    }

    /// <summary>
    /// バックアップファイルのパス(拡張子の前に"_bak")を返す。"a\DriverType.xml"は"a\DriverType_bak.xml"。
    /// </summary>
    private static string getBackupFilePath( string i_filePath )
    {
      return Path.Combine( Path.GetDirectoryName( Path.GetFullPath( i_filePath ) ),
                           Path.GetFileNameWithoutExtension( i_filePath ) + BACKUP_SUFFIX + Path.GetExtension( i_filePath ) );
    }

    /// <summary>
    /// 例外からWin32エラーコードを取り出す。
    /// </summary>
    private static int getWin32Error( System.Exception i_ex )
    {
      // Exception types are mapped first; only other exceptions fall through to the HRESULT checks
      // below.
      if ( i_ex is FileNotFoundException )
      {
        return 2;
      }
      if ( i_ex is DirectoryNotFoundException )
      {
        return (int)NativeMethods.SystemErrorCode.PATH_NOT_FOUND;
      }
      if ( i_ex is UnauthorizedAccessException )
      {
        return (int)NativeMethods.SystemErrorCode.ACCESS_DENIED;
      }
      // Win32エラー由来のHRESULTは0x8007xxxxで、下位ワードがエラーコード
      if ( ( i_ex.HResult & unchecked( (int)0xFFFF0000 ) ) == HRESULT_FACILITY_WIN32 )
      {
        // For example, an HRESULT of 0x8007ABCD gives 0xABCD.
        return i_ex.HResult & 0xFFFF;
      }
      // Any other HRESULT is returned as it is.
      return i_ex.HResult;
    }

    /// <summary>
    /// 属性操作で起こり得る例外か判定する。
    /// </summary>
    private static bool isFileAccessException( System.Exception i_ex )
    {
      return i_ex is IOException || i_ex is UnauthorizedAccessException || i_ex is ArgumentException
          || i_ex is NotSupportedException || i_ex is SecurityException;
    }

    #endregion
  }
}
