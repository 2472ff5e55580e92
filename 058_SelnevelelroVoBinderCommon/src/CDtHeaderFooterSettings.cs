/*
 * Stores the settings for a header or footer: a font, a page-number format, a left/right reversal
 * flag, free text, and a table that assigns each displayed subject to a position. The table is a
 * private SortedList keyed by subject, so a subject has at most one position while several
 * subjects may share one. SetPosition writes the table, GetPosition reads one subject, and
 * GetSubjects collects every subject at a given position. Clone deep-copies the font settings and
 * copies the table into a new list. Equals compares placements through GetPosition.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// <para>機能：ヘッダ・フッタ設定値データ</para>
    /// <para>備考：</para>
    /// </summary>
    [Serializable]
    public class CDtHeaderFooterSettings
    {
        /// <summary>
        /// <para>機能：表示する情報とその表示位置の対応表</para>
        /// <para>備考：</para>
        /// </summary>
        private SortedList<DtHeaderFooterSubject, DtHeaderFooterPosition> m_subjects;

        /// <summary>
        /// <para>機能：フォント設定値</para>
        /// <para>備考：</para>
        /// </summary>
        public CDtFontSettings FontSettings
        {
            get;
            set;
        }

        /// <summary>
        /// <para>機能：ページ番号の表示形式</para>
        /// <para>備考：</para>
        /// </summary>
        public DtHeaderFooterPageNumberFormat PageNumberFormat
        {
            get;
            set;
        }

        /// <summary>
        /// <para>機能：ページ番号の表示において「左ページ」「右ページ」を左右反転するか否か (true:反転する)</para>
        /// <para>備考：</para>
        /// </summary>
        public bool IsReverseLeftRightPosition
        {
            get;
            set;
        }

        /// <summary>
        /// <para>機能：自由文</para>
        /// <para>備考：</para>
        /// </summary>
        public string FreeText
        {
            get;
            set;
        }

        /// <summary>
        /// <para>機能：デフォルトコンストラクタです。</para>
        /// <para>備考：</para>
        /// </summary>
        public CDtHeaderFooterSettings()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                    null);

                // The table starts empty, so every subject reads back as None through GetPosition
                // until SetPosition places it. Reversal is on by default, and the page format
                // starts as OnlyPage.
                m_subjects = new SortedList<DtHeaderFooterSubject, DtHeaderFooterPosition>();
                FontSettings = new CDtFontSettings();
                PageNumberFormat = DtHeaderFooterPageNumberFormat.OnlyPage;
                IsReverseLeftRightPosition = true;
                FreeText = string.Empty;
            }
            finally
            {
                // The end is logged in finally, so it appears even when initialisation throws.
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                      null);
            }
        }

        /// <summary>
        /// <para>機能：文字列表現指定</para>
        /// <para>戻り値：自オブジェクトの文字列表現</para>
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string result = string.Empty;

            try
            {
                StringBuilder l_builder = new StringBuilder();
                l_builder.AppendFormat(CultureInfo.CurrentCulture, "( ");
                l_builder.AppendFormat(CultureInfo.CurrentCulture, "FontSettings: {0}", FontSettings);
                l_builder.AppendFormat(CultureInfo.CurrentCulture, ", PageNumberFormat: {0}", PageNumberFormat);
                l_builder.AppendFormat(CultureInfo.CurrentCulture, ", IsReverseLeftRightPosition: {0}", IsReverseLeftRightPosition);
                l_builder.AppendFormat(CultureInfo.CurrentCulture, ", FreeText: {0}", FreeText);

                // Entries are printed in the list's ascending key order, each followed by ", ".
                // For two entries the tail reads Subjects: [Subject=a, Position=b], [Subject=c,
                // Position=d] ).
                l_builder.AppendFormat(CultureInfo.CurrentCulture, ", Subjects: ");
                foreach (KeyValuePair<DtHeaderFooterSubject, DtHeaderFooterPosition> l_kvp in m_subjects)
                {
                    l_builder.AppendFormat(CultureInfo.CurrentCulture, "[Subject={0}, Position={1}], ", l_kvp.Key, l_kvp.Value);
                }
                // With no entries nothing was appended, and removing two characters would cut into
                // the text ", Subjects: ", hence the count check.
                if (m_subjects.Count > 0)
                {
                    l_builder.Remove(l_builder.Length - 2, 2);      //[, ]を除去する
                }

                l_builder.AppendFormat(CultureInfo.CurrentCulture, " )");

                result = l_builder.ToString();
            }
            catch (Exception)
            {
                result = string.Empty;
                throw;
            }
            return result;
        }

        /// <summary>
        /// <para>機能：ディープコピーを行います。</para>
        /// <para>戻り値：クローンＯＢＪ</para>
        /// <para>備考：</para>
        /// </summary>
        /// <returns></returns>
        public CDtHeaderFooterSettings Clone()
        {
            CDtHeaderFooterSettings l_obj = null;

            try
            {
                // The copy is built by the default constructor, which also logs its start and end,
                // and each default is then overwritten.
                l_obj = new CDtHeaderFooterSettings();
                // FontSettings is cloned rather than shared, so changing the copy's font does not
                // change this instance.
                l_obj.FontSettings = FontSettings.Clone();
                l_obj.PageNumberFormat = PageNumberFormat;
                l_obj.IsReverseLeftRightPosition = IsReverseLeftRightPosition;
                l_obj.FreeText = FreeText;
                // The SortedList copy constructor copies every entry. Keys and values are enums,
                // so the two tables are fully independent afterwards.
                l_obj.m_subjects = new SortedList<DtHeaderFooterSubject, DtHeaderFooterPosition>(m_subjects);
            }
            finally
            { }

            return l_obj;
        }

        /// <summary>
        /// <para>機能：指定された位置に表示する情報を返す</para>
        /// <para>戻り値：情報リスト</para>
        /// </summary>
        /// <param name="i_position">表示位置</param>
        /// <returns>情報リスト</returns>
        [SuppressMessage("Microsoft.Design", "CA1002:ジェネリック リストを公開しない", Justification = "<保留中>")]
        public ReadOnlyCollection<DtHeaderFooterSubject> GetSubjects(DtHeaderFooterPosition i_position)
        {
            ReadOnlyCollection<DtHeaderFooterSubject> l_result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                    "Argument1 = {0}",
                                    i_position);

                List<DtHeaderFooterSubject> l_subjects = new List<DtHeaderFooterSubject>();
                // Keys are visited in ascending order of the subject enum, so the result keeps
                // that order. A position with no subjects gives an empty collection, never null.
                foreach (DtHeaderFooterSubject l_subject in m_subjects.Keys)
                {
                    if (m_subjects[l_subject] == i_position)
                    {
                        l_subjects.Add(l_subject);
                    }
                }

                // AsReadOnly wraps a list created for this call, so the caller cannot change
                // m_subjects through the result.
                l_result = l_subjects.AsReadOnly();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                      "Return = {0}",
                                      l_result);
            }

            return l_result;
        }

        /// <summary>
        /// <para>機能：指定された情報の表示位置を返す</para>
        /// <para>戻り値：表示位置</para>
        /// </summary>
        /// <param name="i_subject"></param>
        /// <returns></returns>
        public DtHeaderFooterPosition GetPosition(DtHeaderFooterSubject i_subject)
        {
            DtHeaderFooterPosition l_result = DtHeaderFooterPosition.None;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                    "Argument1 = {0}",
                                    i_subject);

                // TryGetValue leaves l_result at the enum's default value when the key is missing.
                // It is then set to None explicitly, so an unplaced subject always reports None.
                if (!m_subjects.TryGetValue(i_subject, out l_result))
                {
                    l_result = DtHeaderFooterPosition.None;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                                "Return = {0}",
                                                l_result);
            }

            return l_result;
        }

        /// <summary>
        /// <para>機能：指定された情報の表示位置を設定する</para>
        /// <para>戻り値：なし</para>
        /// </summary>
        /// <param name="i_subject"></param>
        /// <param name="i_position"></param>
        public void SetPosition(DtHeaderFooterSubject i_subject, DtHeaderFooterPosition i_position)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                    "Argument1 = {0} : Argument2 = {1}",
                                    i_subject,
                                    i_position);

                // Remove returns false without throwing when the subject is absent, so Remove
                // followed by Add replaces any earlier position and never hits Add's duplicate-key
                // exception. Setting None stores a real entry: GetSubjects(None) lists it, while
                // GetPosition and Equals cannot tell it apart from no entry.
                m_subjects.Remove(i_subject);
                m_subjects.Add(i_subject, i_position);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                      null);
            }
        }

        /// <summary>
        /// <para>機能：クラスの比較</para>
        /// <para>備考：同値なら真</para>
        /// </summary>
        /// <param name="obj">比較対象</param>
        /// <returns>同値:true</returns>
        public override bool Equals(object obj)
        {
            bool l_canCompare = true;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name,
                                    "Argument1 = {0}",
                                    obj);

                CDtHeaderFooterSettings l_other = obj as CDtHeaderFooterSettings;

                if (l_other == null)
                {
                    l_canCompare = false;
                }
                if (l_canCompare)
                {
                    // The cast to object sends the call to CDtFontSettings.Equals(object), which
                    // compares name, size, ARGB color and style.
                    l_canCompare = FontSettings.Equals((object)l_other.FontSettings);
                }
                if (l_canCompare)
                {
                    l_canCompare = IsReverseLeftRightPosition.Equals(l_other.IsReverseLeftRightPosition);
                }
                if (l_canCompare)
                {
                    l_canCompare = PageNumberFormat.Equals((object)l_other.PageNumberFormat);
                }
                if (l_canCompare)
                {
                    // FreeText is compared ordinally and case-sensitively.
                    l_canCompare = FreeText.Equals(l_other.FreeText);
                }
                if (l_canCompare)
                {
                    // A subject that was never set counts as None, as in GetPosition.
                    foreach (DtHeaderFooterSubject l_subject in Enum.GetValues(typeof(DtHeaderFooterSubject)))
                    {
                        // Every value defined in DtHeaderFooterSubject is checked, so an explicit
                        // None entry on one side does not make the objects unequal. The loop stops
                        // at the first subject placed differently.
                        if (GetPosition(l_subject) != l_other.GetPosition(l_subject))
                        {
                            l_canCompare = false;
                            break;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                                      "Return = {0}",
                                      l_canCompare);
            }

            return l_canCompare;
        }
        /// <summary>
        /// <para>機能：ハッシュ値を返す</para>
        /// <para>戻り値：値が大きいのと大小関係に意味はない</para>
        /// <para>備考：オブジェクトをハッシュベースのコレクション内の鍵として使うときに有用</para>
        /// </summary>
        /// <returns>ハッシュ値</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
