using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;

namespace Selnevel.elroVo.JobManager.Import
{
    /// <summary>
    /// FAXライブラリのアイテムプロパティ名です。FAX送信履歴(CDtFaxSendHistory)の各値は、
    /// CDtFaxSendHistoryConverterでこれらの名前のプロパティに変換されてライブラリへ登録されます。
    /// 名前はライブラリ側の定義(CDtItemBasicDefine / CDtItemDefine)をそのまま指します。
    /// </summary>
    internal static class CDtCabinetItemConstants
    {
        #region 基本プロパティ

        /// <summary>ファイル名</summary>
        public const string FileLeafName = CDtItemBasicDefine.ITEM_PROPERTY_FILELEAFNAME;

        #endregion

        #region ジョブに関する情報

        /// <summary>FAX-ID(JHDID)</summary>
        public const string FAX_JhdId = CDtItemDefine.EXTENSION_FAX_PROPERTY_JHDID;
        /// <summary>送信年(JHDDateの先頭)</summary>
        public const string FAX_SendYear = CDtItemDefine.EXTENSION_FAX_PROPERTY_SENDYEAR;
        /// <summary>送信月</summary>
        public const string FAX_SendMonth = CDtItemDefine.EXTENSION_FAX_PROPERTY_SENDMONTH;
        /// <summary>送信日</summary>
        public const string FAX_SendDay = CDtItemDefine.EXTENSION_FAX_PROPERTY_SENDDAY;
        /// <summary>送信日時</summary>
        public const string FAX_SendTime = CDtItemBasicDefine.FAX_PROPERTY_SENDTIME;
        /// <summary>文書名</summary>
        public const string FAX_DocumentName = CDtItemBasicDefine.FAX_PROPERTY_DOCUMENTNAME;
        /// <summary>ユーザー名</summary>
        public const string FAX_UserName = CDtItemBasicDefine.FAX_PROPERTY_USERNAME;
        /// <summary>プリンター名</summary>
        public const string FAX_PrinterName = CDtItemBasicDefine.FAX_PROPERTY_PRINTERNAME;
        /// <summary>表紙枚数</summary>
        public const string FAX_CoverSheetCount = CDtItemBasicDefine.FAX_PROPERTY_COVERSHEETCOUNT;
        /// <summary>データ枚数</summary>
        public const string FAX_DataCount = CDtItemBasicDefine.FAX_PROPERTY_DATACOUNT;
        /// <summary>マシン名</summary>
        public const string FAX_MachineName = CDtItemBasicDefine.FAX_PROPERTY_MACHINENAME;
        /// <summary>元のクライアントジョブID</summary>
        public const string FAX_OriginalClientJobId = CDtItemDefine.EXTENSION_FAX_PROPERTY_ORIGINALCLIENTJOBID;

        /// <summary>
        /// JHDDate(yyyyMMdd...)の年・月・日の桁数。年は先頭から、月・日はその後ろから切り出します。
        /// </summary>
        public const int FAX_SendYear_LEN = 4;
        /// <summary>JHDDateの月の桁数</summary>
        public const int FAX_SendMonth_LEN = 2;
        /// <summary>JHDDateの日の桁数</summary>
        public const int FAX_SendDay_LEN = 2;

        #endregion

        #region 送信設定に関する情報

        /// <summary>プレフィックス有効</summary>
        public const string FAX_SendSettingsPrefixEnabled = CDtItemDefine.EXTENSION_FAX_PROPERTY_SENDSETTINGSPREFIXENABLED;
        /// <summary>プレフィックス</summary>
        public const string FAX_SendSettingsPrefix = CDtItemDefine.EXTENSION_FAX_PROPERTY_SENDSETTINGSPREFIX;
        /// <summary>時刻指定送信有効</summary>
        public const string FAX_SendSettingsTimeToSendEnabled = CDtItemDefine.EXTENSION_FAX_PROPERTY_SENDSETTINGSTIMETOSENDENABLED;
        /// <summary>時刻指定送信</summary>
        public const string FAX_SendSettingsTimeToSend = CDtItemDefine.EXTENSION_FAX_PROPERTY_SENDSETTINGSTIMETOSEND;
        /// <summary>回線選択</summary>
        public const string FAX_SendSettingsLineSelection = CDtItemDefine.EXTENSION_FAX_PROPERTY_SENDSETTINGSLINESELECTION;
        /// <summary>回線名</summary>
        public const string FAX_SendSettingsLineName = CDtItemBasicDefine.FAX_PROPERTY_LINENAME;

        #endregion

        #region 表紙に関する情報

        /// <summary>表紙の種類</summary>
        public const string FAX_CoverSheetType = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETTYPE;
        /// <summary>表紙名</summary>
        public const string FAX_CoverSheetName = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETNAME;
        /// <summary>敬称有効</summary>
        public const string FAX_CoverSheetAttentionLabelEnabled = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETATTENTIONLABELENABLED;
        /// <summary>敬称</summary>
        public const string FAX_CoverSheetAttentionLabel = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETATTENTIONLABEL;
        /// <summary>コメント</summary>
        public const string FAX_CoverSheetComment = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETCOMMENT;
        /// <summary>差出人名有効</summary>
        public const string FAX_CoverSheetSenderNameEnabled = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETSENDERNAMEENABLED;
        /// <summary>差出人名</summary>
        public const string FAX_CoverSheetSenderName = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETSENDERNAME;
        /// <summary>差出人番号有効</summary>
        public const string FAX_CoverSheetSenderNumberEnabled = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETSENDERNUMBERENABLED;
        /// <summary>差出人番号</summary>
        public const string FAX_CoverSheetSenderNumber = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETSENDERNUMBER;
        /// <summary>差出人会社名有効</summary>
        public const string FAX_CoverSheetSenderCompanyEnabled = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETSENDERCOMPANYENABLED;
        /// <summary>差出人会社名</summary>
        public const string FAX_CoverSheetSenderCompany = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETSENDERCOMPANY;
        /// <summary>差出人部署名有効</summary>
        public const string FAX_CoverSheetSenderDepartmentEnabled = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETSENDERDEPARTMENTENABLED;
        /// <summary>差出人部署名</summary>
        public const string FAX_CoverSheetSenderDepartment = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETSENDERDEPARTMENT;
        /// <summary>宛先名有効</summary>
        public const string FAX_CoverSheetRecipientNameEnabled = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETRECIPIENTNAMEENABLED;
        /// <summary>宛先番号有効</summary>
        public const string FAX_CoverSheetRecipientNumberEnabled = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETRECIPIENTNUMBERENABLED;
        /// <summary>宛先会社名有効</summary>
        public const string FAX_CoverSheetRecipientCompanyEnabled = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETRECIPIENTCOMPANYENABLED;
        /// <summary>宛先部署名有効</summary>
        public const string FAX_CoverSheetRecipientDepartmentEnabled = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETRECIPIENTDEPARTMENTENABLED;
        /// <summary>ロゴ有効</summary>
        public const string FAX_CoverSheetLogoEnabled = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETLOGOENABLED;
        /// <summary>署名有効</summary>
        public const string FAX_CoverSheetSignEnabled = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETSIGNENABLED;
        /// <summary>総ページ数有効</summary>
        public const string FAX_CoverSheetTotalPagesEnabled = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETTOTALPAGESENABLED;
        /// <summary>総ページ数</summary>
        public const string FAX_CoverSheetTotalPages = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETTOTALPAGES;
        /// <summary>件名有効</summary>
        public const string FAX_CoverSheetTitleEnabled = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETTITLEENABLED;
        /// <summary>件名</summary>
        public const string FAX_CoverSheetTitle = CDtItemDefine.EXTENSION_FAX_PROPERTY_COVERSHEETTITLE;

        #endregion

        #region その他の設定に関する情報

        /// <summary>ページレイアウト</summary>
        public const string FAX_SpecialPageLayout = CDtItemDefine.EXTENSION_FAX_PROPERTY_SPECIALPAGELAYOUT;
        /// <summary>ページ順</summary>
        public const string FAX_SpecialPageOrder = CDtItemDefine.EXTENSION_FAX_PROPERTY_SPECIALPAGEORDER;
        /// <summary>解像度X</summary>
        public const string FAX_SpecialResolutionX = CDtItemDefine.EXTENSION_FAX_PROPERTY_SPECIALRESOLUTIONX;
        /// <summary>解像度Y</summary>
        public const string FAX_SpecialResolutionY = CDtItemDefine.EXTENSION_FAX_PROPERTY_SPECIALRESOLUTIONY;

        #endregion

        #region 送付先に関する情報

        /// <summary>ジョブトラッキングID一覧</summary>
        public const string FAX_RecipientJobTrackingIdList = CDtItemDefine.EXTENSION_FAX_PROPERTY_RECIPIENTJOBTRACKINGIDLIST;
        /// <summary>プロトコル一覧</summary>
        public const string FAX_RecipientProtocolList = CDtItemDefine.EXTENSION_FAX_PROPERTY_RECIPIENTPROTOCOLLIST;
        /// <summary>番号種別一覧</summary>
        public const string FAX_RecipientNumberTypeList = CDtItemDefine.EXTENSION_FAX_PROPERTY_RECIPIENTNUMBERTYPELIST;
        /// <summary>番号一覧</summary>
        public const string FAX_RecipientNumberList = CDtItemDefine.EXTENSION_FAX_PROPERTY_RECIPIENTNUMBERLIST;
        /// <summary>宛先名一覧</summary>
        public const string FAX_RecipientNameList = CDtItemDefine.EXTENSION_FAX_PROPERTY_RECIPIENTNAMELIST;
        /// <summary>表紙インデックス一覧</summary>
        public const string FAX_RecipientCoverSheetIndexList = CDtItemDefine.EXTENSION_FAX_PROPERTY_RECIPIENTCOVERSHEETINDEXLIST;
        /// <summary>会社名一覧</summary>
        public const string FAX_RecipientCompanyList = CDtItemDefine.EXTENSION_FAX_PROPERTY_RECIPIENTCOMPANYLIST;
        /// <summary>部署名一覧</summary>
        public const string FAX_RecipientDepartmentList = CDtItemDefine.EXTENSION_FAX_PROPERTY_RECIPIENTDEPARTMENTLIST;
        /// <summary>Fコード有無一覧</summary>
        public const string FAX_RecipientFCodeEnabledList = CDtItemDefine.EXTENSION_FAX_PROPERTY_RECIPIENTFCODEENABLEDLIST;
        /// <summary>ISDNサブアドレス一覧</summary>
        public const string FAX_RecipientISDNSubAddressList = CDtItemDefine.EXTENSION_FAX_PROPERTY_RECIPIENTISDNSUBADDRESSLIST;

        #endregion

        #region 送信ジョブ画像の情報

        /// <summary>画像幅一覧</summary>
        public const string FAX_ImageWidthList = CDtItemDefine.EXTENSION_FAX_PROPERTY_IMAGEWIDTHLIST;
        /// <summary>画像高さ一覧</summary>
        public const string FAX_ImageHeightList = CDtItemDefine.EXTENSION_FAX_PROPERTY_IMAGEHEIGHTLIST;
        /// <summary>画像解像度X一覧</summary>
        public const string FAX_ImageResolutionXList = CDtItemDefine.EXTENSION_FAX_PROPERTY_IMAGERESOLUTIONXLIST;
        /// <summary>画像解像度Y一覧</summary>
        public const string FAX_ImageResolutionYList = CDtItemDefine.EXTENSION_FAX_PROPERTY_IMAGERESOLUTIONYLIST;
        /// <summary>画像の向き一覧</summary>
        public const string FAX_ImageOrientationList = CDtItemDefine.EXTENSION_FAX_PROPERTY_IMAGEORIENTATIONLIST;
        /// <summary>画像サイズ一覧</summary>
        public const string FAX_ImageSizeList = CDtItemDefine.EXTENSION_FAX_PROPERTY_IMAGESIZELIST;

        #endregion
    }
}
