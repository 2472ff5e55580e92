namespace Selnevel.elroVo.JobManager.Import
{
    /// <summary>
    /// FAX送信履歴の属性ID(CDtFaxSendHistory.Propertiesのキー)です。
    /// FJH(ジョブ属性)はDtFJHPropertyId、JHR(送付先・送信設定・表紙・画像・特殊送信)はDtJHRPropertyIdの値そのもので、
    /// CDtFaxSendHistoryReaderが読み込む型(文字列・数値・日付・リスト)とも一致します
    /// (例: JHDDate 4097、JHDID 4098、送信日時 4105、送付先番号 8199)。
    /// </summary>
    internal partial class CDtFaxSendHistory
    {
        #region ジョブに関する情報 (FJH)

        /// <summary>JHDID(文字列)</summary>
        public const uint JOBATTRIBUTE_JHDID = (uint)DtFJHPropertyId.GENERAL_JHDID;
        /// <summary>文書名(文字列)</summary>
        public const uint JOBATTRIBUTE_DOCUMENTNAME = (uint)DtFJHPropertyId.GENERAL_JOBNAME;
        /// <summary>ユーザー名(文字列)</summary>
        public const uint JOBATTRIBUTE_USERNAME = (uint)DtFJHPropertyId.GENERAL_USERNAME;
        /// <summary>プリンター名(文字列)</summary>
        public const uint JOBATTRIBUTE_PRINTERNAME = (uint)DtFJHPropertyId.GENERAL_PRINTERNAME;
        /// <summary>表紙枚数(数値)</summary>
        public const uint JOBATTRIBUTE_COVERSHEETCOUNT = (uint)DtFJHPropertyId.GENERAL_COVERSHEETCOUNT;
        /// <summary>データ枚数(数値)</summary>
        public const uint JOBATTRIBUTE_DATACOUNT = (uint)DtFJHPropertyId.GENERAL_PRINTDATACOUNT;
        /// <summary>マシン名(文字列)</summary>
        public const uint JOBATTRIBUTE_MACHINENAME = (uint)DtFJHPropertyId.GENERAL_MACHINENAME;
        /// <summary>クライアントジョブID(CLIENTJOBID)</summary>
        public const uint JOBATTRIBUTE_ORIGINALCLIENTJOBID = (uint)DtFJHPropertyId.GENERAL_CLIENTJOBID;

        #endregion

        #region 送付先に関する情報 (JHR、送付先ごとのリスト)

        /// <summary>ジョブトラッキングID(文字列リスト)</summary>
        public const uint RECIPIENT_JOBTRACKINGID = (uint)DtJHRPropertyId.GENERAL_RECIPIENT_JOBTRACKINGID;
        /// <summary>WindowsジョブID(数値リスト)</summary>
        public const uint RECIPIENT_WINDOWSJOBID = (uint)DtJHRPropertyId.GENERAL_RECIPIENT_WINDOWSJOBID;
        /// <summary>ジョブ投入日時(日付リスト)</summary>
        public const uint RECIPIENT_JOBSUBMITTEDTIME = (uint)DtJHRPropertyId.GENERAL_RECIPIENT_WINDOWSJOBTIME;
        /// <summary>プロトコル(数値リスト)</summary>
        public const uint RECIPIENT_PROTOCOL = (uint)DtJHRPropertyId.GENERAL_RECIPIENT_FAXPROTOCOL;
        /// <summary>番号種別(数値リスト)</summary>
        public const uint RECIPIENT_NUMBERTYPE = (uint)DtJHRPropertyId.GENERAL_RECIPIENT_FAXNUMBERTYPE;
        /// <summary>宛先名(文字列リスト)</summary>
        public const uint RECIPIENT_NAME = (uint)DtJHRPropertyId.GENERAL_RECIPIENT_NAME;
        /// <summary>番号(文字列リスト)</summary>
        public const uint RECIPIENT_NUMBER = (uint)DtJHRPropertyId.GENERAL_RECIPIENT_NUMBER;
        /// <summary>会社名(文字列リスト)</summary>
        public const uint RECIPIENT_COMPANY = (uint)DtJHRPropertyId.GENERAL_RECIPIENT_COMPANY;
        /// <summary>部署名(文字列リスト)</summary>
        public const uint RECIPIENT_DEPARTMENT = (uint)DtJHRPropertyId.GENERAL_RECIPIENT_DEPARTMENT;
        /// <summary>表紙インデックス(数値リスト)</summary>
        public const uint RECIPIENT_COVERSHEETINDEX = (uint)DtJHRPropertyId.GENERAL_RECIPIENT_COVERSHEETINDEX;
        /// <summary>Fコード(文字列リスト)</summary>
        public const uint RECIPIENT_FCODE = (uint)DtJHRPropertyId.GENERAL_RECIPIENT_FCODE;
        /// <summary>ISDNサブアドレス(文字列リスト)</summary>
        public const uint RECIPIENT_ISDNSUBADDRESS = (uint)DtJHRPropertyId.GENERAL_RECIPIENT_ISDNSUBADDRESS;

        #endregion

        #region 送信ジョブ画像の情報 (JHR、ページごとのリスト)

        /// <summary>画像サイズ(SIZEリスト)</summary>
        public const uint IMAGE_SIZE = (uint)DtJHRPropertyId.GENERAL_IMAGE_SIZE;
        /// <summary>画像解像度(SIZEリスト)</summary>
        public const uint IMAGE_RESOLUTION = (uint)DtJHRPropertyId.GENERAL_IMAGE_RESOLUTION;
        /// <summary>出力用紙の向き(数値リスト)</summary>
        public const uint IMAGE_ORIENTATION = (uint)DtJHRPropertyId.GENERAL_IMAGE_OUTPUTPAPERORIENTATION;
        /// <summary>出力用紙サイズ(数値リスト)</summary>
        public const uint IMAGE_SIZETYPE = (uint)DtJHRPropertyId.GENERAL_IMAGE_OUTPUTPAPERSIZE;

        #endregion

        #region 送信設定に関する情報 (JHR)

        /// <summary>プレフィックス有効(真偽)</summary>
        public const uint SENDSETTINGS_PREFIXENABLED = (uint)DtJHRPropertyId.SENDSETTING_PREFIX_ENABLED;
        /// <summary>プレフィックス(文字列)</summary>
        public const uint SENDSETTINGS_PREFIX = (uint)DtJHRPropertyId.SENDSETTING_PREFIX;
        /// <summary>時刻指定送信有効(真偽)</summary>
        public const uint SENDSETTINGS_TIMETOSENDENABLED = (uint)DtJHRPropertyId.SENDSETTING_TIMETOSEND_ENABLED;
        /// <summary>時刻指定送信(時刻)</summary>
        public const uint SENDSETTINGS_TIMETOSEND = (uint)DtJHRPropertyId.SENDSETTING_TIMETOSEND;
        /// <summary>回線選択(数値)</summary>
        public const uint SENDSETTINGS_LINESSELECTION = (uint)DtJHRPropertyId.SENDSETTING_LINESELECTION;
        /// <summary>回線名(文字列)</summary>
        public const uint SENDSETTINGS_LINENAME = (uint)DtJHRPropertyId.SENDSETTING_LINENAME;

        #endregion

        #region 表紙に関する情報 (JHR)

        /// <summary>表紙の種類(数値)</summary>
        public const uint COVERSHEETSETTINGS_TYPE = (uint)DtJHRPropertyId.COVERSHEET_TYPE;
        /// <summary>表紙名(文字列)</summary>
        public const uint COVERSHEETSETTINGS_NAME = (uint)DtJHRPropertyId.COVERSHEET_NAME;
        /// <summary>敬称有効(真偽)</summary>
        public const uint COVERSHEETSETTINGS_ATTENTIONLABELENABLED = (uint)DtJHRPropertyId.COVERSHEET_ATTENTION_ENABLED;
        /// <summary>敬称(文字列)</summary>
        public const uint COVERSHEETSETTINGS_ATTENTIONLABEL = (uint)DtJHRPropertyId.COVERSHEET_ATTENTION_LABLE;
        /// <summary>コメント(文字列)</summary>
        public const uint COVERSHEETSETTINGS_COMMENT = (uint)DtJHRPropertyId.COVERSHEET_COMMENT;
        /// <summary>差出人名有効(真偽)</summary>
        public const uint COVERSHEETSETTINGS_SENDERNAMEENABLED = (uint)DtJHRPropertyId.COVERSHEET_SENDER_NAME_ENABLED;
        /// <summary>差出人名(文字列)</summary>
        public const uint COVERSHEETSETTINGS_SENDERNAME = (uint)DtJHRPropertyId.COVERSHEET_SENDER_NAME;
        /// <summary>差出人会社名有効(真偽)</summary>
        public const uint COVERSHEETSETTINGS_SENDERCOMPANYENABLED = (uint)DtJHRPropertyId.COVERSHEET_SENDER_COMPANY_ENABLED;
        /// <summary>差出人会社名(文字列)</summary>
        public const uint COVERSHEETSETTINGS_SENDERCOMPANY = (uint)DtJHRPropertyId.COVERSHEET_SENDER_COMPANY;
        /// <summary>差出人部署名有効(真偽)</summary>
        public const uint COVERSHEETSETTINGS_SENDERDEPARTMENTENABLED = (uint)DtJHRPropertyId.COVERSHEET_SENDER_DEPARTMENT_ENABLED;
        /// <summary>差出人部署名(文字列)</summary>
        public const uint COVERSHEETSETTINGS_SENDERDEPARTMENT = (uint)DtJHRPropertyId.COVERSHEET_SENDER_DEPARTMENT;
        /// <summary>差出人番号有効(真偽)</summary>
        public const uint COVERSHEETSETTINGS_SENDERNUMBERENABLED = (uint)DtJHRPropertyId.COVERSHEET_SENDER_NUMBER_ENABLED;
        /// <summary>差出人番号(文字列)</summary>
        public const uint COVERSHEETSETTINGS_SENDERNUMBER = (uint)DtJHRPropertyId.COVERSHEET_SENDER_NUMBER;
        /// <summary>宛先名有効(真偽)</summary>
        public const uint COVERSHEETSETTINGS_RECIPIENTNAMEENABLED = (uint)DtJHRPropertyId.COVERSHEET_RECIPIENT_NAME_ENABLED;
        /// <summary>宛先会社名有効(真偽)</summary>
        public const uint COVERSHEETSETTINGS_RECIPIENTCOMPANYENABLED = (uint)DtJHRPropertyId.COVERSHEET_RECIPIENT_COMPANY_ENABLED;
        /// <summary>宛先部署名有効(真偽)</summary>
        public const uint COVERSHEETSETTINGS_RECIPIENTDEPARTMENTENABLED = (uint)DtJHRPropertyId.COVERSHEET_RECIPIENT_DEPARTMENT_ENABLED;
        /// <summary>宛先番号有効(真偽)</summary>
        public const uint COVERSHEETSETTINGS_RECIPIENTNUMBERENABLED = (uint)DtJHRPropertyId.COVERSHEET_RECIPIENT_NUMBER_ENABLED;
        /// <summary>ロゴ有効(真偽)</summary>
        public const uint COVERSHEETSETTINGS_LOGOENABLED = (uint)DtJHRPropertyId.COVERSHEET_LOGO_ENABLED;
        /// <summary>署名有効(真偽)</summary>
        public const uint COVERSHEETSETTINGS_SIGNENABLED = (uint)DtJHRPropertyId.COVERSHEET_SIGN_ENABLED;
        /// <summary>総ページ数有効(真偽)</summary>
        public const uint COVERSHEETSETTINGS_TOTALPAGESENABLED = (uint)DtJHRPropertyId.COVERSHEET_TOTALPAGES_ENABLED;
        /// <summary>総ページ数(文字列)</summary>
        public const uint COVERSHEETSETTINGS_TOTALPAGES = (uint)DtJHRPropertyId.COVERSHEET_TOTALPAGES;
        /// <summary>件名有効(真偽)</summary>
        public const uint COVERSHEETSETTINGS_TITLEENABLED = (uint)DtJHRPropertyId.COVERSHEET_TITLE_ENABLED;
        /// <summary>件名(文字列)</summary>
        public const uint COVERSHEETSETTINGS_TITLE = (uint)DtJHRPropertyId.COVERSHEET_TITLE;

        #endregion

        #region その他の設定に関する情報 (JHR)

        /// <summary>ページレイアウト(数値)</summary>
        public const uint SPECIALTRANSMISSIONMODE_PAGELAYOUT = (uint)DtJHRPropertyId.SPECIAL_PAGELAYOUT;
        /// <summary>ページ順(数値)</summary>
        public const uint SPECIALTRANSMISSIONMODE_PAGEORDER = (uint)DtJHRPropertyId.SPECIAL_PAGEORDER;
        /// <summary>解像度(SIZE)</summary>
        public const uint SPECIALTRANSMISSIONMODE_RESOLUTION = (uint)DtJHRPropertyId.SPECIAL_RESOLUTION;

        #endregion
    }

    /// <summary>
    /// FJHのジョブログ(GetPropsFromFJH)の属性IDです。CDtFaxSendHistoryReaderがこのIDで値の型を振り分けます。
    /// </summary>
    internal static partial class NativeMethods
    {
        #region FJH属性ID

        /// <summary>プリンター名(文字列)。FJHのプリンター名属性(DtFJHPropertyId.GENERAL_PRINTERNAME)。</summary>
        public const uint LogPrinterName = (uint)DtFJHPropertyId.GENERAL_PRINTERNAME;
        /// <summary>ユーザー名(文字列)。FJHのユーザー名属性(DtFJHPropertyId.GENERAL_USERNAME)。</summary>
        public const uint LogUserName = (uint)DtFJHPropertyId.GENERAL_USERNAME;
        /// <summary>クライアントジョブID(CLIENTJOBID)。FJHのクライアントジョブID属性(DtFJHPropertyId.GENERAL_CLIENTJOBID)。</summary>
        public const uint LogClientJobId = (uint)DtFJHPropertyId.GENERAL_CLIENTJOBID;

        // 以下のIDはFAXドライバ(Cnfx0hd.dll)の定義値で、その値はこのソースにはありません。
        // FAXドライバはここには無いため、互いに重ならずFJH/JHRの属性IDとも重ならない値を置いています。

        /// <summary>サーバージョブID(文字列)。ドライバの値はソースに無し。</summary>
        public const uint LogServerJobId = 0x1F01;
        /// <summary>ジョブID(文字列)。ドライバの値はソースに無し。</summary>
        public const uint LogJobId = 0x1F02;
        /// <summary>ボックスID(文字列)。ドライバの値はソースに無し。</summary>
        public const uint LogBoxId = 0x1F03;
        /// <summary>エラー宛先(文字列)。ドライバの値はソースに無し。</summary>
        public const uint LogErrorDestination = 0x1F04;
        /// <summary>フォーム名(文字列リスト)。ドライバの値はソースに無し。</summary>
        public const uint LogFormName = 0x1F05;
        /// <summary>ジョブ最終結果(数値)。ドライバの値はソースに無し。</summary>
        public const uint LogJobFinalResult = 0x1F06;
        /// <summary>現在の状態(数値)。ドライバの値はソースに無し。</summary>
        public const uint LogCurrentStatus = 0x1F07;
        /// <summary>ジョブ接続状態(数値)。ドライバの値はソースに無し。</summary>
        public const uint LogJobConnStat = 0x1F08;
        /// <summary>通知(数値リスト)。ドライバの値はソースに無し。</summary>
        public const uint LogNotification = 0x1F09;
        /// <summary>処理日時(日付)。ドライバの値はソースに無し。</summary>
        public const uint LogProcessingTime = 0x1F0A;
        /// <summary>保留日時(日付リスト)。ドライバの値はソースに無し。</summary>
        public const uint LogJobPendingTime = 0x1F0B;

        #endregion
    }
}
