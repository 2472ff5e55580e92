/*
 * Wraps the Windows Forms ColorDialog so callers can work with System.Drawing.Color values for
 * both the chosen color and the custom palette. ShowDialog copies Color and CustomColors into a
 * new dialog, converting the palette to Win32 integers, and shows it modally. Only when the user
 * presses OK does it read both back, converting the palette into a new read-only collection. On
 * any other result the properties keep their previous values. The two static helpers do the
 * conversion in each direction, and each logs and throws ArgumentNullException for null input.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Selnevel.elroVo.Editor.Binder.Editor.CustomControl
{
    /// <summary>
    /// 色選択ダイアログ。
    /// </summary>
    public class CDtColorSelectDialog
    {
        #region プロパティ定義

        /// <summary>
        /// ユーザーが選択した色を取得・設定します。
        /// </summary>
        public System.Drawing.Color Color { get; set; }

        /// <summary>
        /// [ユーザー設定の色] ボックスにカスタム カラー セットを表示した順序で格納する、
        /// <see cref="System.Drawing.Color"/> 構造体の配列を取得・設定します。
        /// </summary>
        public ReadOnlyCollection<System.Drawing.Color> CustomColors { get; internal set; }

        #endregion プロパティ定義

        /// <summary>
        /// ユーザー指定の色を設定できる、色選択ダイアログを表示します。
        /// </summary>
        /// <returns>OK で閉じられた場合は true、それ以外は false。</returns>
        public bool? ShowDialog()
        {
            // Starts as null, so the finally block logs null as the return when an exception
            // escapes before a result is set.
            bool? ret = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtColorSelectDialog.ShowDialog", null);
                using (ColorDialog dialog = new ColorDialog())
                {
                    // A null palette is not passed on, so the dialog keeps its own default custom
                    // colors.
                    if (this.CustomColors != null)
                        dialog.CustomColors = convertToWin32Colors(this.CustomColors);
                    dialog.Color = this.Color;

                    var result = dialog.ShowDialog();
                    // Only OK commits; Cancel or closing the dialog returns false and leaves Color
                    // and CustomColors untouched.
                    if (DialogResult.OK.Equals(result))
                    {
                        // The palette is read back on every OK, even if the user did not change
                        // it, so CustomColors becomes a new collection instance each time.
                        var formsColors = convertToFormsColors(dialog.CustomColors);
                        this.CustomColors = new ReadOnlyCollection<System.Drawing.Color>(formsColors);
                        this.Color = dialog.Color;
                        ret = true;
                    }
                    else
                    {
                        ret = false;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtColorSelectDialog.ShowDialog", "Return = {0}", ret);
            }
            return ret;
        }

        /// <summary>
        /// 文字列表現を返します。
        /// </summary>
        /// <returns>文字列表現を返します。</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} Color: {1} CustomColors: {2}", base.ToString(), Color, CustomColors);
        }

        /// <summary>
        /// Windows Formsで使用可能な <see cref="System.Drawing.Color"/> 構造体の配列を、
        /// Win32 形式の色値の配列に変換します。
        /// </summary>
        /// <param name="i_formsColors">Windows Formsで使用可能な <see cref="System.Drawing.Color"/> 構造体の配列。</param>
        /// <returns>Win32 形式の色値の配列。</returns>
        private static int[] convertToWin32Colors(ICollection<System.Drawing.Color> i_formsColors)
        {
            int[] ret = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtColorSelectDialog.convertToWin32Colors", "Argument1 = {0}", i_formsColors);
                // The null check throws before any array is allocated, so ret is still null when
                // the end entry is logged.
                if (i_formsColors == null)
                {
                    var ex = new ArgumentNullException("i_formsColors");
                    CDtDefines.Logger.LogError("{0}", ex.Message);
                    throw ex;
                }
                // ElementAt(index) indexes directly when the collection implements IList, as the
                // ReadOnlyCollection passed by ShowDialog does.
                ret = new int[i_formsColors.Count];
                for (int index = 0; index < i_formsColors.Count; index++)
                {
                    var win32Color = i_formsColors.ElementAt(index);
                    // ToWin32 packs the color as 0x00BBGGRR and drops alpha; for example red
                    // (R=255, G=0, B=0) becomes 0x000000FF, which is 255.
                    ret[index] = ColorTranslator.ToWin32(win32Color);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtColorSelectDialog.convertToWin32Colors", "Return = {0}", ret);
            }
            return ret;
        }
        /// <summary>
        /// Win32 形式の色値の配列を、
        /// Windows Formsで使用可能な <see cref="System.Drawing.Color"/> 構造体の配列に変換します。
        /// </summary>
        /// <param name="i_win32Colors">Win32 形式の色値の配列。</param>
        /// <returns>Windows Formsで使用可能な <see cref="System.Drawing.Color"/> 構造体の配列。</returns>
        private static Collection<System.Drawing.Color> convertToFormsColors(int[] i_win32Colors)
        {
            Collection<System.Drawing.Color> ret = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtColorSelectDialog.convertToFormsColors", "Argument1 = {0}", i_win32Colors);
                if (i_win32Colors == null)
                {
                    var ex = new ArgumentNullException("i_win32Colors");
                    CDtDefines.Logger.LogError("{0}", ex.Message);
                    throw ex;
                }
                ret = new Collection<System.Drawing.Color>();
                for (int index = 0; index < i_win32Colors.Length; index++)
                {
                    var win32Color = i_win32Colors[index];
                    // FromWin32 unpacks 0x00BBGGRR into an opaque color. For example, 255 becomes
                    // red with alpha 255, so any alpha set before the round trip is lost.
                    var formsColor = ColorTranslator.FromWin32(win32Color);
                    ret.Add(formsColor);
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtColorSelectDialog.convertToFormsColors", "Return = {0}", ret);
            }
            return ret;
        }
    }
}
