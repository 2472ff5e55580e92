/*
 * A one-way WPF value converter that turns a DtFileListType into the matching ribbon button image,
 * loaded from a pack URI in the resource assembly. The converter parameter picks the large or
 * small variant.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.Browser.ViewModel.UI
{
    /// <summary>
    /// ファイルリストの表示形式を、リボンの表示形式ボタンの画像に変換するコンバータ
    /// <para>パラメータにアイコンの大きさ（DtRibbonIconSize）を渡す。省略時は小さいアイコン。</para>
    /// </summary>
    public class CDtFileListTypeImageConverter : IValueConverter
    {
        /// <summary>
        /// リボン画像の格納場所
        /// </summary>
        private const string RIBBON_IMAGE_URI_FORMAT = "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/{0}-{1}.png";

        /// <summary>
        /// 表示形式の画像を取得する
        /// </summary>
        /// <param name="i_value">ファイルリストの表示形式</param>
        /// <param name="i_targetType">変換先の型</param>
        /// <param name="i_parameter">アイコンの大きさ</param>
        /// <param name="i_culture">カルチャ（未使用）</param>
        /// <returns>表示形式の画像</returns>
        public object Convert(object i_value, Type i_targetType, object i_parameter, CultureInfo i_culture)
        {
            // Anything other than a DtFileListType, null included, yields no image.
            if (!(i_value is DtFileListType))
            {
                return null;
            }
            // Only a boxed DtRibbonIconSize.Large selects "l"; a plain string such as "Large" is
            // not that enum type and falls back to "s".
            string sizeSuffix = (i_parameter is DtRibbonIconSize && DtRibbonIconSize.Large.Equals((DtRibbonIconSize)i_parameter)) ? "l" : "s";
            // ThumbnailMiddle with Large gives ".../Image/Ribbon/view_thumbnail_medium-l.png"; the
            // invariant culture keeps the formatting of the URI the same on every machine.
            string uri = string.Format(CultureInfo.InvariantCulture, RIBBON_IMAGE_URI_FORMAT, getImageName((DtFileListType)i_value), sizeSuffix);
            // A new BitmapImage is created on every conversion.
            return new BitmapImage(new Uri(uri, UriKind.Absolute));
        }

        /// <summary>
        /// 逆変換は行わない
        /// </summary>
        /// <param name="i_value">値</param>
        /// <param name="i_targetType">変換先の型</param>
        /// <param name="i_parameter">パラメータ</param>
        /// <param name="i_culture">カルチャ</param>
        /// <returns>Binding.DoNothing</returns>
        public object ConvertBack(object i_value, Type i_targetType, object i_parameter, CultureInfo i_culture)
        {
            return Binding.DoNothing;
        }

        /// <summary>
        /// 表示形式の画像名（表示タブのボタンと同じ画像）を取得する
        /// </summary>
        /// <param name="i_fileListType">ファイルリストの表示形式</param>
        /// <returns>画像名</returns>
        private static string getImageName(DtFileListType i_fileListType)
        {
            // Icon and thumbnail views of the same size share one image, and any other value,
            // including list and detail views, uses "view_list".
            switch (i_fileListType)
            {
                case DtFileListType.ThumbnailLarge:
                case DtFileListType.LargeIcon:
                    return "view_thumbnail_large";
                case DtFileListType.ThumbnailMiddle:
                case DtFileListType.MiddleIcon:
                    return "view_thumbnail_medium";
                case DtFileListType.ThumbnailSmall:
                case DtFileListType.SmallIcon:
                    return "view_thumbnail_small";
                default:
                    return "view_list";
            }
        }
    }
}
