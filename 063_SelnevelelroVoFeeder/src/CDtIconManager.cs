/*
 * Supplies the important-level icon as a frozen bitmap. The icon is decoded from the pack URI in
 * CDtDefines and cached in a single shared instance. createIcon turns the caught decode failures
 * into null. A null result is not cached, so the next request tries to decode again.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Feeder
{
    /// <summary>
    /// アイコンを管理するクラス
    /// </summary>
    public class CDtIconManager
    {
        /// <summary>
        /// The single instance handed out by Instance, created on first access.
        /// </summary>
        private static CDtIconManager s_instance;

        /// <summary>
        /// 重要アイコンのキャッシュ。
        /// </summary>
        private BitmapSource m_importantIconCache;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        private CDtIconManager()
        {
        }

        /// <summary>
        /// アイコンマネージャ。(CSのGetInstance関数に相当する)
        /// </summary>
        public static CDtIconManager Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new CDtIconManager();
                }

                return s_instance;
            }
        }

        /// <summary>
        /// 重要アイコンを取得する。
        /// </summary>
        /// <returns>重要アイコン</returns>
        public BitmapSource GetImportantIcon()
        {
            BitmapSource retIcon = null;

            // The lock guards only the cache field. Decoding happens outside it, so concurrent
            // first calls can each decode the image and each store a result.
            lock (this)
            {
                if (m_importantIconCache != null)
                {
                    return m_importantIconCache;
                }
            }

            retIcon = createIcon(CDtDefines.IMAGE_LEVEL_IMPORTANT);

            // Only a non-null icon is stored. After a failed decode the cache stays empty, and the
            // next call decodes again.
            if (retIcon != null)
            {
                lock (this)
                {
                    m_importantIconCache = retIcon;
                }

                return retIcon;
            }
            else
            {
                return retIcon;
            }
        }

        /// <summary>
        /// アイコンを作成する。
        /// </summary>
        /// <param name="i_iconPath">作成するアイコンのパス</param>
        /// <returns>作成したアイコン</returns>
        private static BitmapSource createIcon(string i_iconPath)
        {
            BitmapSource retIcon = null;

            try
            {
                // BitmapCacheOption.OnLoad reads the whole image when the decoder is created, so
                // the frame stays usable without the underlying stream.
                BitmapDecoder image = BitmapDecoder.Create(
                    new Uri(i_iconPath, UriKind.RelativeOrAbsolute),
                    BitmapCreateOptions.None,
                    BitmapCacheOption.OnLoad);

                // 1ページ目が今回使うオリジナルのサムネイル。
                if ((image.Frames != null) &&
                    (image.Frames.Count > 0))
                {
                    retIcon = image.Frames[0];
                    // A frozen frame is read-only and can be used from threads other than the one
                    // that created it. This matters because the one cached bitmap goes to every
                    // caller.
                    retIcon.Freeze();
                }
            }
            catch (ArgumentException)
            {
                // Each catch returns whatever retIcon holds. It is null unless the failure came
                // after the first frame was assigned.
                return retIcon;
            }
            catch (UriFormatException)
            {
                return retIcon;
            }
            catch (FileFormatException)
            {
                return retIcon;
            }
            catch (InvalidOperationException)
            {
                return retIcon;
            }

            // Also null when the decoder reports no frames.
            return retIcon;
        }
    }
}
