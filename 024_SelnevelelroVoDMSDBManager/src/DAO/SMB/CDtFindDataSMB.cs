/*
 * Extends the directory search record with an integer crawl state that collects flags by bitwise
 * OR. The copy constructors carry the state over from another SMB record. Each clearing or
 * re-rooting call lets the base class update its fields first and then sets the state back to 0.
 */
using System.IO;

using Selnevel.elroVo.DMS.DBManager.Utility;

namespace Selnevel.elroVo.DMS.DBManager.DAO.SMB
{
    /// <summary>
    /// SMB用ディレクトリ検索データ保持機能
    /// </summary>
	public class CDtFindDataSMB : CDtFindData
    {
        /// <summary>
        /// クロール状態。
        /// </summary>
        private int m_crawlState = 0;

        public CDtFindDataSMB()
        {
        }
        public CDtFindDataSMB(CDtFindData i_data)
            : base( i_data)
        {

			// Only an SMB record carries a crawl state; copying a plain CDtFindData leaves it at
			// 0.
			var data = i_data as CDtFindDataSMB;
			if (data != null)
			{
                m_crawlState = data.CrawlState;
            }

        }

        /// <summary>
        /// 自分をクローン生成したのと同じ内容で構築
        /// </summary>
		/// <param name="i_data"></param>
		public CDtFindDataSMB(CDtFindDataSMB i_data)
            : base(i_data)
        {
            // A null source leaves the state at its initial 0.
            if (i_data != null)
            {
                m_crawlState = i_data.CrawlState;
			}
		}

		/// <summary>
		/// 全てをクリア。
		/// </summary>
        public override void SetNull()
        {
            base.SetNull();
            // SetCrawlState ORs flags in: setting 1 and then 4 gives 5. Only these reset calls and
            // ClearCrawlState bring it back to 0.
            m_crawlState = 0;
        }

        public override void SetRoot(string root)
        {
            base.SetRoot(root);
            // Re-rooting starts a fresh record, so flags from an earlier path do not carry over.
            m_crawlState = 0;
        }

        public override void SetRoot(DirectoryInfo root)
        {
            base.SetRoot(root);
            m_crawlState = 0;
        }

        public override void SetRootPath(string root)
        {
            base.SetRootPath(root);
            m_crawlState = 0;
        }

        public override void SetParent(string root, string parent)
        {
            base.SetParent(root, parent);
            m_crawlState = 0;
        }

        /// <summary>
        /// クロール状態を取得。
        /// </summary>
        public int CrawlState { get { return m_crawlState; } }

        /// <summary>
        /// クロール状態を設定。
        /// </summary>
        /// <param name="i_crawlState">クロール状態</param>
        public void SetCrawlState(int i_crawlState) { m_crawlState |= i_crawlState; }

        /// <summary>
        /// クロール状態をクリア。
        /// </summary>
        public void ClearCrawlState() { m_crawlState = 0; }
    }


}
