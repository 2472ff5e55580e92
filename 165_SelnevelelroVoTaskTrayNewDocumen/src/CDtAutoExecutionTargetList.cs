/*
 * Keeps the registered auto-execution targets behind one static lock that every instance shares,
 * so no two list instances run their guarded code at the same time. Entries are matched in three
 * ways: Suspend, Start and both UpdateSettings overloads look for the same object reference; the
 * folder-path lookups compare FolderPath ordinally ignoring case and return the first entry in
 * insertion order; GetIndex, RemoveTarget, Contains and the target overload of
 * GetAutoExecutionTarget need both the folder path and the auto-execution type to match. A folder
 * that is not registered answers None, null, or suspended. The TargetList getter returns a new
 * list of the same target objects, so changing that list leaves membership alone, but changing an
 * entry's properties changes the stored target.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionTargetManager
{
    /// <summary>
    /// 自動実行設定リストのクラス。
    /// </summary>
    public class CDtAutoExecutionTargetList
    {
        /// <summary>
        /// ロック用オブジェクト
        /// </summary>
        private static object s_lockObject = new object();

        /// <summary>
        /// 自動実行設定リスト。
        /// </summary>
        private IList<CDtAutoExecutionTarget> m_targetList;

        /// <summary>
        /// 自動実行設定リストのコピー。
        /// </summary>
        [XmlArrayItem( typeof( CDtAutoExecutionTarget ) )]
        public IList<CDtAutoExecutionTarget> TargetList
        {
            get
            {
                lock( s_lockObject )
                {
                    // IList型のままだとシリアライズ、デシリアライズできない。
                    // 回避できるような処理を追加したくない。
                    // このため、コピーしてリストを返す。
                    IList<CDtAutoExecutionTarget> autoExecList = new List<CDtAutoExecutionTarget>();
                    // Copying under the lock keeps a concurrent AddTarget or RemoveTarget from
                    // changing m_targetList while the enumerator walks it.
                    foreach( CDtAutoExecutionTarget autoExecTarget in this.m_targetList )
                    {
                        autoExecList.Add( autoExecTarget );
                    }

                    return autoExecList;
                }
            }
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtAutoExecutionTargetList()
        {
            // The list starts empty and is never reassigned, so the other members never meet a
            // null m_targetList.
            this.m_targetList = new List<CDtAutoExecutionTarget>();
        }

        /// <summary>
        /// 自動実行設定リストに任意の自動実行設定を追加する
        /// </summary>
        /// <param name="target">追加する自動実行設定</param>
        public void AddTarget( CDtAutoExecutionTarget target )
        {
            lock( s_lockObject )
            {
                // No duplicate check is made: adding a second target with the same folder and type
                // keeps both, and folder lookups then return the earlier one; callers can test
                // with Contains first. The target must not be null, because lookups read
                // FolderPath of every entry they pass.
                this.m_targetList.Add( target );
            }
        }

        /// <summary>
        /// 自動実行設定リストから指定した自動実行設定を削除する
        /// </summary>
        /// <param name="target">自動実行設定</param>
        public void RemoveTarget( CDtAutoExecutionTarget target )
        {
            lock( s_lockObject )
            {
                // Removal matches by folder path and type, not by reference, so the entry removed
                // may be another instance. Example: with a stored Print target for "\\A", removing
                // a new Print target for "\\a" removes the stored one, since case is ignored.
                // Running GetIndex inside this lock keeps the index valid for RemoveAt.
                int index = this.GetIndex( target );
                if( index != -1 )
                {
                    this.m_targetList.RemoveAt( index );
                }
            }
        }

        /// <summary>
        /// 自動実行設定リストから指定した自動実行を一時停止状態にする
        /// </summary>
        /// <param name="target">自動実行設定</param>
        public void SuspendTarget( CDtAutoExecutionTarget target )
        {

            lock( s_lockObject )
            {
                // 参照が一致するインスタンスが見つからないことは考えにくいので特に例外を出すなどはしない
                foreach( CDtAutoExecutionTarget registeredTarget in this.m_targetList )
                {
                    // This is a reference comparison, so a separate object with the same folder
                    // and type does not match and the call changes nothing. The loop does not stop
                    // at the first match.
                    if( registeredTarget == target )
                    {
                        registeredTarget.IsSuspended = true;
                    }
                }
            }
        }

        /// <summary>
        /// 自動実行設定リストから指定した自動実行を一時停止状態から開始状態にする
        /// </summary>
        /// <param name="target">自動実行設定</param>
        public void StartTarget( CDtAutoExecutionTarget target )
        {
            lock( s_lockObject )
            {
                // 参照が一致するインスタンスが見つからないことは考えにくいので特に例外を出すなどはしない
                foreach( CDtAutoExecutionTarget registeredTarget in this.m_targetList )
                {
                    // Same reference match as SuspendTarget; clearing the flag makes
                    // GetIsSuspendedStatus report false for that folder if this is its first
                    // entry.
                    if( registeredTarget == target )
                    {
                        registeredTarget.IsSuspended = false;
                    }
                }
            }
        }

        // 印刷設定定情報更新
        /// <summary>
        /// 自動実行設定リストから渡された印刷設定で指定したフォルダの印刷設定を新しくする
        /// </summary>
        /// <param name="target">自動実行設定</param>
        /// <param name="i_printSettings">自動実行印刷設定。</param>
        public void UpdateSettings( CDtAutoExecutionTarget target, CDtAutoExecutionPrintSettings i_printSettings )
        {
            lock( s_lockObject )
            {
                foreach( CDtAutoExecutionTarget registeredTarget in this.m_targetList )
                {
                    // Only the settings object is replaced; AutoExecutionType keeps its value, and
                    // the same reference rule as SuspendTarget applies.
                    if( registeredTarget == target )
                    {
                        registeredTarget.PrintSettings = i_printSettings;
                    }
                }
            }
        }

        // PDF変換設定情報更新
        /// <summary>
        /// 自動実行設定リストから渡されたPDF変換設定で指定したフォルダのPDF変換設定を新しくする
        /// </summary>
        /// <param name="target">自動実行設定</param>
        /// <param name="i_convertPdftSettings">自動実行PDF変換設定。</param>

        public void UpdateSettings( CDtAutoExecutionTarget target, CDtAutoExecutionConvertPdfSettings i_convertPdftSettings )
        {
            lock( s_lockObject )
            {
                foreach( CDtAutoExecutionTarget registeredTarget in this.m_targetList )
                {
                    // Mirrors the print overload, replacing only ConvertPdfSettings on the entry
                    // that is the same object as target.
                    if( registeredTarget == target )
                    {
                        registeredTarget.ConvertPdfSettings = i_convertPdftSettings;
                    }
                }
            }
        }

        /// <summary>
        /// 自動実行設定リストから指定したフォルダの自動実行種別を取得する
        /// </summary>
        /// <param name="i_folderPath">フォルダパス(イベントの発生順で登録されているか確認する)</param>
        /// <returns>自動実行種別</returns>
        public DtAutoExecutionType GetAutoExecutionType( string i_folderPath )
        {
            lock( s_lockObject )
            {
                // A null or empty folder gives None without scanning the list.
                if( string.IsNullOrEmpty( i_folderPath ) )
                {
                    return DtAutoExecutionType.None;
                }

                foreach( CDtAutoExecutionTarget autoExecTarget in this.m_targetList )
                {
                    // Only the folder is compared, so if a folder has both a Print and a
                    // ConvertPdf entry, the type of whichever was added first is returned.
                    if( autoExecTarget.FolderPath.Equals( i_folderPath, System.StringComparison.OrdinalIgnoreCase ) )
                    {
                        return autoExecTarget.AutoExecutionType;
                    }
                }
            }

            // Reached when no entry has the folder, so an unregistered folder reads as None.
            return DtAutoExecutionType.None;
        }

        /// <summary>
        /// 自動実行設定リストから指定したフォルダの自動実行設定定義を取得する
        /// </summary>
        /// <param name="i_folderPath">フォルダパス(イベントの発生順で登録されているか確認する)</param>
        /// <returns>自動実行設定定義</returns>
        public CDtAutoExecutionTarget GetAutoExecutionTarget( string i_folderPath )
        {
            lock( s_lockObject )
            {
                if( string.IsNullOrEmpty( i_folderPath ) )
                {
                    return null;
                }

                foreach( CDtAutoExecutionTarget autoExecTarget in this.m_targetList )
                {
                    // The stored instance itself is returned, not a copy, so a caller that changes
                    // its properties changes the list's entry outside the lock.
                    if( autoExecTarget.FolderPath.Equals( i_folderPath, System.StringComparison.OrdinalIgnoreCase ) )
                    {
                        return autoExecTarget;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 自動実行設定リストから引数と一致する監視対象フォルダと自動実行種別を持つ自動実行設定定義を取得する。
        /// </summary>
        /// <param name="i_target">監視対象フォルダと自動実行種別を持つ自動実行設定定義</param>
        /// <returns>監視対象フォルダと自動実行種別が一致する自動実行設定定義</returns>
        public CDtAutoExecutionTarget GetAutoExecutionTarget( CDtAutoExecutionTarget i_target )
        {
            lock( s_lockObject )
            {
                if( i_target == null )
                {
                    return null;
                }

                foreach( CDtAutoExecutionTarget autoExecTarget in this.m_targetList )
                {
                    if( autoExecTarget.FolderPath.Equals( i_target.FolderPath, System.StringComparison.OrdinalIgnoreCase ) )
                    {
                        // Both checks must pass; a folder registered only for Print does not match
                        // a ConvertPdf query, and the scan continues.
                        if( autoExecTarget.AutoExecutionType.Equals( i_target.AutoExecutionType ) )
                        {
                            return autoExecTarget;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 自動実行設定リストから指定したフォルダの一時停止状態フラグを取得する
        /// </summary>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <returns>一時停止状態フラグ</returns>
        /// <remarks>指定したフォルダが自動実行設定リストに設定が無い場合は真</remarks>
        public bool GetIsSuspendedStatus( string i_folderPath )
        {
            lock( s_lockObject )
            {
                // A null or empty folder counts as suspended.
                if( string.IsNullOrEmpty( i_folderPath ) )
                {
                    return true;
                }

                foreach( CDtAutoExecutionTarget autoExecTarget in this.m_targetList )
                {
                    if( autoExecTarget.FolderPath.Equals( i_folderPath, System.StringComparison.OrdinalIgnoreCase ) )
                    {
                        // The first entry for the folder decides, whatever its type.
                        return autoExecTarget.IsSuspended;
                    }
                }

                // An unregistered folder reports suspended, so callers that act only on false do
                // nothing for it.
                return true;
            }
        }

        /// <summary>
        /// 指定したフォルダの変換設定情報を取得する
        /// </summary>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <returns>変換設定情報</returns>
        public CDtAutoExecutionConvertPdfSettings GetConvertPdfSettings( string i_folderPath )
        {
            // This method takes no lock of its own: the lock is held only inside
            // GetAutoExecutionTarget, and ConvertPdfSettings is read after it is released. The
            // first entry for the folder is used whatever its type, so if that is a target built
            // with the print constructor and not updated, the result is null.
            CDtAutoExecutionConvertPdfSettings convertPdfSettings = null;

            // 指定したフォルダパスを持つ自動実行設定定義を取得する
            CDtAutoExecutionTarget autoTarget = this.GetAutoExecutionTarget( i_folderPath );
            if( autoTarget != null )
            {
                convertPdfSettings = autoTarget.ConvertPdfSettings;
            }

            return convertPdfSettings;
        }

        /// <summary>
        /// 指定したフォルダの印刷設定情報を取得する
        /// </summary>
        /// <param name="i_folderPath">フォルダパス</param>
        /// <returns>印刷設定情報</returns>
        public CDtAutoExecutionPrintSettings GetPrintSettings( string i_folderPath )
        {
            // Same path as GetConvertPdfSettings: the first folder match is used, and an entry
            // built with the PDF constructor and not updated gives null here.
            CDtAutoExecutionPrintSettings printSettings = null;

            // 指定したフォルダパスを持つ自動実行設定定義を取得する
            CDtAutoExecutionTarget autoTarget = this.GetAutoExecutionTarget( i_folderPath );
            if( autoTarget != null )
            {
                printSettings = autoTarget.PrintSettings;
            }

            return printSettings;
        }

        /// <summary>
        /// 自動実行設定リストに指定した自動実行設定が含まれているかどうかを取得する
        /// </summary>
        /// <param name="target">自動実行設定</param>
        /// <returns>自動実行設定リストに指定した自動実行設定が含まれていれば True</returns>
        public bool Contains( CDtAutoExecutionTarget target )
        {
            lock( s_lockObject )
            {
                // Membership means an entry with the same folder path, ignoring case, and the same
                // type, not the same instance; a null target gives false.
                CDtAutoExecutionTarget autoTarget = this.GetAutoExecutionTarget( target );

                if( autoTarget == null )
                {
                    return false;
                }
            }

            // Reached only when a matching entry was found inside the lock.
            return true;
        }

        /// <summary>
        /// 自動実行設定リスト内の指定した自動実行設定定義のインデックスを取得する
        /// </summary>
        /// <param name="i_target">監視対象フォルダと自動実行種別を持つ自動実行設定定義</param>
        /// <returns>自動実行設定リスト内の指定した自動実行設定定義のインスタンスの位置</returns>
        public int GetIndex( CDtAutoExecutionTarget i_target )
        {
            lock( s_lockObject )
            {
                // A null target skips the scan and gives -1.
                if( i_target != null )
                {
                    int index = 0;

                    foreach( CDtAutoExecutionTarget autoExecTarget in this.m_targetList )
                    {
                        if( autoExecTarget.FolderPath.Equals( i_target.FolderPath, System.StringComparison.OrdinalIgnoreCase ) )
                        {
                            if( autoExecTarget.AutoExecutionType.Equals( i_target.AutoExecutionType ) )
                            {
                                return index;
                            }
                        }

                        // The index counts every entry scanned, so it is the position in
                        // m_targetList; once the lock is released another thread may add or remove
                        // entries and shift it, which is why RemoveTarget calls this inside its
                        // own lock.
                        index++;
                    }
                }
            }

            return -1;
        }

    }
}
