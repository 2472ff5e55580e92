/*
 * Carries send settings supplied by a linked application on top of the base fax send information:
 * preset addresses, address book index, cover page, prefix, line, client IDs and page list. Two
 * computed properties inspect this data. One scans the resend address book for entries with
 * OriginalFCodeEnabled set. The other decides whether the preset cover page uses fields that
 * cannot be set. The page list is held only by reference and is set through SetPageInfoList.
 */
using Selnevel.elroVo.JobManager.Send;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// 連携アプリから受信した送付情報クラスです。
    /// </summary>
    public class CDtFaxSendInfoPreset : CDtFaxSendInfo
    {
        /// <summary>
        /// 送信先宛先情報のリスト
        /// </summary>
        private IList<CDtFaxAddress> m_presetAddressList = null;

        /// <summary>
        /// ページ情報
        /// </summary>
        private IList<CDtPageInfo> m_pageInfoList = null;

        /// <summary>
        /// コンストラクタ
        /// メンバ変数の初期化を行う
        /// </summary>
        public CDtFaxSendInfoPreset() :
            base()
        {
            // The address list starts empty and is exposed through a getter-only property, so
            // callers add entries to that same list. The cover page and prefix start null.
            m_presetAddressList = new Collection<CDtFaxAddress>();
            PresetAddressBookIndex = 0;
            PresetCoverPageInfo = null;
            PresetPrefixNumber = null;
        }

        /// <summary>
        /// アドレス帳プロパティです。
        /// </summary>
        public int PresetAddressBookIndex
        {
            get;
            set;
        }

        /// <summary>
        /// アドレス帳から取得したアドレスリスト
        /// </summary>
        public IList<CDtFaxAddress> PresetAddressList
        {
            get
            {
                return m_presetAddressList;
            }
        }

        /// <summary>
        /// 表題情報(CoverPageExゾーン)プロパティです。
        /// </summary>
        public CDtFaxCoverPageInfoPreset PresetCoverPageInfo
        {
            get;
            set;
        }

        /// <summary>
        /// プレフィックス番号のプロパティです。
        /// </summary>
        public string PresetPrefixNumber
        {
            get;
            set;
        }

        /// <summary>
        /// 送信回線のプロパティです。
        /// </summary>
        public KeyValuePair<string, short> PresetLineSelection
        {
            get;
            set;
        }

        /// <summary>
        /// 連携アプリID
        /// </summary>
        public Guid ClientAppId
        {
            get;
            set;
        }

        /// <summary>
        /// ジョブID
        /// </summary>
        public Guid ClientJobId
        {
            get;
            set;
        }

        /// <summary>
        /// 連携アプリより指定された送信先リストに原稿上の送信先優先が含まれているかを判定するプロパティです。
        /// </summary>
        public bool ContainsOriginalFCodeEnabled
        {
            get
            {
                // Only entries of the resend book that are CDtFaxAddressPreset instances can
                // match; the as cast passes over plain CDtFaxAddress entries. The first match
                // returns true, and an empty book returns false.
                IList<CDtFaxAddress> addressBook = GetFaxAddressBook(FaxAddressBookType.Resend).GetFaxAddressRecord();

                foreach (CDtFaxAddress address in addressBook)
                {
                    CDtFaxAddressPreset faxAddress = address as CDtFaxAddressPreset;
                    if (faxAddress != null && faxAddress.OriginalFCodeEnabled == true)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// 連携アプリより指定された設定対象外の表紙情報(CoverPageExゾーン)を含むかを判定するプロパティです。
        /// </summary>
        public bool ContainsUnsettableCoverPageInfo
        {
            get
            {
                // PresetCoverPageInfo must be assigned before this is read, because the
                // constructor sets it to null and it is used here without a check. A CoverPageMode
                // of 0 returns false whatever the other fields hold.
                if (PresetCoverPageInfo.CoverPageMode == 0)
                {
                    // 表紙情報未設定の場合
                    return false;
                }

                // 以下Emfの設定対象外
                // 担当欄名差出人欄名送付枚数件名欄
                if (PresetCoverPageInfo.AttentionLabelEnabled == true &&
                    !string.IsNullOrEmpty(PresetCoverPageInfo.AttentionLabel))
                {
                    return true;
                }

                // Logo, sign and total pages count when they are merely enabled. The title counts
                // only when it is enabled and non-empty, as the attention label does above. For
                // example, TitleEnabled true with an empty Title gives false on its own.
                if (PresetCoverPageInfo.LogoEnabled == true ||
                    PresetCoverPageInfo.SignEnabled == true ||
                    PresetCoverPageInfo.TotalPagesEnabled == true ||
                    (PresetCoverPageInfo.TitleEnabled == true &&
                    !string.IsNullOrEmpty(PresetCoverPageInfo.Title)))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// ページ情報
        /// </summary>
        public IList<CDtPageInfo> PageInfoList
        {
            get
            {
                // Null until SetPageInfoList is called.
                return m_pageInfoList;
            }
        }

        /// <summary>
        /// アドレス帳情報を追加格納します。
        /// </summary>
        /// <param name="i_addressBook">
        /// アドレス帳
        /// </param>
        public void AddAddressBookEx(CDtFaxAddressBook i_addressBook)
        {
            // Passes the book to the base class's AddFaxAddressBook with no other processing.
            this.AddFaxAddressBook(i_addressBook);
        }

        /// <summary>
        /// ページ情報を設定します
        /// </summary>
        /// <param name="i_pageInfoList">
        /// ページ情報
        /// </param>
        public void SetPageInfoList(IList<CDtPageInfo> i_pageInfoList)
        {
            // Keeps the caller's list reference, so later changes to that list show through
            // PageInfoList; passing null sets it back to null.
            m_pageInfoList = i_pageInfoList;
        }
    }
}
