/*
 * Maps a document memo icon color to the path of its image file, built by appending a fixed file
 * name to the browser image data folder. The color defaults to Gray and can be set through the
 * constructor or the MemoIconType property. MemoIconPath is recomputed on each read, so it always
 * follows the current color.
 */
using System;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 文書メモアイコンデータ
    /// </summary>
    public class CDtMemoIconData
    {
        /// <summary>
        /// 文書メモアイコン
        /// </summary>
        private DtMemoIconType m_memoIconType = DtMemoIconType.Gray;

        /// <summary>
        /// 文書メモアイコン
        /// </summary>
        public DtMemoIconType MemoIconType
        {
            set { this.m_memoIconType = value; }
            get { return this.m_memoIconType; }
        }

        /// <summary>
        /// 文書メモアイコンパス
        /// </summary>
        public string MemoIconPath
        {
            get
            {
                String memoIconPath = String.Empty;
                // Checks each known color in turn; for example, Blue yields the image folder
                // followed by ico_memo_blue.png.
                if (DtMemoIconType.Gray.Equals(m_memoIconType))
                {
                    memoIconPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_memo_gray.png";
                }
                else if (DtMemoIconType.Orange.Equals(m_memoIconType))
                {
                    memoIconPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_memo_orange.png";
                }
                else if (DtMemoIconType.Blue.Equals(m_memoIconType))
                {
                    memoIconPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_memo_blue.png";
                }
                else if (DtMemoIconType.Red.Equals(m_memoIconType))
                {
                    memoIconPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_memo_red.png";
                }
                else if (DtMemoIconType.Yellow.Equals(m_memoIconType))
                {
                    memoIconPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_memo_yellow.png";
                }
                else if (DtMemoIconType.Green.Equals(m_memoIconType))
                {
                    memoIconPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_memo_green.png";
                }
                else if (DtMemoIconType.Cyan.Equals(m_memoIconType))
                {
                    memoIconPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_memo_cyan.png";
                }
                else if (DtMemoIconType.Magenta.Equals(m_memoIconType))
                {
                    memoIconPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_memo_magenta.png";
                }
                else if (DtMemoIconType.Unknown.Equals(m_memoIconType))
                {
                    // Unknown has its own image, separate from the fallback below.
                    memoIconPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_memo_unknown.png";
                }
                else
                {
                    // Any value not listed above, including undefined enum values, maps to the
                    // undetermined image, so the returned path is never empty.
                    memoIconPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "ico_memo_undetermined.png";
                }
                return memoIconPath;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtMemoIconData()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_memoIconType">文書メモアイコン</param>
        public CDtMemoIconData(DtMemoIconType i_memoIconType)
        {
            // Only this constructor is public, so callers must give a color when creating an
            // instance.
            m_memoIconType = i_memoIconType;
        }
    }
}
