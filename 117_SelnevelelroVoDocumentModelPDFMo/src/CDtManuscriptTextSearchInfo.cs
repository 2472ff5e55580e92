/*
 * Bundles one search hit: the word's index, the word text, an untyped quad object passed through
 * as given, and a list of CDtQuad areas. Every value is fixed at construction, because the setters
 * are private.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Windows;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    public class CDtManuscriptTextSearchInfo
    {
        /// <summary>
        ///   ワードインデックスを取得・設定します。
        /// </summary>
        /// <value>
        ///   ワードインデックス
        /// </value>
        public int WordIndex { get; private set; }

        /// <summary>
        ///   4頂点情報を取得・設定します。
        /// </summary>
        /// <value>
        ///   4頂点情報
        /// </value>
        public object QuadInfos { get; private set; }

        /// <summary>
        ///   文字列矩形リストを取得・設定します。
        /// </summary>
        /// <value>
        ///   文字列矩形リスト
        /// </value>
        public IList<CDtQuad> QuadList { get; private set; }

        /// <summary>
        ///   ワードを取得・設定します。
        /// </summary>
        /// <value>
        ///   ワード
        /// </value>
        public string Word { get; private set; }

        /// <summary>
        /// Stores the arguments as given, with no checks or copies, so the caller's list object is
        /// shared with this instance.
        /// </summary>
        public CDtManuscriptTextSearchInfo(int i_wordIndex, object i_quadInfos, IList<CDtQuad> i_quadList, string i_word)
        {
            this.WordIndex = i_wordIndex;
            this.QuadInfos = i_quadInfos;
            this.QuadList = i_quadList;
            this.Word = i_word;
        }

        /// <summary>
        ///   フォーマットした文字列を返します。
        /// 
        ///   引数：なし
        ///   戻り値：フォーマットした文字列
        /// 
        /// </summary>
        /// <returns> フォーマットした文字列</returns>
        public override string ToString()
        {
            // Prints the count of QuadList instead of its contents, so QuadList must not be null
            // when this runs.
            return string.Format(
                    CultureInfo.CurrentCulture,
                    "WordIndex: {0}, QuadInfos: {1}, QuadList: {2}, Word: {3}",
                    this.WordIndex,
                    this.QuadInfos,
                    this.QuadList.Count,
                    this.Word
                    );
        }
    }
}
