/*
 * Groups the errors for one document: a document ID, a metadata name and an ordered collection of
 * CDtErrorInfo entries. The collection is created once and exposed only through a getter, and
 * entries are added with AddErrorInfoCollection.
 */
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// エラーリスト
    /// </summary>
    public class CDtErrorInfoList
    {
        #region フィールド
        /// <summary>
        /// エラー情報
        /// </summary>
        private Collection<CDtErrorInfo> m_errorInfoCollection;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public CDtErrorInfoList() 
        {
            // Created in the constructor so the collection is never null for the object's
            // lifetime.
            m_errorInfoCollection = new Collection<CDtErrorInfo>();
        }

        #endregion

        #region プロパティ
        /// <summary>
        /// エラーリストをPropertyWindowで開くサムネイルに適合させるため
        /// ドキュメントIDを保持するためのプロパティ
        /// </summary>
        public string DocumentID
        { get; set; }

        /// <summary>
        /// メタデータ名称（詳細ウインドウ表示時に使用しない)：READONLY
        /// </summary>
        public string MetaDataName
        { get; set; }

        /// <summary>
        /// エラー情報（設定時に使用しない)：READONLY。AddErrorInfoCollectionで追加して下さい。
        /// </summary>
        public Collection<CDtErrorInfo> ErrorInfoCollection
        {
            get
            {
                // Returns the live collection rather than a copy, so callers can still change it
                // directly.
                return m_errorInfoCollection;
            }
        }
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// エラー情報を追加する。
        /// </summary>
        /// <param name="i_errorInfo">追加エラー情報</param>
        public void AddErrorInfoCollection(CDtErrorInfo i_errorInfo)
        {
            // Entries keep the order in which they are added, and the same entry can be added more
            // than once.
            m_errorInfoCollection.Add(i_errorInfo);
        }
        #endregion
    }
}
