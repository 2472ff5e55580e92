/*
 * Overlay item for an outlined circle. On top of the base area and opacity, it keeps an unscaled
 * line width, the scaled width derived from it, and a line colour. ChangeScale runs the base
 * rescale and then derives LineWidth from OriginalLineWidth with the same factor. Clone, Equals
 * and GetHashCode add these three fields to the base ones.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Windows.Media;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// デコレーション用円クラス
    /// </summary>
    internal class CDtAdornerItemCircle : CDtAdornerItem
    {
        //
        //　private メンバ
        //

        // ログ出力用のクラス名
        private const string LOG_CLASS_NAME = "CDtAdornerItemCircle";

        //
        // プロパティ
        //
        /// <summary>
        /// 種別
        /// </summary>
        public override DtAdornerItemKind Kind
        {
            get
            {
                // Reported as Circle, which the base Equals compares, so a circle never equals an
                // item of another kind.
                return DtAdornerItemKind.Circle;
            }
        }

        /// <summary>
        /// 線の太さ
        /// </summary>
        public double LineWidth { get; private set; }

        /// <summary>
        /// 線の太さ（等倍）
        /// </summary>
        public double OriginalLineWidth { get; set; }

        /// <summary>
        /// 線の色
        /// </summary>
        public Color LineColor { get; set; }

        //
        // コンストラクタ
        //

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtAdornerItemCircle()
        {
            // The base constructor has already set empty areas and full opacity. The outline
            // starts black at zero width and stays at zero width until ChangeScale runs after
            // OriginalLineWidth is set.
            LineWidth = 0;
            OriginalLineWidth = 0;
            LineColor = Colors.Black;
        }

        //
        // public メソッド
        //

        /// <summary>
        /// 拡大/縮小する
        /// </summary>
        /// <param name="i_scale">倍率</param>
        public override void ChangeScale(double i_scale)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ChangeScale", "Argument1 = {0}", i_scale);

                // 倍率チェック
                if (0 >= i_scale)
                {
                    // Checked here and again in the base method, so an invalid factor is rejected
                    // before the area or the line width changes. A valid factor scales the width
                    // linearly, e.g. OriginalLineWidth 1.5 at scale 2 gives LineWidth 3.
                    throw new ArgumentOutOfRangeException("i_scale");
                }

                // 基底クラスの処理
                base.ChangeScale(i_scale);

                // 拡大/縮小率を線の太さに導入する
                LineWidth = OriginalLineWidth * i_scale;
            }
            finally
            {
                // Runs on every exit, including when the factor is rejected.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ChangeScale");
            }
        }

        /// <summary>
        /// デコレーションアイテムを複製する
        /// </summary>
        /// <returns>デコレーションアイテム</returns>
        public override CDtAdornerItem Clone()
        {
            // Created as a circle so the clone keeps this type when reached through the base Clone
            // signature.
            CDtAdornerItemCircle item = new CDtAdornerItemCircle();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Clone");

                // プロパティを複製
                item.OriginalItemArea = new System.Windows.Rect(OriginalItemArea.Location, OriginalItemArea.Size);
                item.ItemArea = new System.Windows.Rect(ItemArea.Location, ItemArea.Size);
                item.Opacity = Opacity;
                // The private setter is reachable here, so the current scaled width is copied
                // directly instead of being recomputed.
                item.LineWidth = LineWidth;
                item.OriginalLineWidth = OriginalLineWidth;
                // Color is a value type, so the clone gets its own copy of the colour.
                item.LineColor = LineColor;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Clone",
                    "Return = {0}", item);
            }
            return item;
        }

        /// <summary>
        /// 値比較メソッド
        /// </summary>
        /// <param name="obj">対象のオブジェクト</param>
        /// <returns>true: 同じ、false: 異なる</returns>
        public override bool Equals(object obj)
        {
            bool result = false;
            try
            {
                // Only another circle can be equal; any other object, including a plain item,
                // leaves result false.
                CDtAdornerItemCircle target = obj as CDtAdornerItemCircle;
                if (target != null)
                {
                    // The base comparison covers Kind, both areas and opacity before the line
                    // fields are checked.
                    result = base.Equals(target)
                          && LineWidth.Equals(target.LineWidth)
                          && OriginalLineWidth.Equals(target.OriginalLineWidth)
                          && LineColor.Equals(target.LineColor);
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return result;
        }

        /// <summary>
        /// HashCodeを求める関数
        /// </summary>
        /// <returns>HashCode</returns>
        public override int GetHashCode()
        {
            int hashCode = 0;
            try
            {
                // Combines the base hash with the same three fields that Equals adds, keeping
                // equal circles on equal hashes.
                hashCode = base.GetHashCode()
                         ^ LineWidth.GetHashCode()
                         ^ OriginalLineWidth.GetHashCode()
                         ^ LineColor.GetHashCode();
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
            }
            return hashCode;
        }

        /// <summary>
        /// 文字列に変換する
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Prefixes the base description, which already lists Kind, both areas and opacity.
            return String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString())
                 + String.Format(CultureInfo.CurrentCulture, " LineWidth: {0}", LineWidth)
                 + String.Format(CultureInfo.CurrentCulture, " OriginalLineWidth: {0}", OriginalLineWidth)
                 + String.Format(CultureInfo.CurrentCulture, " LineColor: {0}", LineColor);
        }
    }
}
