using System;
using System.Linq;
using System.Windows;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    ///   原稿情報を管理するクラスです。
    /// </summary>
    public class CDtManuscriptTextInfo : ICloneable
    {
        /// <summary>
        ///   原稿情報リストインデックスを取得・設定します。
        /// </summary>
        /// <value>
        ///   原稿情報リストインデックス
        /// </value>
        public int Index { get; set; }

        /// <summary>
        ///   文字列リストの開始インデックスを取得・設定します。
        /// </summary>
        /// <value>
        ///   文字列リストの開始インデックス
        /// </value>
        public int StartCharIndex { get; set; }

        /// <summary>
        ///   文字列リストの終了インデックスを取得・設定します。
        /// </summary>
        /// <value>
        ///   文字列リストの終了インデックス
        /// </value>
        public int EndCharIndex { get; set; }

        /// <summary>
        ///   検索ワードを取得・設定します。
        /// </summary>
        /// <value>
        ///   検索ワード
        /// </value>
        public string SearchWord { get; private set; }

        /// <summary>
        ///   文字列リストを取得・設定します。
        /// </summary>
        /// <value>
        ///   文字列リスト
        /// </value>
        public object QuadInfos { get; private set; }

        /// <summary>
        ///   有効な開始および終了文字列のインデックスかどうかを確認
        /// </summary>
        /// <value>
        ///   文字列リストのインデックス
        /// </value>
        public bool IsValidStartEndIndex
        {
            get
            {
                // Only checks that both indices are non-negative. A start after the end still
                // passes.
                var isValidIndex = true;

                if (this.StartCharIndex < 0 || this.EndCharIndex < 0)
                {
                    isValidIndex = false;
                }

                return isValidIndex;
            }
        }

        /// <summary>
        ///   原稿情報を初期化します。
        /// </summary>
        ///
        public CDtManuscriptTextInfo()
        {
            // -1 in every index marks an entry with no position, so IsValidStartEndIndex is false
            // until both character indices are set.
            Index = -1;
            StartCharIndex = -1;
            EndCharIndex = -1;
            // Empty rather than null, unless the search constructor is given null.
            SearchWord = string.Empty;
            QuadInfos = null;
        }

        /// <summary>
        ///   原稿情報を初期化します。
        /// </summary>
        /// <param name="i_index">検索文字列ID。</param>
        /// <param name="i_startCharIndex">開始文字索引。</param>
        /// <param name="i_endCharIndex">終了文字索引。</param>
        /// 
        public CDtManuscriptTextInfo(int i_index, int i_startCharIndex, int i_endCharIndex)
            : this()
        {
            this.Index = i_index;
            this.StartCharIndex = i_startCharIndex;
            this.EndCharIndex = i_endCharIndex;
        }

              /// <summary>
        ///   原稿情報を初期化します。
        /// </summary>
        /// <param name="i_searchQuadInfos">4頂点情報。</param>
        /// <param name="i_searchIndex">サーチインデックス。</param>
        /// <param name="i_searchWord">検索用文字列。</param>
        public CDtManuscriptTextInfo(object i_searchQuadInfos, int i_searchIndex, string i_searchWord)
            : this()
        {
            // The character indices stay at -1, so IsValidStartEndIndex is false for entries built
            // this way.
            this.Index = i_searchIndex;
            this.QuadInfos = i_searchQuadInfos;
            this.SearchWord = i_searchWord;
        }

        /// <summary>
        ///   原稿情報を初期化します。
        /// </summary>
        /// <param name="i_quadInfos">4頂点情報。</param>
        public CDtManuscriptTextInfo(object i_quadInfos)
            : this()
        {
            // Index and both character indices stay at -1.
            this.QuadInfos = i_quadInfos;
        }

        /// <summary>
        ///   フォーマットした文字列を返します。
        ///   引数：なし
        ///   戻り値：フォーマットした文字列
        ///   
        /// </summary>
        /// <returns>
        ///   フォーマットした文字列
        /// </returns>
        public override string ToString()
        {
            return string.Format(
                    CultureInfo.CurrentCulture,
                    "Index: {0} StartCharIndex: {1} EndCharIndex: {2} QuadInfos:{3}",
                    this.Index,
                    this.StartCharIndex,
                    this.EndCharIndex,
                    this.QuadInfos
                );
        }

        /// <summary>
        /// オブジェクトのシャローコピーを作成します。
        /// </summary>
        /// <returns>オブジェクトのシャローコピー</returns>
        public object Clone()
        {
            // Shallow copy: the copy shares the QuadInfos object with the original.
            return this.MemberwiseClone() as CDtManuscriptTextInfo;
        }
    }
}
