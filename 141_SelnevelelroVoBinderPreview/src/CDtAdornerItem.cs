/*
 * Base type for a single overlay shape: it keeps an unscaled area, the scaled area derived from
 * it, and an opacity. ChangeScale multiplies every coordinate of OriginalItemArea by the factor to
 * produce ItemArea. Subclasses extend ChangeScale, Clone, Equals and GetHashCode, either by
 * chaining to these members or by copying the same fields. Kind identifies the concrete shape and
 * takes part in equality, so items of different kinds never compare equal.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Windows;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// デコレーションアイテム基底クラス
    /// </summary>
    internal class CDtAdornerItem
    {
        //
        //　private メンバ
        //

        // ログ出力用のクラス名
        private const string LOG_CLASS_NAME = "CDtAdornerItem";

        //
        // プロパティ
        //
        /// <summary>
        /// 種別
        /// </summary>
        public virtual DtAdornerItemKind Kind
        {
            get
            {
                // The base reports None. Because Equals compares Kind first, a plain item never
                // equals an instance of a subclass that overrides Kind.
                return DtAdornerItemKind.None;
            }
        }

        /// <summary>
        /// 配置領域（等倍）
        /// </summary>
        public Rect OriginalItemArea { get; set; }

        /// <summary>
        /// 配置領域
        /// </summary>
        public Rect ItemArea { get; protected set; }

        /// <summary>
        /// 不透明度
        /// </summary>
        public double Opacity { get; set; }

        //
        // コンストラクタ
        //

        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected CDtAdornerItem()
        {
            // The protected constructor runs before every subclass constructor, so all items start
            // fully opaque with empty areas.
            OriginalItemArea = new Rect(0, 0, 0, 0);
            ItemArea = new Rect(0, 0, 0, 0);
            Opacity = 1.0;
        }

        //
        // public メソッド
        //

        /// <summary>
        /// 拡大/縮小する
        /// </summary>
        /// <param name="i_scale">倍率</param>
        public virtual void ChangeScale(double i_scale)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ChangeScale", "Argument1 = {0}", i_scale);

                // 倍率チェック
                if (0 >= i_scale)
                {
                    // Zero and negative factors are rejected here. ItemArea is always recomputed
                    // from OriginalItemArea, e.g. original (10, 20, 30, 40) at scale 1.5 becomes
                    // (15, 30, 45, 60).
                    throw new ArgumentOutOfRangeException("i_scale");
                }

                // 元の位置・サイズ、倍率から配置領域
                ItemArea = new Rect(
                    OriginalItemArea.X * i_scale,
                    OriginalItemArea.Y * i_scale,
                    OriginalItemArea.Width * i_scale,
                    OriginalItemArea.Height * i_scale);
            }
            finally
            {
                // Logs the method end on success and on failure. There is no catch here, so
                // exceptions pass straight through to the caller.
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ChangeScale");
            }
        }

        /// <summary>
        /// デコレーションアイテムを複製する
        /// </summary>
        /// <returns>デコレーションアイテム</returns>
        public virtual CDtAdornerItem Clone()
        {
            // Creates the base type, so a subclass has to override Clone to keep its own type and
            // fields.
            CDtAdornerItem item = new CDtAdornerItem();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Clone");

                // プロパティを複製
                item.OriginalItemArea = new Rect(OriginalItemArea.Location, OriginalItemArea.Size);
                // ItemArea is copied directly, so the clone keeps the current scale without
                // calling ChangeScale.
                item.ItemArea = new Rect(ItemArea.Location, ItemArea.Size);
                item.Opacity = Opacity;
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
                // Null and objects that are not items leave result false.
                CDtAdornerItem target = obj as CDtAdornerItem;
                if (target != null)
                {
                    // Kind is compared first, so a subclass instance compared through this method
                    // differs from a plain item even when the areas and opacity match.
                    result = Kind.Equals(target.Kind)
                          && OriginalItemArea.Equals(target.OriginalItemArea)
                          && ItemArea.Equals(target.ItemArea)
                          && Opacity.Equals(target.Opacity);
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
                // XOR of the same four values that Equals compares, so equal items always hash
                // alike.
                hashCode = Kind.GetHashCode()
                         ^ OriginalItemArea.GetHashCode()
                         ^ ItemArea.GetHashCode()
                         ^ Opacity.GetHashCode();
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
            return String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString())
                 + String.Format(CultureInfo.CurrentCulture, " Kind: {0}", Kind)
                 + String.Format(CultureInfo.CurrentCulture, " OriginalItemArea: {0}", OriginalItemArea)
                 + String.Format(CultureInfo.CurrentCulture, " ItemArea: {0}", ItemArea)
                 + String.Format(CultureInfo.CurrentCulture, " Opacity: {0}", Opacity);
        }
    }
}
