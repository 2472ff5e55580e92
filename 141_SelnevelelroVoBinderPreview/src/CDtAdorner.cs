/*
 * Holds one preview overlay: an ordered list of CDtAdornerItem objects, together with unscaled
 * ("Original") drawing and clipping rectangles, a start offset and a rotation angle. Callers set
 * the Original properties and add items, then call ChangeScale. ChangeScale derives DrawingArea
 * and ClippingArea from the originals and passes the same factor to every item, so scaled values
 * are valid only after that call. Clone builds a deep copy through each item's virtual Clone, and
 * Equals and GetHashCode compare by value over every property. Angle is stored, copied and
 * compared here but used in no calculation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// デコレーションアドーナークラス
    /// </summary>
    internal class CDtAdorner
    {
        //
        //　private メンバ
        //

        // ログ出力用のクラス名
        private const string LOG_CLASS_NAME = "CDtAdorner";

        // アイテムリスト（描画順に格納されている）
        private List<CDtAdornerItem> _adornerItems;

        //
        // プロパティ
        //

        /// <summary>
        /// アイテムリスト
        /// </summary>
        public ReadOnlyCollection<CDtAdornerItem> AdornerItems { get { return _adornerItems.AsReadOnly(); } }

        /// <summary>
        /// Drawing配置領域（等倍）
        /// </summary>
        public Rect OriginalDrawingArea { get; set; }

        /// <summary>
        /// Drawing配置領域
        /// </summary>
        public Rect DrawingArea { get; private set; }

        /// <summary>
        /// Drawingクリッピング領域（等倍）
        /// </summary>
        public Rect OriginalClippingArea { get; set; }

        /// <summary>
        /// Drawingクリッピング領域
        /// </summary>
        public Rect ClippingArea { get; private set; }

        /// <summary>
        /// デカールの開始オフセット（等倍）
        /// </summary>
        public Point OriginalOffset { get; set; }

        /// <summary>
        /// 回転角度（度）
        /// </summary>
        public double Angle { get; set; }

        //
        // コンストラクタ
        //

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtAdorner()
        {
            // All rectangles start empty at the origin, so DrawingArea and ClippingArea stay
            // zero-sized until ChangeScale or Clone sets them.
            _adornerItems = new List<CDtAdornerItem>();
            OriginalDrawingArea = new Rect(0, 0, 0, 0);
            DrawingArea = new Rect(0, 0, 0, 0);
            OriginalClippingArea = new Rect(0, 0, 0, 0);
            ClippingArea = new Rect(0, 0, 0, 0);
            OriginalOffset = new Point(0, 0);
            Angle = 0;
        }

        //
        // public メソッド
        //

        /// <summary>
        /// デコレーションアイテムを追加する
        /// </summary>
        /// <param name="i_adornerItem">デコレーションアイテム</param>
        public void AddAdornerItem(CDtAdornerItem i_adornerItem)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".AddAdornerItem",
                    "Argument1 = {0}", i_adornerItem);

                // Appends with no checks. Duplicates and null are accepted, and a null entry
                // raises NullReferenceException later when ChangeScale or Clone calls into it.
                _adornerItems.Add(i_adornerItem);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Rethrowing with a bare throw keeps the original stack trace after the exception
                // is logged, and the finally block still logs the method end.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".AddAdornerItem");
            }
        }

        /// <summary>
        /// 拡大/縮小する
        /// </summary>
        /// <param name="i_scale">倍率</param>
        public void ChangeScale(double i_scale)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ChangeScale", "Argument1 = {0}", i_scale);

                // デコレーションアイテムごとに処理
                if (0 >= i_scale)
                {
                    // The factor is checked before any item is touched, so zero or a negative
                    // factor leaves the items and both areas unchanged.
                    throw new ArgumentOutOfRangeException("i_scale");
                }
                // Each item rescales from its own original area, so repeated calls with different
                // factors do not accumulate. Below, the offset is added to the original position
                // before multiplying: offset (10, 20), original drawing area (5, 5, 100, 50) and
                // scale 2 give DrawingArea (30, 50, 200, 100).
                foreach (CDtAdornerItem adornerItem in AdornerItems)
                {
                    adornerItem.ChangeScale(i_scale);
                }

                // 元の位置・サイズ、倍率から配置領域
                DrawingArea = new Rect(
                    (OriginalOffset.X + OriginalDrawingArea.X) * i_scale,
                    (OriginalOffset.Y + OriginalDrawingArea.Y) * i_scale,
                    OriginalDrawingArea.Width * i_scale,
                    OriginalDrawingArea.Height * i_scale);

                // 元の位置・サイズ、倍率からクリッピング領域
                ClippingArea = new Rect(
                    (OriginalOffset.X + OriginalClippingArea.X) * i_scale,
                    (OriginalOffset.Y + OriginalClippingArea.Y) * i_scale,
                    OriginalClippingArea.Width * i_scale,
                    OriginalClippingArea.Height * i_scale);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ChangeScale");
            }
        }

        /// <summary>
        /// デコレーションを複製する
        /// </summary>
        /// <returns>デコレーション</returns>
        public CDtAdorner Clone()
        {
            // Created before the try block so the finally block can log it and the method can
            // return it.
            CDtAdorner adorner = new CDtAdorner();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Clone");

                // プロパティを複製
                adorner.OriginalDrawingArea = new Rect(OriginalDrawingArea.Location, OriginalDrawingArea.Size);
                // Scaled areas are copied as they stand rather than recomputed, so the copy
                // matches the source at its current scale without a ChangeScale call.
                adorner.DrawingArea = new Rect(DrawingArea.Location, DrawingArea.Size);
                adorner.OriginalClippingArea = new Rect(OriginalClippingArea.Location, OriginalClippingArea.Size);
                adorner.ClippingArea = new Rect(ClippingArea.Location, ClippingArea.Size);
                adorner.OriginalOffset = new Point(OriginalOffset.X, OriginalOffset.Y);
                adorner.Angle = Angle;

                // デコレーションアイテムを複製
                foreach (CDtAdornerItem adornerItem in AdornerItems)
                {
                    // Each item is copied through its virtual Clone, which keeps the subclass type
                    // for the overriding classes. Items are added in the same order, so draw order
                    // is preserved.
                    adorner.AddAdornerItem(adornerItem.Clone());
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Clone",
                    "Return = {0}", adorner);
            }
            return adorner;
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
                // The as cast yields null both for null and for objects of another type, and
                // result then stays false.
                CDtAdorner target = obj as CDtAdorner;
                if (target != null)
                {
                    // SequenceEqual is order-sensitive and uses each item's Equals, so the same
                    // items in a different order make two adorners unequal.
                    result = AdornerItems.SequenceEqual(target.AdornerItems)
                          && OriginalDrawingArea.Equals(target.OriginalDrawingArea)
                          && DrawingArea.Equals(target.DrawingArea)
                          && OriginalClippingArea.Equals(target.OriginalClippingArea)
                          && ClippingArea.Equals(target.ClippingArea)
                          && OriginalOffset.Equals(target.OriginalOffset)
                          && Angle.Equals(target.Angle);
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
                // Only the item count enters the hash, not the items themselves. This stays
                // consistent with Equals because equal item sequences always have equal counts.
                hashCode = AdornerItems.Count
                         ^ OriginalDrawingArea.GetHashCode()
                         ^ DrawingArea.GetHashCode()
                         ^ OriginalClippingArea.GetHashCode()
                         ^ ClippingArea.GetHashCode()
                         ^ OriginalOffset.GetHashCode()
                         ^ Angle.GetHashCode();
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
            // Each part is formatted with the current culture, so decimal separators in the
            // rectangles and the angle follow the current locale.
            return String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString())
                 + String.Format(CultureInfo.CurrentCulture, " AdornerItems: {0}", AdornerItems)
                 + String.Format(CultureInfo.CurrentCulture, " OriginalDrawingArea: {0}", OriginalDrawingArea)
                 + String.Format(CultureInfo.CurrentCulture, " DrawingArea: {0}", DrawingArea)
                 + String.Format(CultureInfo.CurrentCulture, " OriginalClippingArea: {0}", OriginalClippingArea)
                 + String.Format(CultureInfo.CurrentCulture, " ClippingArea: {0}", ClippingArea)
                 + String.Format(CultureInfo.CurrentCulture, " OriginalOffset: {0}", OriginalOffset)
                 + String.Format(CultureInfo.CurrentCulture, " Angle: {0}", Angle);
        }
    }
}
