/*
 * Holds one row's size and its item count as two read/write values, with no validation.
 */
using System.Globalization;
using System.Windows;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
    /// <summary>
    /// 行情報
    /// </summary>
    internal class CDtRowInformation
    {
        /// <summary>
        /// 行のサイズ
        /// </summary>
        private Size _rowSize = new Size();

        /// <summary>
        /// 項目数
        /// </summary>
        private int _itemCount;

        #region 構築・解体処理
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtRowInformation()
        {
        }
        #endregion

        /// <summary>
        /// 情報を文字列で返す
        /// </summary>
        /// <returns>行のサイズと項目数を含んだ文字列</returns>
        public override string ToString()
        {
            // Text for diagnostics; a new instance reports a 0 by 0 size and a count of 0.
            return string.Format(CultureInfo.CurrentCulture, "RowSize: {0} ItemCount: {1}", this._rowSize, this._itemCount);
        }

        /// <summary>
        /// 行のサイズ情報
        /// </summary>
        public Size RowSize
        {
            get { return this._rowSize; }
            // Size is a struct, so the setter stores a copy, and later changes to the caller's
            // variable do not affect this row.
            set { this._rowSize = value; }
        }

        /// <summary>
        /// 項目数
        /// </summary>
        public int ItemCount
        {
            get { return this._itemCount; }
            // Any int is accepted, including negatives, and nothing ties it to RowSize.
            set { this._itemCount = value; }
        }
    }
}
