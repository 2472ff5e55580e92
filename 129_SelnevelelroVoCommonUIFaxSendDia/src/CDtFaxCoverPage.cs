/*
 * Holds cover page data for the fax dialog: the template names, a cover page text object and a
 * list of maximum recipient counts, plus the selected template and an enabled flag. The lists are
 * filled through the Add methods and read back as live lists. ContainsCoverPageTemplateName checks
 * whether a name is among the stored templates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    #region clsCDtFaxCoverPage
    /// <summary>
    /// FAXカバーページ情報
    /// </summary>
    public class CDtFaxCoverPage
    {
        #region Private Members

        /// <summary>
        /// カバーページテンプレート名リスト
        /// </summary>
        private IList<string> m_coverPageTemplateNameList;

        /// <summary>カバーページ文言情報</summary>
        private CDtFaxCoverPageInfo m_faxCoverPageInfo;

        /// <summary>最大送信先数リスト</summary>
        private IList<short> m_maxRecipientNumList;

        #endregion

        #region Internal Properties

        /// <summary>
        /// 選択されたテンプレート
        /// </summary>
        internal string SelectedTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// 入力領域の表示可否
        /// </summary>
        internal bool IsEnabled
        {
            get;
            set;
        }

        #endregion

        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFaxCoverPage()
        {
            // All three members are created here and never reassigned, so the getters never return
            // null.
            this.m_coverPageTemplateNameList = new System.Collections.ObjectModel.Collection<string>();
            this.m_faxCoverPageInfo = new CDtFaxCoverPageInfo();
            this.m_maxRecipientNumList = new System.Collections.ObjectModel.Collection<short>();
        }
        #endregion

        #region Public Method

        /// <summary>
        /// カバーページテンプレート名リストに情報を追加
        /// </summary>
        /// <param name="i_coverPageTemplateName">
        /// カバーページテンプレート名
        /// </param>
        public void AddCoverPageTemplateName(string i_coverPageTemplateName)
        {
            // Appends without checks, so duplicates and null are kept.
            this.m_coverPageTemplateNameList.Add(i_coverPageTemplateName);
        }

        /// <summary>
        /// 最大送信先数リストに情報を追加
        /// </summary>
        /// <param name="i_maxRecipientNum">最大送信先数リストに格納する値</param>
        public void AddMaxRecipientNum(short i_maxRecipientNum)
        {
            // Kept in insertion order. Nothing in this class links these values to particular
            // template names.
            this.m_maxRecipientNumList.Add(i_maxRecipientNum);
        }

        #endregion

        #region Internal Methods
        /// <summary>
        /// カバーページテンプレート名リストを取得する
        /// </summary>
        /// <returns>テンプレート名リスト</returns>
        internal IList<string> GetCoverPageTemplateName()
        {
            // Returns the live list, not a copy, so caller changes affect this object.
            return this.m_coverPageTemplateNameList;
        }


        /// <summary>
        /// テンプレート名リストに対象のテンプレート名を含むか
        /// </summary>
        /// <param name="i_templateName">
        /// カバーページテンプレート名
        /// </param>
        /// <returns>
        /// 含んでいる場合はTrueが返却される
        /// </returns>
        internal bool ContainsCoverPageTemplateName(string i_templateName)
        {
            // Compares with the default string equality, which is exact and case-sensitive.
            return this.m_coverPageTemplateNameList.Contains(i_templateName);
        }

        /// <summary>
        /// Returns the same CDtFaxCoverPageInfo instance created in the constructor every time, so
        /// changes made through it stay on this object.
        /// </summary>
        internal CDtFaxCoverPageInfo GetFaxCoverPageInfo()
        {
            return m_faxCoverPageInfo;
        }

        /// <summary>
        /// 最大送信先数を取得する
        /// </summary>
        /// <returns>最大送信先数が格納されたリスト</returns>
        internal IList<short> GetMaxRecipientNumList()
        {
            // Returns the live list, in the order the values were added.
            return this.m_maxRecipientNumList;
        }
        #endregion
    }
    #endregion
}
