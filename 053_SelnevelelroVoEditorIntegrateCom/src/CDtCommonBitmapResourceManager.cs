/*
 * Builds, once, a shared ResourceDictionary of small ribbon button images and exposes the key each
 * image is stored under. The first read of CommonImageResources loads every image from the editor
 * assembly's resources and caches the dictionary, and all later reads return that same instance.
 * The key fields are set during type initialization, so they are ready when the getter first uses
 * them.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI
{
    /// <summary>
    /// 統合エディタと各編集モードが共有するボタン画像のリソース。
    /// エディタの起動時に <see cref="CommonImageResources"/> をアプリケーションのリソースにマージし、
    /// 各編集モードはリボンのコントロールの画像にこのクラスのリソースキーを指定する。
    /// </summary>
    public static class CDtCommonBitmapResourceManager
    {
        #region 定数

        /// <summary>画像ファイルのパス</summary>
        private const string RESOURCE_PATH = "pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/";

        #endregion

        #region メンバ変数

        /// <summary>排他用オブジェクト</summary>
        private static readonly object s_lockObject = new object();

        /// <summary>共通の画像リソース (最初に使われたときに作る)</summary>
        private static ResourceDictionary s_commonImageResources;

        #endregion

        #region リソースキー

        /// <summary>太字ボタン (小) の画像のリソースキー</summary>
        public static readonly ComponentResourceKey BoldButtonSmallImageSourceResourceKey = new ComponentResourceKey(typeof(CDtCommonBitmapResourceManager), "BoldButtonSmallImageSource");

        /// <summary>斜体ボタン (小) の画像のリソースキー</summary>
        public static readonly ComponentResourceKey ItalicButtonSmallImageSourceResourceKey = new ComponentResourceKey(typeof(CDtCommonBitmapResourceManager), "ItalicButtonSmallImageSource");

        /// <summary>下線ボタン (小) の画像のリソースキー</summary>
        public static readonly ComponentResourceKey UnderlineButtonSmallImageSourceResourceKey = new ComponentResourceKey(typeof(CDtCommonBitmapResourceManager), "UnderlineButtonSmallImageSource");

        /// <summary>取り消し線ボタン (小) の画像のリソースキー</summary>
        public static readonly ComponentResourceKey StrikethroughButtonSmallImageSourceResourceKey = new ComponentResourceKey(typeof(CDtCommonBitmapResourceManager), "StrikethroughButtonSmallImageSource");

        /// <summary>付箋 (中) ボタン (小) の画像のリソースキー</summary>
        public static readonly ComponentResourceKey StickyNoteMediumButtonSmallImageSourceResourceKey = new ComponentResourceKey(typeof(CDtCommonBitmapResourceManager), "StickyNoteMediumButtonSmallImageSource");

        /// <summary>付箋 (大) ボタン (小) の画像のリソースキー</summary>
        public static readonly ComponentResourceKey StickyNoteLargeButtonSmallImageSourceResourceKey = new ComponentResourceKey(typeof(CDtCommonBitmapResourceManager), "StickyNoteLargeButtonSmallImageSource");

        #endregion

        #region プロパティ

        /// <summary>
        /// 共通の画像リソース (上のリソースキーで画像を引ける)
        /// </summary>
        public static ResourceDictionary CommonImageResources
        {
            get
            {
                // The lock makes concurrent first reads build a single dictionary rather than each
                // building its own.
                lock (s_lockObject)
                {
                    if (s_commonImageResources == null)
                    {
                        // Filled in a local and published only once complete, so if an image load
                        // throws, the cache stays null and the next read tries again.
                        ResourceDictionary resources = new ResourceDictionary();
                        // Each key may appear only once, because ResourceDictionary.Add throws on
                        // a duplicate key.
                        resources.Add(BoldButtonSmallImageSourceResourceKey, createImage("textstyle_bold-s.png"));
                        resources.Add(ItalicButtonSmallImageSourceResourceKey, createImage("textstyle_italic-s.png"));
                        resources.Add(UnderlineButtonSmallImageSourceResourceKey, createImage("textstyle_underline-s.png"));
                        resources.Add(StrikethroughButtonSmallImageSourceResourceKey, createImage("textstyle_strikethrough-s.png"));
                        resources.Add(StickyNoteMediumButtonSmallImageSourceResourceKey, createImage("stickynote_medium-s.png"));
                        resources.Add(StickyNoteLargeButtonSmallImageSourceResourceKey, createImage("stickynote_large-s.png"));
                        s_commonImageResources = resources;
                    }
                    // Every caller receives the same dictionary, so a change one caller makes to
                    // it is seen by all.
                    return s_commonImageResources;
                }
            }
        }

        #endregion

        #region 内部メソッド

        /// <summary>
        /// 画像ファイルから共有できる (Freeze した) 画像を作る
        /// </summary>
        /// <param name="i_fileName">画像ファイル名</param>
        /// <returns>画像</returns>
        private static BitmapImage createImage(string i_fileName)
        {
            // The file name is appended to RESOURCE_PATH, which already ends in a slash, so names
            // carry no leading separator.
            BitmapImage image = new BitmapImage(new Uri(RESOURCE_PATH + i_fileName, UriKind.Absolute));
            // Freezing makes the image read-only, which lets one instance be shared by every user
            // of the dictionary and across threads.
            image.Freeze();
            return image;
        }

        #endregion
    }
}
