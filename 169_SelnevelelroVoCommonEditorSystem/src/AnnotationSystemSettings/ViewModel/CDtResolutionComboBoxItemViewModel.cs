/*
 * One entry of the resolution combo box, pairing a numeric resolution with its display text. Each
 * property raises a change notification only when its value actually changes.
 */
namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.ViewModel
{
    using System.Globalization;
    using Selnevel.elroVo.Common.SystemSettings.Common;

    /// <summary>
    /// Resolution ViewModel 機能クラス
    /// </summary>
    internal class CDtResolutionComboBoxItemViewModel : ViewModelBase
    {
        #region Member variable

        /// <summary>
        /// 解像度 ComboBox 解像度の値
        /// </summary>
        public const string RESOLUTION_COMBOBOX_RESOLUTION = "Resolution";

        /// <summary>
        /// 解像度 ComboBox 解像度の文字列
        /// </summary>
        public const string RESOLUTION_COMBOBOX_RESOLUTION_STRING = "ResolutionString";

        /// <summary> 解像度 comboBoxItem の値 </summary>
        private int m_resolution;

        /// <summary> 解像度 comboBoxItem の文字列  </summary>
        private string m_resolutionString;

        #endregion

        #region Property

        /// <summary>
        /// 解像度 値プロパティ
        /// </summary>
        public int Resolution
        {
            get
            {
                return this.m_resolution;
            }

            set
            {
                // Resolution starts at 0, so setting 0 on a new item raises no notification.
                if (!this.m_resolution.Equals(value))
                {
                    this.m_resolution = value;
                    this.NotifyPropertyChanged(CDtResolutionComboBoxItemViewModel.RESOLUTION_COMBOBOX_RESOLUTION);
                }
            }
        }

        /// <summary>
        /// 解像度 Stringプロパティ
        /// </summary>
        public string ResolutionString
        {
            get
            {
                return this.m_resolutionString;
            }

            set
            {
                // While the text is still null, any assignment, null included, stores and
                // notifies. After that, only a value that string.Equals treats as different does.
                if (this.m_resolutionString == null || !this.m_resolutionString.Equals(value))
                {
                    this.m_resolutionString = value;
                    this.NotifyPropertyChanged(CDtResolutionComboBoxItemViewModel.RESOLUTION_COMBOBOX_RESOLUTION_STRING);
                }
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// デバッグに使用する文字列取得関数です。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}, Resolution : {1}, ResolutionString : {2}", base.ToString(), this.Resolution, this.ResolutionString);
        }

        #endregion
    }
}
