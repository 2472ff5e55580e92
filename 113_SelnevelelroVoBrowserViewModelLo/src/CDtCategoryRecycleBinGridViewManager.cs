/*
 * Configures the grid view of a category recycle bin. It names the default and user column layout
 * files, builds the default column format keyed and sorted on the summary column, and supplies
 * localized headers for the summary and modified columns, handing any other column ID to the base
 * class.
 */
using System;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel;
using System.Xml.XPath;
using Selnevel.elroVo.Common.Utility;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// CDtCategoryRecycleBin インスタンスの GridView を表す GridView 拡張クラスを表します。
    /// </summary>
    public class CDtCategoryRecycleBinGridViewManager : CDtGridViewManagerBase
    {
        /// <summary>
        /// オブジェクトの初期化を行います。
        /// </summary>
        public CDtCategoryRecycleBinGridViewManager()
        {
            // Both file names are assigned in the constructor, so they are in place before any
            // base-class method that reads them.
            m_defaultColumnXmlFileName = "DefaultFileListViewCategoryRecycleBinColumnInfo.xml";
            m_userColumnXmlFileName = "FileListViewCategoryRecycleBinColumnInfo.xml";
        }

        /// <summary>
        /// デフォルトのGridViewのカラムの表示情報を生成します。
        /// </summary>
        protected override void createDefaultColumnFormat(IXPathNavigable i_defaultColumnFileRootNode, CDtLogicViewModel i_logicViewModel)
        {
            // The summary column ID serves both as the key passed to the base overload and as the
            // sort key, so the default layout sorts by summary.
            m_defaultColumnConfigFormat = createDefaultColumnFormat(i_defaultColumnFileRootNode, i_logicViewModel, "Selnevel.elroVo.Summary");

            m_sortKey = "Selnevel.elroVo.Summary";
        }

        /// <summary>
        /// カラム名を取得します。
        /// </summary>
        /// <param name="i_id">取得するカラムのID</param>
        /// <returns>カラム名</returns>
        protected override string getColumnName(string i_id)
        {
            string columnName = string.Empty;

            // IDs are compared ordinally, so a match must have exactly this case.
            if ("Selnevel.elroVo.Summary".Equals(i_id, StringComparison.Ordinal))
            {
                // Both overridden headers are a single space followed by the localized text.
                columnName = " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0082");
            }

            else if ("Selnevel.elroVo.Modified".Equals(i_id, StringComparison.Ordinal))
            {
                columnName = " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0083");
            }

            else
            {
                // Any other ID, including an unknown one, takes the base class's name.
                columnName = base.getColumnName(i_id);
            }

            return columnName;
        }
    }
}
