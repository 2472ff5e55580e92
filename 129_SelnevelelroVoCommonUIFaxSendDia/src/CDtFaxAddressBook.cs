/*
 * Keeps an ordered list of fax destinations together with the address book type they came from.
 * Callers fill it through AddFaxAddressRecord and read the live list back. GetFaxAddress finds an
 * entry by comparing five fields, and IsGroupMember checks whether any entry carries a given
 * record DN.
 */
using System.Collections.Generic;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    #region CDtFaxAddressBook Class

    /// <summary>
    /// アドレス帳を管理したものテーブルに保持するクラス
    /// </summary>
    public class CDtFaxAddressBook
    {
        #region Private Members

        /// <summary>アドレス帳を管理したものテーブル</summary>
        private IList<CDtFaxAddress> m_outputFaxAddressList;
        #endregion

        #region Constructor/Destructor

        internal FaxAddressBookType BookType
        {
            get;
            set;
        }

        #region コンストラクタ
        /// <summary>
        /// アドレス帳を管理したものテーブルコンストラクタ
        /// </summary>
        public CDtFaxAddressBook(FaxAddressBookType bookType)
        {
            // Created empty, so lookups on a new book return null or false instead of failing.
            this.m_outputFaxAddressList = new System.Collections.ObjectModel.Collection<CDtFaxAddress>();
            this.BookType = bookType;
        }
        #endregion

        #endregion

        #region Public Methods

        /// <summary>
        /// アドレス帳を管理したものテーブルに送信先情報を追加
        /// </summary>
        /// <param name="outputFaxAddress">送信先情報</param>
        public void AddFaxAddressRecord(CDtFaxAddress outputFaxAddress)
        {
            // There is no duplicate check. If the same destination is added twice, GetFaxAddress
            // returns the first one.
            this.m_outputFaxAddressList.Add(outputFaxAddress);
        }

        /// <summary>
        /// アドレス帳を管理したものテーブルの情報を取得
        /// </summary>
        /// <returns>送信先情報リスト</returns>
        public IList<CDtFaxAddress> GetFaxAddressRecord()
        {
            // Returns the live list, so callers that add or remove entries change this book.
            return this.m_outputFaxAddressList;
        }

        #endregion

        #region Internal Methods
 
        /// <summary>
        /// 送信先情報リストから一致する送信先情報を取得
        /// </summary>
        /// <param name="i_address">送信先情報</param>
        /// <returns>送信先情報</returns>
        internal CDtFaxAddress GetFaxAddress(CDtFaxAddress i_address)
        {
            foreach (CDtFaxAddress faxAddress in this.m_outputFaxAddressList)
            {
                // A match needs an equal number, ISDN subaddress, name, communication mode and
                // dial type. String == compares by value, and two nulls count as equal. RecordDn
                // and the F-CODE values play no part. i_address must not be null.
                if (i_address.FaxNumber == faxAddress.FaxNumber &&
                    i_address.ISDNSubAddress == faxAddress.ISDNSubAddress &&
                    i_address.FaxSendToName == faxAddress.FaxSendToName &&
                    i_address.CommunicationMode == faxAddress.CommunicationMode &&
                    i_address.DialNumberType == faxAddress.DialNumberType)
                {
                    return faxAddress;
                }
            }

            // null means no entry matched, which is also the result for an empty book.
            return null;
        }

        /// <summary>
        /// 送信先情報リストに存在する送信先情報がグループ登録されている送信先情報かどうか
        /// </summary>
        /// <param name="dn">レコードDN</param>
        /// <returns>true：グループ登録されているFax番号、false：グループ登録されていないFax番号</returns>
        internal bool IsGroupMember(string dn)
        {
            foreach (CDtFaxAddress faxAddress in this.m_outputFaxAddressList)
            {
                // A null dn matches any entry whose RecordDn was never set, because null == null
                // is true.
                if (dn == faxAddress.RecordDn)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
    #endregion
}
