/*
 * Event data for ExecuteCompletedEvent: one CDtImportResultList for each source folder that
 * produced documents, added in the order the folders were processed.
 */
using System;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.HotFolder.HotFolderManager
{
    /// <summary>
    /// EDI及びWEB発注書取込完了のイベントクラスです。
    /// </summary>
    public class CDtImportCompletedEventArgs : EventArgs
    {
        /// <summary> EDI及びWEB発注書取込み結果のリスト格納リスト </summary>
        private Collection<CDtImportResultList> m_importFolderResults;

        /// <summary>
        /// 既定のコンストラクタ
        /// </summary>
        public CDtImportCompletedEventArgs()
        {
            // Created here so ImportFolderResults is never null; the getter returns this same
            // collection, so callers can read and change it directly.
            m_importFolderResults = new Collection<CDtImportResultList>();
        }

        /// <summary>
        /// EDI及びWEB発注書取込み結果のリスト格納リストの取得
        /// </summary>
        public Collection<CDtImportResultList> ImportFolderResults
        {
            get
            {
                return this.m_importFolderResults;
            }
        }

        /// <summary>
        /// EDI及びWEB発注書取込み結果のリスト格納リストへ追加
        /// </summary>
        public void AddImportResultList(CDtImportResultList i_importResult)
        {
            this.m_importFolderResults.Add(i_importResult);
        }
    }
}
