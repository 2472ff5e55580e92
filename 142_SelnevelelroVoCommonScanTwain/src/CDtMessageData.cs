/*
 * Plain holder for one message as read from the message file: its text, button set, icon name and
 * default result, each kept as a string. The parameterless constructor starts every field as an
 * empty string, and the four-argument one stores whatever it is given. The internal copy
 * constructor duplicates another instance, so callers can change the copy's text without touching
 * the stored original.
 */
namespace Selnevel.elroVo.Common.Scan.Twain
{
    /// <summary>
    /// ScanTwainLib用のメッセージデータクラス
    /// </summary>
    public class CDtMessageData
    {
        ///====================================================================
        // Public Properties.
        #region PublicProperty
        /// <summary>
        /// メッセージ
        /// </summary>
        public string Message
        {
            get;
            set;
        }

        /// <summary>
        /// MessageBoxButtonの文字列プロパティ
        /// </summary>
        public string ButtonType
        {
            get;
            set;
        }

        /// <summary>
        /// Imageプロパティの文字列
        /// </summary>
        public string ImageName
        {
            get;
            set;
        }


        /// <summary>
        /// デフォルトのMessageBoxResultプロパティの文字列
        /// </summary>
        public string DefaultResultValue
        {
            get;
            set;
        }

        #endregion

        ///====================================================================
        // Public methods.
        #region PublicMethods

        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        public CDtMessageData()
        {
            //// 初期化処理
            this.Message = string.Empty;
            this.ButtonType = string.Empty;
            this.ImageName = string.Empty;
            this.DefaultResultValue = string.Empty;
        }

        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="i_message">メッセージ</param>
        /// <param name="i_buttonType">MessageBoxButtonの文字列プロパティ</param>
        /// <param name="i_imageName">Imageプロパティの文字列</param>
        /// <param name="i_defaultResultValue">デフォルトのMessageBoxResultプロパティの文字列</param>
        public CDtMessageData(string i_message, string i_buttonType, 
                                           string i_imageName, string i_defaultResultValue)
        {
            //// 初期化処理
            this.Message = i_message;
            // No null check: a null argument stays null here, unlike the empty-string defaults of
            // the parameterless constructor.
            this.ButtonType = i_buttonType;
            this.ImageName = i_imageName;
            this.DefaultResultValue = i_defaultResultValue;
        }

        #endregion


        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="baseMessageData">コピー元のメッセージデータ</param>
        internal CDtMessageData(CDtMessageData baseMessageData)
        {
            // CDtProperties.GetScanMessageProperty hands out copies made here, so
            // CDtMessageStrings can overwrite Message with formatted text without changing the
            // cached entry. A null argument throws NullReferenceException.
            this.Message = baseMessageData.Message;
            this.ButtonType = baseMessageData.ButtonType;
            this.ImageName = baseMessageData.ImageName;
            this.DefaultResultValue = baseMessageData.DefaultResultValue;
        }
    }
}
