/*
 * Overlay item that shows a decoration image, adding an image stream and a scaling mode to the
 * base area and opacity. Scaling only rescales the base area, since no image size is kept here.
 * Clone, Equals and GetHashCode add the stream and the mode to the base fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Binder.Preview
{
    /// <summary>
    /// デコレーション用画像クラス
    /// </summary>
    internal class CDtAdornerItemImage : CDtAdornerItem
    {
        //
        //　private メンバ
        //

        // ログ出力用のクラス名
        private const string LOG_CLASS_NAME = "CDtAdornerItemImage";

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
                // Reported as Image, which the base Equals compares against the other item's Kind.
                return DtAdornerItemKind.Image;
            }
        }

        /// <summary>
        /// 修飾用画像ストリーム
        /// </summary>
        public Stream AdornerStream { get; set; }

        /// <summary>
        /// 画像伸縮方式
        /// </summary>
        public DtAdornerItemImageScaling ScalingMode { get; set; }

        //
        // コンストラクタ
        //

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtAdornerItemImage()
        {
            // There is no stream and no stretching until a caller sets them. The base constructor
            // has already set empty areas and full opacity.
            AdornerStream = null;
            ScalingMode = DtAdornerItemImageScaling.None;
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
                    // Rejected before the base method, which repeats the same check. Only the base
                    // area changes, so the stream and the mode stay the same at every scale.
                    throw new ArgumentOutOfRangeException("i_scale");
                }

                // 基底クラスの処理
                base.ChangeScale(i_scale);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ChangeScale");
            }
        }

        /// <summary>
        /// デコレーションアイテムを複製する
        /// </summary>
        /// <returns>デコレーションアイテム</returns>
        public override CDtAdornerItem Clone()
        {
            // Created as an image item so the clone keeps this type behind the base Clone
            // signature.
            CDtAdornerItemImage item = new CDtAdornerItemImage();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Clone");

                // プロパティを複製
                item.OriginalItemArea = new System.Windows.Rect(OriginalItemArea.Location, OriginalItemArea.Size);
                item.ItemArea = new System.Windows.Rect(ItemArea.Location, ItemArea.Size);
                item.Opacity = Opacity;
                // Only the reference is copied. The clone and the source share one Stream,
                // including its position and lifetime, so disposing it through either affects
                // both.
                item.AdornerStream = AdornerStream;
                item.ScalingMode = ScalingMode;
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
                // Null and non-image objects leave result false.
                CDtAdornerItemImage target = obj as CDtAdornerItemImage;
                if (target != null)
                {
                    // object.Equals is null-safe. Unless a Stream subclass overrides Equals, it
                    // compares references, so two items match only when they hold the same stream
                    // object or both hold none.
                    result = base.Equals(target)
                          && object.Equals(AdornerStream, target.AdornerStream)
                          && ScalingMode.Equals(target.ScalingMode);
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
                // A null stream contributes 0, matching Equals treating two null streams as equal;
                // otherwise the stream's own hash is used.
                hashCode = base.GetHashCode()
                         ^ (AdornerStream == null ? 0 : AdornerStream.GetHashCode())
                         ^ ScalingMode.GetHashCode();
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
            // String.Format writes an empty string for a null stream, so an item without an image
            // still formats.
            return String.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString())
                 + String.Format(CultureInfo.CurrentCulture, " AdornerStream: {0}", AdornerStream)
                 + String.Format(CultureInfo.CurrentCulture, " ScalingMode: {0}", ScalingMode);
        }
    }
}
