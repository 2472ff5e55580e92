/*
 * Keeps provisional signature data sets keyed by page index and a per-page ID, in a single
 * dictionary created by the constructor. Identifiers compare by PageIndex and ID only.
 * IsRollbacked can therefore change without affecting lookup, and two identifiers that differ only
 * in that flag count as the same key.
 */
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    /// <summary>
    /// Owns the storage. Callers add entries, test whether any exist, list the identifiers, fetch
    /// data by identifier and clear everything.
    /// </summary>
    class CDtProvisionalDataManager
    {
        #region  メンバ変数

        /// <summary>
        /// 仮署名情報ストレージ
        /// </summary>
        /// <remarks>
        /// For x-SPEC #1394
        /// </remarks>
        private IDictionary<CDtProvisionalDataIdentifier,CDtSignatureDataSet> m_provisionalSignatureStorage;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        internal CDtProvisionalDataManager()
        {
            m_provisionalSignatureStorage = new Dictionary<CDtProvisionalDataIdentifier,CDtSignatureDataSet>();
        }

        #endregion

        #region メソッド

        internal void Add(CDtProvisionalDataIdentifier i_provisionalObjectIdentifier, CDtSignatureDataSet i_provisionalData)
        {
            // Dictionary.Add throws ArgumentException when an equal identifier (same page index
            // and ID) is already stored. It throws ArgumentNullException for a null identifier.
            m_provisionalSignatureStorage.Add(i_provisionalObjectIdentifier, i_provisionalData);
        }

        internal bool Exists()
        {
            bool returnValue = false;
            // True only when at least one entry is stored.
            if ((m_provisionalSignatureStorage != null) &&
                (0 < m_provisionalSignatureStorage.Count))
            {
                returnValue = true;
            }

            return returnValue;
        }

        internal void Clear()
        {
            m_provisionalSignatureStorage.Clear();
        }

        
        internal ICollection<CDtProvisionalDataIdentifier> GetIdentifiers()
        {           
            // Returns the dictionary's live key collection, so later Add or Clear calls show
            // through it. Changing the dictionary while enumerating these keys throws
            // InvalidOperationException.
            return m_provisionalSignatureStorage.Keys;
        }

        internal CDtSignatureDataSet GetProvisionalData(CDtProvisionalDataIdentifier i_identifier)
        {
            CDtSignatureDataSet returnValue = null;
            // A linear search with Equals rather than a keyed lookup. It returns null when no
            // stored identifier has the same page index and ID, including when i_identifier is
            // null.
            foreach (CDtProvisionalDataIdentifier key in m_provisionalSignatureStorage.Keys)
            {
                if (key.Equals(i_identifier))
                {
                    returnValue = m_provisionalSignatureStorage[key];
                    break;
                }
            }

            return returnValue;
        }

        #endregion
    }

    /// <summary>
    /// Identifies one provisional item by page index and per-page ID. IsRollbacked can still be set
    /// after construction.
    /// </summary>
    public class CDtProvisionalDataIdentifier
    {
        #region クラス定数

        #endregion

        #region プロパティ

        /// <summary>
        /// ページインデックス
        /// </summary>
        public int PageIndex { get; private set; }

        /// <summary>
        /// ページインデックス内のID
        /// </summary>
        public int ID { get; private set; }

        /// <summary>
        /// 編集ロールバック済フラグ
        /// </summary>
        /// <remarks>
        /// For x-SPEC #1656
        /// </remarks>
        public bool IsRollbacked { get; set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_pageIndex">ページインデックス</param>
        /// <param name="i_id">プロパティのID</param>
        public CDtProvisionalDataIdentifier(int i_pageIndex, int i_id)
        {
            PageIndex = i_pageIndex;
            ID = i_id;
        }

        #endregion

        #region オーバーライド

        public override string ToString()
        {
            // The pieces are appended without separators. For example, page 2 and ID 5 give
            // "PageIndex: 2ID: 5IsRollbacked: False".
            return new System.Text.StringBuilder().Append("PageIndex: ").Append(PageIndex).Append("ID: ").Append(ID).Append("IsRollbacked: ").Append(IsRollbacked).ToString();
        }

        public override bool Equals(object obj)
        {
            bool returnValue = false;
            CDtProvisionalDataIdentifier casted = obj as CDtProvisionalDataIdentifier;

            // IsRollbacked is ignored. A null argument, or one of any other type, compares
            // unequal.
            if (casted != null &&
                PageIndex == casted.PageIndex &&
                ID == casted.ID)
            {
                returnValue = true;
            }

            return returnValue;
        }

        public override int GetHashCode()
        {
            // Hashes the same two fields that Equals compares, so equal identifiers hash alike, as
            // the dictionary needs. Because XOR is symmetric, page 1 with ID 2 and page 2 with ID
            // 1 collide: an int hashes to its own value, and 1 ^ 2 = 3 either way.
            return 0 ^ PageIndex.GetHashCode() ^ ID.GetHashCode();
        }

        #endregion

        #region パブリックメソッド


        #endregion
    }
}
