/*
 * Collects the history entries of one folder in a mutable list and can prune the updated ones, so
 * that only newly arrived documents remain.
 */
using System.Collections.Generic;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// 新着監視の結果として、フォルダごとにまとめた文書情報
    /// </summary>
    public class CDtFolderItemNewDoc
    {
        /// <summary>
        /// フォルダ配下の文書情報
        /// </summary>
        private readonly List<CDtFileItemNewDoc> m_fileItems = new List<CDtFileItemNewDoc>();

        /// <summary>
        /// フォルダ配下の文書情報
        /// </summary>
        public IList<CDtFileItemNewDoc> FileItems
        {
            // Returns the backing list itself, so callers add and remove entries directly.
            get { return m_fileItems; }
        }

        /// <summary>
        /// 更新された文書(状態が UPDATE のもの)をすべて取り除き、新着の文書だけを残す
        /// </summary>
        public void RemoveAllUpdateFileItems()
        {
            // Removes every UPDATE entry in one pass; entries with any other status stay in their
            // original order.
            m_fileItems.RemoveAll(item => item.Status == DocumentStatusType.UPDATE);
        }
    }
}
