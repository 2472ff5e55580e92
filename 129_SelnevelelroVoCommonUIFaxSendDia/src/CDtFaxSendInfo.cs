/*
 * Holds the result of the fax send window: the cover page, recipient, detail settings, search
 * word, prefix, line lists and send flags and modes, plus a private list of address books kept to
 * at most one entry per book type. AddFaxAddressBook is the only writer of that list and replaces
 * any entry of the same type. GetFaxAddressBook and FaxAddressBookCount read it. Callers fill the
 * properties after construction, since only the list and SelectedLineTable are created there.
 */
using Selnevel.iW.Wrapper.FAXSDK.Managed;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// FAX送信ウィンドウの出力データクラス。
    /// </summary>
    public class CDtFaxSendInfo
    {
        /// <summary>
        /// Only AddFaxAddressBook adds to this list, so each BookType appears at most once.
        /// </summary>
        private IList<CDtFaxAddressBook> m_outputFaxAddressBookList;

        /// <summary>
        /// FAX送信ウィンドウの出力データクラスの初期化を行います。
        /// </summary>
        internal CDtFaxSendInfo()
        {
            // The list and the selected-line table start empty. FaxLineInfoList and the other
            // reference properties stay null until assigned.
            m_outputFaxAddressBookList = new Collection<CDtFaxAddressBook>();
            this.SelectedLineTable = new Dictionary<string, short>();
        }

        #region 送信時のオプション情報

        /// <summary>
        /// 送信時のカバーページ情報を取得、設定します。
        /// </summary>
        internal CDtFaxCoverPage FaxCoverPage
        {
            get;
            set;
        }

        /// <summary>
        /// 送信時の送信先アドレス情報を取得、設定します。
        /// </summary>
        internal CIwFaxRecipient FaxRecipient
        {
            get;
            set;
        }

        /// <summary>
        /// 送信時の詳細設定情報を取得、設定します。
        /// </summary>
        internal CDtFaxSendDetailSetInfo FaxSendDetailSetInfo
        {
            get;
            set;
        }

        /// <summary>
        /// FAX送信ウィンドウの検索に使用した文字を取得、設定します。
        /// </summary>
        internal string SearchWord
        {
            get;
            set;
        }

        /// <summary>
        /// FAX送信ウィンドウの発信時設定のプレフィクス番号を取得、設定します。
        /// </summary>
        internal string PrefixNumber
        {
            get;
            set;
        }

        /// <summary>
        /// 幹線情報リストを取得、設定します。
        /// </summary>
        internal IList<CDtFaxLineInfo> FaxLineInfoList
        {
            get;
            set;
        }

        /// <summary>
        /// 選択幹線一覧を取得、設定します。
        /// </summary>
        internal IDictionary<string, short> SelectedLineTable
        {
            get;
            set;
        }


        /// <summary>
        /// F-codeが登録されているかを取得、設定します。
        /// </summary>
        internal bool FCodeEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// 送信先アドレスの数を取得します。
        /// </summary>
        internal int FaxAddressBookCount
        {
            get 
            {
                // Counts distinct book types added, not every call: adding two entries of the same
                // type still gives 1.
                return this.m_outputFaxAddressBookList.Count;
            }
        }

        /// <summary>
        /// ISDNサブアドレスが有効かを取得、設定します。
        /// </summary>
        internal bool ISDNSubAddressEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// 送信モードを取得、設定します。
        /// </summary>
        internal short CommunicationMode
        {
            get;
            set;
        }

        /// <summary>
        /// ダイアル番号タイプを取得、設定します。
        /// </summary>
        internal short DialNumberType
        {
            get;
            set;
        }

        /// <summary>
        /// 送信時のFAXドライバ送信完了確認機能の設定を取得、設定します。
        /// </summary>
        internal int DriverFaxConfirmationMode
        {
            get;
            set;
        }

        /// <summary>
        /// FAXの送信先情報を設定します。
        /// </summary>
        internal void AddFaxAddressBook(CDtFaxAddressBook outputFaxAddressBook)
        {
            // Removes any earlier entry with the same BookType, so the newest one wins.
            foreach (CDtFaxAddressBook faxAddressBook in this.m_outputFaxAddressBookList)
            {
                if (faxAddressBook.BookType == outputFaxAddressBook.BookType)
                {
                    this.m_outputFaxAddressBookList.Remove(faxAddressBook);
                    // Breaking right after Remove stops the enumeration, which would otherwise
                    // throw once the collection has been changed. One match is enough because the
                    // list never holds two entries of one type.
                    break;
                }
            }

            // The new entry is appended, so a replaced type moves to the end. For example, [A, B]
            // plus a new A gives [B, A'].
            this.m_outputFaxAddressBookList.Add(outputFaxAddressBook);

            return;
        }

        /// <summary>
        /// 指定される送信先のアドレス情報を取得します。
        /// </summary>
        /// <param name="bookType">アドレス情報を取得する送信先のアドレス帳種別。</param>
        /// <returns>復帰情報</returns>
        public CDtFaxAddressBook GetFaxAddressBook(FaxAddressBookType bookType)
        {
            // Linear search that returns the single entry of the requested type.
            foreach (CDtFaxAddressBook faxAddressBook in this.m_outputFaxAddressBookList)
            {
                if (faxAddressBook.BookType == bookType)
                {
                    return faxAddressBook;
                }
            }

            // Returned when no entry of that type was added, including before any
            // AddFaxAddressBook call, so callers must check for null.
            return null;
        }

        #endregion
    }
}
