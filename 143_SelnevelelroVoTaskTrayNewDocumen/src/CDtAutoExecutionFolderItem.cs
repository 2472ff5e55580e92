/*
 * Holds one watched folder's path and the file items recorded for it. Its helpers add an item,
 * remove one by Location, or move one to a new path; Location lookups ignore case and act on the
 * first match only.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;

namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager
{
    /// <summary>
    /// AEフォルダリストの要素情報を定義します。
    /// </summary>
    public class CDtAutoExecutionFolderItem
    {
        /// <summary>
        /// フォルダパス情報。<br/>
        /// </summary>
        public  string FolderPath
        {
            set;
            get;
        }
        /// <summary>
        /// スキャンしたファイル情報。<br/>
        /// </summary>
        public Collection<CDtAutoExecutionFileItem> FileItemList
        {
            get;
            private set;
        }


        /// <summary>
        /// コンストラクタ処理、フィールドの初期化を行う。
        /// </summary>
        public CDtAutoExecutionFolderItem()
        {
            // The setter is private and the list is created here, so FileItemList is non-null for
            // every item built through this constructor.
            this.FileItemList = new Collection<CDtAutoExecutionFileItem>();
        }

        /// <summary>
        /// ファイルアイテムをファイルアイテムリストに追加する。
        /// </summary>
        /// <param name="i_fileItem">対象ファイルアイテム。</param>
        public void AddFileItem(CDtAutoExecutionFileItem i_fileItem)
        {
            this.FileItemList.Add(i_fileItem);
        }

        /// <summary>
        /// 指定されたファイルアイテムをファイルアイテムリストから削除する。
        /// </summary>
        /// <param name="i_fileItem">削除対象ファイルアイテム。</param>
        public void DeleteFileItem(CDtAutoExecutionFileItem i_fileItem)
        {
            // No match gives null, and IndexOf(null) is -1 unless the list holds a null entry, so
            // an unknown Location removes nothing.
            int index = this.FileItemList.IndexOf(this.FileItemList.FirstOrDefault(x => i_fileItem.Location.Equals(x.Location, System.StringComparison.OrdinalIgnoreCase)));

            if (index != -1)
            {
                this.FileItemList.RemoveAt(index);
            }
        }

        /// <summary>
        /// 指定されたファイルアイテム名称のパス情報を、引数に指定されたパス情報に書き換える。
        /// </summary>
        /// <param name="i_oldPath">旧パス。</param>
        /// <param name="i_newPath">新パス。</param>
        public void RenameFileItem(string i_oldPath, string i_newPath)
        {
            int index = this.FileItemList.IndexOf(this.FileItemList.FirstOrDefault(x => x.Location.Equals(i_oldPath, System.StringComparison.OrdinalIgnoreCase)));

            if (index != -1)
            {
                FileItemList[index].Location = i_newPath;
                // FileName is derived from the new path, keeping the two in step: a new path
                // C:\Docs\b.pdf sets FileName to b.pdf.
                FileItemList[index].FileName = Path.GetFileName(i_newPath);
            }
        }


    }
}
