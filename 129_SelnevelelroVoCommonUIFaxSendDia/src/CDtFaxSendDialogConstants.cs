using System.IO;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    #region CDtFaxSendDialogConstants
    /// <summary>
    /// 共通定義クラス
    /// </summary>
    public static class CDtFaxSendDialogConstants
    {
        #region internal那些




        #region const

     
        #region Fax系

        /// <summary>
        /// header http
        /// </summary>
        internal const string HEADER_HTTP = "http://";

        /// <summary>
        /// header https
        /// </summary>
        internal const string HEADER_HTTPS = "https://";

     
     
   

        /// <summary>
        /// ログイン情報無し
        /// </summary>
        internal const string SOAP_ERROR_LOGIN_CONTEXT = "EMDC1010";
        /// <summary>
        /// パスワードが必要
        /// </summary>
        internal const string SOAP_ERROR_PASSWORD_NEED = "EMDC1030";

        /// <summary>
        /// アクセスコードが無効
        /// </summary>
        internal const string SOAP_ERROR_INVALID_ACCESS_CODE = "EMDC1040";

        /// <summary>
        /// アクセスコードがOFF
        /// </summary>
        internal const string SOAP_ERROR_ACCESS_CODE_OFF = "EMDC1050";

        /// <summary>
        /// リトライ最大カウント(３回)
        /// </summary>
        internal const int MAX_RETRY_COUNT = 3;

   


        #endregion
        /// <summary>
        /// 社内暗号化キーワード
        /// </summary>
        internal const string INNER_ENCRYPT_KEYWORD = "ENCRYPT_KEYWORD_PLACEHOLDER";
        #endregion
        #region public那些

        #region Const
        /// <summary>
        /// アドレス帳ファイルの拡張子
        /// </summary>
        public const string ABK_EXTENSION = ".abk";

        /// <summary>
        /// MAX長さ
        /// </summary>
        internal static readonly int FILE_MAX_LENGTH = 255
           - (CDtFaxSendDialogConstants.ABK_EXTENSION.Length);

        /// <summary>
        /// 出力バー設定ファイル名
        /// </summary>
        public const string OUTPUT_BAR_FAX_SEND_SETTING_XML_FILE_NAME = "FaxSendDialogSetting.xml";
        /// <summary>
        /// アドレス帳ファイルの保存パス
        /// </summary>
        internal static readonly string DEVICE_ABK_FILE_PATH
             = CDtFaxSendDialogCommon.GetUserOutputBarDataFolderPath();

        /// <summary>
        /// 出力バーのFAX送信の設定のＸＭＬファイルのフルパス
        /// </summary>
        internal static readonly string FAX_SEND_SET_FILE_PATH
        = CDtFaxSendDialogCommon.GetUserOutputBarDataFolderPath()
        + OUTPUT_BAR_FAX_SEND_SETTING_XML_FILE_NAME;


        /// <summary>
        /// 装置側の個別設定のXMLファイル名
        /// </summary>
        internal const string DEVICE_SETTING_XML_FILE_NAME = "DeviceSetting.xml";
        /// <summary>
        /// 絞込み条件設定XMLファイルパス
        /// </summary>
        internal static readonly string USER_SETTINGS_FAX_LIBRARY_CONDITION_XML_FILE_PATH = "OutputBar" + Path.DirectorySeparatorChar + "FaxLibraryCondition.xml";
        /// <summary>
        /// バー情報の取得待ち用XMLファイル名(Scan)
        /// </summary>
        public const string BROWSER_DELAY_STARTUP_XML = "BrowserDelayStartUp.xml";
        /// <summary>
        /// 出力バー設定XMLファイル
        /// </summary>
        public const string OUTPUT_BAR_XML_FILE_NAME = "OutputBar.xml";



        #endregion
    



        #endregion
        #endregion
        #region internal enum

        /// <summary>
        /// ジョブ名で最大の長さ
        /// </summary>
        internal const int MAX_JOB_NAME_LENGTH = 127 * 2;

        #endregion
       



       
        #region Fax用


        /// <summary>
        /// FAX説明用初期化
        /// </summary>
        internal const uint INITIALIZE_FAX_DESCRIPTION_MASK = 0x1FF;


        #region Fax　　
      
        /// <summary>
        /// 通信モード---G3G4回線
        /// </summary>
        internal const short COMMUNICSTIONMODE_G3G4 = 0;
        /// <summary>
        /// 通信モード----イントラネット
        /// </summary>
        internal const short COMMUNICSTIONMODE_INTRANET = 1;
        /// <summary>
        /// 通信モード----NGN
        /// </summary>
        internal const short COMMUNICSTIONMODE_NGN = 2;
        /// <summary>
        /// 通信モード------NGN(MYNMBER)
        /// </summary>
        internal const short COMMUNICSTIONMODE_NGN_MYNUMBER = 3;
        /// <summary>
        /// 通信モード----IP-FAXゲートウェイ
        /// </summary>
        internal const short COMMUNICSTIONMODE_VOIP_GATEWAY = 4;
        /// <summary>
        /// 通信モード----未設定
        /// </summary>
        internal const short COMMUNICSTIONMODE_NONE = -32768;


        /// <summary>
        /// ダイヤル番号種別---Tel
        /// </summary>
        internal const short DIALNUMBER_TYPE_TEL = 0;

        /// <summary>
        /// ダイヤル番号種別---URI
        /// </summary>
        internal const short DIALNUMBER_TYPE_URI = 1;

        /// <summary>
        /// ダイヤル番号種別---未設定
        /// </summary>
        internal const short DIALNUMBER_TYPE_NONE = -32768;

        #endregion


        #endregion





    }
    #endregion
}
