/*
 * Carries the inputs and outcome of a folder-choice step in Bates number printing. It holds a flag
 * for choosing from the cabinet, a description and a starting folder for the dialog, and the path
 * picked. The cancel, owner, argument and result fields come from the base class. All four
 * properties are plain settable values with no checks, so null strings pass through unchanged.
 */
using System.Globalization;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog {

    /// <summary>
    /// Bates番号印刷処理での選択フォルダ設定の引数クラス
    /// </summary>
    public class CDtBatesNumberFolderSelectArgs : CDtBatesNumberSubprocessingArgs {
        /// <summary>
        /// キャビネットから選択の使用時Trueを格納する。
        /// </summary>
        public bool IsCabinet {
            get;
            set;
        }

        /// <summary>
        /// ダイアログで表示する説明。
        /// </summary>
        public string Description {
            get;
            set;
        }

        /// <summary>
        /// ダイアログ表示時の初期選択フォルダ
        /// </summary>
        public string DefaultPath {
            get;
            set;
        }

        /// <summary>
        /// 選択された結果
        /// </summary>
        public string SelectedPath {
            // Stays null until code that runs the dialog assigns it. No member here reads it or
            // compares it with IsCancel.
            get;
            set;
        }

        #region "コンストラクタ"

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBatesNumberFolderSelectArgs() {
        }

        #endregion
        #region "publicメソッド"

        /// <summary>
        /// クラスの表示文字列を返す
        /// </summary>
        /// <returns>クラスの表示文字列</returns>
        public override string ToString() {
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                    "IsCabinet", IsCabinet,
                    "Description", Description,
                    "DefaultPath", DefaultPath,
                    "SelectedPath", SelectedPath
                );
        }

        #endregion
    }
}
