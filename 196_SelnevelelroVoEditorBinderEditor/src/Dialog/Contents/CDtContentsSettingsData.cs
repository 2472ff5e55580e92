/*
 * Holds the editable state behind a settings dialog as a single object that WPF can bind to. The
 * constructor builds one control-data object per dialog control, each tied to its own
 * DtBindingSourceKey value. PreviewImage is the only member that raises PropertyChanged, and only
 * when its value actually changes. Replacing any of the control-data properties through their
 * setters raises no notification. ToString joins most of the controls into one line of text for
 * output such as logs.
 */
using System;
using System.ComponentModel;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.Contents
{
    /// <summary>
    /// 目次ダイアログ設定情報クラス
    /// </summary>
    public class CDtContentsSettingsData : INotifyPropertyChanged
    {
        /// <summary>イベントハンドラ</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>プロパティ名：プレビュー表示</summary>
        public static readonly string PROPERTY_NAME_PREVIEW_IMAGE = "PreviewImage";

        #region プロパティ
        /// <summary>PaperOrientコントロールデータ</summary>
        public CDtSelectableControlData<DtPaperOrient> PaperOrient { get; set; }

        /// <summary>FontNameコントロールデータ</summary>
        public CDtSelectableControlData<CDtFontNameItemData> FontName { get; set; }

        /// <summary>FontSizeコントロールデータ</summary>
        public CDtPrintSettingsBasicItemsControlData FontSize { get; set; }

        /// <summary>FontColorコントロールデータ</summary>
        public CDtSelectableControlData<CDtColorItemData> FontColor { get; set; }

        /// <summary>ヘッダフッタ追加しないコントロールデータ</summary>
        public CDtToggleButtonControlData HeaderFooterInapplicable { get; set; }

        /// <summary>ヘッダフッタ数えないコントロールデータ</summary>
        public CDtToggleButtonControlData HeaderFooterUncountable { get; set; }

        /// <summary>HeaderSign</summary>
        public CDtSelectableControlData<CDtPrintSettingsBasicItemData> HeaderSign { get; set; }

        /// <summary>PageNumbering</summary>
        public CDtSelectableControlData<CDtPrintSettingsBasicItemData> PageNumbering { get; set; }

        /// <summary>LeadLine</summary>
        public CDtSelectableControlData<CDtPrintSettingsBasicItemData> LeadLine { get; set; }

        /// <summary>ChapterList</summary>
        public CDtSelectableControlData<CDtPrintSettingsBasicItemData> ChapterList { get; set; }

        /// <summary>Insertion</summary>
        public CDtSelectableControlData<DtContentsInsertion> Insertion { get; set; }

        /// <summary>プレビュー表示用</summary>
        private System.Windows.Media.ImageSource _previewImage;
        /// <summary>プレビュー表示用</summary>
        public System.Windows.Media.ImageSource PreviewImage
        {
            get { return _previewImage; }
            set
            {
                // Object.Equals handles null on either side without throwing, so clearing the
                // image or setting the first one both work. Assigning a value equal to the current
                // one does nothing and raises no event.
                if (!Object.Equals(this._previewImage, value))
                {
                    this._previewImage = value;
                    // The event passes the public PROPERTY_NAME_PREVIEW_IMAGE constant as the
                    // property name. Subscribers can match e.PropertyName against that constant
                    // instead of a typed string literal.
                    this.OnPropertyChanged(CDtContentsSettingsData.PROPERTY_NAME_PREVIEW_IMAGE);
                }
            }
        }
        #endregion

        #region [public] CDtContentsSettingsData()

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtContentsSettingsData()
        {
            // If any of the control-data constructors below throws, no instance is returned, so
            // callers never receive a half-built settings object.
            try
            {
                // Each control gets a different ContentsSettingsDialog_ key, which pairs it with
                // its own binding source entry. Copying a line while leaving its key unchanged
                // would bind two controls to the same source.
                this.PaperOrient = new CDtSelectableControlData<DtPaperOrient>(DtBindingSourceKey.ContentsSettingsDialog_PaperOrient);
                this.FontName = new CDtSelectableControlData<CDtFontNameItemData>(DtBindingSourceKey.ContentsSettingsDialog_FontName);
                this.FontSize = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.ContentsSettingsDialog_FontSize);
                this.FontColor = new CDtSelectableControlData<CDtColorItemData>(DtBindingSourceKey.ContentsSettingsDialog_FontColor);
                this.HeaderFooterInapplicable = new CDtToggleButtonControlData(DtBindingSourceKey.ContentsSettingsDialog_HeaderFooterInapplicable);
                this.HeaderFooterUncountable = new CDtToggleButtonControlData(DtBindingSourceKey.ContentsSettingsDialog_HeaderFooterUncountable);
                this.HeaderSign = new CDtSelectableControlData<CDtPrintSettingsBasicItemData>(DtBindingSourceKey.ContentsSettingsDialog_HeaderSign);
                this.PageNumbering = new CDtSelectableControlData<CDtPrintSettingsBasicItemData>(DtBindingSourceKey.ContentsSettingsDialog_PageNumbering);
                this.LeadLine = new CDtSelectableControlData<CDtPrintSettingsBasicItemData>(DtBindingSourceKey.ContentsSettingsDialog_LeadLine);
                this.ChapterList = new CDtSelectableControlData<CDtPrintSettingsBasicItemData>(DtBindingSourceKey.ContentsSettingsDialog_ChapterList);
                this.Insertion = new CDtSelectableControlData<DtContentsInsertion>(DtBindingSourceKey.ContentsSettingsDialog_Insertion);
            }
            catch (Exception e)
            {
                // The exception is logged here, and the bare throw then rethrows it with its
                // original stack trace, so the caller still has to handle the failure.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
        }
        #endregion

        #region [public] string ToString()

        /// <summary>
        /// string表現を扱う
        /// </summary>
        /// <returns>設定情報文字列</returns>
        public override string ToString()
        {
            // The text is formatted with the current culture, and each placeholder uses the
            // matching object's own ToString. A null property is rendered as empty text rather
            // than throwing. PaperOrient, HeaderFooterUncountable and PreviewImage are not
            // included in the output.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                " FontName:{0}, FontSize:{1}, FontColor:{2}, HeaderFooterInapplicable{3}, HeaderSign:{4}, PageNumbering:{5}, LeadLine:{6}, ChapterList:{7}, Insertion:{8}",
                this.FontName, this.FontSize, this.FontColor, this.HeaderFooterInapplicable, this.HeaderSign, this.PageNumbering, this.LeadLine, this.ChapterList, this.Insertion);
        }
        #endregion

        #region [protected] void OnPropertyChanged(string i_info)

        /// <summary>
        /// Invoke PropertyChangedEvent
        /// </summary>
        /// <param name="i_info">プロパティ名</param>
        protected void OnPropertyChanged(string i_info)
        {
            // With no subscribers the event field is null, so this check prevents a
            // NullReferenceException, for example when a property is set before any binding has
            // attached.
            if (this.PropertyChanged != null)
            {
                // The sender is this settings object, so a handler shared across several instances
                // can tell which one changed.
                this.PropertyChanged(this, new PropertyChangedEventArgs(i_info));
            }
        }
        #endregion
    }
}
