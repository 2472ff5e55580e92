/*
 * Describes one piece of text to draw as a draw item: its font settings, the string, an integer
 * position and size from System.Drawing, a baseline value, and its own rotation in radians about
 * RotateCenter. The constructor tags the item with DtDrawType.Glyph, so code walking a list of
 * CDtDrawData can tell glyphs apart. CDtTextFieldDrawInfo keeps these items in its
 * GlyphDataCollection.
 */
using System;
using System.Windows.Media.TextFormatting;
using System.Drawing;

namespace Selnevel.elroVo.DocumentModel.PDFModel.Variable
{
    /// <summary>
    /// Glyph属性を保持するデータクラス
    /// </summary>
    public class CDtGlyphData :
        CDtDrawData
    {
        /// <summary>
        /// テキストフォント情報を取得/設定する
        /// </summary>
        public CDtTextFontSetting FontData { get; set; }

        /// <summary>
        /// テキストを取得/設定する
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// 座標を取得/設定する
        /// </summary>
        public Point Point { get; set; }

        /// <summary>
        /// サイズを取得/設定する
        /// </summary>
        public Size Size { get; set; }

        /// <summary>
        /// ベースラインを取得/設定する
        /// </summary>
        public int Baseline { get; set; }

        /// <summary>
        /// 回転角を取得/設定する
        /// </summary>
        public double Radian { get; set; }

        /// <summary>
        /// 回転中心を取得/設定する
        /// </summary>
        public Point RotateCenter { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtGlyphData()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
                // FontData is created here, so it is never null after construction; the new
                // setting has an empty FontName and Foreground, FontSize 0 and all flags false.
                FontData = new CDtTextFontSetting();
                DrawType = DtDrawType.Glyph;
            }
            catch (Exception e)
            {
                // Any failure during setup is passed to LogErrorException and rethrown unchanged.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// このインスタンスを文字列に変換して返します。
        /// </summary>
        /// <returns>このインスタンスを表す文字列</returns>
        public override string ToString()
        {
            // FontData prints through CDtTextFontSetting.ToString.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0} FontData: {1} Text: {2} Point: {3} Size: {4} Baseline: {5} Radian: {6} RotateCenter: {7}",
                base.ToString(), FontData, Text, Point, Size, Baseline, Radian, RotateCenter);
        }
    }
}
