/*
 * Holds a set of string restriction lists and a maximum input length, all set once through the
 * constructor and read afterwards. Of the stored values, only the partial-match list and the
 * maximum length are exposed as properties; the prefix, suffix, exact-match and forbidden lists
 * stay in private fields.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using Selnevel.elroVo.DMS.Logging;

namespace Selnevel.elroVo.DMS.NewDM
{
    internal class CDtStringRestrict
    {
        //------------------------------------------------------------------------
        // constructor
        //------------------------------------------------------------------------

        /// <summary>
        /// 全コンストラクタ
        /// </summary>
        /// <param name="i_checkMode">チェックモード</param>
        /// <param name="i_preCheckStrings">前方一致文字列リスト</param>
        /// <param name="i_postCheckStrings">後方一致文字列リスト</param>
        /// <param name="i_partCheckStrings">部分一致文字列リスト</param>
        /// <param name="i_perfCheckStrings">完全一致文字列リスト</param>
        /// <param name="i_contCheckStrings">禁止文字列リスト</param>
        /// <param name="i_maxLength">入力可能最大文字列</param>
        public CDtStringRestrict(bool i_checkMode,
                                 Collection<String> i_preCheckStrings,
                                 Collection<String> i_postCheckStrings,
                                 Collection<String> i_partCheckStrings,
                                 Collection<String> i_perfCheckStrings,
                                 Collection<String> i_contCheckStrings,
                                 int i_maxLength)
        {
            // Every field tested here still holds its default null at this point, so the condition
            // reduces to i_checkMode alone: m_preCheckStrings is assigned only when check mode is
            // on and otherwise stays null.
            if ((i_checkMode || this.m_preCheckStrings != null || this.m_postCheckStrings != null ||
                this.m_perfCheckStrings != null || this.m_contCheckStrings != null))
            {
                this.m_preCheckStrings = i_preCheckStrings;
            }

            // The remaining lists and the length are stored as given, by reference and without
            // null or range checks, whatever the value of i_checkMode.
            this.m_postCheckStrings = i_postCheckStrings;
            this.m_partCheckStrings = i_partCheckStrings;
            this.m_perfCheckStrings = i_perfCheckStrings;
            this.m_contCheckStrings = i_contCheckStrings;
            this.m_maxLength = i_maxLength;
        }

        //------------------------------------------------------------------------
        // public property
        //------------------------------------------------------------------------

        /// <summary>
        /// 部分一致文字の禁止文字リスト
        /// </summary>
        public Collection<String> PartCheckStrings
        {
            // The property returns the collection itself, not a copy, so a change made through
            // this property or by the original caller is seen by both.
            get { return this.m_partCheckStrings; }
        }

        /// <summary>
        /// 最大文字数
        /// </summary>
        public int MaxLength
        {
            get { return this.m_maxLength; }
        }

        private Collection<String> m_preCheckStrings;
        private Collection<String> m_postCheckStrings;
        private Collection<String> m_partCheckStrings;
        private Collection<String> m_perfCheckStrings;
        private Collection<String> m_contCheckStrings;
        private int m_maxLength;
    }
}
