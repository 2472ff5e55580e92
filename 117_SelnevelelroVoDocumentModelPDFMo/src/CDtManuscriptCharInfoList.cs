/*
 * Holds the per-character entries of one text object in a fixed-size array. Alloc sizes the array
 * once and SetCharAreaInfo then fills it slot by slot. GetCharInfoList hands out that same array,
 * so callers can change its entries in place.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    ///   テキスト情報を管理するクラスです。
    /// </summary>
    /// <remarks>
    ///   PDFドキュメントページ内のひとつのテキストオブジェクト単位の文字列情報を保持します。
    /// </remarks>
    public class CDtManuscriptCharInfoList
    {
        /// <summary>
        ///   テキストオブジェクトのインデックスを取得・設定します。
        /// </summary>
        /// <value>
        ///   テキストオブジェクトのインデックス。
        /// </value>
        public Int32 ObjectIndex { get; set; }

        private CDtCharInfo[] m_charInfoList;

        /// <summary>
        ///   文字位置情報リストを取得します。
        /// </summary>
        /// <returns>
        /// 文字位置情報リスト。
        /// </returns>
        public CDtCharInfo[] GetCharInfoList()
        {
            return m_charInfoList;
        }

        /// <summary>
        ///   文字位置情報リストを初期化します。
        /// </summary>
        ///
        public CDtManuscriptCharInfoList() { }

        public void Alloc(int allocSize) 
        {
            // Replaces any earlier array, so entries set before a second call are dropped; every
            // slot starts as null.
            m_charInfoList = new CDtCharInfo[allocSize];
        }

        public void SetCharAreaInfo(int i_index, CDtCharInfo i_charInfo)
        {
            // Alloc must come first: with no array this throws NullReferenceException, and an
            // index outside 0..allocSize-1 throws IndexOutOfRangeException.
            m_charInfoList[i_index] = i_charInfo;
        }

        public override string ToString()
        {
            return string.Format(
                    CultureInfo.CurrentCulture,
                    "ObjectIndex: {0}, CharInfoList: {1}",
                    this.ObjectIndex,
                    this.m_charInfoList
                    );
        }
    }
}
