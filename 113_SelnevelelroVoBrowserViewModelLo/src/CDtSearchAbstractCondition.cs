/*
 * Abstract base for simple-search condition templates. The constructor stores the cabinet, ID,
 * name, search location, address path and update time once, and the read-only properties return
 * them unchanged. ToDumpStringOfComInfo formats the shared fields as a delimited multi-line block,
 * while subclasses supply ToSearchData to build the common search-condition data and ToDumpString
 * for their own dump.
 */
using Selnevel.elroVo.Browser.Common;
using System;
using System.Linq;
using System.Text;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 簡易検索条件情報テンプレートの抽象クラス
    /// </summary>
    [CLSCompliant(false)]
    public abstract class CDtSearchAbstractCondition : IDtSearchCondition 
    {
        //キャビネット
        private CDtCabinet m_cabinet;

        //ID
        private string m_id;

        //簡易検索条件名
        private string m_searchConditionName;

        //検索対象ライブラリアドレス情報
        private string m_location;

        //アドレスパス
        private string m_addressBar;

        //更新日時
        private DateTime m_lastModifiedTime;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_cabinet">キャビネット</param>
        /// <param name="i_id">ID</param>
        /// <param name="i_searchConditionName">簡易検索条件名</param>
        /// <param name="i_location">検索対象ライブラリアドレス情報</param>
        /// <param name="i_addressBar">アドレスパス</param>
        /// <param name="i_lastModifiedTime">更新日時</param>
        [CLSCompliant(false)]
        protected CDtSearchAbstractCondition(CDtCabinet i_cabinet, string i_id, string i_searchConditionName, string i_location, string i_addressBar, DateTime i_lastModifiedTime)
            : base()
        {
            // No argument is checked; values, nulls included, are stored exactly as passed.
            m_cabinet = i_cabinet;
            m_id = i_id;
            m_searchConditionName = i_searchConditionName;
            m_location = i_location;
            m_addressBar = i_addressBar;
            m_lastModifiedTime = i_lastModifiedTime;
        }

        /// <inheritdoc/>
        public CDtCabinet Cabinet
        {
            get { return m_cabinet; }
        }

        /// <inheritdoc/>
        public string ID
        {
            get { return m_id; }
        }

        /// <inheritdoc/>
        public string SearchConditionName
        {
            get { return m_searchConditionName; }
        }

        /// <inheritdoc/>
        public string Location
        {
            get { return m_location; }
        }

        /// <inheritdoc/>
        public string AddressBar
        {
            get { return m_addressBar; }
        }

        /// <inheritdoc/>
        public DateTime LastDateTime
        {
            // Returns the update time given to the constructor.
            get { return m_lastModifiedTime; }
        }

        /// <summary>
        /// 全体情報の文字列を返します.
        /// </summary>
        /// <returns>全体情報の文字列</returns>
        public string ToDumpStringOfComInfo()
        {
            StringBuilder dumpBase = new StringBuilder();
            dumpBase.Append("-----CDtSearchAbstractCondition-----");
            dumpBase.Append(Environment.NewLine);
            dumpBase.Append("CabinetID:");
            // Requires a non-null cabinet, since both CabinetID and Address are read from it.
            dumpBase.Append(m_cabinet.CabinetID);
            dumpBase.Append(Environment.NewLine);
            dumpBase.Append("CabinetLocation:");
            dumpBase.Append(m_cabinet.Address);
            dumpBase.Append(Environment.NewLine);
            dumpBase.Append("SearchConditionID:");
            dumpBase.Append(m_id);
            dumpBase.Append(Environment.NewLine);
            dumpBase.Append("SearchConditionName:");
            dumpBase.Append(m_searchConditionName);
            dumpBase.Append(Environment.NewLine);
            dumpBase.Append("SearchLocation:");
            dumpBase.Append(m_location);
            dumpBase.Append(Environment.NewLine);
            dumpBase.Append("SearchConditionUpdateTime:");
            // DateTime.ToString() uses the current culture's general date and time format.
            dumpBase.Append(m_lastModifiedTime.ToString());
            dumpBase.Append(Environment.NewLine);
            dumpBase.Append("------------------------------------");
            dumpBase.Append(Environment.NewLine);

            // Each field sits on its own line between the header and the dashed footer, each line
            // ending with Environment.NewLine.
            return dumpBase.ToString();
        }

        /// <inheritdoc/>
        [CLSCompliant(false)]
        public abstract Selnevel.elroVo.Common.Data.CDtSearchCondition ToSearchData();

        /// <inheritdoc/>
        public abstract string ToDumpString();
    }
}
