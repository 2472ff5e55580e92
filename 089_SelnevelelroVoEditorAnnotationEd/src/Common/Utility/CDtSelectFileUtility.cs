/*
 * Shows an image file selection dialog and returns the chosen path, or null when the dialog is not
 * confirmed. getSupporFileFilter builds the dialog filter from two sources: every extension
 * reported by CDtCodecInfo, and label and extension strings from the application resources. The
 * filter index of the last confirmed selection is kept in a static field, so later dialogs open
 * with that filter until the application exits. Both methods log entry and exit, and the exit log
 * sits in a finally block so it is written even when an exception occurs.
 */
using Selnevel.iW.Common.Library.Image;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility
{
    /// <summary>
    /// 他機能の選択ファイル処理を共通化するためのクラス
    /// </summary>
    internal static class CDtSelectFileUtility
    {
        #region 固有の値
        /// <summary>
        /// クラスの型名称
        /// </summary>
        private const string TYPE_NAME = "CDtSelectFileUtility"; //デバッグログに使用するので固有値として定義しておく

        /// <summary>
        /// ファイル絞込み条件の番号
        /// </summary>
        /// <remarks>
        /// ファイル選択ダイアログを起動するたびに前回を維持する形となる。
        /// アプリ起動後から終了迄の間維持される。
        /// </remarks>
        private static int s_filterIndex = -1;
        #endregion

        #region Internal Functions
        /// <summary>
        /// ファイル選択ダイアログを表示する。
        /// </summary>
        /// <param name="i_fileDialogTitle">ファイル選択ダイアログタイトル</param>
        /// <returns>選択したファイルのパス</returns>
        internal static string SelectImageFile(string i_fileDialogTitle)
        {
            // The value stays null when the dialog is cancelled or an exception is thrown.
            string mReturn = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_NAME + "." +
                                                System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                 "Argument = {0}", new object[] { i_fileDialogTitle });


                // Keyboard focus is captured before the dialog opens so it can be given back to
                // the same element afterwards, whether the user confirms or cancels.
                IInputElement l_focusedElementBeforeSelect = Keyboard.FocusedElement;
                IDtFileDialog l_fileDialog = new CDtFileDialog();
                l_fileDialog.Title = i_fileDialogTitle;
                l_fileDialog.Filter = getSupporFileFilter();
                // On the first call this passes the initial -1; afterwards it passes the index
                // from the last confirmed selection.
                l_fileDialog.FilterIndex = s_filterIndex;
                l_fileDialog.OpenDialog();

                //ダイアログを操作した後にUIのフォーカスが残らないようにするための対策
                if (l_focusedElementBeforeSelect != null)
                {
                    l_focusedElementBeforeSelect.Focus();
                }

                if (l_fileDialog.IsOK)
                {
                    mReturn = l_fileDialog.FileName;
                    // The index is stored only on OK, so cancelling keeps the filter from the
                    // previous confirmed selection.
                    s_filterIndex = l_fileDialog.FilterIndex;
                }
            }
            finally
            {
                // When an exception escapes, the end log still runs and records a null return.
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_NAME + "." +
                                         System.Reflection.MethodBase.GetCurrentMethod().Name,
                                          "Return = {0}", new object[] { mReturn });
            }
            return mReturn;
        }
        #endregion

        #region Local Functions
        /// <summary>
        /// ファイル選択ダイアログに適用する絞込み条件を取得する。
        /// </summary>
        /// <returns>絞込み条件</returns>
        private static string getSupporFileFilter()
        {
            string l_fileFilter = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(TYPE_NAME + "." +
                                         MethodBase.GetCurrentMethod().Name);

                //----- デコード可能な画像ファイルすべてを絞込み条件に設定
                StringBuilder l_extentions = new StringBuilder();
                // Extensions are joined with semicolons into wildcard patterns; for example,
                // extensions .bmp and .png give *.bmp;*.png.
                foreach (string l_ext in CDtCodecInfo.GetExtentions())
                {
                    if (l_extentions.Length > 0)
                    {
                        l_extentions.Append(";");
                    }

                    l_extentions.AppendFormat(CultureInfo.InvariantCulture, "*{0}", l_ext);
                }
                // The leading pipe joins the pattern to the label of the "all images" entry,
                // giving label|*.bmp;*.png.
                string l_unseenFilterAll = string.Format(CultureInfo.InvariantCulture, "|{0}", l_extentions);
                // The format resource receives six arguments in the order all, BMP, JPEG, TIFF,
                // PNG, GIF, so its placeholders must follow that order. FindResource throws when a
                // key is missing.
                string l_filterResourceFormat = Application.Current.FindResource("ImageFileSelectDialogFilter") as string;
                string l_filterAll
                    = Application.Current.FindResource("ImageFileSelectDialogFilterAll") as string
                        + l_unseenFilterAll;
                // Each format entry concatenates a label resource with an extension resource. Null
                // from the as-string cast adds nothing to the concatenation.
                string l_filterBMP
                    = Application.Current.FindResource("ImageFileSelectDialogFilterBMP") as string
                        + Application.Current.FindResource("FilterBMPExtension");
                string l_filterJPEG
                    = Application.Current.FindResource("ImageFileSelectDialogFilterJPEG") as string
                        + Application.Current.FindResource("FilterJPEGExtension");
                string l_filterTIFF
                    = Application.Current.FindResource("ImageFileSelectDialogFilterTIFF") as string
                        + Application.Current.FindResource("FilterTIFFExtension");
                string l_filterPNG
                    = Application.Current.FindResource("ImageFileSelectDialogFilterPNG") as string
                        + Application.Current.FindResource("FilterPNGExtension");
                string l_filterGIF
                    = Application.Current.FindResource("ImageFileSelectDialogFilterGIF") as string
                        + Application.Current.FindResource("FilterGIFExtension");
                // The combined filter is formatted with the current culture, unlike the
                // invariant-culture pieces built above.
                l_fileFilter
                    = string.Format(CultureInfo.CurrentCulture, l_filterResourceFormat,
                                     l_filterAll,
                                     l_filterBMP,
                                     l_filterJPEG,
                                     l_filterTIFF,
                                     l_filterPNG,
                                     l_filterGIF);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(TYPE_NAME + "." +
                                                MethodBase.GetCurrentMethod().Name,
                                                        "Return = {0}", new object[] { l_fileFilter });
            }

            return l_fileFilter;
        }
        #endregion
    }
}
