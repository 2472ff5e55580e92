/*
 * Describes one filter of the fax document list view: an editable flag, an ordered list of
 * distinct filter conditions, and a display name. When no name is given, DisplayName builds one on
 * first read. It turns each known filter type into a localized label, wraps it through
 * editFilterName and joins the labels with a localized connector. The result is stored in the same
 * field and reused on later reads. EqualsFilter compares two filters by their condition types in
 * order, ignoring the name and the editable flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// FAX文書一覧ビューのフィルタデータクラス
    /// </summary>
    public class CDtFaxLibraryFilterData
    {
        //フィルタ名
        private String m_displayName;

        // フィルタ条件
        private IList<CDtFaxLibraryFilterCondition> m_filterConditionCollection;

        /// <summary>
        /// FilterConditionCollection表示用文字列接続時の修飾前の文字列に使う区分け
        /// </summary>
        private readonly String FILTER_NAME_CONNECTOR =
            CDtBrowserLocalizeData.Instance.GetProperty("GL_FHL_0001_0006");

        /// <summary>
        /// 表示名称
        /// </summary>
        public String DisplayName
        {
            get
            {
                // A null or empty name triggers the build. Once a non-empty name is stored, the
                // conditions are no longer consulted, even if the list changes later.
                if (String.IsNullOrEmpty(m_displayName))
                {
                    Boolean isAddFilterText = false;

                    foreach (CDtFaxLibraryFilterCondition condition in this.FilterConditionCollection)
                    {
                        // The connector goes before a label only when the previous condition added
                        // text. One condition gives just its label; two give label, connector,
                        // label.
                        if (isAddFilterText == true)
                        {
                            m_displayName += this.FILTER_NAME_CONNECTOR;
                        }

                        // Each case looks up its own localized label resource and appends it in
                        // condition order. For example, SendUser then SendStatus yields the user
                        // label, the connector, then the status label.
                        switch (condition.FaxFilterType)
                        {
                            case DtFaxFilterType.SendYearMonth:
                                m_displayName += editFilterName(CDtBrowserLocalizeData.Instance.GetProperty("GL_FHL_0002_0003"));
                                isAddFilterText = true;
                                break;

                            case DtFaxFilterType.SendYearMonthDay:
                                m_displayName += editFilterName(CDtBrowserLocalizeData.Instance.GetProperty("GL_FHL_0002_0004"));
                                isAddFilterText = true;
                                break;

                            case DtFaxFilterType.RecipientName:
                                m_displayName += editFilterName(CDtBrowserLocalizeData.Instance.GetProperty("GL_FHL_0002_0005"));
                                isAddFilterText = true;
                                break;

                            case DtFaxFilterType.RecipientNumber:
                                m_displayName += editFilterName(CDtBrowserLocalizeData.Instance.GetProperty("GL_FHL_0002_0006"));
                                isAddFilterText = true;
                                break;

                            case DtFaxFilterType.SendStatus:
                                m_displayName += editFilterName(CDtBrowserLocalizeData.Instance.GetProperty("GL_FHL_0002_0007"));
                                isAddFilterText = true;
                                break;

                            case DtFaxFilterType.SendUser:
                                m_displayName += editFilterName(CDtBrowserLocalizeData.Instance.GetProperty("GL_FHL_0002_0008"));
                                isAddFilterText = true;
                                break;

                            case DtFaxFilterType.SendTimeToday:
                                m_displayName += editFilterName(CDtBrowserLocalizeData.Instance.GetProperty("GL_FHL_0002_0009"));
                                isAddFilterText = true;
                                break;

                            case DtFaxFilterType.SendTimeYesterday:
                                m_displayName += editFilterName(CDtBrowserLocalizeData.Instance.GetProperty("GL_FHL_0002_0010"));
                                isAddFilterText = true;
                                break;

                            case DtFaxFilterType.SendTime1Week:
                                m_displayName += editFilterName(CDtBrowserLocalizeData.Instance.GetProperty("GL_FHL_0002_0011"));
                                isAddFilterText = true;
                                break;

                            case DtFaxFilterType.SendTime1Month:
                                m_displayName += editFilterName(CDtBrowserLocalizeData.Instance.GetProperty("GL_FHL_0002_0012"));
                                isAddFilterText = true;
                                break;

                            // A type with no label adds nothing and clears the flag, so the next
                            // label is not preceded by a second connector.
                            default:
                                isAddFilterText = false;
                                break;
                        }
                    }
                }
                // Stays null when the list is empty or holds only unlabeled types, and then the
                // build runs again on the next read.
                return m_displayName;
            }
            set
            {
                m_displayName = value;
            }
        }

        /// <summary>
        /// 編集可否
        /// </summary>
        public Boolean IsEditable { get; set; }

        /// <summary>
        /// フィルタ条件
        /// </summary>
        public IList<CDtFaxLibraryFilterCondition> FilterConditionCollection
        {
            get { return m_filterConditionCollection; }
        }

        /// <summary>
        /// コストラクタ
        /// </summary>
        /// <param name="i_isEditable">編集可。</param>
        /// <param name="i_filterConditionCollection">フィルタ条件のコレクション</param>
        public CDtFaxLibraryFilterData(Boolean i_isEditable,
                                            Collection<CDtFaxLibraryFilterCondition> i_filterConditionCollection)
        {
           
            // A null name leaves DisplayName to be built from the conditions on first read.
            this.DisplayName = null;
            this.IsEditable = i_isEditable;
            if (i_filterConditionCollection != null)
            {
                // Distinct uses the conditions' type-based equality, so repeated filter types are
                // dropped and the first of each is kept in order. For example, [SendUser,
                // SendStatus, SendUser] becomes [SendUser, SendStatus]. The result is a new List,
                // so later changes to the caller's collection do not show here. With a null
                // collection the field stays null.
                this.m_filterConditionCollection = i_filterConditionCollection.Distinct().ToList();
            }
        }

        /// <summary>
        /// コストラクタ
        /// </summary>
        /// <param name="i_displayName">表示名称</param>
        /// <param name="i_isEditable">編集可。</param>
        /// <param name="i_filterConditionCollection">フィルタ条件のコレクション</param>
        public CDtFaxLibraryFilterData(String i_displayName,
                                            Boolean i_isEditable,
                                            Collection<CDtFaxLibraryFilterCondition> i_filterConditionCollection)
        {
            // An explicit name is stored as given; if it is null or empty, the name is still built
            // lazily from the conditions.
            this.DisplayName = i_displayName;
            this.IsEditable = i_isEditable;
            if (i_filterConditionCollection != null)
            {
                this.m_filterConditionCollection = i_filterConditionCollection.Distinct().ToList();
            }
        }

        /// <summary>
        /// フィルター情報が同じか
        /// </summary>
        /// <param name="i_filterData">比較対象文書フィルタデータ</param>
        /// <returns>フィルタ条件が同じならTrueを返します。</returns>
        public Boolean EqualsFilter(CDtFaxLibraryFilterData i_filterData)
        {
            // A null argument never matches.
            if (i_filterData == null)
            {
                return false;
            }

            //filterConditionを比較する。
            if (FilterConditionCollection.Count == i_filterData.FilterConditionCollection.Count)
            {
                // Compares position by position, so the same types in another order count as
                // different filters. For example, [SendUser, SendStatus] does not match
                // [SendStatus, SendUser].
                for (Int32 i = 0; i < FilterConditionCollection.Count; i++)
                {
                    DtFaxFilterType local = FilterConditionCollection[i].FaxFilterType;
                    DtFaxFilterType value = i_filterData.FilterConditionCollection[i].FaxFilterType;

                    if (!local.Equals(value))
                    {
                        return false;
                    }
                }

                //fileterConditionをすべて比較して同じなら同じフィルター
                return true;
            }
            return false;
        }

        /// <summary>
        /// 指定されたリソース名にMenuタイトルで決められた形式を追加し返す
        /// </summary>
        /// <param name="i_filterName">フィルターに使う文字列</param>
        /// <returns>リソース名に指定した文字を付加された文字列</returns>
        private static String editFilterName(String i_filterName)
        {
            // Passes the label as the argument of the localized menu-title format resource, so the
            // returned text is that format filled with the label.
            return CDtBrowserLocalizeData.Instance.GetProperty("GL_FHL_0001_0005", i_filterName);
        }

    }
}
