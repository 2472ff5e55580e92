/*
 * Holds the inputs and results of an open or save file dialog: file name, initial directory, the
 * paths the user selected, an import flag, and a callback to run when the dialog completes.
 * Callers fill the settable properties before showing the dialog. The selected paths collection is
 * created on demand, and the log string reports only the initial directory.
 */
using System.Collections.ObjectModel;
using Selnevel.elroVo.Browser.Common;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    #region CDtCommonDialogArgs

    /// <summary>
    /// Openコマンド/Saveコマンドに渡すパラメータ
    /// </summary>
    public class CDtCommonDialogArgs : IDtCommandArgs
    {

        #region プロパティ

        /// <summary>fileName</summary>
        private string m_fileName = string.Empty;

        /// <summary> fileName </summary>
        public string FileName
        {
            get { return m_fileName; }
            // FileName starts as an empty string, but the setter stores whatever is assigned,
            // including null.
            set { m_fileName = value; }
        }

        /// <summary>選択されたパスのリスト</summary>
        private Collection<string> m_selectedPaths = null;

        /// <summary>選択されたパスのリスト</summary>
        public Collection<string> SelectedPaths
        {
            get
            {
                // The collection is created on first read, so SelectedPaths never returns null and
                // callers add paths to it directly.
                if (null == m_selectedPaths)
                {
                    m_selectedPaths = new Collection<string>();
                }
                return m_selectedPaths;
            }
        }

        /// <summary> ShowingSetFileName </summary>
        public string ShowingSetFileName { get; set; }
        
        /// <summary>
        /// CallingViewItemBase
        /// 現在ブラウザで表示している場面の
        /// ＦＰを保持
        /// </summary>
        public string InitialDirectory { get; set; }

        /// <summary> Import（Addition）処理か否か（現状のところ、文脈のような気がする）</summary>
        public bool IsImportMode { get; set; }

        /// <summary>ファイルダイアログが完了したときに呼ばれるコールバックを登録</summary>
        /// <remarks>
        /// この処理はデリゲートによって行うのでViewItemBaseのデスクトップをうんぬんは考えなくてよし
        /// </remarks>
        public CDtFileDialogCompletedDelegate RunWorkerCompletedHandeler { get; set; }
        #endregion

        #region logクラスメソッド

        /// <summary>ログ出力用文字列</summary>
        public string ToCommandLogString()
        {
            // Only InitialDirectory reaches the log, passed through GetHashString. File name,
            // selected paths and the import flag are not logged.
            return CIwLogger.GetHashString(InitialDirectory);
        }

        #endregion

    }

    #endregion
}
