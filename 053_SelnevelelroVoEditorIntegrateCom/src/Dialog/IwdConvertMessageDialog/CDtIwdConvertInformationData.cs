/*
 * Holds four text values for a conversion information dialog and tells bound listeners when any of
 * them actually changes. Each property setter compares the new string with the stored one and
 * stores it only if it differs. It then raises PropertyChanged through OnPropertyChanged with the
 * matching name constant, so a binding refreshes only the field that changed. ToString joins all
 * four current values into one line for logging.
 */
using System;
using System.ComponentModel;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.IwdConvertMessageDialog
{
    /// <summary>
    /// 変換情報ダイアログに設定するデータクラスです
    /// </summary>
    public class CDtIwdConvertInformationData : INotifyPropertyChanged
    {
        #region - Constant Strings -
        /// <summary>
        /// 文章情報
        /// </summary>
        public static readonly string PROPERTY_NAME_DOCUMENT_INFORMATION = "DocumentInfo";
        /// <summary>
        /// チャプタ情報
        /// </summary>
        public static readonly string PROPERTY_NAME_CHAPTER_INFORMATION = "ChapterInfo";
        /// <summary>
        /// ページ情報
        /// </summary>
        public static readonly string PROPERTY_NAME_PAGE_INFORMATION = "PageInfo";
        /// <summary>
        /// その他情報
        /// </summary>
        public static readonly string PROPERTY_NAME_OTHERS_INFORMATION = "OthersInfo";
        #endregion

        #region - Private Members -
        /// <summary>
        /// 文章情報
        /// </summary>
        private string _documentInfo = null;
        /// <summary>
        /// チャプタ情報
        /// </summary>
        private string _chapterInfo = null;
        /// <summary>
        /// ページ情報
        /// </summary>
        private string _pageInfo = null;
        /// <summary>
        /// その他情報
        /// </summary>
        private string _othersInfo = null;
        #endregion
        #region - Constructors/Destructors -
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtIwdConvertInformationData()
        {
        }
        #endregion
        #region - Public Events -

        /// <summary>
        /// プロパティ変更時のハンドラ
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region - Public Properties -
        /// <summary>
        /// 文章情報を取得または設定します
        /// </summary>
        public string DocumentInfo
        {
            get { return this._documentInfo; }
            set
            {
                // string.Equals compares ordinally and treats two nulls as equal, so assigning the
                // same text again raises no event, while changing null to an empty string counts
                // as a change and notifies.
                if(!string.Equals(this._documentInfo, value))
                {
                    this._documentInfo = value;
                    // The value of the constant passed here equals this property's name, and a
                    // binding listens for that exact string; renaming the property without
                    // updating the constant would stop the view from refreshing.
                    OnPropertyChanged(PROPERTY_NAME_DOCUMENT_INFORMATION);
                }
            }
        }

        /// <summary>
        /// チャプタ情報を取得または設定します
        /// </summary>
        public string ChapterInfo
        {
            get { return this._chapterInfo; }
            set
            {
                // Same change test as DocumentInfo: only a different string, including null versus
                // empty, is stored and announced.
                if(!string.Equals(this._chapterInfo, value))
                {
                    this._chapterInfo = value;
                    OnPropertyChanged(PROPERTY_NAME_CHAPTER_INFORMATION);
                }
            }
        }

        /// <summary>
        /// ページ情報を取得または設定します
        /// </summary>
        public string PageInfo
        {
            get { return this._pageInfo; }
            set
            {
                if(!string.Equals(this._pageInfo, value))
                {
                    this._pageInfo = value;
                    OnPropertyChanged(PROPERTY_NAME_PAGE_INFORMATION);
                }
            }
        }

        
        /// <summary>
        /// その他情報を取得または設定します
        /// </summary>
        public string OthersInfo
        {
            get { return this._othersInfo; }
            set
            {
                if (!string.Equals(this._othersInfo, value))
                {
                    this._othersInfo = value;
                    OnPropertyChanged(PROPERTY_NAME_OTHERS_INFORMATION);
                }
            }
        }
        #endregion
        #region - Protected Methods -
        /// <summary>
        /// プロパティ変更時の通知
        /// </summary>
        /// <param name="i_information"></param>
        private void OnPropertyChanged(string i_information)
        {
            // The event field is null while nobody is subscribed, so this check avoids a
            // NullReferenceException when a property is set before any binding attaches.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(i_information));
            }
        }
        #endregion
        #region - Public Methods -

        /// <summary>
        /// 文字列表示
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // string.Format writes null arguments as empty text, so an object with only PageInfo
            // set to "3" yields "DocumentInfo:  ChapterInfo:  PageInfo: 3 OthersInfo:  " with
            // doubled spaces where values are missing.
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                CDtIwdConvertInformationData.PROPERTY_NAME_DOCUMENT_INFORMATION + ": {0} " +
                CDtIwdConvertInformationData.PROPERTY_NAME_CHAPTER_INFORMATION + ": {1} " +
                CDtIwdConvertInformationData.PROPERTY_NAME_PAGE_INFORMATION + ": {2} " +
                CDtIwdConvertInformationData.PROPERTY_NAME_OTHERS_INFORMATION + ": {3} ",
                this.DocumentInfo,
                this.ChapterInfo,
                this.PageInfo,
                this.OthersInfo);
        }
        #endregion
    }
}
