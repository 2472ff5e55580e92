/*
 * Holds one fax destination: its name, reading, number and F-CODE values, office, home and IP-FAX
 * alternates, and per-destination line settings, plus two lists for group records and group member
 * strings. The Display properties turn the raw values into non-null text with trailing white space
 * removed, for the UI and for the keyword search in CDtFaxAddressSearchWorker. The four Int16 line
 * settings start at -32768, which the code treats as unset, and DisplayCommunicationMode shows
 * empty text for that value. Clone copies every value but shares the two group lists with the
 * source object.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    #region CDtFaxAddress Class

    /// <summary>
    /// Fax送信先情報を保持するクラス
    /// </summary>
    public class CDtFaxAddress : ICloneable
    {
        #region Private Members

        /// <summary>Fax送信先名</summary>
        private string m_sendToName;

        /// <summary>読み</summary>
        private string m_nameRead;

        /// <summary>グループ送信先情報リスト</summary>
        private IList<DT_GROUP_RECORD> m_groupRecord;

        /// <summary>グループメンバ情報リスト</summary>
        private IList<string> m_groupMember;

        /// <summary>テンキー送信の場合</summary>
        internal const uint CAFAXNUMBER_OFFICE = 1;

        /// <summary>テンキー送信の場合</summary>
        internal const uint CAFAXNUMBER_HOME = 2;

        /// <summary>テンキー送信の場合</summary>
        internal const uint CAFAXNUMBER_BOTH = 3;

        /// <summary>通信モード。初期化を行わない場合はFaxSendSettingSetting.xmlの設定が適用される</summary>
        private Int16 m_communicationMode = -32768;

        /// <summary>ダイヤル種別。初期化を行わない場合はFaxSendSettingSetting.xmlの設定が適用される</summary>
        private Int16 m_dialNumberType = -32768;

        /// <summary>IP-FAX通信モード。初期化を行わない場合はFaxSendSettingSetting.xmlの設定が適用される</summary>
        private Int16 m_ipFaxCommunicationMode = -32768;

        /// <summary>IP-FAXダイヤル種別。初期化を行わない場合はFaxSendSettingSetting.xmlの設定が適用される</summary>
        private Int16 m_ipFaxDialNumberType = -32768;

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Fax送信先情報クラスコンストラクタ
        /// </summary>
        public CDtFaxAddress()
        {
            // Both group lists are created here, so the Add, Get and Count methods never meet a
            // null list. Clone later replaces them with the source object's lists.
            this.m_groupRecord = new System.Collections.ObjectModel.Collection<DT_GROUP_RECORD>();
            this.m_groupMember = new System.Collections.ObjectModel.Collection<string>();
            // ShortName starts null, which makes DisplaySendToName fall through to the plain name
            // branch.
            this.ShortName = null;
        }
        #endregion

        #region Properties
        /// <summary>
        /// 表示用Fax送信先名
        /// </summary>
        public string DisplaySendToName
        {
            get
            {
                // With a ShortName, the result is the short name followed by the full name in
                // parentheses. For example, "Sales" and "Tokyo Office" give "Sales(Tokyo Office)".
                // This form is not trimmed, and a null name gives "Sales()".
                if (this.ShortName != null)
                {
                    return this.ShortName + "(" + this.m_sendToName + ")";
                }
                if (this.m_sendToName != null)
                {
                    // TrimEnd(null) removes trailing white space, so a padded value such as "ABC
                    // " shows as "ABC".
                    return this.m_sendToName.TrimEnd(null);
                }
                // Never returns null, so callers can call ToUpperInvariant on the result directly,
                // as the search worker does.
                return string.Empty;
            }
        }

        /// <summary>
        /// 表示用読み
        /// </summary>
        public string DisplayNameRead
        {
            get
            {
                if (this.m_nameRead != null)
                {
                    // Follows the same rule as the other Display properties: null becomes empty
                    // text, and anything else loses its trailing white space.
                    return this.m_nameRead.TrimEnd(null);
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 表示用Fax番号
        /// </summary>
        public string DisplayFaxNumber
        {
            get
            {
                if (this.FaxNumber != null)
                {
                    // Shows the main FaxNumber only. The office, home and IP-FAX numbers never
                    // appear here.
                    return this.FaxNumber.TrimEnd(null);
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 表示用会社名称
        /// </summary>
        public string DisplayCompanyName
        {
            get
            {
                if (this.CompanyName != null)
                {
                    return this.CompanyName.TrimEnd(null);
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 表示用部署名称
        /// </summary>
        public string DisplayDepartmentName
        {
            get
            {
                if (this.DepartmentName != null)
                {
                    return this.DepartmentName.TrimEnd(null);
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 表示用通信モード
        /// </summary>
        public string DisplayCommunicationMode
        {
            get
            {
                // -32768 is the unset value the field starts with. For it the result is empty text
                // rather than a mode name.
                if (this.CommunicationMode != -32768)
                {
                    // Any mode other than 1 to 4 keeps this default resource text. For example, 0
                    // and 7 both show the GL_OTB_0010_0041 string.
                    string displayCommunicationMode = Application.Current.Resources["GL_OTB_0010_0041"] as string;
                    if (CommunicationMode == 1)
                    {
                        displayCommunicationMode = Application.Current.Resources["GL_OTB_0010_0042"] as string;
                    }
                    else if (this.CommunicationMode == 2)
                    {
                        displayCommunicationMode = Application.Current.Resources["GL_OTB_0010_0043"] as string;
                    }
                    else if (this.CommunicationMode == 3)
                    {
                        displayCommunicationMode = Application.Current.Resources["GL_OTB_0010_0044"] as string;
                    }
                    else if (this.CommunicationMode == 4)
                    {
                        displayCommunicationMode = Application.Current.Resources["GL_OTB_0010_0045"] as string;
                    }
                    // The "as string" lookup gives null when the resource is missing or is not a
                    // string. In that case the property falls back to empty text.
                    if (displayCommunicationMode != null)
                    {
                        return displayCommunicationMode.TrimEnd(null);
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Fax送信先名
        /// </summary>
        public string FaxSendToName
        {
            get { return this.m_sendToName; }
            set { this.m_sendToName = value; }
        }

        /// <summary>
        /// 読み
        /// </summary>
        public string NameRead
        {
            get { return this.m_nameRead; }
            set { this.m_nameRead = value; }
        }

        /// <summary>
        /// Fax番号
        /// </summary>
        public string FaxNumber { get; set; }

#pragma warning disable 1591    // XML ドキュメントが must not be internal のため
        /// <summary>
        /// F-NET F-CODE番号(検索フォルダID)
        /// </summary>
        internal string FCode { get; set; }
#pragma warning restore 1591    // XML ドキュメントが must not be internal のため

#pragma warning disable 1591    // XML ドキュメントが must not be internal のため
        /// <summary>
        /// F-NET F-CODE番号暗証番号(検索暗証番号)
        /// </summary>
        internal string FCodePassword { get; set; }
#pragma warning restore 1591    // XML ドキュメントが must not be internal のため

        /// <summary>
        /// 通信モード
        /// </summary>
        /// <remarks>通信モード、ダイヤル種別、割込みFAX機能の各パラメータを
        ///  指定することで機器の動作方法を指定できる</remarks>
        public Int16 CommunicationMode
        {
            // Stays -32768 until set. ReadList sets it only when the file has a non-empty
            // CommunicationMode element, and CDtFaxAddressBook.GetFaxAddress compares it when
            // matching entries.
            get { return this.m_communicationMode; }
            set { this.m_communicationMode = value; }
        }

        /// <summary>
        /// ダイヤル種別
        /// </summary>
        /// <remarks>通信モード、ダイヤル種別、割込みFAX機能の各パラメータを
        ///  指定することで機器の動作方法を指定できる</remarks>
        public Int16 DialNumberType
        {
            // Uses the same -32768 unset value as CommunicationMode. It is also one of the five
            // fields GetFaxAddress compares.
            get { return this.m_dialNumberType; }
            set { this.m_dialNumberType = value; }
        }

        /// <summary>
        /// ISDNサブアドレス
        /// </summary>
        public string ISDNSubAddress { get; set; }

#pragma warning disable 1591    // XML ドキュメントが must not be internal のため
       /// <summary>
        /// レコードＤＮ
        /// </summary>
        internal string RecordDn { get; set; }
#pragma warning restore 1591    // XML ドキュメントが must not be internal のため

#pragma warning disable 1591    // XML ドキュメントが must not be internal のため
        /// <summary>
        /// レコード種類
        /// </summary>
        internal string RecordType { get; set; }
#pragma warning restore 1591    // XML ドキュメントが must not be internal のため

        /// <summary>
        /// 省略名称【グループ・ユーザー・プロファイル】
        /// </summary>
        public string ShortName { get; set; }

        /// <summary>
        /// URI文字列かどうか？
        /// </summary>
        public Boolean IsUri { get; set; }

#pragma warning disable 1591    // XML ドキュメントが must not be internal のため
        /// <summary>
        /// レコード番号
        /// </summary>
        internal uint RecordId { get; set; }
#pragma warning restore 1591    // XML ドキュメントが must not be internal のため

        /// <summary>
        /// 会社名称
        /// </summary>
        public string CompanyName { get; set; }

        /// <summary>
        /// 部署名称
        /// </summary>
        public string DepartmentName { get; set; }

#pragma warning disable 1591    // XML ドキュメントが must not be internal のため
        /// <summary>
        /// 会社Fax番号
        /// </summary>
        internal string OfficeFaxNumber { get; set; }
#pragma warning restore 1591    // XML ドキュメントが must not be internal のため

#pragma warning disable 1591    // XML ドキュメントが must not be internal のため
        /// <summary>
        /// 会社F-NET F-CODE番号
        /// </summary>
        internal string OfficeFaxFCode { get; set; }
#pragma warning restore 1591    // XML ドキュメントが must not be internal のため

#pragma warning disable 1591    // XML ドキュメントが must not be internal のため
        /// <summary>
        /// 会社F-NET F-CODE番号暗証番号
        /// </summary>
        internal string OfficeFaxFCodePassword { get; set; }
#pragma warning restore 1591    // XML ドキュメントが must not be internal のため

#pragma warning disable 1591    // XML ドキュメントが must not be internal のため
        /// <summary>
        /// 自宅FAX番号
        /// </summary>
        internal string HomeFaxNumber { get; set; }
#pragma warning restore 1591    // XML ドキュメントが must not be internal のため

#pragma warning disable 1591    // XML ドキュメントが must not be internal のため
        /// <summary>
        /// 自宅F-NET F-CODE番号
        /// </summary>
        internal string HomeFaxFCode { get; set; }
#pragma warning restore 1591    // XML ドキュメントが must not be internal のため

#pragma warning disable 1591    // XML ドキュメントが must not be internal のため
        /// <summary>
        /// 自宅F-NET F-CODE暗証番号
        /// </summary>
        internal string HomeFaxFCodePassword { get; set; }
#pragma warning restore 1591    // XML ドキュメントが must not be internal のため

#pragma warning disable 1591    // XML ドキュメントが must not be internal のため
        /// <summary>
        /// IP-FAX通信モード
        /// </summary>
        internal Int16 IPFaxCommunicationMode
        {
            // The IP-FAX settings use the same -32768 unset value, but CDtFaxAddressFile never
            // writes or reads them. A saved and reloaded address therefore has them unset again.
            get { return this.m_ipFaxCommunicationMode; }
            set { this.m_ipFaxCommunicationMode = value; }
        }
#pragma warning restore 1591    // XML ドキュメントが must not be internal のため

#pragma warning disable 1591    // XML ドキュメントが must not be internal のため
        /// <summary>
        /// IP-FAXダイヤル種別
        /// </summary>
        internal Int16 IPFaxDialNumberType
        {
            // Copied by Clone along with IPFaxCommunicationMode. No other code in this class reads
            // it.
            get { return this.m_ipFaxDialNumberType; }
            set { this.m_ipFaxDialNumberType = value; }
        }
#pragma warning restore 1591    // XML ドキュメントが must not be internal のため

#pragma warning disable 1591    // XML ドキュメントが must not be internal のため
        /// <summary>
        /// IP-FAX番号
        /// </summary>
        internal string IPFaxNumber { get; set; }
#pragma warning restore 1591    // XML ドキュメントが must not be internal のため

#pragma warning disable 1591    // XML ドキュメントが must not be internal のため
        /// <summary>
        /// IP-FAX F-NET F-CODE番号
        /// </summary>
        internal string IPFaxFCode { get; set; }
#pragma warning restore 1591    // XML ドキュメントが must not be internal のため

#pragma warning disable 1591    // XML ドキュメントが must not be internal のため
        /// <summary>
        /// IP-FAX F-NET F-CODE暗証番号
        /// </summary>
        internal string IPFaxFCodePassword { get; set; }
#pragma warning restore 1591    // XML ドキュメントが must not be internal のため

        /// <summary>
        /// アクセスコード
        /// </summary>
        public string AccessCode { get; set; }

        /// <summary>
        /// 送信先情報が記述されているデータベースファイルのパス
        /// </summary>
        public string SourcePath { get; set; }

        /// <summary>
        /// 送信先詳細情報文字列
        /// </summary>
        /// <returns>送信先詳細情報文字列</returns>
        public string DetailDisplayString
        {
            get
            {
                // Returns the raw name, not the trimmed or short-name form of DisplaySendToName.
                // It can be null.
                return this.FaxSendToName;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// グループ送信先情報リストに情報を追加
        /// </summary>
        /// <param name="groupRecord">送信先グループ情報</param>
        internal void SetGroupRecord(DT_GROUP_RECORD groupRecord)
        {
            // Appends without any check, so duplicates and null entries are kept in the order
            // added.
            this.m_groupRecord.Add(groupRecord);
        }

        /// <summary>
        /// グループ送信先情報リストを取得
        /// </summary>
        /// <returns>送信先グループ情報リスト</returns>
        internal IList<DT_GROUP_RECORD> GetGroupRecord()
        {
            // Returns the live list, not a copy. Changes made by the caller affect this object and
            // any clone that shares the list.
            return this.m_groupRecord;
        }

        /// <summary>
        /// グループ送信先情報リストの要素数を取得
        /// </summary>
        /// <returns>要素数</returns>
        internal int GetGroupRecordCount()
        {
            return this.m_groupRecord.Count;
        }

        /// <summary>
        /// グループメンバ情報リストに情報を追加
        /// </summary>
        /// <param name="groupMember">グループメンバ情報</param>
        internal void AddGroupMember(string groupMember)
        {
            // Appends without any check, so the same member string can appear more than once.
            this.m_groupMember.Add(groupMember);
        }

        /// <summary>
        /// グループメンバ情報リストを取得
        /// </summary>
        /// <returns>グループメンバ情報リスト</returns>
        internal IList<string> GetGroupMember()
        {
            // Returns the live list, so a caller adding to it changes this object and every clone
            // made from it.
            return this.m_groupMember;
        }

        /// <summary>
        /// グループメンバ情報リストの要素数を取得
        /// </summary>
        /// <returns>要素数</returns>
        internal int GetGroupMemberCount()
        {
            // Counts whatever was added, duplicates included.
            return this.m_groupMember.Count;
        }

        /// <summary>
        /// Fax送信先情報をコピーする
        /// </summary>
        /// <returns>コピーされたオブジェクト</returns>
        public virtual object Clone()
        {
            // The constructor runs first and then the initializer overwrites its fields. The two
            // group lists are assigned by reference, so the clone and its source share them, and
            // an AddGroupMember call on either object shows in both. Strings and Int16 values are
            // copied as they are.
            CDtFaxAddress newFaxAddress = new CDtFaxAddress() 
            {
                m_groupRecord = this.m_groupRecord,
                m_groupMember = this.m_groupMember,
                FaxSendToName = this.FaxSendToName,
                FaxNumber = this.FaxNumber,
                RecordDn = this.RecordDn,
                RecordType = this.RecordType,
                RecordId = this.RecordId,
                CompanyName = this.CompanyName,
                DepartmentName = this.DepartmentName,
                OfficeFaxNumber = this.OfficeFaxNumber,
                OfficeFaxFCode = this.OfficeFaxFCode,
                OfficeFaxFCodePassword = this.OfficeFaxFCodePassword,
                HomeFaxNumber = this.HomeFaxNumber,
                HomeFaxFCode = this.HomeFaxFCode,
                HomeFaxFCodePassword = this.HomeFaxFCodePassword,
                IPFaxCommunicationMode = this.IPFaxCommunicationMode,
                IPFaxDialNumberType = this.IPFaxDialNumberType,
                IPFaxNumber = this.IPFaxNumber,
                IPFaxFCode = this.IPFaxFCode,
                IPFaxFCodePassword = this.IPFaxFCodePassword,
                FCode = this.FCode,
                FCodePassword = this.FCodePassword,
                CommunicationMode = this.CommunicationMode,
                DialNumberType = this.DialNumberType,
                ISDNSubAddress = this.ISDNSubAddress,
                NameRead = this.NameRead,
                ShortName = this.ShortName,
                AccessCode = this.AccessCode,
                SourcePath = this.SourcePath,
                IsUri = this.IsUri
            };

            return newFaxAddress;
        }
        #endregion
    }
    #endregion
}
