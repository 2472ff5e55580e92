/*
 * Gathers the settings for one image correction run: a cancel token, a progress callback, the
 * target page indices, the OCR languages, four on/off switches for skew, orientation, dust and
 * frame correction, and the dust size and range. Both lists are created on first read, so their
 * getters never return null and callers may add items directly. The Set methods instead replace a
 * list with a copy of the given sequence and ignore null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;

namespace Selnevel.elroVo.DocumentModel.ImageModel
{
    /// <summary>
    /// 画像補正のパラメータクラス
    /// </summary>
    public class CDtImageCorrectParameter
    {
        /// <summary>
        /// ページインデックスリスト
        /// </summary>
        private IList<int> _pageIndexList;

        /// <summary>
        /// OCR言語リスト
        /// </summary>
        private IList<DtOCRLanguage> _ocrLanguageList;

        /// <summary>
        /// キャンセルトークン
        /// </summary>
        public CancellationToken CancelToken { get; set; }

        /// <summary>
        /// 進捗通知アクション
        /// </summary>
        public Action<int, int, bool> ProgressChangedAction { get; set; }

        /// <summary>
        /// ページインデックスリスト
        /// </summary>
        public IList<int> PageIndexList
        {
            get
            {
                // The list is created on the first read only. Later reads return the same
                // instance, so items added through the getter are kept.
                if (_pageIndexList == null)
                {
                    _pageIndexList = new List<int>();
                }

                return _pageIndexList;
            }
        }

        /// <summary>
        /// OCR言語リスト
        /// </summary>
        public IList<DtOCRLanguage> OCRLanguageList
        {
            get
            {
                // This follows the same create-on-first-read rule as PageIndexList, so the getter
                // never returns null.
                if (_ocrLanguageList == null)
                {
                    _ocrLanguageList = new List<DtOCRLanguage>();
                }

                return _ocrLanguageList;
            }
        }

        /// <summary>
        /// スキュー補正実行しませんかフラグ
        /// </summary>
        public bool IsExecuteSkewCorrection { get; set; }

        /// <summary>
        /// 方向補正実行しませんかフラグ
        /// </summary>
        public bool IsExecuteOrientationCorrection { get; set; }

        /// <summary>
        /// ゴミ削除実行しませんかフラグ
        /// </summary>
        public bool IsExecuteEraseDust { get; set; }

        /// <summary>
        /// 枠削除実行しませんかフラグ
        /// </summary>
        public bool IsExecuteRemoveFrame { get; set; }

        /// <summary>
        /// 除去対象ノイズサイズ
        /// </summary>
        public int EraseDustSize { get; set; }

        /// <summary>
        /// 除去対象ノイズ距離
        /// </summary>
        public int EraseDustRange { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtImageCorrectParameter()
        {
        }

        /// <summary>
        /// 文字列化
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The cancel token and progress action are written as fixed labels, not values.
            // Reading the two list properties here creates empty lists if none existed yet.
            string toReturn = CIwToStringFormatter.Format(System.Globalization.CultureInfo.CurrentCulture,
                "CancelToken", "CancelToken",
                "ProgressChangedAction", "ProgressChangedAction",
                "PageIndexList", this.PageIndexList,
                "OCRLanguageList", this.OCRLanguageList,
                "IsExecuteSkewCorrection", this.IsExecuteSkewCorrection,
                "IsExecuteOrientationCorrection", this.IsExecuteOrientationCorrection,
                "IsExecuteEraseDust", this.IsExecuteEraseDust,
                "IsExecuteRemoveFrame", this.IsExecuteRemoveFrame,
                "EraseDustSize", this.EraseDustSize,
                "EraseDustRange", this.EraseDustRange);
            return toReturn;
        }

        /// <summary>
        /// ページインデックスリストを設定する
        /// </summary>
        /// <param name="i_pageIndexList">ページインデックスリスト</param>
        public void SetPageIndexList(IEnumerable<int> i_pageIndexList)
        {
            // A null argument leaves the current list unchanged, so null cannot clear it; pass an
            // empty sequence to clear it.
            if (i_pageIndexList != null)
            {
                // Copying means later changes to the caller's collection do not reach this object.
                // For example, an array {0, 2} becomes a new List holding 0 and 2.
                _pageIndexList = new List<int>(i_pageIndexList);
            }
        }

        /// <summary>
        /// OCR言語リストを設定する
        /// </summary>
        /// <param name="i_ocrLanguageList">OCR言語リスト</param>
        public void SetOCRLanguageList(IEnumerable<DtOCRLanguage> i_ocrLanguageList)
        {
            if (i_ocrLanguageList != null)
            {
                // As with the page list, the languages are copied into a new list; a null argument
                // was already skipped above.
                _ocrLanguageList = new List<DtOCRLanguage>(i_ocrLanguageList);
            }
        }
    }
}
