/*
 * Holds the three thumbnail bitmaps of one PDF page, big, middle and small, as plain settable
 * references. No size is checked or set here, and any slot may stay null. The slots are
 * independent, so a caller may fill only the sizes it needs. ToString lists all three for logging
 * in one line.
 */
using System;
using System.Text;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.DocumentModel.Common.Thumbnail
{
    /// <summary>
    /// PDFのサムネイルデータ
    /// 大サイズ、中サイズ、小サイズ　３つのビットマップがはいっている
    /// </summary>
    public class CDtPDFThumbnailSet
    {
        #region private メンバ
        /// <summary>
        /// 大サイズPDFサムネイル
        /// </summary>
        private BitmapSource _bigBmp;

        /// <summary>
        /// ＧＢＶ・ファイルビュー用中サイズサムネイル
        /// OCRで利用するため、必要ないが小サイズにてOCRを行う場面があるため必要
        /// </summary>
        private BitmapSource _middleBmp;

        /// <summary>
        /// 小サイズPDFサムネイル
        /// 2018/03/05 QA#X1Q_00429
        /// </summary>
        private BitmapSource _smallBmp;
        #endregion private メンバ

        #region プロパティ
        /// <summary>
        /// 大サイズPDFサムネイル
        /// </summary>
        public BitmapSource BigBmp
        {
            get { return _bigBmp; }
            set { _bigBmp = value; }
        }

        /// <summary>
        /// ＧＢＶ・ファイルビュー用中サイズサムネイル
        /// OCRで利用するため、必要ないが小サイズにてOCRを行う場面があるため必要
        /// </summary>
        public BitmapSource MiddleBmp
        {
            get { return _middleBmp; }
            set { _middleBmp = value; }
        }

        /// <summary>
        /// 小サイズPDFサムネイル
        /// GBビュー専用
        /// 2018/03/05 QA#X1Q_00429
        /// </summary>
        public BitmapSource SmallBmp
        {
            get { return _smallBmp; }
            set { _smallBmp = value; }
        }
        #endregion プロパティ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtPDFThumbnailSet()
        {
            // These assignments match the defaults a new object already has, so every slot starts
            // out empty until a caller sets it.
            this._bigBmp = null;
            this._middleBmp = null;
            this._smallBmp = null;
        }

        public override String ToString()
        {
            String retStr = String.Empty;
            try
            {
                StringBuilder strBuilder = new StringBuilder();
                // A null bitmap is formatted as an empty string, so an empty set prints as
                // "BigBmp: , MiddleBmp: , SmallBmp: ".
                strBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "BigBmp: {0}", BigBmp);
                strBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", MiddleBmp: {0}", MiddleBmp);
                strBuilder.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", SmallBmp: {0}", SmallBmp);

                retStr = strBuilder.ToString();
            }
            catch (Exception)
            {
                retStr = String.Empty;
                throw;
            }

            return retStr;
        }
    }
}
