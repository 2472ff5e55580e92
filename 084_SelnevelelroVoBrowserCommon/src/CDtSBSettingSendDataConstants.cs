namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 送信ボタン設定(CDtSBSettingSendButtonData)の定数。値は入力バー一覧XMLの属性
    /// (deviceType、sourceFolderType、sendFormatType)にそのまま書き込まれ、読み戻して比較されます。
    /// 監視の状態(watchStatus)は CDtHotFolderConstants の *_WATCH_STATUS を使います。
    /// </summary>
    public static class CDtSBSettingSendDataConstants
    {
        #region 読み取り先(deviceType)

        /// <summary>
        /// 読み取り先: 機器一覧から選択 (デバイス選択画面の一覧の選択肢の値)
        /// </summary>
        public const string DEVICE_TYPE_LIST = "0";

        /// <summary>
        /// 読み取り先: IPアドレスを入力 (デバイス選択画面のアドレス入力の選択肢の値)
        /// </summary>
        public const string DEVICE_TYPE_IP = "1";

        #endregion

        #region 送信先フォルダ種類(sourceFolderType)

        /// <summary>
        /// 送信先フォルダ種類: ローカルPCのフォルダ
        /// </summary>
        public const string SEND_FOLDER_TYPE_LOCAL = "0";

        /// <summary>
        /// 送信先フォルダ種類: サーバーの共有フォルダ
        /// </summary>
        public const string SEND_FOLDER_TYPE_SERVER = "1";

        #endregion

        #region 送信先形式(sendFormatType)

        /// <summary>
        /// 送信先形式: IPアドレス
        /// </summary>
        public const string SEND_FORMAT_TYPE_IP = "0";

        /// <summary>
        /// 送信先形式: FQDN
        /// </summary>
        public const string SEND_FORMAT_TYPE_FQDN = "1";

        #endregion

        #region 送信先フォルダパス

        /// <summary>
        /// 送信ボタンの送信先フォルダパスを返します。送信先フォルダ種類がローカルならローカルパス、
        /// それ以外はサーバパスです。
        /// </summary>
        /// <param name="i_sendButtonData">送信ボタン設定</param>
        /// <returns>送信先フォルダパス</returns>
        public static string GetSourceFolderPath(CDtSBSettingSendButtonData i_sendButtonData)
        {
            if (SEND_FOLDER_TYPE_LOCAL.Equals(i_sendButtonData.SendFolderType))
            {
                return i_sendButtonData.LocalFolderPath;
            }

            return i_sendButtonData.ServerFolderPath;
        }

        #endregion
    }
}
