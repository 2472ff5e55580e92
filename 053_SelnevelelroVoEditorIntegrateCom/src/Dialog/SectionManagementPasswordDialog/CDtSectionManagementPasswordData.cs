/*
 * Holds the section ID and password typed into the section management password dialog and raises
 * PropertyChanged when either value actually changes. The dialog copies its controls' values into
 * the two properties before validating them. Each setter notifies with a constant whose value
 * equals the property name.
 */
using System;
using System.ComponentModel;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog.SectionManagementPasswordDialog
{
    /// <summary>
    /// 部署管理パスワードダイアログのデータクラスです
    /// </summary>
    public class CDtSectionManagementPasswordData : INotifyPropertyChanged
    {
        #region - Constant Strings -
        /// <summary>
        /// セクションID
        /// </summary>
        public static readonly string PROPERTY_NAME_SECTION_ID = "SectionIDText";

        /// <summary>
        /// パスワード
        /// </summary>
        public static readonly string PROPERTY_NAME_PASSWORD = "InputPasswordBox";
        #endregion

        #region - Private Members -
        /// <summary>
        /// セクションID
        /// </summary>
        private string _sectionIDText = null;

        /// <summary>
        /// パスワード
        /// </summary>
        private string _inputPasswordBox = null;
        #endregion
        #region - Constructors/Destructors -
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtSectionManagementPasswordData()
        {
        }
        #endregion
        #region - Public Methods -
        /// <summary>
        /// 文字列表示
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Writes empty strings in place of the stored values, so the section ID and password
            // never appear in the text this returns.
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                PROPERTY_NAME_SECTION_ID + ": {0} " +
                PROPERTY_NAME_PASSWORD + ": {1}",
                string.Empty,
                string.Empty);
        }
        #endregion
        #region - Public Events -
        /// <summary>
        /// プロパティ変更時のハンドラ
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティ変更時の通知
        /// </summary>
        /// <param name="i_information"></param>
        protected void OnPropertyChanged(string i_information)
        {
            // Checking for null skips raising the event when nothing has subscribed; otherwise the
            // call would throw NullReferenceException.
            if(PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(i_information));
            }
        }
        #endregion
        #region - Public Properties -

        /// <summary>
        /// セクションID
        /// </summary>
        public string SectionIDText
        {
            get
            {
                return _sectionIDText;
            }
            set
            {
                // Ordinal comparison with null treated as a value: setting null over null, or
                // "abc" over "abc", raises nothing, while null to "" notifies.
                if(!string.Equals(_sectionIDText, value))
                {
                    _sectionIDText = value;
                    OnPropertyChanged(PROPERTY_NAME_SECTION_ID);
                }
            }
        }
        
        /// <summary>
        /// パスワード
        /// </summary>
        public string InputPasswordBox
        {
            get
            {
                return _inputPasswordBox;
            }
            set
            {
                if(!string.Equals(_inputPasswordBox, value))
                {
                    _inputPasswordBox = value;
                    // The constant's value is "InputPasswordBox", the property name itself, which
                    // is what a listener matches against.
                    OnPropertyChanged(PROPERTY_NAME_PASSWORD);
                }
            }
        }
        #endregion
    }
}
