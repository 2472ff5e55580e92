/*
 * Holds a text box's decoration and its lines of text as CDtTextData entries, added one at a time
 * through AddTextDataList.
 */
using System.Collections.Generic;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// テキストボックス情報クラス
    /// </summary>
    public class CDtTextBoxData
    {
        #region private menbers

        /// <summary>
        /// テキスト書き出し情報
        /// </summary>
        private List<CDtTextData> _textDataList;
        #endregion

        #region public methods

        /// <summary>
        /// テキスト装飾情報
        /// </summary>
        public DtDecoration Decoration { get; set; }
        
        /// <summary>
        /// テキスト書き出し情報
        /// </summary>
        /// <remarks>TextDataへの取得のみ許可する</remarks>
        public IList<CDtTextData> TextDataList
        {
            // Returns null until the first AddTextDataList call, because the list is created on
            // first use; callers must check for null before enumerating.
            get { return _textDataList; }
        }

        /// <summary>
        /// テキストボックス情報クラスのコンストラクタ
        /// </summary>
        public CDtTextBoxData()
        {
        }

        /// <summary>
        /// TextDataへの追加関数
        /// </summary>
        /// <param name="i_textData">textData</param>
        public void AddTextDataList(CDtTextData i_textData)
        {
            // Creating the list on first use means a box with no lines never allocates one. Each
            // call appends, and duplicate or null entries are kept as given.
            if (_textDataList == null)
            {
                _textDataList = new List<CDtTextData>();
            }

            _textDataList.Add(i_textData);
        }

        /// <summary>
        /// 文字列表記
        /// </summary>
        /// <returns>文字列表記</returns>
        public override string ToString()
        {
            // A box with no lines prints an empty TextDataList value, since the field is still
            // null.
            return string.Format(
                CultureInfo.CurrentCulture, 
                "Decoration:{0}, TextDataList:{1}", Decoration, _textDataList);
        }
        #endregion
    }
}
