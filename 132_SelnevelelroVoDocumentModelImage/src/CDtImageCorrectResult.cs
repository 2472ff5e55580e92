/*
 * Reports the outcome of an image correction run. It holds the overall result, the module ID and
 * return code, and four page index lists: corrected pages, non-image pages, pages where a
 * single-color function applied to a color document failed, and pages that became non-editable.
 * Each list is created empty on first read, so its getter never returns null and callers can add
 * to it in place. Each Set method replaces a list with a copy of the given sequence and does
 * nothing for null.
 */
using System.Collections.Generic;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.DocumentModel.ImageModel
{
    /// <summary>
    /// 画像補正の実行結果クラス
    /// </summary>
    public class CDtImageCorrectResult
    {
        /// <summary>
        /// 実行結果
        /// </summary>
        private IList<int> _correctedPageList;

        /// <summary>
        /// 非画像ページリスト
        /// </summary>
        private IList<int> _nonImagePageList;

        /// <summary>
        /// カラー文書に単色機能を適用して失敗したページリスト
        /// </summary>
        private IList<int> _colorByMonochromaticFunctionPageList;

        /// <summary>
        /// 編集不可となったページリスト
        /// </summary>
        private IList<int> _nonEditablePageList;

        /// <summary>
        /// 実行結果
        /// </summary>
        public DtCorrectImageResult Result { get; set; }

        /// <summary>
        /// 処理失敗時のモジュールID
        /// </summary>
        public string ModuleId { get; set; }

        /// <summary>
        /// 実行結果
        /// </summary>
        public int ReturnCode { get; set; }

        /// <summary>
        /// 実行結果
        /// </summary>
        public IList<int> CorrectedPageList
        {
            get
            {
                // This is created on first read. Every later read returns the same list, so
                // additions made through the property stay in the result.
                if (_correctedPageList == null)
                {
                    _correctedPageList = new List<int>();
                }
                return _correctedPageList;
            }
        }

        /// <summary>
        /// 非画像ページリスト
        /// </summary>
        public IList<int> NonImagePageList
        {
            get
            {
                // This uses the same create-on-first-read rule, so a result with no non-image
                // pages reports an empty list rather than null.
                if (_nonImagePageList == null)
                {
                    _nonImagePageList = new List<int>();
                }

                return _nonImagePageList;
            }
        }

        /// <summary>
        /// カラー文書に単色機能を適用して失敗したページリスト
        /// </summary>
        public IList<int> ColorByMonochromaticFunctionPageList
        {
            get
            {
                // This is created empty on first read like the other lists.
                if (_colorByMonochromaticFunctionPageList == null)
                {
                    _colorByMonochromaticFunctionPageList = new List<int>();
                }

                return _colorByMonochromaticFunctionPageList;
            }
        }

        /// <summary>
        /// 編集不可となったページリスト
        /// </summary>
        public IList<int> NonEditablePageList
        {
            get
            {
                // This is created empty on first read like the other lists.
                if (_nonEditablePageList == null)
                {
                    _nonEditablePageList = new List<int>();
                }

                return _nonEditablePageList;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtImageCorrectResult()
        {
        }

        /// <summary>
        /// 文字列化
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Reading the four list properties while formatting creates any missing list as an
            // empty one, so the formatter never receives null for them.
            string toReturn = CIwToStringFormatter.Format(System.Globalization.CultureInfo.CurrentCulture,
                "Result", this.Result,
                "ModuleId", this.ModuleId,
                "ReturnCode", this.ReturnCode,
                "CorrectedPageList", this.CorrectedPageList,
                "NonImagePageList", this.NonImagePageList,
                "ColorByMonochromaticFunctionPageList", this.ColorByMonochromaticFunctionPageList,
                "NonEditablePageList", this.NonEditablePageList
                );
            return toReturn;
        }

        /// <summary>
        /// ページリストを設定する
        /// </summary>
        /// <param name="i_pageList">ページリスト</param>
        public void SetCorrectedPageList(IEnumerable<int> i_pageList)
        {
            // A null argument leaves the existing list unchanged; an empty sequence clears it.
            if (i_pageList != null)
            {
                // The new list is a copy. For example, passing {1, 3} stores a fresh List holding
                // 1 and 3, unaffected by later changes to the source.
                _correctedPageList = new List<int>(i_pageList);
            }
        }

        /// <summary>
        /// 非画像ページリストを設定する
        /// </summary>
        /// <param name="i_pageList">ページリスト</param>
        public void SetNonImagePageList(IEnumerable<int> i_pageList)
        {
            // Null is ignored; anything else is copied into a new list, replacing the old one.
            if (i_pageList != null)
            {
                _nonImagePageList = new List<int>(i_pageList);
            }
        }

        /// <summary>
        /// カラー文書に単色機能を適用して失敗したページリスト
        /// </summary>
        /// <param name="i_pageList">ページリスト</param>
        public void SetColorByMonochromaticFunctionPageList(IEnumerable<int> i_pageList)
        {
            // Null is ignored; anything else is copied into a new list, replacing the old one.
            if (i_pageList != null)
            {
                _colorByMonochromaticFunctionPageList = new List<int>(i_pageList);
            }
        }

        /// <summary>
        /// 編集不可となったページリスト
        /// </summary>
        /// <param name="i_pageList">ページリスト</param>
        public void SetNonEditablePageList(IEnumerable<int> i_pageList)
        {
            // Null is ignored; anything else is copied into a new list, replacing the old one.
            if (i_pageList != null)
            {
                _nonEditablePageList = new List<int>(i_pageList);
            }
        }
    }
}
