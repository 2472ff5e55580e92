/*
 * Plain data for one rich-text paragraph: its alignment, line height and the runs it holds.
 * RunList creates an empty list on first read, and SetRunList swaps in a caller's list as given.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    /// リッチテキスト：段落情報のデータ情報クラス
    /// </summary>
    public class CDtRichTextParagraphData
    {
        /// <summary>
        /// 段落情報：textAlignment
        /// </summary>
        public TextAlignment TextAlignment
        {
            get;
            set;
        }

        /// <summary>
        /// 段落情報：lineHeight
        /// </summary>
        public Double LineHeight
        {
            get;
            set;
        }

        /// <summary>
        /// リッチテキスト：ラン情報のデータ情報
        /// </summary>
        public IList<CDtRichTextRunData> RunList
        {
            get
            {
                // A null list, including one passed to SetRunList, is replaced by a new empty list
                // on the next read, so this property never returns null.
                if (m_runList == null)
                {
                    m_runList = new List<CDtRichTextRunData>();
                }
                return m_runList;
            }
        }

        /// <summary>
        /// RunListのBackingField
        /// </summary>
        private IList<CDtRichTextRunData> m_runList;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtRichTextParagraphData()
        {
        }

        /// <summary>
        /// リッチテキスト：ラン情報のデータ情報をセットする。
        /// </summary>
        /// <param name="i_runList">リッチテキストのデータ情報リスト</param>
        public void SetRunList(IList<CDtRichTextRunData> i_runList)
        {
            // The list is stored as given, so later edits by the caller show up here.
            m_runList = i_runList;
        }

        /// <summary>
        /// 注釈データをわかりやすい文字列に変換
        /// </summary>
        /// <returns>注釈データをわかりやすい文字列</returns>
        public override String ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("TextAlignment : ").Append(TextAlignment);
            sb.Append(", LineHeight : ").Append(LineHeight);
            // The field is read instead of RunList so printing does not create the list;
            // StringBuilder appends nothing for null and otherwise the list's own ToString, which
            // for List<T> is its type name, not the runs.
            sb.Append(", RunList : ").Append(m_runList);

            return sb.ToString();
        }
    }
}
