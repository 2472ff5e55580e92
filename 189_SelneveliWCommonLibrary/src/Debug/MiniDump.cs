using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Diagnostics;
using System.Reflection;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Common.Library.Debug
{
  /// <summary>
  /// ミニダンプを出力するクラスです（デバッグ用）
  /// </summary>
  public static class MiniDump
  {
    #region 定数

    /// <summary>
    /// ミニダンプ出力オプション
    /// </summary>
    [Flags]
    enum Option : uint
    {
      /// <summary>
      /// These values are passed unchanged to MiniDumpWriteDump as its dump-type flags. Normal (0)
      /// adds no optional data.
      /// </summary>
      Normal = 0x00000000,
      /// <summary>分析に必要な情報 数MB以下</summary>
      WithDataSegs = 0x00000001,
      /// <summary>異様に大きい フルメモリダンプ</summary>
      WithFullMemory = 0x00000002,
      /// <summary>異様に大きいハンドル関係の情報も含める</summary>
      WithHandleData = 0x00000004,
      FilterMemory = 0x00000008,
      ScanMemory = 0x00000010,
      /// <summary>デフォルトでは除外されるモジュールも含める</summary>
      WithUnloadedModules = 0x00000020,
      WithIndirectlyReferencedMemory = 0x00000040,
      /// <summary>ファイルパスを除去</summary>
      FilterModulePaths = 0x00000080,
      /// <summary>muduleList の全スレッドの情報も含める</summary>
      WithProcessThreadData = 0x00000100,
      WithPrivateReadWriteMemory = 0x00000200,
      WithoutOptionalData = 0x00000400,
      WithFullMemoryInfo = 0x00000800,
      WithThreadInfo = 0x00001000,
      /// <summary>Module の詳細情報</summary>
      WithCodeSegs = 0x00002000,
      WithoutAuxiliaryState = 0x00004000,
      /// <summary>デバッグ用の AuxiliaryState の情報も含める 通常は不要</summary>
      WithFullAuxiliaryState = 0x00008000,
      /// <summary>デバッグ用の write-copy ページの情報も含める</summary>
      WithPrivateWriteCopyMemory = 0x00010000,
      IgnoreInaccessibleMemory = 0x00020000,
      /// <summary>
      /// ValidTypeFlags is the mask of all flags above, not a dump type of its own.
      /// </summary>
      ValidTypeFlags = 0x0003ffff,
    };

    /// <summary>
    /// 構造化例外の付加情報の有無
    /// </summary>
    enum ExceptionInfo
    {
      /// <summary>
      /// Present asks Write to attach the current exception pointers when there are any.
      /// </summary>
      None = 0,
      Present = 1,
    }
    #endregion

    #region メンバ変数

    /// <summary> ロガー </summary>
    private static CIwLogger s_logger;
    private const string MODULE_ID = "IWLCommonLib";

    #endregion

    #region メンバ関数

    /// <summary>
    /// ミニダンプを出力する。
    /// </summary>
    /// <remarks>
    /// 出力先はテンポラリディレクトリとし、出力オプションと上限数はEXEと同じディレクトリに配置されているINIファイルの設定に基づいて決定する。<br />
    /// INIファイルの設定は以下のとおり。<br />
    /// [Dump]<br />
    /// Option= 0～1023 ミニダンプ生成時の付加オプションを指定する。付加オプションは以下を加算した値を指定すること。<br />
    /// WithDataSegs                   (0x00000001) 数MB以下の分析に必要な情報を含める。<br />
    /// WithFullMemory                 (0x00000002) 異様に大きいフルメモリダンプを含める。<br />
    /// WithHandleData                 (0x00000004) 異様に大きいハンドル関係の情報も含める。<br />
    /// WithUnloadedModules            (0x00000020) デフォルトでは除外されるモジュールも含める。<br />
    /// FilterModulePaths              (0x00000080) ファイルパスを削除する。<br />
    /// WithProcessThreadData          (0x00000100) muduleList のモジュールの情報も含める。<br />
    /// WithoutOptionalData            (0x00000400) exeなどのバイナリ情報を含めない。<br />
    /// WithFullMemoryInfo             (0x00000800) Memory Info リストを含める。<br />
    /// WithThreadInfo                 (0x00001000) Thread Info リストを含める。<br />
    /// WithCodeSegs                   (0x00002000) Module の詳細情報を含める。<br />
    /// WithFullAuxiliaryState         (0x00008000) デバッグ用の AuxiliaryState の情報を含める ※通常は不要。<br />
    /// WithPrivateWriteCopyMemory     (0x00010000) デバッグ用の write-copy ページの情報を含める。<br />
    /// [Dump]<br />
    /// Count= 2 ～ ミニダンプの出力上限数を指定する。<br />
    /// </remarks>
    /// <exception cref="T:System.Security.Permissions.SecurityPermission">こ
    /// のメソッドの直接の呼び出し側に、認証が要求されていないマネージ コードを呼
    /// び出す無制限の許可がないことを示しています。</exception>
    [SecurityPermission( SecurityAction.Demand )]
    public static string Write()
    {
      // For "app\tool.exe", the INI is "app\tool.ini" and dumps go to the temp folder as "tool",
      // four digits, then ".dmp".
      string fileName = Process.GetCurrentProcess().MainModule.FileName;
      string dir = Path.GetDirectoryName( fileName );
      string fileNameWithoutExtension = Path.GetFileNameWithoutExtension( fileName );
      return Write( dir, fileNameWithoutExtension );
    }

    /// <summary>
    /// ミニダンプを出力する。
    /// </summary>
    /// <param name="i_fileNameWithoutExtension">ファイル名(拡張子抜)</param>
    /// <remarks>
    /// 出力先はテンポラリディレクトリとし、出力オプションと上限数はEXEと同じディレクトリに配置されているINIファイルの設定に基づいて決定する。<br />
    /// INIファイルの設定は以下のとおり。<br />
    /// [Dump]<br />
    /// Option= 0～1023 ミニダンプ生成時の付加オプションを指定する。付加オプションは以下を加算した値を指定すること。<br />
    /// WithDataSegs                   (0x00000001) 数MB以下の分析に必要な情報を含める。<br />
    /// WithFullMemory                 (0x00000002) 異様に大きいフルメモリダンプを含める。<br />
    /// WithHandleData                 (0x00000004) 異様に大きいハンドル関係の情報も含める。<br />
    /// WithUnloadedModules            (0x00000020) デフォルトでは除外されるモジュールも含める。<br />
    /// FilterModulePaths              (0x00000080) ファイルパスを削除する。<br />
    /// WithProcessThreadData          (0x00000100) muduleList のモジュールの情報も含める。<br />
    /// WithoutOptionalData            (0x00000400) exeなどのバイナリ情報を含めない。<br />
    /// WithFullMemoryInfo             (0x00000800) Memory Info リストを含める。<br />
    /// WithThreadInfo                 (0x00001000) Thread Info リストを含める。<br />
    /// WithCodeSegs                   (0x00002000) Module の詳細情報を含める。<br />
    /// WithFullAuxiliaryState         (0x00008000) デバッグ用の AuxiliaryState の情報を含める ※通常は不要。<br />
    /// WithPrivateWriteCopyMemory     (0x00010000) デバッグ用の write-copy ページの情報を含める。<br />
    /// [Dump]<br />
    /// Count= 2 ～ ミニダンプの出力上限数を指定する。<br />
    /// </remarks>
    /// <exception cref="T:System.Security.Permissions.SecurityPermission">こ
    /// のメソッドの直接の呼び出し側に、認証が要求されていないマネージ コードを呼
    /// び出す無制限の許可がないことを示しています。</exception>
    [SecurityPermission( SecurityAction.Demand )]
    public static string Write( string i_fileNameWithoutExtension )
    {
      return Write( Path.GetDirectoryName( Process.GetCurrentProcess().MainModule.FileName ), i_fileNameWithoutExtension );
    }

    /// <summary>
    /// ミニダンプを出力する。
    /// </summary>
    /// <param name="i_dir">INIファイルのディレクトリ</param>
    /// <param name="i_fileNameWithoutExtension">ファイル名(拡張子抜)</param>
    /// <remarks>
    /// 出力先はテンポラリディレクトリとし、出力オプションと上限数はEXEと同じディレクトリに配置されているINIファイルの設定に基づいて決定する。<br />
    /// INIファイルの設定は以下のとおり。<br />
    /// [Dump]<br />
    /// Option= 0～1023 ミニダンプ生成時の付加オプションを指定する。付加オプションは以下を加算した値を指定すること。<br />
    /// WithDataSegs                   (0x00000001) 数MB以下の分析に必要な情報を含める。<br />
    /// WithFullMemory                 (0x00000002) 異様に大きいフルメモリダンプを含める。<br />
    /// WithHandleData                 (0x00000004) 異様に大きいハンドル関係の情報も含める。<br />
    /// WithUnloadedModules            (0x00000020) デフォルトでは除外されるモジュールも含める。<br />
    /// FilterModulePaths              (0x00000080) ファイルパスを削除する。<br />
    /// WithProcessThreadData          (0x00000100) muduleList のモジュールの情報も含める。<br />
    /// WithoutOptionalData            (0x00000400) exeなどのバイナリ情報を含めない。<br />
    /// WithFullMemoryInfo             (0x00000800) Memory Info リストを含める。<br />
    /// WithThreadInfo                 (0x00001000) Thread Info リストを含める。<br />
    /// WithCodeSegs                   (0x00002000) Module の詳細情報を含める。<br />
    /// WithFullAuxiliaryState         (0x00008000) デバッグ用の AuxiliaryState の情報を含める ※通常は不要。<br />
    /// WithPrivateWriteCopyMemory     (0x00010000) デバッグ用の write-copy ページの情報を含める。<br />
    /// [Dump]<br />
    /// Count= 2 ～ ミニダンプの出力上限数を指定する。<br />
    /// </remarks>
    /// <exception cref="T:System.Security.Permissions.SecurityPermission">こ
    /// のメソッドの直接の呼び出し側に、認証が要求されていないマネージ コードを呼
    /// び出す無制限の許可がないことを示しています。</exception>
    private static string Write( string i_dir, string i_fileNameWithoutExtension )
    {
      string className = MethodInfo.GetCurrentMethod().DeclaringType.Name;
      string methodName = MethodInfo.GetCurrentMethod().Name;

      // The logger is fetched again on every call.
      s_logger = CIwLogManager.GetLogger( MODULE_ID );
      s_logger.LogFunctionStart( $"{className}.{methodName}" );

      string iniFilePath = Path.Combine( i_dir, i_fileNameWithoutExtension + ".ini" );

      // These defaults apply when the INI is missing (option 0, at most 2 dumps), and the same
      // values are passed as defaults for missing keys.
      int miniOption = 0;
      string outputDir = Path.GetTempPath();
      int mdCounter = 2;
      //iniファイルが存在した場合の共通処理
      string mdFile = "";
      bool exist = File.Exists( iniFilePath );
      if ( exist )
      {
        // オプション取得
        miniOption = Rendering.NativeMethods.GetPrivateProfileInt( "Dump", "Option", 0, iniFilePath );
        mdCounter = Rendering.NativeMethods.GetPrivateProfileInt( "Dump", "Count", 2, iniFilePath );
      }

      try
      {
        // 出力先ディレクトリで最終ファイルの日付取得し２件以上は無い場合は削除する
        DirectoryInfo di = new DirectoryInfo( outputDir );
        // The pattern is a prefix match, so "tool*.dmp" also picks up dumps of another program
        // whose name starts with "tool".
        FileInfo[] files = di.GetFiles( i_fileNameWithoutExtension + "*.dmp" );

        //ダンプファイルがミニダンプ出力上限数以上の場合、古い方から削除する。
        Array.Sort( files, delegate ( FileInfo x, FileInfo y ) { return x.LastWriteTime.CompareTo( y.LastWriteTime ); } );
        // Only the oldest file is removed per call. With Count=2 and two dumps present, one is
        // deleted and one written, leaving two.
        if ( files.Length >= mdCounter )
        {
          s_logger.LogWarning( "DeleteFile:filePath={0}", files[0].FullName );
          files[0].Delete();
        }

        // ファイル名の重複時は4桁のランダム値を付加し回避する
        Random r = new Random();
        int value = r.Next();
        // This takes the four leading decimal digits of a non-negative random int, so 1234567890
        // gives "1234" and "tool1234.dmp".
        mdFile = Path.Combine( outputDir, i_fileNameWithoutExtension + value.ToString( CultureInfo.InvariantCulture ).Substring( 0, 4 ) + ".dmp" );
        // New values are drawn until the name is unused, so an existing dump is never overwritten.
        while ( File.Exists( mdFile ) )
        {
          value = r.Next();
          mdFile = Path.Combine( outputDir, i_fileNameWithoutExtension + value.ToString( CultureInfo.InvariantCulture ).Substring( 0, 4 ) + ".dmp" );
        }

        // 出力オプション設定
        Option oOption = (Option)checked( (uint)miniOption );

        // ミニダンプ出力中にファイルを開かれないように開かれないようにFileAccess.Writeを指定し、ファイルストリームを作成
        using ( FileStream fs = new FileStream( mdFile, FileMode.Create, FileAccess.ReadWrite, FileShare.Write ) )
        {
          // プロセスのダンプを出力する
          ExceptionInfo exInfo = ExceptionInfo.Present;
          // The checked cast above throws OverflowException for a negative INI Option. Like every
          // failure here, it is caught and logged rather than rethrown.
          MiniDump.Write( fs.SafeFileHandle, oOption, exInfo );
        }
        return mdFile;
      }
      catch ( System.Exception ex )
      {
        // The caller gets an empty string if the failure came before a file name was chosen, and
        // the chosen path otherwise.
        if ( s_logger != null )
        {
          s_logger.LogErrorException( ex );
        }
      }
      finally
      {
        if ( s_logger != null )
        {
          s_logger.LogFunctionEnd( $"{className}.{methodName}", "rt={0},iniFileExist={1}", new object[] { mdFile, exist } );
        }
      }
      return mdFile;
    }

    /// <summary>
    /// プロセスのダンプを出力する。
    /// </summary>
    /// <param name="fileHandle">出力対象のファイルハンドル</param>
    /// <param name="options">出力オプション</param>
    /// <param name="exceptionInfo">例外の情報</param>
    /// <returns>ダンプ出力に成功した場合はtrue</returns>
    /// <exception cref="T:System.Security.Permissions.SecurityPermission">こ
    /// のメソッドの直接の呼び出し側に、認証が要求されていないマネージ コードを呼
    /// び出す無制限の許可がないことを示しています。</exception>
    [SecurityPermission( SecurityAction.Demand )]
    static bool Write( System.Runtime.InteropServices.SafeHandle fileHandle,
            Option options, ExceptionInfo exceptionInfo )
    {
      Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();

      // This handle and id belong to the current process, so the dump is of the process itself.
      IntPtr processHandle = currentProcess.Handle;
      uint processId = (uint)currentProcess.Id;

      NativeMethods.MiniDumpExceptionInformation exceptionParam;
      // The dump's exception context is taken from the calling thread.
      exceptionParam.ThreadId = NativeMethods.GetCurrentThreadId();
      // ClientPointers false tells the writer that the exception pointers are in this process's
      // own memory.
      exceptionParam.ClientPointers = false;
      exceptionParam.ExceptionPointers = IntPtr.Zero;
      if ( exceptionInfo == ExceptionInfo.Present )
      {
        // Marshal.GetExceptionPointers returns zero when no exception is being handled, so Present
        // alone does not guarantee exception data.
        exceptionParam.ExceptionPointers = Marshal.GetExceptionPointers();
      }

      bool writeResult = false;
      // With no exception pointers, the native call gets a null exception parameter instead of a
      // struct holding a zero pointer.
      if ( exceptionParam.ExceptionPointers == IntPtr.Zero )
      {
        writeResult = NativeMethods.MiniDumpWriteDump( processHandle, processId,
          fileHandle, (uint)options,
          IntPtr.Zero, IntPtr.Zero, IntPtr.Zero );
      }
      else
      {
        writeResult = NativeMethods.MiniDumpWriteDump( processHandle, processId,
            fileHandle, (uint)options,
            ref exceptionParam, IntPtr.Zero, IntPtr.Zero );
      }

      return writeResult;
    }

    #endregion
  }
}
