/*
 * Abstract base for one entry of the recently-opened-file list, carrying the file name, its
 * folder, a pin flag, a jump-list key and a display text. Subclasses decide how two entries count
 * as the same file and what detail data they return. The display text is built from a format
 * string that is taken from the application's resources and shared by all entries.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// ファイルを開いた履歴の情報を見る
    /// </summary>
    public abstract class CDtRecentlyOpenedFileInfo
    {
        private string m_Description = "";
        private static string s_DescriptionFormat;

        #region protected / private fuction

        /// <summary>
        /// 同一のファイルかどうか判断する
        /// </summary>
        /// <param name="that">確認対象データ</param>
        /// <returns>確認結果</returns>
        internal abstract bool IsSameFile(CDtRecentlyOpenedFileInfo that);

        /// <summary>
        /// 1ファイル情報を返す
        /// </summary>
        /// <returns>1ファイル情報</returns>
        internal abstract object GetDetailData();

        #endregion

        #region property

        /// <summary>ファイル名 </summary>
        public string FileName { get; protected set; }

        /// <summary>ファイル場所(フォルダ名) </summary>
        public string FilePlace { get; protected set; }

        /// <summary>ピン止めをした情報かどうか</summary>
        public bool Pin { get; internal set; }

        /// <summary>表示情報</summary>
        public string Description
        {
            get
            {
                if (String.IsNullOrEmpty(m_Description) == true)
                {
                    // The format receives FileName as argument 0 and FilePlace as argument 1. The
                    // result is cached on first read, so later changes to either property are not
                    // reflected; an empty result is rebuilt on every read.
                    m_Description = String.Format(CultureInfo.InvariantCulture, s_DescriptionFormat, FileName, FilePlace);
                }
                return m_Description;
            }
        }

        /// <summary>
        /// ジャンプリストで登録した時に使用しているキーの名称
        /// </summary>
        public string JumpKey
        {
            get;
            internal set;
        } = "";

        #endregion 

        /// <summary>
        /// コンストラクタ
        /// </summary>
        internal CDtRecentlyOpenedFileInfo()
        {
            if (String.IsNullOrEmpty(s_DescriptionFormat) == true)
            {
                // The format is static and looked up again at each construction only while it is
                // still null or empty. Once found, all later entries reuse it.
                s_DescriptionFormat = Application.Current.TryFindResource("GL_ITE_0000_0051") as string;
            }
            // Every entry starts unpinned. The manager sets Pin through its internal setter.
            Pin = false;
        }

        /// <summary>
        /// 文字列を返す
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Reading Description here builds and caches the display text if it has not been built
            // yet.
            return String.Format(CultureInfo.CurrentCulture,
                "{0}, FileName: {1}, FilePlace: {2}, Pin: {3}, Description: {4}, JumpKey: {5}", base.ToString(),
                FileName, FilePlace, Pin, Description, JumpKey);
        }
    }
}
