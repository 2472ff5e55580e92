/*
 * Backs the name-seal stamp page of the stamp dialog, holding a vertical stamp that uses only the
 * upper text block. The constructor fixes those defaults and hides the free-size and padding
 * controls, because size comes from a fixed list of presets. PrepareTextEdit copies an existing
 * annotation's settings into the bound properties and enables controls according to the edit mode.
 * It mutes preview updates while doing so, then redraws once. Preset items are loaded lazily from
 * application resources; selecting one writes box type and size back, and
 * GetStampSizeComboBoxSelectedIndex maps the current size back to a preset.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog
{
    /// <summary>
    /// Name-seal view model; only the upper block is turned on, and the stamp size is picked from a
    /// preset combo box rather than typed.
    /// </summary>
    public class CDtNameSealStampViewModel : CDtStampViewModelBase
    {
        /// <summary>
        /// スタンプサイズ設定ダイアログのコンボボックス項目です。
        /// </summary>
        private class CDtStampSizeComboBoxItem
        {
            /// <summary>
            /// Name is the display text; Width and Height are the preset sizes parsed from
            /// resources and copied unconverted into StampSizeHorizontal and StampSizeVertical when
            /// picked.
            /// </summary>
            public string Name { get; set; }

            internal StampBoxTypes StampBoxType { get; set; }

            internal double Width { get; set; }

            internal double Height { get; set; }
        }

        /// <summary>
        /// Starts true, but PrepareTextEdit overwrites it according to the edit mode.
        /// </summary>
        private bool m_stampSizeSelectEnabled = true;           // スタンプサイズ
        private bool m_fontSizeEnabled;                         // 文字サイズ

        /// <summary>
        /// スタンプサイズ設定ダイアログのコンボボックス項目のコレクションです。
        /// </summary>
        private ObservableCollection<CDtStampSizeComboBoxItem> _stampSizeComboBoxItemCollection;

        /// <summary>
        /// Both commands are created on first read of their properties and then reused.
        /// </summary>
        private CDtIntegrateRelayCommand _textBoxTextChangeCommand;
        private CDtIntegrateRelayCommand _stampSizeComboBoxSelectionChangedCommand;

        public CDtItemData SelectedItem { get; private set; }

        #region プロパティー
        /// <summary>
        ///  スタンプサイズ 使用可能制御
        /// </summary>
        public bool StampSizeSelectEnabled
        {
            get { return this.m_stampSizeSelectEnabled; }
            set
            {
                // Notifies only on a real change, so rebinding the same value raises no
                // PropertyChanged.
                if (!this.m_stampSizeSelectEnabled.Equals(value))
                {
                    this.m_stampSizeSelectEnabled = value;
                    NotifyPropertyChanged("StampSizeSelectEnabled");
                }
            }
        }

        /// <summary>
        /// 文字サイズ 使用可能制御
        /// </summary>
        public bool FontSizeEnabled
        {
            get { return this.m_fontSizeEnabled; }
            set
            {
                if (!this.m_fontSizeEnabled.Equals(value))
                {
                    this.m_fontSizeEnabled = value;
                    NotifyPropertyChanged("FontSizeEnabled");
                }
            }
        }

        /// <summary>
        /// Proxies the upper block's line spacing; reads 0.0 and ignores writes while
        /// UpperBlockViewModel is null. Replacing the block does not notify this property on its
        /// own, which is why PrepareTextEdit raises LineSpacing by hand.
        /// </summary>
        public Double LineSpacing
        {
            get
            {
                Double lineSpacing = 0.0;

                if (null != this.UpperBlockViewModel)
                {
                    lineSpacing = this.UpperBlockViewModel.LineSpacing;
                }

                return lineSpacing;
            }
            set
            {
                if (null != this.UpperBlockViewModel)
                {
                    this.UpperBlockViewModel.LineSpacing = value;
                }
            }
        }

        /// <summary>
        /// スタンプサイズ設定ダイアログのコンボボックス項目のコレクションを取得するプロパティです。
        /// </summary>
        public IEnumerable StampSizeComboBoxItemCollection
        {
            get
            {
                // Built on first read only, so the resource lookups run once per instance and
                // later reads return the same collection.
                if (null == this._stampSizeComboBoxItemCollection)
                {
                    this.initializeStampSizeComboBoxItemCollection();
                }

                return this._stampSizeComboBoxItemCollection;
            }
        }
        #endregion プロパティー

        /// <summary>
        /// コンストラクタです
        /// </summary>
        public CDtNameSealStampViewModel()
        {
            // Keeps property setters below from each triggering a preview; the shown code clears
            // this flag only in the finally blocks of PrepareTextEdit and the combo-box handler.
            this.IgnoreNotifyUpdatePreview = true;

            this.StampDirection = DtTextOrientation.Vertical;
            this.StampType = StampTypes.NameSealStamp;

            // Free size editing and the size and padding fields are switched off because the size
            // is chosen through the preset combo box.
            this.CanEditStampSize = false;

            this.StampSizeVisibility = Visibility.Collapsed;
            this.StampSizeDiameterVisibility = Visibility.Collapsed;
            this.PaddingLabelVisibility = Visibility.Collapsed;
            this.PaddingTopBottomAndLeftRightVisibility = Visibility.Collapsed;
            this.PaddingTopBottomLeftRightVisibility = Visibility.Collapsed;

            // Only the upper block is used; date and lower blocks are off from the start.
            this.UseUpper = true;
            this.UseDate = false;
            this.UseLower = false;
        }

        /// <summary>
        /// 画面編集の準備を行う。
        /// </summary>
        [CLSCompliant(false)]
        public void PrepareTextEdit(
            CDtTextStampAnnotationSettings i_settings,
            CDtDateFormatManager i_dateFormatManager,
            DtStampEditMode i_editMode)
       {
            // Both required arguments are logged before the exception is thrown, so the failure
            // appears in the log even if a caller swallows it.
            if (null == i_settings)
            {
                ArgumentNullException ex = new ArgumentNullException("i_settings");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }

            if (null == i_dateFormatManager)
            {
                ArgumentNullException ex = new ArgumentNullException("i_dateFormatManager");
                CDtDefines.LOGGER.LogError("{0}", ex.Message);
                throw ex;
            }

            try
            {
                // Mutes preview while many properties change; the finally block re-enables it and
                // draws a single preview even when a step throws.
                this.IgnoreNotifyUpdatePreview = true;

                // 日付
                this.DateSettings = i_settings.DateData;
                this.DateFormatManager = i_dateFormatManager;

                // プレビュー有効フラグ
                this.CanPreview = i_settings.CanPreview;

                // 変更前のアノテーションの値を、プロパティにセットする
                // 上段メモ関連
                this.UseUpper = i_settings.BlockSettingList[0].IsUse;

                // Null and empty text both end up as string.Empty.
                if (!string.IsNullOrEmpty(i_settings.BlockSettingList[0].Text))
                {
                    this.UpperText = i_settings.BlockSettingList[0].Text;
                }
                else
                {
                    this.UpperText = string.Empty;
                }

                // Raised after the block is replaced because LineSpacing reads through
                // UpperBlockViewModel.
                this.UpperBlockViewModel = this.createBlockViewModel(i_settings.BlockSettingList[0]);
                this.NotifyPropertyChanged("LineSpacing");

                // アノテーション色
                if (null != i_settings.ShapeSettings.LineColor)
                {
                    this.BaseColor = i_settings.ShapeSettings.LineColor;
                }

                // Converts opacity to a transparency percentage in decimal so the result stays
                // exact; for example, opacity 0.7 gives 1 − 0.7 = 0.3, and 0.3 × 100 gives 30.
                decimal tempDecimalTransparency = Decimal.One - new Decimal(i_settings.ColorOpacity);
                this.Transparency = System.Convert.ToDouble(tempDecimalTransparency * 100);

                // スタンプ形状
                this.StampBoxType = i_settings.StampBoxType;
                // ESeal maps to vertical and every other annotation type to horizontal, overriding
                // the constructor's Vertical default.
                this.StampDirection = i_settings.AnnotationType == AnnotationTypes.ESeal ?
                    DtTextOrientation.Vertical : DtTextOrientation.Horizontal;

                // 余白関連
                this.PaddingLeftRight = ConvertToUnit(i_settings.PaddingLeftRight);
                this.PaddingTopBottom = ConvertToUnit(i_settings.PaddingTopBottom);

                // スタンプサイズ関連
                this.StampSizeHorizontal = ConvertToUnit(i_settings.BoxSize.Width);
                this.StampSizeVertical = ConvertToUnit(i_settings.BoxSize.Height);

                // 編集モードに応じて、SettingをEnable状態にする
                if (DtStampEditMode.Adding == i_editMode ||
                    DtStampEditMode.EditingAndSave == i_editMode)
                {
                    this.StampSizeSelectEnabled = true;
                    this.FontSizeEnabled = false;
                }
                else
                {
                    this.StampSizeSelectEnabled = false;
                    this.FontSizeEnabled = true;
                }

                // スタンプサイズの選択肢の中から適切な選択肢を選ぶ
                this.updateStampSizeType(i_editMode, i_settings.BoxSize);
            }
            finally
            {
                this.IgnoreNotifyUpdatePreview = false;
                this.NotifyUpdatePreview();
            }
        }

        /// <summary>
        /// 現在の各値の状態のスタンプサイズに対応するコンボボックスの項目を示すインデックスを取得するメソッドです。
        /// </summary>
        /// <returns>スタンプサイズに対応するコンボボックスの項目を示すインデックス</returns>
        public int GetStampSizeComboBoxSelectedIndex()
        {
            // Stays -1 when nothing matches, including when no preset loaded.
            int index = -1;

            // Both sides of the comparison are converted with ConvertToPoint, so presets and
            // current size are compared in the same unit.
            double width = this.ConvertToPoint(this.StampSizeHorizontal);
            double height = this.ConvertToPoint(this.StampSizeVertical);

            int listIndex = 0;
            foreach (var item in this.StampSizeComboBoxItemCollection)
            {

                CDtStampSizeComboBoxItem comboBoxItem = item as CDtStampSizeComboBoxItem;

                // A preset matches only with the same box type and both dimensions within 0.1
                // after conversion. The first match wins, and its position equals the combo-box
                // index because items are added in list order.
                if (null != comboBoxItem
                    && comboBoxItem.StampBoxType.Equals(this.StampBoxType)
                    && CDtStampDialogUtility.PointNearlyEquals(this.ConvertToPoint(comboBoxItem.Width), width, 0.1)
                    && CDtStampDialogUtility.PointNearlyEquals(this.ConvertToPoint(comboBoxItem.Height), height, 0.1))
                {
                    index = listIndex;
                    break;
                }
                listIndex++;
            }

            return index;
        }

        /// <summary>
        /// プレビューの描画が可能かどうかを返します。
        /// </summary>
        /// <returns>プレビューの描画が可能な場合はtrue、そうでなければfalseを返します。</returns>
        internal override bool CanUpdatePreview()
        {
            bool result = false;
            // Preview is possible when the upper block is off, or when it has a non-empty font
            // name.
            if ((false == this.UseUpper) || (false == string.IsNullOrEmpty(this.UpperBlockViewModel.FontName)))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// コントロールの使用可否を更新するかどうかを判定する。
        /// </summary>
        /// <returns>更新するかどうか</returns>
        internal override bool IsEnabledFontName()
        {
            bool result = false;
            // True when the upper block is off or reports its font name control as enabled.
            if ((false == this.UseUpper) || (this.UpperBlockViewModel.IsEnabledFontName))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// テキストボックスの文字列が変わった時に呼ばれるコマンドです。
        /// </summary>
        public ICommand TextBoxTextChangeCommand
        {
            get
            {
                if (null == this._textBoxTextChangeCommand)
                {
                    this._textBoxTextChangeCommand = new CDtIntegrateRelayCommand(this.textBoxTextChangeExecute);
                }

                return this._textBoxTextChangeCommand;
            }
        }

        /// <summary>
        /// テキストボックスの文字列が変わったときに実行される処理です。
        /// </summary>
        private void textBoxTextChangeExecute(object i_parameter)
        {
            TextBox textBox = CDtTriggerActionUtility.GetAssociatedObject<TextBox>(i_parameter);
            string parameter = CDtTriggerActionUtility.GetParameter<string>(i_parameter);
            
            // The trigger parameter picks the target: "Upper" or "Lower". Any other value, or a
            // missing TextBox, is ignored.
            if (null != textBox)
            {
                switch (parameter)
                {
                    case "Upper":
                        this.UpperText = textBox.Text;
                        break;
                    case "Lower":
                        this.LowerText = textBox.Text;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// スタンプサイズ設定用テンプレートのコンボボックスの選択肢が変えられたときに呼ばれるコマンドです。
        /// </summary>
        public ICommand StampSizeComboBoxSelectionChangedCommand
        {
            get
            {
                if (null == this._stampSizeComboBoxSelectionChangedCommand)
                {
                    this._stampSizeComboBoxSelectionChangedCommand = new CDtIntegrateRelayCommand(this.stampSizeComboBoxSelectionChangedExecute);
                }

                return this._stampSizeComboBoxSelectionChangedCommand;
            }
        }
        
        /// <summary>
        /// スタンプサイズ設定用テンプレートのコンボボックスの選択肢が変えられたときに実行される処理のメソッドです。
        /// </summary>
        /// <param name="i_parameter">コマンドの引数</param>
        private void stampSizeComboBoxSelectionChangedExecute(object i_parameter)
        {
            ComboBox toggleButton = CDtTriggerActionUtility.GetAssociatedObject<ComboBox>(i_parameter);
            // SelectedItem is null, or not a preset item, when nothing usable is selected; the
            // check below then skips the update.
            CDtStampSizeComboBoxItem item = toggleButton.SelectedItem as CDtStampSizeComboBoxItem;

            // 例えば、項目の無いエリアを選択した場合など上手く解釈できないものは、無視する
            if (null != item)
            {
                try
                {
                    // Box type and both sizes are set with preview muted, so only one preview is
                    // drawn after all three change.
                    this.IgnoreNotifyUpdatePreview = true;

                    this.StampBoxType = item.StampBoxType;

                    this.StampSizeHorizontal = item.Width;
                    this.StampSizeVertical = item.Height;
                }
                finally
                {
                    this.IgnoreNotifyUpdatePreview = false;
                    this.NotifyUpdatePreview();
                }
            }
        }

        /// <summary>
        /// スタンプサイズ設定ダイアログのコンボボックス項目のコレクションを初期化するメソッドです。
        /// </summary>
        private void initializeStampSizeComboBoxItemCollection()
        {
            // Each call replaces the collection with a new one; the property getter calls it only
            // while the field is null.
            this._stampSizeComboBoxItemCollection = new ObservableCollection<CDtStampSizeComboBoxItem>();
            
            // Each tuple holds four resource keys: display name, box type name, width and height.
            List<Tuple<string, string, string, string>> resourceIDs = new List<Tuple<string, string, string, string>>();
            resourceIDs.Add(new Tuple<string, string, string, string>("GL_ANO_0101_0096", "GL_ANO_1003_0012", "GL_ANO_1003_0013", "GL_ANO_1003_0014"));//小判：下向き
            resourceIDs.Add(new Tuple<string, string, string, string>("GL_ANO_0101_0097", "GL_ANO_1003_0015", "GL_ANO_1003_0016", "GL_ANO_1003_0017"));//大判：下向き
            resourceIDs.Add(new Tuple<string, string, string, string>("GL_ANO_0101_0098", "GL_ANO_1003_0018", "GL_ANO_1003_0019", "GL_ANO_1003_0020"));//丸印：下向き
            resourceIDs.Add(new Tuple<string, string, string, string>("GL_ANO_0101_0099", "GL_ANO_1003_0021", "GL_ANO_1003_0022", "GL_ANO_1003_0023"));//小判：横向き
            resourceIDs.Add(new Tuple<string, string, string, string>("GL_ANO_0101_0100", "GL_ANO_1003_0024", "GL_ANO_1003_0025", "GL_ANO_1003_0026"));//大判：横向き

            
            foreach (Tuple<string, string, string, string> tuple in resourceIDs)
			{
                // FindResource throws when a key is not found; the as cast turns a non-string
                // resource into null.
                string name = Application.Current.FindResource(tuple.Item1) as string;
                string stampBoxTypeStr = Application.Current.FindResource(tuple.Item2) as string;
                string widthStr = Application.Current.FindResource(tuple.Item3) as string;
                string heightStr = Application.Current.FindResource(tuple.Item4) as string;

                // An entry with any missing or empty value is skipped instead of producing a
                // partial item.
                if (!string.IsNullOrEmpty(name)
                    && !string.IsNullOrEmpty(stampBoxTypeStr)
                    && !string.IsNullOrEmpty(widthStr)
                    && !string.IsNullOrEmpty(heightStr))
                {


                    CDtStampSizeComboBoxItem item = new CDtStampSizeComboBoxItem();
                    item.Name = name;

                    StampBoxTypes tempStampBoxType = default(StampBoxTypes);
                    // A box-type string that does not parse into StampBoxTypes drops the entry.
                    if (Enum.TryParse<StampBoxTypes>(stampBoxTypeStr, out tempStampBoxType))
                    {
                        item.StampBoxType = tempStampBoxType;

                        double tempWidth = 0.0;
                        double tempHeight = 0.0;
                        // Parsed with the invariant culture and decimal point only, so "12.5" is
                        // accepted, but a sign, thousands separator or surrounding spaces make
                        // TryParse fail and the entry is dropped.
                        if (Double.TryParse(widthStr, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out tempWidth)
                            && Double.TryParse(heightStr, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out tempHeight))
                        {
                            item.Width = tempWidth;
                            item.Height = tempHeight;

                            // Items keep the order of resourceIDs minus skipped entries; combo-box
                            // indices follow this order.
                            this._stampSizeComboBoxItemCollection.Add(item);
                        }
                    }
                }
            }
        }
    }
}
