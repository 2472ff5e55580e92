/*
 * Describes one entry of a file list: icon, display name, full path, size and dates stored as
 * ready-made strings, flags for the current document and downloaded files, and library data. Only
 * IsSelected raises change notification; the other members are plain auto-properties, so changing
 * them later does not notify a binding.
 */
using System.Globalization;
using System.Windows.Media;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// 文書入力のファイルリストに表示されるファイル情報
    /// </summary>
    public class CDtInputFileData : CDtViewModelBase
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CDtInputFileData()
        {
            // The field already defaults to false, so this assignment raises no notification.
            this.IsSelected = false;

            return;
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>ToStringの文字列</returns>
        public override string ToString()
        {
            // Log string of every property as name/value pairs.
            return CIwToStringFormatter.Format(System.Globalization.CultureInfo.CurrentCulture, new object[]
            {
                "Base", base.ToString(),
                "FileIcon", this.FileIcon,
                "FileName", this.FileName,
                "FilePath", this.FilePath,
                "FileSize", this.FileSize,
                "CreateDate", this.CreateDate,
                "UpdateDate", this.UpdateDate,
                "IsCurrentDocument", this.IsCurrentDocument,
                "IsDownloadedFile", this.IsDownloadedFile,
                "IsSelected", this.IsSelected,
                "LibraryFileData", this.LibraryFileData,
            });
        }

        ///<summary>アイコンイメージ</summary>
        public ImageSource FileIcon { get; set; }
        ///<summary>表示用ファイル名</summary>
        public string FileName { get; set; }
        ///<summary>ファイルのフルパス</summary>
        public string FilePath { get; set; }
        ///<summary>ファイルサイズ</summary>
        public string FileSize { get; set; }
        ///<summary>ファイル作成日時</summary>
        public string CreateDate { get; set; }
        ///<summary>ファイル更新日時</summary>
        public string UpdateDate { get; set; }
        ///<summary>編集中の文書か否か</summary>
        public bool IsCurrentDocument { get; set; }
        ///<summary>library file data</summary>
        public CDtLibraryFileData LibraryFileData { get; set; }

        ///<summary>ダウンロードフォルダ配下のファイルか否か</summary>
        public bool IsDownloadedFile { get; set; }

        /// <summary>
        /// 選択状態
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    // The property name is passed as a literal, so renaming IsSelected means
                    // updating this string as well.
                    base.NotifyPropertyChanged("IsSelected");
                }
            }
        }
        private bool _isSelected;
    }
}
