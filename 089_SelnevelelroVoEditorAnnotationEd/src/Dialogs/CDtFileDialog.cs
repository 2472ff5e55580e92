/*
 * Shows the common open-file dialog for one existing file. The caller sets Title, Filter and
 * FilterIndex, calls OpenDialog, and then reads IsOK, FileName and FilterIndex.
 */
using Microsoft.Win32;

namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    /// <summary>
    /// ファイルを開くダイアログ (システムの共通ダイアログ)
    /// </summary>
    internal sealed class CDtFileDialog : IDtFileDialog
    {
        #region Properties
        /// <summary>ダイアログタイトル</summary>
        public string Title { get; set; }

        /// <summary>絞込み条件</summary>
        public string Filter { get; set; }

        /// <summary>絞込み条件の番号 (1 から; 1 未満は既定の条件)。OK で閉じた後は選んだ条件の番号。</summary>
        public int FilterIndex { get; set; }

        /// <summary>OK で閉じられたか</summary>
        public bool IsOK { get; private set; }

        /// <summary>選択したファイルのパス</summary>
        public string FileName { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// ダイアログを表示し、結果を IsOK / FileName / FilterIndex に保持する
        /// </summary>
        public void OpenDialog()
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtFileDialog.OpenDialog", "Title = {0} : FilterIndex = {1}", this.Title, this.FilterIndex);

                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Title = this.Title;
                // A null Filter is passed as an empty string.
                dialog.Filter = this.Filter ?? string.Empty;
                // A FilterIndex of 0 or less leaves the dialog's own default filter in place.
                if (0 < this.FilterIndex)
                {
                    dialog.FilterIndex = this.FilterIndex;
                }
                dialog.Multiselect = false;
                dialog.CheckFileExists = true;

                // ShowDialog returns bool?. Both null and false count as not OK.
                this.IsOK = dialog.ShowDialog() == true;
                if (this.IsOK)
                {
                    this.FileName = dialog.FileName;
                    // FilterIndex is updated only on OK, so a cancel keeps the caller's value.
                    this.FilterIndex = dialog.FilterIndex;
                }
                else
                {
                    this.FileName = null;
                }
            }
            finally
            {
                // This runs from finally, so it also logs when the dialog throws. In that case
                // IsOK and FileName still hold their earlier values.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtFileDialog.OpenDialog", "IsOK = {0} : FileName = {1}", this.IsOK, this.FileName);
            }
        }
        #endregion
    }
}
