/*
 * Groups the results of one source folder's import with that folder's source and destination
 * paths; the completion handler fills one for each folder that produced documents.
 */
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.HotFolder.HotFolderManager
{
    /// <summary>
    /// EDI及びWEB発注書取込み結果のリスト格納クラスです。
    /// </summary>
    public class CDtImportResultList
    {
        /// <summary> 取込み結果のリスト </summary>
        private Collection<CDtImportResult> m_importResultList;

        /// <summary>
        /// 既定のコンストラクタ
        /// </summary>
        public CDtImportResultList()
        {
            // Created in the constructor so ImportResultList is never null; entries keep the order
            // in which AddImportResultList was called, and duplicates are kept.
            m_importResultList = new Collection<CDtImportResult>();
        }

        /// <summary>
        /// データ受取フォルダ
        /// </summary>
        public string SourceFolder { get; set; }

        /// <summary>
        /// データ格納フォルダ
        /// </summary>
        public string DestinationFolder { get; set; }

        /// <summary>
        /// データ受取リストの取得
        /// </summary>
        public Collection<CDtImportResult> ImportResultList
        {
            get
            {
                return this.m_importResultList;
            }
        }

        /// <summary>
        /// 取込み結果のリストへ追加
        /// </summary>
        public void AddImportResultList(CDtImportResult i_importResult)
        {
            this.m_importResultList.Add(i_importResult);
        }
    }
}
