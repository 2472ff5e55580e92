/*
 * Holds the pair of preview images made for one page, the laid-out page image and the variable
 * imposition image, as two independent settable properties that start out null.
 */
namespace Selnevel.elroVo.Binder.Preview
{
    using System.Globalization;
    using System.Windows.Media;

    /// <summary>
    /// 画像セットクラスを表します。
    /// </summary>
    internal class CDtImageSet
    {
        /// <summary>
        /// CDtImageSet クラスの新しいインスタンスを初期化します。
        /// </summary>
        public CDtImageSet()
        {
        }

        /// <summary>
        /// 割付ページの画像を取得または設定します。
        /// </summary>
        public ImageSource LayoutedPageImage
        {
            get;
            set;
        }

        /// <summary>
        /// 可変面付けの画像を取得または設定します
        /// </summary>
        public ImageSource VariableImage
        {
            get;
            set;
        }

        /// <summary>このインスタンスを表す文字列を返します。</summary>
        /// <returns>このインスタンスを表す文字列。</returns>
        public override string ToString()
        {
            // object.ToString yields the full type name, so this returns "Base:
            // Selnevel.elroVo.Binder.Preview.CDtImageSet" and shows neither image.
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0}",
                base.ToString());
        }
    }
}
