/*
 * Holds the font settings edited in the header/footer font dialog, namely font name, size, bold,
 * italic and colour, together with a preview image of the font. Each setting is a control-data
 * object that the constructor creates with its own binding source key, and the properties can
 * later be replaced with other objects. Only the preview image raises change notification, through
 * OnPropertyChanged, so a bound view is told when a new preview is assigned. ToString combines the
 * five settings into one line of text.
 */
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter
{
    /// <summary>
    /// HeaderFooterDialogが扱うデータ
    /// </summary>
    public class CDtHeaderFooterFontData : System.ComponentModel.INotifyPropertyChanged
    {
        #region プロパティ
        /// <summary>
        /// Raised only by the PreviewImage setter, because the five setting properties are
        /// auto-properties and replacing them notifies no one.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>フォント名</summary>
        public CDtSelectableControlData<CDtFontNameItemData> FontName { get; set; }
        /// <summary>フォントサイズ</summary>
        public CDtPrintSettingsBasicItemsControlData FontSize { get; set; }
        /// <summary>太字</summary>
        public CDtToggleButtonControlData FontStyleBold { get; set; }
        /// <summary>斜体</summary>
        public CDtToggleButtonControlData FontStyleItalic { get; set; }
        /// <summary>フォントの色</summary>
        public CDtSelectableControlData<CDtColorItemData> FontColor { get; set; }

        /// <summary>
        /// Stays null until a preview image is first assigned.
        /// </summary>
        private System.Windows.Media.ImageSource _previewImage;
        /// <summary>フォント見本画像のプロパティ名</summary>
        public static readonly string PROPERTY_NAME_PREVIEW_IMAGE = "PreviewImage";
        /// <summary>フォント見本画像</summary>
        public System.Windows.Media.ImageSource PreviewImage
        {
            get
            {
                return _previewImage;
            }
            set
            {
                // object.Equals accepts null on either side, so assigning the same image again, or
                // null when already null, raises no event.
                if (!object.Equals(_previewImage, value))
                {
                    _previewImage = value;
                    // The name comes from the public constant so listeners can compare against it
                    // instead of a literal.
                    this.OnPropertyChanged(PROPERTY_NAME_PREVIEW_IMAGE);
                }
            }
        }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtHeaderFooterFontData()
        {
            try
            {
                // Each setting gets its own HeaderFooterFontDialog key.
                this.FontName = new CDtSelectableControlData<CDtFontNameItemData>(DtBindingSourceKey.HeaderFooterFontDialog_FontName);
                this.FontSize = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.HeaderFooterFontDialog_FontSize);
                this.FontStyleBold = new CDtToggleButtonControlData(DtBindingSourceKey.HeaderFooterFontDialog_FontStyleBold);
                this.FontStyleItalic = new CDtToggleButtonControlData(DtBindingSourceKey.HeaderFooterFontDialog_FontStyleItalic);
                this.FontColor = new CDtSelectableControlData<CDtColorItemData>(DtBindingSourceKey.HeaderFooterFontDialog_FontColor);
            }
            catch (System.Exception ex)
            {
                // The failure is logged, then rethrown with its original stack trace, so
                // construction still fails for the caller.
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
        }

        #region 文字列化
        /// <summary>
        /// 各フォント設定を文字列で返す
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Each setting appears through its own ToString.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                " FontName:{0}, FontSize:{1}, FontStyleBold:{2}, FontStyleItalic{3}, FontColor:{4}",
                    FontName, FontSize, FontStyleBold, FontStyleItalic, FontColor);
        }
        #endregion

        protected void OnPropertyChanged(string i_info)
        {
            // When no listener is attached, nothing is raised.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(i_info));
            }
        }
    }
}
