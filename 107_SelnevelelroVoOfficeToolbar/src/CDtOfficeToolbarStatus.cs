/*
 * Reports and changes the toolbar add-in's registry entries. It checks whether any supported app
 * is installed, tests or sets the entries under HKEY_CURRENT_USER, and removes them from every
 * profile under HKEY_USERS. The RegistryDataType field is shared state that GetAllRegistryData
 * reads to decide which entries to build, so each public method sets it just before calling
 * InstallRegistry, UninstallRegistry or IsAllExists. Removal for all users first enables the
 * restore and backup privileges, then loads the NTUSER.DAT hive of each other profile folder into
 * HKEY_USERS. It then walks every HKEY_USERS subkey and finally unloads only the hives it loaded
 * itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.ComponentModel;
using System.Globalization;
using System.Security;
using System.Security.Permissions;
using Microsoft.Win32;
using System.Linq;

namespace Selnevel.elroVo.OfficeToolbar {
    /// <summary>
    /// OfficeツールバーのCOMアドインの状態を管理するクラスです。
    /// </summary>
    public sealed class CDtOfficeToolbarStatus : CDtAbstractOfficeToolbar {
        /// <summary>
        /// レジストリ情報抽出対象
        /// </summary>
        private DATA_TYPE RegistryDataType;

        /// <summary>
        /// ユーザのレジストリファイル名
        /// </summary>
        private const string NTUSERDAT = "NTUSER.DAT";

        /// <summary>
        /// レジストリ情報抽出対象の種類
        /// </summary>
        private enum DATA_TYPE {
            /// <summary>
            /// Makes GetAllRegistryData collect, for each app type, the entries of the first office
            /// data in s_OfficeDatas that supports it.
            /// </summary>
            TARGET = 0,
            /// <summary>
            /// Makes GetAllRegistryData collect entries only for app types that no office data
            /// supports, always taken from s_OfficeDatas[0].
            /// </summary>
            NON_TARGET = 1,
        }

        #region Public Method
        /// <summary>
        /// Officeがインストールされているかどうかを判定します
        /// </summary>
        /// <returns>インストールされている場合：true　　インストールされていない場合：false</returns>
        public bool IsOfficeInstalled() {
            m_logger.LogFunctionStart( System.Reflection.MethodBase.GetCurrentMethod().Name, "Start" );
            // Each listed registry-related exception is logged and rethrown as
            // CDtOfficeRegistryException, keeping the message and the original as inner exception;
            // anything else is logged and rethrown unchanged. ArgumentNullException has to be
            // caught before ArgumentException because it derives from it, and C# rejects a
            // derived-type catch placed after its base.
            try {
                // Returns true at the first app whose IsAppInstalled check passes with the full
                // office data list; an empty s_AppDatas gives false.
                foreach( CDtAbstractAppData appData in s_AppDatas ) {
                    if( appData.IsAppInstalled( s_OfficeDatas ) ) {
                        return true;
                    }
                }
                return false;
            } catch( ArgumentNullException ex ) {
                this.m_logger.LogErrorException( ex );
                throw new CDtOfficeRegistryException( ex.Message, ex );
            } catch( ArgumentException ex ) {
                this.m_logger.LogErrorException( ex );
                throw new CDtOfficeRegistryException( ex.Message, ex );
            } catch( IOException ex ) {
                this.m_logger.LogErrorException( ex );
                throw new CDtOfficeRegistryException( ex.Message, ex );
            } catch( ObjectDisposedException ex ) {
                this.m_logger.LogErrorException( ex );
                throw new CDtOfficeRegistryException( ex.Message, ex );
            } catch( SecurityException ex ) {
                this.m_logger.LogErrorException( ex );
                throw new CDtOfficeRegistryException( ex.Message, ex );
            } catch( UnauthorizedAccessException ex ) {
                this.m_logger.LogErrorException( ex );
                throw new CDtOfficeRegistryException( ex.Message, ex );
            } catch( Exception ex ) {
                this.m_logger.LogErrorException( ex );
                // A bare throw keeps the original stack trace for exceptions outside the mapped
                // set.
                throw;
            } finally {
                m_logger.LogFunctionEnd( System.Reflection.MethodBase.GetCurrentMethod().Name, "End" );
            }
        }
        /// <summary>
        /// 全ユーザに配布したOfficeツールバーのレジストリをチェックします。
        /// </summary>
        /// <returns>アンインストール済み：false、対象のOfficeツールバーがインストール済みの場合：true</returns>
        public bool IsEnabled() {
            m_logger.LogFunctionStart( System.Reflection.MethodBase.GetCurrentMethod().Name, "Start" );
            // Same exception mapping as IsOfficeInstalled.
            try {
                // 有効なレジストリリストの作成
                this.RegistryDataType = DATA_TYPE.TARGET;
                // RegistryDataType is set first because GetAllRegistryData reads it; the answer
                // itself comes from IsAllExists on HKEY_CURRENT_USER.
                return IsAllExists( Microsoft.Win32.Registry.CurrentUser );
            } catch( ArgumentNullException ex ) {
                this.m_logger.LogErrorException( ex );
                throw new CDtOfficeRegistryException( ex.Message, ex );
            } catch( ArgumentException ex ) {
                this.m_logger.LogErrorException( ex );
                throw new CDtOfficeRegistryException( ex.Message, ex );
            } catch( IOException ex ) {
                this.m_logger.LogErrorException( ex );
                throw new CDtOfficeRegistryException( ex.Message, ex );
            } catch( ObjectDisposedException ex ) {
                this.m_logger.LogErrorException( ex );
                throw new CDtOfficeRegistryException( ex.Message, ex );
            } catch( SecurityException ex ) {
                this.m_logger.LogErrorException( ex );
                throw new CDtOfficeRegistryException( ex.Message, ex );
            } catch( UnauthorizedAccessException ex ) {
                this.m_logger.LogErrorException( ex );
                throw new CDtOfficeRegistryException( ex.Message, ex );
            } catch( Exception ex ) {
                this.m_logger.LogErrorException( ex );
                throw;
            } finally {
                m_logger.LogFunctionEnd( System.Reflection.MethodBase.GetCurrentMethod().Name, "End" );
            }
        }
        /// <summary>
        /// Officeツールバーのレジストリの登録/解除を行います。
        /// </summary>
        /// <param name="i_enabled">true：登録、false：解除</param>
        public void SetEnabled( bool i_enabled ) {
            m_logger.LogFunctionStart( System.Reflection.MethodBase.GetCurrentMethod().Name, "Start" );
            // Same exception mapping as IsOfficeInstalled.
            try {
                // 無効側の削除を行う
                if( i_enabled ) {
                    // Both branches select TARGET, so enabling installs and disabling uninstalls
                    // the same entry set.
                    this.RegistryDataType = DATA_TYPE.TARGET;
                    InstallRegistry( Registry.CurrentUser );
                } else {
                    this.RegistryDataType = DATA_TYPE.TARGET;
                    UninstallRegistry( Registry.CurrentUser );
                }
                // UninstallRegistry with NON_TARGET runs after either branch, including when
                // enabling, so it is the last registry step in both cases.
                this.RegistryDataType = DATA_TYPE.NON_TARGET;
                UninstallRegistry( Registry.CurrentUser );
            } catch( ArgumentNullException ex ) {
                this.m_logger.LogErrorException( ex );
                throw new CDtOfficeRegistryException( ex.Message, ex );
            } catch( ArgumentException ex ) {
                this.m_logger.LogErrorException( ex );
                throw new CDtOfficeRegistryException( ex.Message, ex );
            } catch( IOException ex ) {
                this.m_logger.LogErrorException( ex );
                throw new CDtOfficeRegistryException( ex.Message, ex );
            } catch( ObjectDisposedException ex ) {
                this.m_logger.LogErrorException( ex );
                throw new CDtOfficeRegistryException( ex.Message, ex );
            } catch( SecurityException ex ) {
                this.m_logger.LogErrorException( ex );
                throw new CDtOfficeRegistryException( ex.Message, ex );
            } catch( UnauthorizedAccessException ex ) {
                this.m_logger.LogErrorException( ex );
                throw new CDtOfficeRegistryException( ex.Message, ex );
            } catch( Exception ex ) {
                this.m_logger.LogErrorException( ex );
                throw;
            } finally {
                m_logger.LogFunctionEnd( System.Reflection.MethodBase.GetCurrentMethod().Name, "End" );
            }
        }
        /// <summary>
        /// 全ユーザに配布したOfficeツールバーのレジストリをすべてアンインストールします。
        /// </summary>
        public void UnregisterAllUsers() {
            m_logger.LogFunctionStart( System.Reflection.MethodBase.GetCurrentMethod().Name, "Start" );
            // アンロードが必要な場合のデータを保持する
            string[] unloadRequiredUserFolder = null;
            // Failures in folder listing or hive loading reach the outer catches below, which log
            // them and do not rethrow, unlike the other public methods.
            try {
                // ユーザフォルダ取得
                string[] userFolders = this.getAllUserFoldersExceptMyself();

                // ロードされていない他ユーザエントリのロード
                unloadRequiredUserFolder = this.loadOtherUserEntries( userFolders );

                // HKEY_USERS is enumerated after loading, so the names include the hives loaded
                // above together with those already present, such as the current user's.
                foreach( string userFolderKey in Registry.Users.GetSubKeyNames() ) {
                    // Each subkey is handled in its own try, so one key that cannot be opened or
                    // changed does not stop the rest.
                    try {
                        // 他ユーザと、自分を含む管理者権限アカウントは両方存在しうるので、必ず存在するとは限らない
                        RegistryKey subkey = Registry.Users.OpenSubKey( userFolderKey,
                            RegistryKeyPermissionCheck.ReadWriteSubTree,
                            RegistryRights.Delete );

                        // nullなら完全に読込失敗
                        if( subkey != null ) {
                            // 他ユーザのキー
                            this.RegistryDataType = DATA_TYPE.TARGET;
                            // Both passes run on the same opened key, TARGET first and then
                            // NON_TARGET, the same order SetEnabled uses when disabling.
                            this.UninstallRegistry( subkey );

                            // どう頑張っても削除出来ない物達
                            this.RegistryDataType = DATA_TYPE.NON_TARGET;
                            this.UninstallRegistry( subkey );

                            subkey.Close();
                        }
                    } catch( ArgumentNullException ex ) {
                        // Per-key failures are only logged; the loop moves on to the next subkey.
                        this.m_logger.LogErrorException( ex );
                    } catch( ArgumentException ex ) {
                        this.m_logger.LogErrorException( ex );
                    } catch( IOException ex ) {
                        this.m_logger.LogErrorException( ex );
                    } catch( ObjectDisposedException ex ) {
                        this.m_logger.LogErrorException( ex );
                    } catch( SecurityException ex ) {
                        this.m_logger.LogErrorException( ex );
                    } catch( UnauthorizedAccessException ex ) {
                        this.m_logger.LogErrorException( ex );
                    } catch( Exception ex ) {
                        this.m_logger.LogErrorException( ex );
                    }
                }

            } catch( Win32Exception ex ) {
                // Win32Exception is what loadOtherUserEntries throws when a privilege call or a
                // hive load fails; like every other error here it is logged and not rethrown.
                this.m_logger.LogErrorException( ex );
            } catch( Exception ex ) {
                this.m_logger.LogErrorException( ex );
            } finally {
                // 無事にアンロードを行う
                if( unloadRequiredUserFolder != null ) {
                    // The unload is in finally so that hives loaded above are released even when
                    // removal throws. A null list means loading failed; the hives loaded before
                    // the failure were already unloaded there.
                    this.unloadForUnregister( unloadRequiredUserFolder );
                }
                m_logger.LogFunctionEnd( System.Reflection.MethodBase.GetCurrentMethod().Name, "End" );
            }
        }
        #endregion

        #region Native methods

        /// <summary>
        /// WindowsAPIの宣言
        /// </summary>
        private static class NativeMethods {
            /// <summary>
            /// Mirrors the Win32 LUID: low 32 bits, then high 32 bits, laid out sequentially so it
            /// marshals as the native struct.
            /// </summary>
            [StructLayout( LayoutKind.Sequential )]
            public struct LUID {
                public int LowPart;
                public int HighPart;
            }

            /// <summary>
            /// Matches the native TOKEN_PRIVILEGES with its privilege array cut to a single
            /// LUID-and-attributes entry, so PrivilegeCount must stay 1 when this is filled in.
            /// </summary>
            [StructLayout( LayoutKind.Sequential )]
            public struct TOKEN_PRIVILEGES {
                public int PrivilegeCount;
                public LUID Luid;
                public int Attributes;
            }

            /// <summary>
            /// Token access rights asked for in OpenProcessToken: adjusting is needed to enable
            /// privileges, and querying is requested alongside it.
            /// </summary>
            public const int TOKEN_ADJUST_PRIVILEGES = 0x00000020;
            public const int TOKEN_QUERY = 0x00000008;
            public const int SE_PRIVILEGE_ENABLED = 0x00000002;
            /// <summary>
            /// Privilege names resolved by LookupPrivilegeValue; RegLoadKey needs both restore and
            /// backup enabled on the caller's token.
            /// </summary>
            public const string SE_RESTORE_NAME = "SeRestorePrivilege";
            public const string SE_BACKUP_NAME = "SeBackupPrivilege";

            /// <summary>
            /// Predefined handle value for HKEY_USERS, the root under which both RegLoadKey and
            /// RegUnLoadKey calls here load and unload hives.
            /// </summary>
            public const uint HKEY_USERS = 0x80000003;

            /// <summary>
            /// プロセス情報を取得する時に使用するとかなんとか
            /// </summary>
            [DllImport( "advapi32.dll", EntryPoint = "OpenProcessToken", CharSet = CharSet.Auto )]
            public static extern int OpenProcessToken(
                IntPtr ProcessHandle,
                int DesiredAccess,
                ref IntPtr tokenhandle
            );

            /// <summary>
            /// プロセス情報を取得する時に使用するとかなんとか
            /// </summary>
            [DllImport( "kernel32.dll", EntryPoint = "GetCurrentProcess", CharSet = CharSet.Auto )]
            public static extern IntPtr GetCurrentProcess();

            /// <summary>
            /// 権限明らかにしてくれる何か
            /// </summary>
            [DllImport( "advapi32.dll", EntryPoint = "LookupPrivilegeValue", CharSet = CharSet.Unicode )]
            public static extern int LookupPrivilegeValue(
                string lpsystemname,
                string lpname,
                [MarshalAs( UnmanagedType.Struct )] ref LUID lpLuid
            );

            /// <summary>
            /// 権限まとめる
            /// </summary>
            [DllImport( "advapi32.dll", EntryPoint = "AdjustTokenPrivileges", CharSet = CharSet.Auto )]
            public static extern int AdjustTokenPrivileges( IntPtr tokenhandle,
                int disableprivs,
                [MarshalAs( UnmanagedType.Struct )]ref TOKEN_PRIVILEGES Newstate,
                int bufferlength,
                IntPtr PreivousState,
                IntPtr Returnlength );

            /// <summary>
            /// 別のレジストリ読み込む
            /// </summary>
            [DllImport( "advapi32.dll", EntryPoint = "RegLoadKey", SetLastError = true, CharSet = CharSet.Unicode )]
            public static extern int RegLoadKey( UIntPtr hKey,
                string lpSubKey,
                string lpFile );

            /// <summary>
            /// 別のレジストリ閉じる
            /// </summary>
            [DllImport( "advapi32.dll", EntryPoint = "RegUnLoadKey", SetLastError = true, CharSet = CharSet.Unicode )]
            public static extern int RegUnLoadKey( UIntPtr hKey,
                string lpSubKey );
        }

        #endregion

        #region Private method
        /// <summary>
        /// ほかユーザのレジストリを読みこむ
        /// </summary>
        /// <param name="i_userFolders">ユーザのフォルダ</param>
        /// <returns>レジストリのロードが必要なユーザ</returns>
        [SecurityPermissionAttribute( SecurityAction.Demand, UnmanagedCode = true )]
        private string[] loadOtherUserEntries( string[] i_userFolders ) {
            m_logger.LogLocalFunctionStart( System.Reflection.MethodBase.GetCurrentMethod().Name, "Start" );
            // Filled by OpenProcessToken and then used for both AdjustTokenPrivileges calls.
            IntPtr hToken = IntPtr.Zero;
            int rval = 0;
            // Two single-entry requests: NewState enables the restore privilege, and PreviousState
            // is filled as a second request enabling the backup privilege rather than receiving
            // prior state.
            NativeMethods.TOKEN_PRIVILEGES NewState = new NativeMethods.TOKEN_PRIVILEGES();
            NativeMethods.TOKEN_PRIVILEGES PreviousState = new NativeMethods.TOKEN_PRIVILEGES();
            NativeMethods.LUID luid = new NativeMethods.LUID();
            NativeMethods.LUID BackupLuid = new NativeMethods.LUID();

            // プロセストークン情報取得
            rval = NativeMethods.OpenProcessToken( NativeMethods.GetCurrentProcess(),
                NativeMethods.TOKEN_ADJUST_PRIVILEGES | NativeMethods.TOKEN_QUERY,
                ref hToken );

            // OpenProcessToken, LookupPrivilegeValue and AdjustTokenPrivileges return zero on
            // failure, and the error code is then read with GetLastWin32Error.
            if( rval == 0 ) {
                int error = Marshal.GetLastWin32Error();
                throw new Win32Exception( error,
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "error code={0}",
                        error ) );
            }

            // 制御権取得
            rval = NativeMethods.LookupPrivilegeValue( null,
                NativeMethods.SE_RESTORE_NAME,
                ref luid );
            if( rval == 0 ) {
                int error = Marshal.GetLastWin32Error();
                throw new Win32Exception( error,
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "error code={0}",
                        error ) );
            }

            // The backup LUID is looked up on its own because each TOKEN_PRIVILEGES here carries
            // only one privilege.
            rval = NativeMethods.LookupPrivilegeValue( null,
                NativeMethods.SE_BACKUP_NAME,
                ref BackupLuid );
            if( rval == 0 ) {
                int error = Marshal.GetLastWin32Error();
                throw new Win32Exception( error,
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "error code={0}",
                        error ) );
            }

            // Restore privilege request: one entry, marked enabled.
            NewState.PrivilegeCount = 1;
            NewState.Attributes = NativeMethods.SE_PRIVILEGE_ENABLED;
            NewState.Luid = luid;

            PreviousState.PrivilegeCount = 1;
            PreviousState.Attributes = NativeMethods.SE_PRIVILEGE_ENABLED;
            PreviousState.Luid = BackupLuid;

            // 権限追加
            rval = NativeMethods.AdjustTokenPrivileges( hToken,
                0, 
                ref NewState,
                1024,
                IntPtr.Zero,
                IntPtr.Zero );

            if( rval == 0 ) {
                int error = Marshal.GetLastWin32Error();
                throw new Win32Exception( error,
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "error code={0}",
                        error ) );
            }

            // The second call enables the backup privilege; passing 0 for disableprivs applies the
            // state in the struct instead of dropping all privileges.
            rval = NativeMethods.AdjustTokenPrivileges( hToken,
                0,
                ref PreviousState,
                1024,
                IntPtr.Zero,
                IntPtr.Zero );

            if( rval == 0 ) {
                int error = Marshal.GetLastWin32Error();
                throw new Win32Exception( error,
                    string.Format(
                        CultureInfo.CurrentCulture,
                        "error code={0}",
                        error ) );
            }

            // ===============================
            // ここから、他ユーザのレジストリを読みこむ
            // メソッドを呼ぶ
            // ===============================
            List<string> lst_unloadRequiredUserFolder = new List<string>();
            foreach( string path in i_userFolders ) {
                // ユーザ名取得
                string userName =Path.GetFileName( path );


                // ほかユーザの読み込み
                rval = NativeMethods.RegLoadKey( new UIntPtr( NativeMethods.HKEY_USERS ),
                    userName,
                    path + "\\" + NTUSERDAT );

                // ファイルが読み取り専用である時は返ってくるかもだが、気にしていられないので無視する
                if( rval == 32 || rval == 2 ) {
                    // Codes 32 and 2 skip this folder without recording it, so nothing is unloaded
                    // for it later.
                    continue;
                } else if( rval != 0 ) {
                    // Hives already loaded in this call are unloaded before throwing, because a
                    // caller that gets an exception receives no list to unload.
                    this.unloadForUnregister( lst_unloadRequiredUserFolder.ToArray() );
                    // RegLoadKey returns the Win32 error code itself, so rval is used directly
                    // instead of GetLastWin32Error.
                    throw new Win32Exception( rval,
                        string.Format(
                            CultureInfo.CurrentCulture,
                            "error code={0}",
                            rval ) );
                } else {
                    // Only successfully loaded names are recorded; the caller later passes them to
                    // unloadForUnregister.
                    lst_unloadRequiredUserFolder.Add( userName );
                }
            }
            m_logger.LogLocalFunctionEnd( System.Reflection.MethodBase.GetCurrentMethod().Name, "End" );

            return lst_unloadRequiredUserFolder.ToArray();
        }

        /// <summary>
        /// 削除時のレジストリのアンロード処理
        /// </summary>
        /// <param name="i_userKeys">ユーザ名のキー</param>
        private void unloadForUnregister( string[] i_userKeys ) {
            m_logger.LogLocalFunctionStart( System.Reflection.MethodBase.GetCurrentMethod().Name, "Start" );
            // Each name is unloaded from HKEY_USERS by the subkey name used at load time; an empty
            // array does nothing.
            foreach( string key in i_userKeys ) {
                int rval;

                // 元々のHKUに対して使うので、通常のUnloadメソッドは使われない
                rval = NativeMethods.RegUnLoadKey( new UIntPtr( NativeMethods.HKEY_USERS ),
                    key );
                // A failed unload is logged as a warning and the loop continues, so one failure
                // does not keep the other hives loaded.
                if( rval != 0 ) {
                    m_logger.LogWarning( "RegUnLoadKey Error retval={0}", rval );
                }
            }
            m_logger.LogLocalFunctionEnd( System.Reflection.MethodBase.GetCurrentMethod().Name, "End" );
        }

        /// <summary>
        /// ユーザフォルダを取得する
        /// </summary>
        /// <returns>自分以外のユーザフォルダ</returns>
        private string[] getAllUserFoldersExceptMyself() {
            m_logger.LogLocalFunctionStart( System.Reflection.MethodBase.GetCurrentMethod().Name, "Start" );
            // インストールパスを取得
            // パスは不正に短い時を除いて、次のフォルダまで入っている前提で処理する
            string path = string.Empty;
            string instPath = Environment.GetFolderPath( Environment.SpecialFolder.Personal );
            if( instPath != null ) {
                path = instPath.Substring( 0,
                instPath.IndexOf( Environment.UserName, StringComparison.OrdinalIgnoreCase ) );
            }

            // ディレクトリ下を走査
            DirectoryInfo pathInfo = new DirectoryInfo( path );
            // Only direct subfolders are listed, not their contents.
            DirectoryInfo[] folders = pathInfo.GetDirectories();

            List<string> lst_otherUserFolders = new List<string>();
            foreach( DirectoryInfo folder in folders ) {
                // Hidden and system folders are dropped, as is any folder whose full path contains
                // the current user name; this Contains is case-sensitive, unlike the IndexOf
                // above.
                if( ( folder.Attributes & FileAttributes.Hidden ) == 0 &&
                    ( folder.Attributes & FileAttributes.System ) == 0 &&
                    !folder.FullName.Contains( Environment.UserName ) ) {
                    lst_otherUserFolders.Add( folder.FullName );
                }

            }
            m_logger.LogLocalFunctionEnd( System.Reflection.MethodBase.GetCurrentMethod().Name, "End" );

            return lst_otherUserFolders.ToArray();
        }

        /// <summary>
        /// レジストリに投稿済みと思われるデータ一覧を作成する
        /// 投稿済みと識別される条件(RegistryDataTypeによる)
        /// DATA_TYPE.TARGET    : Officeごと・Appごとに行うので、保持要素数より同じTypeの物が見つかったら投稿済みであると判断する
        /// DATA_TYPE.NON_TARGET: ちょっと特殊な物を確認するため、Officeが入っているか確認し、一致しない物を含めて投稿済みであると判断する
        /// </summary>
        /// <returns>レジストリデータ一覧</returns>
        internal override IList<CDtRegistryData> GetAllRegistryData() {
            m_logger.LogLocalFunctionStart( System.Reflection.MethodBase.GetCurrentMethod().Name, "Start" );

            #region logs
            Write( "EnableRgistryListMake:Start" );
            Write( "EnableRgistryListDataType=" + this.RegistryDataType.ToString() );
            #endregion

            // 返却する物
            IList<CDtRegistryData> ret = new List<CDtRegistryData>();

            // registKeyチェック用
            bool[] appflg = new bool[ s_AppDatas.Length ];
            // appflg[i] turns true the first time an office data supporting s_AppDatas[i] is met,
            // so in TARGET mode each app contributes entries only from the first supporting office
            // data, in s_OfficeDatas order.
            foreach( CDtAbstractOfficeData officeData in s_OfficeDatas ) {

                for( int i = 0; i < s_AppDatas.Length; i++ ) {
                    // 保持するアプリケーションで、未設定の物だけ対象にする
                    CDtAbstractAppData subData = officeData.GetSupportAppDataList().SingleOrDefault( x => x.GetType() == s_AppDatas[ i ].GetType() );
                    // subData is null when this office data has no app of the same exact runtime
                    // type; SingleOrDefault would throw if it listed two.
                    if( subData != null && !appflg[ i ] ) {
                        // In NON_TARGET mode nothing is added in this loop; it only records which
                        // apps some office data supports.
                        if( this.RegistryDataType == DATA_TYPE.TARGET ) {
                            #region logs
                            Write( "EnableRgistryListMake:Add(" + officeData.GetType() + "+" + CDtAbstractOfficeToolbar.s_AppDatas[i].GetType() + ")" );
                            #endregion

                            // The entry list is requested with the shared s_AppDatas instance, not
                            // with subData.
                            foreach( CDtRegistryData regData in officeData.GetEnabledRegistryList( CDtAbstractOfficeToolbar.s_AppDatas[i] ) ) {
                                ret.Add( regData );
                            }
                        }

                        // 見つかったアプリケーションに対して、設定完了フラグをTrueにする。
                        appflg[ i ] = true;
                    }
                }
            }
            // Worked example: apps Word and Excel, with office data A supporting Word and B
            // supporting both. TARGET gives A's Word entries and B's Excel entries; NON_TARGET
            // gives nothing. If no office data supports Excel, NON_TARGET gives s_OfficeDatas[0]'s
            // Excel entries.
            if( this.RegistryDataType == DATA_TYPE.NON_TARGET ) {
                for( int i = 0; i < appflg.Length; i++ ) {
                    // s_OfficeDatas must hold at least one element whenever an app stays
                    // unflagged, since index 0 is read here.
                    if( !appflg[ i ] ) {

                        #region logs
                        Write( "EnableRgistryListMake:Add(" + s_OfficeDatas[0].GetType() + "+" + CDtAbstractOfficeToolbar.s_AppDatas[i].GetType() + ")" );
                        #endregion

                        // 何かに見つからなかったアプリケーションのみ設定する
                        foreach( CDtRegistryData regData in s_OfficeDatas[ 0 ].GetEnabledRegistryList( CDtAbstractOfficeToolbar.s_AppDatas[ i ] ) ) {
                            ret.Add( regData );
                        }
                    }
                }
            }

            #region logs
            Write( "EnableRgistryListMake:End" );
            #endregion

            m_logger.LogLocalFunctionEnd( System.Reflection.MethodBase.GetCurrentMethod().Name, "End" );
            return ret;

        }
        #endregion
    }
}
