/*
 * Configures the grid view manager for the recycle bin list. The constructor points the base at
 * the recycle bin's own default and user column XML files. getColumnName gives only the Modified
 * column its own header, a space followed by the localized text, and leaves every other column
 * header to the base manager.
 */
namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    using System;

    using Selnevel.elroVo.Browser.Common;

    /// <summary>
    /// さらファイル(4)データカタログの
    /// アイテムリスト出力マネージャのRecycleBin管理クラスを表現します。
    /// </summary>
    public class CDtRecycleBinGridViewManager : CDtGridViewManagerBase
    {
        /// <summary>
        /// RecycleBinカラム情報初期化用xmlファイル
        /// </summary>
        private const string DEFAULT_COLUMN_XML_FILE_NAME = "DefaultFileListViewRecycleBinColumnInfo.xml";

        /// <summary>
        /// RecycleBinカラム情報格納用xmlファイル
        /// </summary>
        private const string USER_COLUMN_XML_FILE_NAME = "FileListViewRecycleBinColumnInfo.xml";

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtRecycleBinGridViewManager()
        {
            // These base fields are set in the constructor, so they are in place before any base
            // method that reads the column files runs.
            m_defaultColumnXmlFileName = DEFAULT_COLUMN_XML_FILE_NAME;
            m_userColumnXmlFileName = USER_COLUMN_XML_FILE_NAME;
        }
        
        /// <summary>
        /// カラムIDに対応するカラム名を取得する。
        /// </summary>
        /// <param name="i_id">カラムID</param>
        /// <returns>カラム名</returns>
        protected override string getColumnName(string i_id)
        {
            string columnName = string.Empty;
            // The ordinal comparison is case-sensitive, so only the exact ID
            // "Selnevel.elroVo.Modified" gets the special header.
            if ("Selnevel.elroVo.Modified".Equals(i_id, StringComparison.Ordinal))
            {
                // The header is the localized text with one space before it.
                columnName = " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_PTY_0001_0011");
            }
            else
            {
                // Every other column ID, including an ID that differs only in case, gets its
                // header from the base manager.
                columnName = base.getColumnName(i_id);
            }

            return columnName;
        }
    }
}
