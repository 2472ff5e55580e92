/*
 * Holds handwritten-text annotation data: a list of text units, a separate list of quads, and a
 * colour and transparency. The constructor starts both lists empty. The two setters replace a list
 * wholesale with the caller's list object without copying it, so later changes to that list are
 * seen here. QuadInfos and the static GetSearchInfoIndex both treat a list holding exactly one
 * unit as the only case with a usable result; any other count, and a null list, yields null or -1.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    /// CDtManuscriptTextAnnotationInfo.
    /// </summary>
    /// <remarks>
    /// PDFTools DLLネーミングルール : DT_extract_source_[dest_]container_packet_presentaion
    /// PDFEditorAPI DLLネーミングルール : DT_model_merge_op_format ;DT_[source_][dest_]container_packet_presentaion 
    /// </remarks>
    public class CDtManuscriptTextAnnotationInfo : CDtAbstractAnnotationInfo
    {
        #region Public

        /// <summary>
        /// 手書きテキストデータユニットのリストを取得、設定します。
        /// 作画面のOCR設定による必要座標数から画素数の指定をもらう想定です。
        /// ※複数行（行分ける）の場合、Quad情報が複数発生するので、テキストブロック配下にリスト構造になっている形
        /// </summary>
        public IList<CDtManuscriptTextInfo> ManuscriptTextInfoList { get; private set; }

        /// <summary>
        /// 手書きテキストデータユニットのリスト情報を取得、設定します。
        /// 1 ストロークの画像位置情報のリストになる。
        /// テキストのクリップ領域が設定されている場合、クリップ領域はスクリーン座標系から見た形状です。
        /// 注記、手書きテキストデータユニットのリスト情報は、作画面からの手作業によるため、標準では座標情報が採用になる。
        /// </summary>
        public IList<CDtQuad> ManuscriptTextQuad { get; private set; }

        /// <summary>
        /// アノテーションの色を取得、設定します。
        /// 0xffffff={R,G,B}=(ff,ff,ff)
        /// </summary>
        public int Color { get; set; }

        /// <summary>
        /// 透明度を取得、設定します。
        /// 0.0 = 透過
        /// 1.0 = 不透過
        /// </summary>
        public double Transparency { get; set; }

        /// <summary>
        /// 領域番号位置情報Object
        /// </summary>
        public object QuadInfos
        {
            get
            {
                object objQuadInfo = null;

                // The list can be null after SetManuscriptTextInfoList(null), and then this
                // property yields null.
                if (this.ManuscriptTextInfoList != null)
                {
                    // Only a single-unit list is read. For example, one unit whose QuadInfos is a
                    // list of two quads returns that list, while two units, or none, return null.
                    if (this.ManuscriptTextInfoList.Count == 1)
                    {
                        // The explicit cast requires the unit's QuadInfos to be an IList<CDtQuad>
                        // or null; any other non-null value makes the cast throw
                        // InvalidCastException.
                        IList<CDtQuad> quadList = (IList<CDtQuad>)this.ManuscriptTextInfoList[0].QuadInfos;
                        if (quadList != null)
                        {
                            objQuadInfo = quadList;
                        }
                    }
                }

                return objQuadInfo;
            }
        }
        #endregion

        #region Method (Public)
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_appAnnotationType">アノテーション種別</param>
        public CDtManuscriptTextAnnotationInfo(AnnotationTypes i_appAnnotationType)
            : base(i_appAnnotationType)
        {
            // Both lists start empty rather than null.
            this.ManuscriptTextInfoList = new List<CDtManuscriptTextInfo>();
            this.ManuscriptTextQuad = new List<CDtQuad>();
            // Colour 0 and transparency 0 are the starting values, and by the Transparency note a
            // value of 0 is fully transparent.
            this.Color = 0;
            this.Transparency = 0;
        }

        /// <summary>
        /// 手書きテキストデータユニットのリストを設定します。
        /// </summary>
        /// <param name="i_manuscriptTextInfoList">手書きテキストデータユニットのリスト</param>
        public void SetManuscriptTextInfoList(IList<CDtManuscriptTextInfo> i_manuscriptTextInfoList)
        {
            // Stores the reference as given. null is accepted and makes QuadInfos return null.
            this.ManuscriptTextInfoList = i_manuscriptTextInfoList;
        }

        /// <summary>
        /// 検索データの取得処理
        /// </summary>
        /// <param name="i_manuscriptTextInfoList">手書きテキストデータユニットのリスト情報</param>
        /// <returns>正しいインデックスが返って来た場合は0以上。返って来ない場合や、削除する場合は-1です。</returns>
        public static int GetSearchInfoIndex(IList<CDtManuscriptTextInfo> i_manuscriptTextInfoList)
        {
            const int REMOVE_INDEX = -1;
            int retRemoveIndex = REMOVE_INDEX;

            // A null list falls through to the -1 result.
            if (i_manuscriptTextInfoList != null)
            {
                // Quadがなければ削除処理と判断されるため、共通処理を呼んでいる側で考慮してもらう必要がある。
                if (i_manuscriptTextInfoList.Count == 1)
                {
                    // For example, one unit with Index 4 and a non-null QuadInfos returns 4. The
                    // same unit with null QuadInfos, or a list of two units, returns -1.
                    if (i_manuscriptTextInfoList[0].QuadInfos != null)
                    {
                        retRemoveIndex = i_manuscriptTextInfoList[0].Index;
                    }
                }
            }

            return retRemoveIndex;
        }

        /// <summary>
        /// 手書きテキストデータユニットのリスト情報を設定します。
        /// </summary>
        /// <param name="i_manuscriptTextQuad">手書きテキストデータユニットのリスト情報</param>
        public void SetManuscriptTextQuad(IList<CDtQuad> i_manuscriptTextQuad)
        {
            // Stores the caller's list as given, with no copy and no null check.
            this.ManuscriptTextQuad = i_manuscriptTextQuad;
        }
        #region メソッドスタブ○
        /// <summary>
        /// ToString() オーバーライド
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            StringBuilder content = new StringBuilder();
            content.Append("Base : ").Append(base.ToString());

            // The lists go through StringBuilder.Append(object), which prints the list object's
            // own ToString, normally its type name, rather than its items.
            content.Append(" ManuscriptTextInfoList : ").Append(this.ManuscriptTextInfoList);
            content.Append(" ManuscriptTextQuad : ").Append(this.ManuscriptTextQuad);

            content.Append(" Color : ").Append(this.Color);
            content.Append(" Transparency : ").Append(this.Transparency);

            return content.ToString();
        }
        #endregion
        #endregion
    }
}
