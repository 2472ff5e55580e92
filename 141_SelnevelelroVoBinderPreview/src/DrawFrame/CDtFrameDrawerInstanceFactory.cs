/*
 * Picks a frame drawer from the image type in the drawing information. Normal pages, booklet
 * spreads, front and back covers, and tab paper each get their own drawer class. Every new drawer
 * receives the information, and every kind except the normal page also receives the scale. Entry
 * and exit are logged in a finally block, so when an exception is thrown the exit log records a
 * null result.
 */
using System;

namespace Selnevel.elroVo.Binder.Preview.DrawFrame
{
    /// <summary>
    /// 画像種別に応じた枠描画ハンドラを作成するファクトリ
    /// </summary>
    internal static class CDtFrameDrawerInstanceFactory
    {
        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtFrameDrawerInstanceFactory";

        /// <summary>
        /// 描画情報の画像種別に応じた枠描画ハンドラを作成し、描画情報と表示倍率を設定します
        /// </summary>
        /// <param name="i_information">描画情報</param>
        /// <param name="i_scale">表示倍率</param>
        /// <returns>枠描画ハンドラ</returns>
        /// <exception cref="System.ArgumentNullException">描画情報がNull</exception>
        /// <exception cref="System.ArgumentException">枠描画ハンドラのない画像種別</exception>
        public static IDtFrameDrawer Create(CDtImageInformation i_information, double i_scale)
        {
            IDtFrameDrawer result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Create", "Argument1 = {0} : Argument2 = {1}", i_information, i_scale);

                if (i_information == null)
                {
                    // A null argument is logged and thrown before ImageType is read, which would
                    // otherwise fail with a plain null reference.
                    ArgumentNullException exception = new ArgumentNullException("i_information");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                DtImageType imageType = i_information.ImageType;

                // The image type is tested in a fixed order, and the tab paper utility check comes
                // last. A type that matches both an earlier branch and that check gets the earlier
                // drawer.
                if (DtImageType.Normal.Equals(imageType))
                {
                    // 通常ページ
                    CDtFrameDrawerNormal drawer = new CDtFrameDrawerNormal();
                    // A fresh drawer starts with null information, so this assignment always runs
                    // its reset path. It does nothing more than clear geometry that is already
                    // empty.
                    drawer.Information = i_information;
                    result = drawer;
                }
                else if (DtImageType.BookletOpen.Equals(imageType))
                {
                    // 見開き
                    CDtFrameDrawerBookletOpen drawer = new CDtFrameDrawerBookletOpen();
                    drawer.Information = i_information;
                    drawer.Scale = i_scale;
                    result = drawer;
                }
                else if (DtImageType.FrontCover.Equals(imageType) || DtImageType.BackCover.Equals(imageType))
                {
                    // 表紙・裏表紙
                    CDtFrameDrawerBookletCover drawer = new CDtFrameDrawerBookletCover();
                    drawer.Information = i_information;
                    drawer.Scale = i_scale;
                    result = drawer;
                }
                else if (CDtTabPaperUtility.IsTabPaper(imageType))
                {
                    // タブ紙
                    CDtFrameDrawerTabPaper drawer = new CDtFrameDrawerTabPaper();
                    drawer.Information = i_information;
                    drawer.Scale = i_scale;
                    result = drawer;
                }
                else
                {
                    // Any image type not matched above ends here, with an ArgumentException that
                    // names i_information as the parameter.
                    ArgumentException exception = new ArgumentException("枠描画ハンドラのない画像種別です: " + imageType, "i_information");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Create", "Return = {0}", result);
            }

            return result;
        }
    }
}
