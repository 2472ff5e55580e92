using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Annotation.FileControl.Common;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog
{
    using Image = System.Windows.Controls.Image;
    /// <summary>
    /// スタンプ編集ダイアログ
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public partial class CDtStampDialog : Window, IDisposable
    {
        #region メンバ変数
        /// <summary>
        /// 変更前のスタンプデータ
        /// </summary>
        private CDtStampData m_beforeStampData = new CDtStampData();
        /// <summary>
        /// 変更前のスタンプ設定情報
        /// </summary>
        private CDtAbstractAnnotationSettings m_beforeStampSettings;
        
        /// <summary>
        /// ユーザ確認後のプレビュー更新かどうか
        /// </summary>
        private bool m_isUpdateForUserAcceptance;
        /// <summary>
        /// スタンプ名リスト
        /// </summary>
        private Collection<string> m_StampNameList;
        /// <summary>
        /// スタンプ制御
        /// </summary>
        private IDtStampControl m_stampControl;
        /// <summary>
        /// DialogGardThumbのコントロール
        /// </summary>
        private CDtPaneGardThumb m_paneGard;
        /// <summary>
        /// フォーカスされているTextBox
        /// </summary>
        private IInputElement m_beforeFocus;
        /// <summary>
        /// TabItem変更待ちフラグ
        /// </summary>
        private bool m_isWaitingTabChange;
        /// <summary>
        /// スタンプの編集モード
        /// </summary>
        private DtStampEditMode m_stampEditMode;

        /// <summary>
        /// スタンプダイアログが保持するViewModel
        /// </summary>
        private CDtStampDialogViewModel m_stampDialogViewModel;

        #region 片付けリソース関連
        /// <summary>リソース解放を実行したかどうか</summary>
        private bool m_disposed = false;

        /// <summary>角丸の比率</summary>
        private double m_roundRatio = 0d;

        /// <summary>スタンプ予想図イメージ作成を行うスレッドの管理</summary>
        private CDtTextStampPreviewThreadManager m_textStampPreviewThreadManager;

        /// <summary>画像スタンプの存在チェック待ち</summary>
        private ManualResetEvent m_imageCheckEvent = new ManualResetEvent(true);
        /// <summary>
        /// Folder handed to the CDtUserStampDataUtility reflect calls whenever stored stamp data is
        /// turned back into annotation settings; it is set once by the public constructor and read
        /// by PrepareStampEditAndSave, GetStampSettings and getTextStampSettings.
        /// </summary>
        private string m_temporaryPath = string.Empty;        
        #endregion
        #endregion
        #region プロパティ
        /// <summary>
        /// 日付フォーマットマネージャ
        /// </summary>
        public CDtDateFormatManager DateFormatManager { get; set; }
        #endregion
        #region コンストラクタ・デストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtStampDialog()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_temporaryPath"></param>
        public CDtStampDialog(string i_temporaryPath)
        {
            // InitializeComponent has to run first, because every statement below touches named
            // XAML elements such as EditDate, EditStampTab or the spin box controls, and those are
            // null until it has built the element tree.
            InitializeComponent();

            // The parent view model is created before any binding, so the DataContext assignments
            // below and the LengthUnit settings further down all act on this one instance, which
            // the dialog keeps for its whole life.
            m_stampDialogViewModel = new CDtStampDialogViewModel();
            // One handler serves the parent and all four child view models, because
            // stampDialogViewModel_PropertyChanged only looks at the property name: a
            // CurrentViewModel change from the parent and an UpdatePreview or StampDirection
            // change from any child are all handled the same way.
            m_stampDialogViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.stampDialogViewModel_PropertyChanged);
            m_stampDialogViewModel.DateSealStampViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.stampDialogViewModel_PropertyChanged);
            m_stampDialogViewModel.NameSealStampViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.stampDialogViewModel_PropertyChanged);
            m_stampDialogViewModel.TextStampViewModel.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.stampDialogViewModel_PropertyChanged);
            m_stampDialogViewModel.BitmapStampViewMode.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.stampDialogViewModel_PropertyChanged);

            // 各ViewModelにバインド先のDataContextを設定
            this.DataContext = m_stampDialogViewModel;
            // Each edit control gets its own child view model as DataContext, so its bindings
            // resolve against that stamp kind only, while the window itself stays bound to the
            // parent view model assigned just above.
            this.EditDate.DataContext = m_stampDialogViewModel.DateSealStampViewModel;
            this.EditName.DataContext = m_stampDialogViewModel.NameSealStampViewModel;
            this.EditText.DataContext = m_stampDialogViewModel.TextStampViewModel;
            this.EditImage.DataContext = m_stampDialogViewModel.BitmapStampViewMode;
            // アイコン画像を設定
            Icon = CDtUIUtility.GetIcon();

            // テンポラリファイルパスを取得
            this.m_temporaryPath = i_temporaryPath;

            // Filled by initializeStampNameList from the stamp store and read by
            // okButton_ClickHandler to reject duplicate names; it is created once here and only
            // cleared and refilled afterwards, never replaced.
            m_StampNameList = new Collection<string>();

            // テキストスタンプのタブを選択
            int index = this.EditStampTab.Items.IndexOf(this.EditTextItem);
            // The text stamp tab is only a starting state; the prepare methods,
            // applySettingsToControls and changeTab later select the tab that matches whichever
            // radio button is checked.
            this.EditStampTab.SelectedIndex = index;

            // 角丸の比率を設定ファイルから取得して格納
            IDtCustomSettingData customData = new CDtCustomSettingData();
            // The application resource value is passed to GetValue together with the
            // TextStampRoundRatio setting identifier; whatever comes back is clamped below before
            // it is used anywhere.
            double key = (double)Application.Current.FindResource("TextStampBeginData_RoundRatio");
            m_roundRatio = customData.GetValue<double>(FileControl.DtCustomSettingData.TextStampRoundRatio, key);

            // The corner ratio is clamped into the range 0 to 0.5: a stored 0.7 becomes 0.5 and
            // -0.1 becomes 0. The prepare methods later copy this value into each text view
            // model's RoundRatio unless the edited stamp brings its own.
            if (m_roundRatio < 0)
            {
                m_roundRatio = 0;
            }
            if (m_roundRatio > 0.5)
            {
                m_roundRatio = 0.5;
            }

            // スタンプ編集画面の表示単位をアプリの表示単位と合わせる
            string currentUnit = this.FindResource("GL_UNT_0001_0001") as string;
            // The unit resource is compared case-insensitively with "inch"; a missing resource
            // (null) or any other text falls through to millimetres. Only the three text view
            // models and controls get a unit, because the image stamp has no length fields.
            if (currentUnit != null
                && string.Compare("inch", currentUnit, StringComparison.OrdinalIgnoreCase) == 0)
            {
                // The unit only changes how sizes are shown and typed; where sizes are stored,
                // createTextStampData and PrepareStampAdding convert them to points with
                // ConvertToPoint.
                this.m_stampDialogViewModel.DateSealStampViewModel.LengthUnit = DtLengthUnit.Inch;
                this.m_stampDialogViewModel.NameSealStampViewModel.LengthUnit = DtLengthUnit.Inch;
                this.m_stampDialogViewModel.TextStampViewModel.LengthUnit = DtLengthUnit.Inch;

                // SpinBoxをインクリメント・デクリメントした際の値の刻み幅を設定する。
                this.EditDate.SetSpinBoxIncrementDecimalPlace(0.01, 2);
                this.EditName.SetSpinBoxIncrementDecimalPlace(0.01, 2);
                this.EditText.SetSpinBoxIncrementDecimalPlace(0.01, 2);
            }
            else
            {
                // Millimetre branch: spin boxes step by 0.1 with one decimal place, so a box
                // showing 24.0 goes to 24.1, whereas the inch branch steps by 0.01 with two
                // decimals, so 0.94 goes to 0.95.
                this.m_stampDialogViewModel.DateSealStampViewModel.LengthUnit = DtLengthUnit.Mm;
                this.m_stampDialogViewModel.NameSealStampViewModel.LengthUnit = DtLengthUnit.Mm;
                this.m_stampDialogViewModel.TextStampViewModel.LengthUnit = DtLengthUnit.Mm;

                // SpinBoxをインクリメント・デクリメントした際の値の刻み幅を設定する。
                this.EditDate.SetSpinBoxIncrementDecimalPlace(0.1, 1);
                this.EditName.SetSpinBoxIncrementDecimalPlace(0.1, 1);
                this.EditText.SetSpinBoxIncrementDecimalPlace(0.1, 1);
            }

            // アノテーション情報作成スレッドマネージャの初期化
            this.m_textStampPreviewThreadManager = new CDtTextStampPreviewThreadManager(
                this.Dispatcher, this.updateStampPreviewCallback);
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtStampDialog()
        {
            // Dispose(bool) does not branch on its argument, so the finalizer path releases the
            // same two objects as Dispose(), the preview thread manager and the wait event.
            this.Dispose(false);
        }
        #endregion
        #region パブリックメソッド
        /// <summary>
        /// 初期化処理を行います。
        /// </summary>
        public void Initialize()
        {
            // When vertical stamps are disabled, the name seal radio button and its picture are
            // collapsed and the third column of StampTypeGrid is removed, so the remaining choices
            // close up without a gap.
            if (!CDtFileControlCommon.IsVerticalStampEnabled())
            {
                this.NameTextStampRadioButton.Visibility = Visibility.Collapsed;
                this.NameTextStampBitmap.Visibility = Visibility.Collapsed;
                this.StampTypeGrid.ColumnDefinitions.RemoveAt(2);
            }

            // Resetting the mode to None makes Window_Loaded throw until a prepare method runs.
            // The before-data fields are cleared so that getTextStampSettings and GetStampSettings
            // build fresh settings instead of reusing a stamp from an earlier use of the dialog.
            this.m_stampEditMode = DtStampEditMode.None;
            this.m_beforeStampData = null;
            this.m_beforeStampSettings = null;
            this.m_StampNameList.Clear();

            // The name box and its label are re-enabled because PrepareStampEdit disables them;
            // okButton_ClickHandler only demands a non-empty name while the box is enabled.
            this.StampNameTextBox.Text = string.Empty;
            this.StampNameTextBox.IsEnabled = true;
            this.StampNameLabel.IsEnabled = true;
            
            // Only the three text edit controls are reset here; EditImage gets no Initialize call
            // and is filled later by PrepareImageEdit through applySettingsToControls.
            this.EditDate.Initialize();
            this.EditName.Initialize();
            this.EditText.Initialize();
        }

        /// <summary>
        /// スタンプの登録準備を行います。
        /// </summary>
        /// <param name="i_stampControl">スタンプコントロール</param>
        public void PrepareStampAdding(IDtStampControl i_stampControl)
        {
            // スタンプ制御の引数Nullチェック
            if (i_stampControl == null)
            {
                // The argument is checked before any state changes and the error is logged before
                // it is thrown, so a failed call leaves the dialog in the mode Initialize gave it.
                ArgumentNullException ae = new ArgumentNullException("i_stampControl");
                CDtDefines.LOGGER.LogError("{0}", ae.Message);
                throw ae;
            }

            // 編集モードの設定
            this.m_stampEditMode = DtStampEditMode.Adding;

            //各コントロールの非活性化を解除
            this.DateTextStampRadioButton.IsEnabled = true;
            // All four kind buttons are enabled again because PrepareStampEdit and
            // PrepareStampEditAndSave leave only the edited kind enabled, and a reused dialog
            // would otherwise keep that restriction.
            this.NameTextStampRadioButton.IsEnabled = true;
            this.TextStampRadioButton.IsEnabled = true;
            this.ImageStampRadioButton.IsEnabled = true;

            // 日付印登録画面を初期状態で表示
            this.DateTextStampRadioButton.IsChecked = true;
            // The date seal is the initial kind. If SetCurrentViewModel raises a CurrentViewModel
            // change, changeTab runs, and its preview call returns at once because the window is
            // not loaded yet.
            this.NameTextStampRadioButton.IsChecked = false;
            this.TextStampRadioButton.IsChecked = false;
            this.ImageStampRadioButton.IsChecked = false;
            this.m_stampDialogViewModel.SetCurrentViewModel(StampTypes.DateSealStamp);
            // Each text view model gets the configured RoundRatio before its settings are applied,
            // starting here with the text stamp's.
            this.m_stampDialogViewModel.TextStampViewModel.RoundRatio = this.m_roundRatio;

            // スタンプ設定情報をテキストスタンプ１に設定
            CDtTextStampAnnotationSettings data1 = CDtAnnotationDataCreator.CreateAnnotationSettings(AnnotationTypes.HorizontalTextStampV410) as CDtTextStampAnnotationSettings;
            // Text stamp defaults are a square box with three blocks: fixed text, a date block,
            // then fixed text. The first block of the freshly created settings serves as a
            // template, the list is cleared, and each new block is a separate clone of that
            // template, so changing one block's font leaves the others alone.
            data1.StampType = DtStampStyles.Text;
            // creteDateSettings supplies today's date with current-culture formats and IsFixedTime
            // false, so the preview later substitutes the view model's date.
            data1.DateData = creteDateSettings();
            data1.StampBoxType = StampBoxTypes.Square;
            // Reading BlockSettingList[0] requires CreateAnnotationSettings to return settings
            // that already hold at least one block.
            CDtStampBlockSetting baseBlockSettingData1 = data1.BlockSettingList[0].Clone();
            data1.BlockSettingList.Clear();
            CDtStampBlockSetting blockSetting1 = baseBlockSettingData1.Clone();
            blockSetting1.BlockType = DtBlockType.Normal;
            blockSetting1.IsUse = true;
            blockSetting1.Text = this.FindResource("GL_ANO_1003_0001") as string;
            blockSetting1.TextProperty.FontName = this.FindResource("GL_ANO_1003_0003") as string;
            // FontSize is unboxed straight from the DefaultFontSize resource, so that resource
            // must hold a double; the cast does not convert other types.
            blockSetting1.TextProperty.FontSize = (double)this.FindResource("DefaultFontSize");
            data1.BlockSettingList.Add(blockSetting1);
            blockSetting1 = baseBlockSettingData1.Clone();
            blockSetting1.BlockType = DtBlockType.Date;
            blockSetting1.IsUse = true;
            blockSetting1.TextProperty.FontName = this.FindResource("GL_ANO_1003_0003") as string;
            blockSetting1.TextProperty.FontSize = (double)this.FindResource("DefaultFontSize");
            data1.BlockSettingList.Add(blockSetting1);
            blockSetting1 = baseBlockSettingData1.Clone();
            blockSetting1.BlockType = DtBlockType.Normal;
            blockSetting1.IsUse = true;
            blockSetting1.Text = this.FindResource("GL_ANO_1003_0002") as string;
            blockSetting1.TextProperty.FontName = this.FindResource("GL_ANO_1003_0003") as string;
            blockSetting1.TextProperty.FontSize = (double)this.FindResource("DefaultFontSize");
            data1.BlockSettingList.Add(blockSetting1);
            // applySettingsToControls routes by StampType, so data1 (Text) fills EditText, data2
            // (Date) fills EditDate and data3 (Name) fills EditName. Each call also reselects the
            // date tab, because the date radio button is the checked one.
            this.applySettingsToControls(data1);

            // スタンプ設定情報をテキストスタンプ２に設定
            this.m_stampDialogViewModel.DateSealStampViewModel.RoundRatio = this.m_roundRatio;
            CDtTextStampAnnotationSettings data2 = CDtAnnotationDataCreator.CreateAnnotationSettings(AnnotationTypes.HorizontalTextStampV410) as CDtTextStampAnnotationSettings;
            // Date seal defaults are a round box with three left-aligned blocks that share one
            // font resource. No font size is set, so each block keeps the template's size.
            data2.StampType = DtStampStyles.Date;
            data2.DateData = creteDateSettings();
            data2.StampBoxType = StampBoxTypes.Round;
            CDtStampBlockSetting baseBlockSettingData2 = data2.BlockSettingList[0].Clone();
            data2.BlockSettingList.Clear();

            // 日付スタンプ
            CDtStampBlockSetting blockSetting2 = baseBlockSettingData2.Clone();
            blockSetting2.BlockType = DtBlockType.Normal;
            blockSetting2.IsUse = true;
            blockSetting2.Text = this.FindResource("GL_ANO_1003_0004") as string;
            blockSetting2.TextProperty.FontName = this.FindResource("GL_ANO_1003_0006") as string;
            blockSetting2.TextAlignment = DtTextStampAlignment.Left;
            data2.BlockSettingList.Add(blockSetting2);

            blockSetting2 = baseBlockSettingData2.Clone();
            blockSetting2.BlockType = DtBlockType.Date;
            blockSetting2.IsUse = true;
            blockSetting2.TextProperty.FontName = this.FindResource("GL_ANO_1003_0006") as string;
            blockSetting2.TextAlignment = DtTextStampAlignment.Left;
            data2.BlockSettingList.Add(blockSetting2);
            blockSetting2 = baseBlockSettingData2.Clone();
            blockSetting2.BlockType = DtBlockType.Normal;
            blockSetting2.IsUse = true;
            blockSetting2.Text = this.FindResource("GL_ANO_1003_0005") as string;
            blockSetting2.TextProperty.FontName = this.FindResource("GL_ANO_1003_0006") as string;
            blockSetting2.TextAlignment = DtTextStampAlignment.Left;
            data2.BlockSettingList.Add(blockSetting2);
            // The 24 is in millimetres. With the inch unit it becomes 0.9448818897637796, which is
            // 24 / 25.4, so ConvertToPoint yields the same physical box, about 68 points, in
            // either unit.
            double boxSize = 24d;       // 初期BoxSizeはmm

            // 画面上で表示される数値と保持する内部値(point)に差が出る為,補正をかける
            if (this.m_stampDialogViewModel.DateSealStampViewModel.LengthUnit == DtLengthUnit.Inch)
            {
                boxSize = 0.9448818897637796d;  // 初期BoxSizeはinch
            }
            
            // Width and height are equal, giving a square bounding box for the round seal.
            data2.BoxSize = new Size(
                this.m_stampDialogViewModel.DateSealStampViewModel.ConvertToPoint(boxSize),
                this.m_stampDialogViewModel.DateSealStampViewModel.ConvertToPoint(boxSize));
            this.applySettingsToControls(data2);

            // スタンプ設定情報をテキストスタンプ３に設定
            this.m_stampDialogViewModel.NameSealStampViewModel.RoundRatio = this.m_roundRatio;
            // Name seal defaults use the vertical annotation type and a single bold, left-aligned
            // block. The "@" prefix on the font name follows the Windows naming for the
            // vertical-writing form of a font face.
            CDtTextStampAnnotationSettings data3 = CDtAnnotationDataCreator.CreateAnnotationSettings(AnnotationTypes.VerticalTextStampV410) as CDtTextStampAnnotationSettings;
            data3.StampType = DtStampStyles.Name;
            data3.DateData = creteDateSettings();
            data3.StampBoxType = StampBoxTypes.Round;
            CDtStampBlockSetting baseBlockSettingData3 = data3.BlockSettingList[0].Clone();
            data3.BlockSettingList.Clear();
            CDtStampBlockSetting blockSetting3 = baseBlockSettingData3.Clone();
            blockSetting3.BlockType = DtBlockType.Normal;
            blockSetting3.IsUse = true;
            blockSetting3.Text = (FindResource("GL_ANO_1003_0007") as string);
            blockSetting3.TextProperty.FontName = "@" + FindResource("GL_ANO_1003_0008");
            blockSetting3.TextAlignment = DtTextStampAlignment.Left;
            blockSetting3.TextProperty.IsBold = true;
            data3.BlockSettingList.Add(blockSetting3);
            
            // 指名印の形状とサイズをリソースから取得
            string shape = Application.Current.FindResource("GL_ANO_1003_0012") as string;
            // The shape and size read here from application resources override the defaults set
            // just above, but only when they parse.
            string horizontal = Application.Current.FindResource("GL_ANO_1003_0013") as string;
            string vertical = Application.Current.FindResource("GL_ANO_1003_0014") as string;

            // 正常な値が取得できた場合はその値を優先する
            StampBoxTypes shapeTypes = StampBoxTypes.None;
            // Enum.TryParse accepts the resource text as a StampBoxTypes name or number; if it
            // fails, including when the resource is missing and the string is null, the Round
            // shape set above stays.
            if (Enum.TryParse(shape, out shapeTypes))            
            {
                data3.StampBoxType = shapeTypes;
            }

            double horizontalValue = 0;
            double verticalValue = 0;
            // Both size strings must parse, in the current culture, before either is applied; if
            // one fails, the box size from CreateAnnotationSettings is kept. The parsed values are
            // taken in the dialog's current length unit and converted to points.
            if (double.TryParse(horizontal, out horizontalValue)
                && double.TryParse(vertical, out verticalValue))
            {
                data3.BoxSize = new Size(
                    this.m_stampDialogViewModel.NameSealStampViewModel.ConvertToPoint(horizontalValue),
                    this.m_stampDialogViewModel.NameSealStampViewModel.ConvertToPoint(verticalValue));
            }
            
            this.applySettingsToControls(data3);

            // 画像スタンプに設定
            CDtImageAnnotationSettings data4 = CDtAnnotationDataCreator.CreateAnnotationSettings(AnnotationTypes.Image) as CDtImageAnnotationSettings;
            // The image stamp starts from the CreateAnnotationSettings defaults with no fields
            // changed, so EditImage is prepared with an empty or default file path.
            this.applySettingsToControls(data4);

            // The date combo lists are built from the current time. If no entry ends up selected,
            // the first one is selected, so a date format is chosen before the first preview runs.
            this.m_stampDialogViewModel.DateSealStampViewModel.InitializeDateList(DateTime.Now, this.EditDate.StampMiddleComboBox);
            if (this.EditDate.StampMiddleComboBox.SelectedIndex < 0)
            {
                this.EditDate.StampMiddleComboBox.SelectedIndex = 0;
            }

            this.m_stampDialogViewModel.TextStampViewModel.InitializeDateList(DateTime.Now, this.EditText.StampMiddleComboBox);
            if (this.EditText.StampMiddleComboBox.SelectedIndex < 0)
            {
                this.EditText.StampMiddleComboBox.SelectedIndex = 0;
            }

            // m_stampControl must be assigned before initializeStampNameList, which enumerates
            // every stored stamp through it to collect the existing names.
            this.m_stampControl = i_stampControl;
            this.initializeStampNameList();
        }

        /// <summary>
        /// スタンプの編集準備を行います。
        /// </summary>
        /// <param name="i_editStampSettings">編集するスタンプの設定</param>
        [CLSCompliant(false)]
        public void PrepareStampEdit(CDtAbstractAnnotationSettings i_editStampSettings)
        {
            // null検査
            if (i_editStampSettings == null)
            {
                ArgumentNullException ae = new ArgumentNullException("i_editStampSettings");
                CDtDefines.LOGGER.LogError("{0}", ae.Message);
                throw ae;
            }

            // 変数初期化
            DtStampStyles stampStyle = DtStampStyles.None;
            // roundRatio starts from the configured value. Only text stamp settings replace it
            // with their own ratio; an image stamp keeps the configured one, which has no visible
            // effect for images.
            var roundRatio = m_roundRatio;
            bool isSuccess = false;

            // 指定されたスタンプ設定情報がスタンプ用であれば、一致するタブを初期状態で表示する
            switch (i_editStampSettings.AnnotationType)
            {
                // Only the two text annotation types and Image are accepted. A failed cast breaks
                // out with isSuccess still false, so it ends in the same ArgumentException as an
                // unsupported type.
                case AnnotationTypes.HorizontalTextStampV410:
                case AnnotationTypes.VerticalTextStampV410:
                    var textStampData = i_editStampSettings as CDtTextStampAnnotationSettings;
                    if (textStampData == null)
                    {
                        break;
                    }
                    // For text stamps the style comes from the settings' StampType, and that style
                    // later selects the view model, the radio button and, through
                    // applySettingsToControls, the edit control.
                    stampStyle = textStampData.StampType;
                    // A clone is kept, so edits made through the controls leave the caller's
                    // object untouched, and getTextStampSettings can clone this snapshot afresh on
                    // every preview in Editing mode.
                    this.m_beforeStampSettings = textStampData.Clone();
                    roundRatio = textStampData.RoundRatio;
                    isSuccess = true;
                    break;
                case AnnotationTypes.Image:
                    var imageStampData = i_editStampSettings as CDtImageAnnotationSettings;
                    if (imageStampData == null)
                    {
                        break;
                    }
                    // Image settings map to the Image style; their RoundRatio is not read.
                    stampStyle = DtStampStyles.Image;
                    this.m_beforeStampSettings = imageStampData.Clone();

                    isSuccess = true;
                    break;
                default:
                    isSuccess = false;
                    break;
            }

            // スタンプ編集準備を行う場合
            if (isSuccess)
            {
                // 編集モードの設定
                this.m_stampEditMode = DtStampEditMode.Editing;

                // In Editing mode the name cannot be changed, and because the box is disabled,
                // okButton_ClickHandler skips the empty-name check entirely.
                this.StampNameTextBox.IsEnabled = false;
                this.StampNameLabel.IsEnabled = false;

                //各コントロールを一度非活性化
                this.DateTextStampRadioButton.IsEnabled = false;
                this.NameTextStampRadioButton.IsEnabled = false;
                this.TextStampRadioButton.IsEnabled = false;
                this.ImageStampRadioButton.IsEnabled = false;

                // 有効となるコントロールを設定
                switch (stampStyle)
                {
                    // Only the radio button of the stamp's own kind is enabled again. For the
                    // image style none is, so all four stay disabled, although the image button is
                    // still checked below.
                    case DtStampStyles.Date:
                        this.DateTextStampRadioButton.IsEnabled = true;
                        break;
                    case DtStampStyles.Name:
                        this.NameTextStampRadioButton.IsEnabled = true;
                        break;
                    case DtStampStyles.Text:
                        this.TextStampRadioButton.IsEnabled = true;
                        break;
                    case DtStampStyles.Image:
                        break;
                    default:
                        break;
                }

                // The checked state follows the style, so the applySettingsToControls call below
                // selects the matching tab from these buttons.
                this.DateTextStampRadioButton.IsChecked = (stampStyle == DtStampStyles.Date);
                this.NameTextStampRadioButton.IsChecked = (stampStyle == DtStampStyles.Name);
                this.TextStampRadioButton.IsChecked = (stampStyle == DtStampStyles.Text);
                this.ImageStampRadioButton.IsChecked = (stampStyle == DtStampStyles.Image);
                this.m_stampDialogViewModel.SetCurrentViewModel(stampStyle);
                // CurrentViewModel is the view model just chosen by SetCurrentViewModel, so the
                // ratio lands on the kind being edited and no other.
                this.m_stampDialogViewModel.CurrentViewModel.RoundRatio = roundRatio;

                // スタンプ設定情報を各スタンプ設定画面に設定
                this.applySettingsToControls(this.m_beforeStampSettings);

                // The name list is emptied, so the duplicate-name loop in okButton_ClickHandler
                // finds no match in Editing mode.
                this.m_StampNameList.Clear();
            }
            else
            {
                // 上記以外の設定が渡ってきた場合は例外
                ArgumentException ae = new ArgumentException("対象外な種類の設定が指定されています");
                CDtDefines.LOGGER.LogError("{0}", ae.Message);
                throw ae;
            }
        }

        /// <summary>
        ///  スタンプの編集準備を行います。
        ///  (上書き保存用)
        /// </summary>
        /// <param name="i_editStamp">編集するスタンプ</param>
        /// <param name="i_stampControl">スタンプコントロール</param>
        public void PrepareStampEditAndSave(CDtStampData i_editStamp, IDtStampControl i_stampControl)
        {
            // nullチェック
            if (i_editStamp == null)
            {
                ArgumentNullException ae = new ArgumentNullException("i_editStamp");
                CDtDefines.LOGGER.LogError("{0}", ae.Message);
                throw ae;
            }
            if (i_stampControl == null)
            {
                ArgumentNullException ae = new ArgumentNullException("i_stampControl");
                CDtDefines.LOGGER.LogError("{0}", ae.Message);
                throw ae;
            }

            // スタンプ名の設定
            this.StampNameTextBox.Text = i_editStamp.Name;

            // The clone becomes the baseline. isStampEdited compares against it, saveStampData
            // copies its ID and flags, GetStampSettings rebuilds image settings from it, and
            // okButton_ClickHandler lets the stamp keep its own name without a duplicate error.
            this.m_beforeStampData = i_editStamp.Clone() as CDtStampData;

            // 変数初期化
            var roundRatio = m_roundRatio;
            bool isPreparationSuccess = false;

            CDtTextStampAnnotationSettings data = null;
            CDtTextStampAnnotationSettings vData = null;

            // 通常テキストスタンプ
            if (CDtStampDataUtility.IsHorizontalTextStamp(i_editStamp))
            {
                // A horizontal text stamp is converted by ReflectTextStampData into settings of
                // the horizontal type. CanPreview is forced to true and the stamp's own round
                // ratio is taken, but these only matter when the conversion reports success.
                data = new CDtTextStampAnnotationSettings(AnnotationTypes.HorizontalTextStampV410);
                isPreparationSuccess = CDtUserStampDataUtility.ReflectTextStampData(i_editStamp, false, this.m_temporaryPath, data);
                data.CanPreview = true;   // 変更できるからTrue
                roundRatio = data.RoundRatio;

                if (isPreparationSuccess)
                {
                    this.m_beforeStampSettings = data;
                }
            }
            else if (CDtStampDataUtility.IsVerticalTextStamp(i_editStamp))
            {
                vData = new CDtTextStampAnnotationSettings(AnnotationTypes.VerticalTextStampV410);
                // Vertical text stamps follow the same path with the vertical annotation type; the
                // conversion result alone decides whether m_beforeStampSettings is set.
                isPreparationSuccess = CDtUserStampDataUtility.ReflectTextStampData(i_editStamp, false, this.m_temporaryPath, vData);
                vData.CanPreview = true;   // 変更できるからTrue
                roundRatio = vData.RoundRatio;

                if (isPreparationSuccess)
                {
                    this.m_beforeStampSettings = vData;
                }
            }
            else
            {
                // 画像スタンプ
                StampTypes type = i_editStamp.StampType;
                // Anything that is neither a horizontal nor a vertical text stamp is accepted only
                // as an ImageStamp. Otherwise isPreparationSuccess stays false and the
                // ArgumentException below is thrown, after StampNameTextBox and m_beforeStampData
                // have already been set.
                if (type.Equals(StampTypes.ImageStamp))
                {
                    var imageSettings = new CDtImageAnnotationSettings(AnnotationTypes.Image);
                    isPreparationSuccess = CDtUserStampDataUtility.ReflectImageStampData(i_editStamp, false, false, this.m_temporaryPath, imageSettings);

                    if (isPreparationSuccess)
                    {
                        this.m_beforeStampSettings = imageSettings;
                    }
                }
            }

            if (isPreparationSuccess)
            {
                // 編集モードの設定
                this.m_stampEditMode = DtStampEditMode.EditingAndSave;

                //各コントロールを一度非活性化
                this.DateTextStampRadioButton.IsEnabled = false;
                // Every kind button is disabled first, then only the stored kind is enabled again.
                // Unlike PrepareStampEdit, an image stamp enables its own button here.
                this.NameTextStampRadioButton.IsEnabled = false;
                this.TextStampRadioButton.IsEnabled = false;
                this.ImageStampRadioButton.IsEnabled = false;

                // 有効となるコントロールを設定
                StampTypes type = i_editStamp.StampType;
                switch (type)
                {
                    case StampTypes.DateSealStamp:
                        this.DateTextStampRadioButton.IsEnabled = true;
                        break;
                    case StampTypes.NameSealStamp:
                        this.NameTextStampRadioButton.IsEnabled = true;
                        break;
                    case StampTypes.TextStamp:
                        this.TextStampRadioButton.IsEnabled = true;
                        break;
                    case StampTypes.ImageStamp:
                        this.ImageStampRadioButton.IsEnabled = true;
                        break;
                    default:
                        break;
                }

                // Checked states and the current view model all come from the stored StampType, so
                // the tab and the edit control always agree with the stamp being edited.
                this.DateTextStampRadioButton.IsChecked = m_beforeStampData.StampType == StampTypes.DateSealStamp;
                this.NameTextStampRadioButton.IsChecked = m_beforeStampData.StampType == StampTypes.NameSealStamp;
                this.TextStampRadioButton.IsChecked = m_beforeStampData.StampType == StampTypes.TextStamp;
                this.ImageStampRadioButton.IsChecked = m_beforeStampData.StampType == StampTypes.ImageStamp;
                this.m_stampDialogViewModel.SetCurrentViewModel(m_beforeStampData.StampType);
                this.m_stampDialogViewModel.CurrentViewModel.RoundRatio = roundRatio;

                // スタンプ設定情報を各スタンプ設定画面に設定
                this.applySettingsToControls(this.m_beforeStampSettings);

                // If applying the stored settings left a date combo box with no selection, its
                // first entry is selected so that a date format is in force.
                if (this.EditDate.StampMiddleComboBox.SelectedIndex < 0)
                {
                    this.EditDate.StampMiddleComboBox.SelectedIndex = 0;
                }

                if (this.EditText.StampMiddleComboBox.SelectedIndex < 0)
                {
                    this.EditText.StampMiddleComboBox.SelectedIndex = 0;
                }

                // Assigned before initializeStampNameList for the same reason as in
                // PrepareStampAdding. Here the list includes the edited stamp's own name, which
                // the OK handler then exempts from the duplicate check.
                this.m_stampControl = i_stampControl;
                this.initializeStampNameList();
            }
            else
            {
                ArgumentException ae = new ArgumentException("スタンプ情報が不正です");
                CDtDefines.LOGGER.LogError("{0}", ae.Message);
                throw ae;
            }
        }

        /// <summary>
        /// このスタンプ編集ダイアログで作成したスタンプ設定情報を取得します。
        /// </summary>
        /// <returns>スタンプ設定情報</returns>
        [CLSCompliant(false)]
        public CDtAbstractAnnotationSettings GetStampSettings()
        {
            // Returns null when no kind radio button is checked. Text kinds return the settings
            // built from the current view model, and the image kind returns settings carrying the
            // chosen file.
            CDtAbstractAnnotationSettings result = null;

            // All three text kinds share getTextStampSettings, which picks the horizontal or
            // vertical type from the current view model's direction.
            if ((TextStampRadioButton.IsChecked == true)
                || (DateTextStampRadioButton.IsChecked == true)
                || (NameTextStampRadioButton.IsChecked == true))
            {
                result = this.getTextStampSettings();
            }
            else if (ImageStampRadioButton.IsChecked == true)
            {
                // プレビュー中にページ移動などでスタンプデータが変わる場合があるので、
                // UI変更前のスタンプデータを参照する
                CDtImageAnnotationSettings imageSetting = null;
                // After Initialize, m_beforeStampData is non-null only once
                // PrepareStampEditAndSave has run, so that path rebuilds the image settings from
                // the stored stamp. A PrepareStampEdit dialog clones its saved settings, and an
                // adding dialog starts from new settings.
                if (this.m_beforeStampData != null)
                {
                    imageSetting = new CDtImageAnnotationSettings(AnnotationTypes.Image);
                    CDtUserStampDataUtility.ReflectImageStampData(this.m_beforeStampData, true, false, m_temporaryPath, imageSetting);
                }
                else
                {
                    var originalData = this.m_beforeStampSettings as CDtImageAnnotationSettings;
                    if (originalData != null)
                    {
                        // The clone keeps the caller's settings object unchanged while SourceFile
                        // is overwritten below.
                        imageSetting = originalData.Clone();
                    }
                    else
                    {
                        imageSetting = new CDtImageAnnotationSettings(AnnotationTypes.Image);
                    }
                }
                // 編集画面で指定された画像ファイルで上書きする
                imageSetting.SourceFile = m_stampDialogViewModel.BitmapStampViewMode.ImageFilePath;
                result = imageSetting;
            }

            return result;
        }
        #region IDisposeの実装
        /// <summary>
        /// リソース解放を実行します。
        /// </summary>
        public void Dispose()
        {
            // Dispose can be called more than once: the m_disposed flag, checked under the lock,
            // makes any later call return at once.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// リソース解放を実行します。
        /// </summary>
        /// <param name="bDispose">マネージリソース解放が必要な時は"true"</param>
        protected virtual void Dispose(bool bDispose)
        {
            // The lock and the flag together ensure that concurrent or repeated calls release the
            // two owned objects only once.
            lock (this)
            {
                // 解放処理済みならば処理終了
                if (m_disposed == true)
                {
                    return;
                }

                // Both owned objects are released and their fields set to null.
                if (this.m_textStampPreviewThreadManager != null)
                {
                    this.m_textStampPreviewThreadManager.Dispose();
                    this.m_textStampPreviewThreadManager = null;
                }

                if (this.m_imageCheckEvent != null)
                {
                    // Nulling the event matters: executeUpdatePreview, updateImagePreview and
                    // checkImageAvailableCallBackHandler all test it for null and then skip
                    // waiting, resetting or signalling.
                    this.m_imageCheckEvent.Close();
                    this.m_imageCheckEvent = null;
                }

                // 解放済みフラグ更新
                m_disposed = true;
            }
        }
        #endregion
        #endregion
        #region プライベートメソッド
        /// <summary>
        /// ViewModelのプロパティ変更時の処理を行います。
        /// </summary>
        /// <param name="sender">送信元オブジェクト</param>
        /// <param name="e">イベント情報</param>
        private void stampDialogViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property changes whose sender is not a CDtViewModelBase are ignored.
            if (!(sender is CDtViewModelBase))
            {
                return;
            }

            // CurrentViewModel switches the tab and refreshes the preview. UpdatePreview refreshes
            // it without saving. StampDirection only cancels any asynchronous text preview in
            // progress, so a render started for the old direction is not carried on.
            switch (e.PropertyName)
            {
                case "CurrentViewModel":
                    this.changeTab();
                    break;
                case "UpdatePreview":
                    this.userUnAcceptanceAndUpdatePreview();
                    break;
                case "StampDirection":
                    this.m_textStampPreviewThreadManager.Cancel();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// ユーザ確認なしでプレビューを更新します。
        /// </summary>
        private void userUnAcceptanceAndUpdatePreview()
        {
            try
            {
                // Clearing m_isUpdateForUserAcceptance first makes this refresh display-only:
                // updateTextPreview and the image callback save and close only when the flag is
                // true. The listed exceptions are swallowed, so a bad path just leaves an empty
                // preview; for example, updateImagePreview throws FileNotFoundException for an
                // empty image path. Other exception types still propagate.
                this.m_isUpdateForUserAcceptance = false;
                this.updatePreview();
            }
            // プレビューが表示できない場合は何もしない
            catch (ArgumentException)
            {
            }
            catch (NotSupportedException)
            {
            }
            catch (DirectoryNotFoundException)
            {
            }
            catch (FileNotFoundException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
            catch (PathTooLongException)
            {
            }
            catch (UriFormatException)
            {
            }
        }

        /// <summary>
        /// 選択されているスタンプ種類のタブに切り替えます。
        /// </summary>
        private void changeTab()
        {
            // Any text preview still running is cancelled before the tab changes. The index stays
            // 0 if no kind button is checked, and the new tab is then previewed without saving.
            this.m_textStampPreviewThreadManager.Cancel();

            int index = 0;
            if (this.DateTextStampRadioButton.IsChecked == true)
            {
                index = this.EditStampTab.Items.IndexOf(this.EditDateItem);
            }
            else if (this.NameTextStampRadioButton.IsChecked == true)
            {
                index = this.EditStampTab.Items.IndexOf(this.EditNameItem);
            }
            else if (this.TextStampRadioButton.IsChecked == true)
            {
                index = this.EditStampTab.Items.IndexOf(this.EditTextItem);
            }
            else if (this.ImageStampRadioButton.IsChecked == true)
            {
                index = this.EditStampTab.Items.IndexOf(this.EditImageItem);
            }

            this.EditStampTab.SelectedIndex = index;
            this.userUnAcceptanceAndUpdatePreview();
        }

        /// <summary>
        /// テキスト系スタンプのラジオボタンがチェックされた時の処理を行います。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void textStampRadioButton_CheckedHandler(object sender, RoutedEventArgs e)
        {
            // 画像チェック中はタブの切り替えを待つ
            if (this.m_paneGard != null)
            {
                // While the guard is shown, an image availability check is running. Instead of
                // switching now, the request is recorded and the Checked event is marked handled;
                // checkImageAvailableCallBackHandler performs the changeTab once the check
                // finishes.
                this.m_isWaitingTabChange = true;
                e.Handled = true;
            }
        }

        /// <summary>
        /// 画像スタンプのラジオボタンがチェックされた時の処理を行います。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void bmpStampRadioButton_CheckedHandler(object sender, RoutedEventArgs e)
        {
            // Choosing the image kind switches the tab immediately, and the resulting preview
            // starts a new availability check for the current file path.
            this.changeTab();
        }

        /// <summary>
        /// 登録するStampデータをViewModelから作成します。
        /// </summary>
        /// <param name="i_stampType">スタンプ種類</param>
        /// <returns>創出されたスタンプデータ</returns>
        private CDtStampData createStampData(Stamps i_stampType)
        {
            // Builds storable stamp data from the current view model: first the given Stamps value
            // and the resolved name, then the text or image fields. If no kind button is checked,
            // only those first two fields are set.
            CDtStampData result = new CDtStampData();

            result.Stamp = i_stampType;
            result.Name = this.getStampName();
            
            // スタンプスタイルにより保存するスタンプデータの生成処理を変える
            if ((this.TextStampRadioButton.IsChecked == true) ||
                (this.DateTextStampRadioButton.IsChecked == true) ||
                (this.NameTextStampRadioButton.IsChecked == true))
            {
                this.createTextStampData(result);
            }
            else if (this.ImageStampRadioButton.IsChecked == true)
            {
                this.createImageStampData(result);
            }
            return result;
        }

        /// <summary>
        /// テキストスタンプで保存するスタンプデータを作成します。（スタンプデータの作成共通部分）
        /// </summary>
        /// <param name="io_stampData">スタンプデータ（ReadWrite）</param>
        private void createTextStampData(CDtStampData io_stampData)
        {
            // 変数宣言
            decimal opacity;

            // StatmpTypeの設定（テキスト or 日付印 or 指名印）
            if (this.TextStampRadioButton.IsChecked == true)
            {
                // The three text kinds map onto StampTypes values. This stored type is what
                // isStampEdited and PrepareStampEditAndSave later use to tell the kinds apart.
                io_stampData.StampType = StampTypes.TextStamp;
            }
            else if (this.DateTextStampRadioButton.IsChecked == true)
            {
                io_stampData.StampType = StampTypes.DateSealStamp;
            }
            else if (this.NameTextStampRadioButton.IsChecked == true)
            {
                io_stampData.StampType = StampTypes.NameSealStamp;
            }

            // 不透明度の設定
            opacity = decimal.One - new Decimal(this.m_stampDialogViewModel.CurrentViewModel.Transparency / 100d);
            // Opacity is one minus the transparency percentage, computed in decimal and then
            // converted back: Transparency 30 gives 1 - 0.3 = 0.7, and 0 gives full opacity 1.
            io_stampData.Opacity = System.Convert.ToDouble(opacity);

            // StampIDの設定（無し）
            io_stampData.StampID = string.Empty;

            // StampBlockDataの設定
            io_stampData.StampBlockData.Clear();
            // Exactly three blocks are created in fixed positions, each with its own font object:
            // 0 is the upper text, 1 the middle date block and 2 the lower text. The
            // trailing-block pass at the end of this method may remove some of them again.
            CDtStampBlockData blockData = new CDtStampBlockData();
            blockData.FontData = new CDtStampFontData();
            io_stampData.StampBlockData.Add(blockData);     // 上の行

            blockData = new CDtStampBlockData();
            blockData.FontData = new CDtStampFontData();
            io_stampData.StampBlockData.Add(blockData);     // 固定行

            blockData = new CDtStampBlockData();
            blockData.FontData = new CDtStampFontData();
            io_stampData.StampBlockData.Add(blockData);     // 下の行

            // （上の行）
            io_stampData.StampBlockData[0].IsUse = this.m_stampDialogViewModel.CurrentViewModel.UseUpper.Value;
            // （固定行）
            io_stampData.StampBlockData[1].IsUse = this.m_stampDialogViewModel.CurrentViewModel.UseDate.Value;
            // （下の行）
            io_stampData.StampBlockData[2].IsUse = this.m_stampDialogViewModel.CurrentViewModel.UseLower.Value;
            // Type, text and alignment are filled only for blocks in use; an unused block keeps
            // the defaults of a new CDtStampBlockData plus its IsUse flag. UseUpper, UseDate and
            // UseLower are read through .Value, so they must hold a value here.
            if (this.m_stampDialogViewModel.CurrentViewModel.UseUpper.Value)
            {
                io_stampData.StampBlockData[0].BlockType = DtStampBlockType.TextBlock;
                io_stampData.StampBlockData[0].Text = this.m_stampDialogViewModel.CurrentViewModel.UpperText;
                io_stampData.StampBlockData[0].Align = this.convertTextStampAlignment(
                    this.m_stampDialogViewModel.CurrentViewModel.UpperBlockViewModel.TextAlignment);
            }
            // The middle block is stored as a rectangle block holding the current date text.
            // DateData is cloned from the view model whether or not this block is used, so the
            // date formats are kept even when the middle block is switched off.
            if (this.m_stampDialogViewModel.CurrentViewModel.UseDate.Value)
            {
                io_stampData.StampBlockData[1].BlockType = DtStampBlockType.RectangleBlock;
                io_stampData.StampBlockData[1].Text = this.m_stampDialogViewModel.CurrentViewModel.DateText;
                io_stampData.StampBlockData[1].Align = this.convertTextStampAlignment(
                    this.m_stampDialogViewModel.CurrentViewModel.MiddleBlockViewModel.TextAlignment);
                
            }
            // 日付設定を代入
            io_stampData.DateData = this.m_stampDialogViewModel.CurrentViewModel.DateSettings.Clone();
            if (this.m_stampDialogViewModel.CurrentViewModel.UseLower.Value)
            {
                io_stampData.StampBlockData[2].BlockType = DtStampBlockType.TextBlock;
                io_stampData.StampBlockData[2].Text = this.m_stampDialogViewModel.CurrentViewModel.LowerText;
                io_stampData.StampBlockData[2].Align = this.convertTextStampAlignment(
                    this.m_stampDialogViewModel.CurrentViewModel.LowerBlockViewModel.TextAlignment);
            }

            // 外周線の種類
            switch (this.m_stampDialogViewModel.CurrentViewModel.StampBoxType)
            {
                // Box types map one to one onto StampBoxes; None and any value not listed store no
                // box.
                case StampBoxTypes.Round:
                    io_stampData.StampShapeData.Box = StampBoxes.Round;
                    break;
                case StampBoxTypes.Oval:
                    io_stampData.StampShapeData.Box = StampBoxes.Oval;
                    break;
                case StampBoxTypes.RoundSquare:
                    io_stampData.StampShapeData.Box = StampBoxes.RoundSquare;
                    break;
                case StampBoxTypes.Square:
                    io_stampData.StampShapeData.Box = StampBoxes.Square;
                    break;
                case StampBoxTypes.None:
                default:
                    io_stampData.StampShapeData.Box = StampBoxes.None;
                    break;
            }

            // 外周線と内部色
            io_stampData.StampShapeData.Background = this.m_stampDialogViewModel.CurrentViewModel.BaseColor;
            
            // 外周線の横幅と縦幅
            if (this.m_stampDialogViewModel.CurrentViewModel.StampSizeType == DtTextStampSizings.SpecifiedFontSize)
            {
                // With SpecifiedFontSize sizing, the box is stored as 0 by 0. A Round box uses the
                // vertical size for both sides, so a vertical size of 20 stores a 20 by 20 box
                // after conversion to points. Other shapes store the horizontal and vertical sizes
                // separately.
                io_stampData.StampShapeData.BoxWidth = 0;
                io_stampData.StampShapeData.BoxHeight = 0;
            }
            else if (this.m_stampDialogViewModel.CurrentViewModel.StampBoxType == StampBoxTypes.Round)
            {
                io_stampData.StampShapeData.BoxWidth = 
                    this.m_stampDialogViewModel.CurrentViewModel.ConvertToPoint(this.m_stampDialogViewModel.CurrentViewModel.StampSizeVertical);
                io_stampData.StampShapeData.BoxHeight = 
                    this.m_stampDialogViewModel.CurrentViewModel.ConvertToPoint(this.m_stampDialogViewModel.CurrentViewModel.StampSizeVertical);
            }
            else
            {
                io_stampData.StampShapeData.BoxWidth =
                    this.m_stampDialogViewModel.CurrentViewModel.ConvertToPoint(this.m_stampDialogViewModel.CurrentViewModel.StampSizeHorizontal);
                io_stampData.StampShapeData.BoxHeight =
                    this.m_stampDialogViewModel.CurrentViewModel.ConvertToPoint(this.m_stampDialogViewModel.CurrentViewModel.StampSizeVertical);
            }
            
            // パディングの横幅と縦幅
            if (this.m_stampDialogViewModel.CurrentViewModel.StampBoxType == StampBoxTypes.None)
            {
                // Padding follows the same pattern: no box means no padding, a Round box uses the
                // top-bottom padding on every side, and other shapes keep left-right and
                // top-bottom padding apart.
                io_stampData.StampShapeData.PaddingLeftRight = 0;
                io_stampData.StampShapeData.PaddingTopBottom = 0;
            }
            else if (this.m_stampDialogViewModel.CurrentViewModel.StampBoxType == StampBoxTypes.Round)
            {
                io_stampData.StampShapeData.PaddingLeftRight =
                    this.m_stampDialogViewModel.CurrentViewModel.ConvertToPoint(this.m_stampDialogViewModel.CurrentViewModel.PaddingTopBottom);
                io_stampData.StampShapeData.PaddingTopBottom =
                    this.m_stampDialogViewModel.CurrentViewModel.ConvertToPoint(this.m_stampDialogViewModel.CurrentViewModel.PaddingTopBottom);
            }
            else
            {
                io_stampData.StampShapeData.PaddingLeftRight =
                    this.m_stampDialogViewModel.CurrentViewModel.ConvertToPoint(this.m_stampDialogViewModel.CurrentViewModel.PaddingLeftRight);
                io_stampData.StampShapeData.PaddingTopBottom =
                    this.m_stampDialogViewModel.CurrentViewModel.ConvertToPoint(this.m_stampDialogViewModel.CurrentViewModel.PaddingTopBottom);
            }

            // 文字方向
            io_stampData.TextOrientation = this.m_stampDialogViewModel.CurrentViewModel.StampDirection;

            // フォントデータ
            this.createStampFontData(io_stampData);

            // 末尾の未使用ブロックを削除する（先頭のブロックは残す）
            for (int blockCount = io_stampData.StampBlockData.Count - 1; 0 <= blockCount; blockCount--)
            {
                // Walks back from the last block and removes unused blocks until it meets one in
                // use; block 0 is never removed. In use, unused, unused keeps block 0 only;
                // unused, in use, unused keeps blocks 0 and 1; all unused keeps block 0 alone.
                // Font data was written before this pass, so the indices still matched the upper,
                // middle and lower view models at that point.
                if (io_stampData.StampBlockData[blockCount].IsUse)
                {
                    break;
                }
                else if (blockCount != 0)
                {
                    io_stampData.StampBlockData.RemoveAt(blockCount);
                }
            }
        }

        /// <summary>
        /// 画像スタンプで保存するスタンプデータを作成します。
        /// </summary>
        /// <param name="io_stampData">スタンプデータ（ReadWrite）</param>
        private void createImageStampData(CDtStampData io_stampData)
        {
            // 変数宣言
            decimal opacity;

            // StampTypeの設定
            io_stampData.StampType = StampTypes.ImageStamp;

            // ImageSourceの設定
            io_stampData.ImageSource = m_stampDialogViewModel.BitmapStampViewMode.ImageFilePath;

            // 不透明度の設定
            opacity = decimal.One - new Decimal(m_stampDialogViewModel.BitmapStampViewMode.Transparency / 100d);
            // Same transparency-to-opacity conversion as for text stamps, taken from the image
            // view model. ImageSource keeps the file path exactly as the user entered it.
            io_stampData.Opacity = System.Convert.ToDouble(opacity);
        }

        /// <summary>
        /// ブロック毎の文字行揃え方向を変換する
        /// </summary>
        /// <param name="i_textStampAlignment">水平方向揃え</param>
        /// <returns>ブロック毎の文字列揃え方向</returns>
        private DtStampAlignType convertTextStampAlignment(DtTextStampAlignment i_textStampAlignment)
        {
            DtStampAlignType alignType = DtStampAlignType.Left;

            DtTextStampAlignment tempTextStampAlignment = i_textStampAlignment;
            // An unset alignment (None) depends on direction: vertical stamps centre, others
            // align left. Values not listed below map to Left.
            if (tempTextStampAlignment == DtTextStampAlignment.None)
            {
                if (this.m_stampDialogViewModel.CurrentViewModel.StampDirection == DtTextOrientation.Vertical)
                {
                    tempTextStampAlignment = DtTextStampAlignment.Center;
                }
                else
                {
                    tempTextStampAlignment = DtTextStampAlignment.Left;
                }
            }

            // Each named alignment maps to the DtStampAlignType value of the same name, including
            // Top and Bottom. None has already been resolved above, so the None case here only
            // matters for values outside the list.
            switch (tempTextStampAlignment)
            {
                case DtTextStampAlignment.Left:
                    alignType = DtStampAlignType.Left;
                    break;
                case DtTextStampAlignment.Right:
                    alignType = DtStampAlignType.Right;
                    break;
                case DtTextStampAlignment.Center:
                    alignType = DtStampAlignType.Center;
                    break;
                case DtTextStampAlignment.Top:
                    alignType = DtStampAlignType.Top;
                    break;
                case DtTextStampAlignment.Bottom:
                    alignType = DtStampAlignType.Bottom;
                    break;

                case DtTextStampAlignment.None:
                default:
                    alignType = DtStampAlignType.Left;
                    break;
            }

            return alignType;
        }

        /// <summary>
        /// フォント情報を作成する
        /// </summary>
        /// <param name="i_stampData">スタンプ情報</param>
        private void createStampFontData(CDtStampData i_stampData)
        {
            // The first pass only decides whether any block is in use. The second pass writes one
            // fresh font object for each used block, pairing index 0, 1 and 2 with the upper,
            // middle and lower block view models.
            bool isUse = false;

            // 使用するブロックがあるかどうかを判定する
            foreach (CDtStampBlockData blockData in i_stampData.StampBlockData)
            {
                if (blockData.IsUse)
                {
                    isUse = true;
                    break;
                }
            }

            if (isUse)
            {
                // 使用フォントデータを書き込む
                for (int blockIndex = 0; blockIndex < i_stampData.StampBlockData.Count; blockIndex++)
                {
                    if (i_stampData.StampBlockData[blockIndex].IsUse)
                    {
                        CDtStampBlockViewModel blockViewModel = null;

                        switch (blockIndex)
                        {
                            case 0:
                                // The block view model is cloned before its values are read.
                                // createTextStampData creates exactly three blocks, so only
                                // indices 0 to 2 reach this switch.
                                blockViewModel = m_stampDialogViewModel.CurrentViewModel.UpperBlockViewModel.Clone();
                                break;
                            case 1:
                                blockViewModel = m_stampDialogViewModel.CurrentViewModel.MiddleBlockViewModel.Clone();
                                break;
                            case 2:
                                blockViewModel = m_stampDialogViewModel.CurrentViewModel.LowerBlockViewModel.Clone();
                                break;

                            default:
                                break;
                        }

                        i_stampData.StampBlockData[blockIndex].FontData = new CDtStampFontData();
                        i_stampData.StampBlockData[blockIndex].FontData.FontFamily = blockViewModel.FontFamily;
                        i_stampData.StampBlockData[blockIndex].FontData.Win32FontFamilyString = blockViewModel.FontName;
                        // FontSize is stored as text in the invariant culture, so 10.5 is written
                        // as "10.5" even where the current culture uses a decimal comma.
                        i_stampData.StampBlockData[blockIndex].FontData.FontSize = blockViewModel.FontSize.ToString(CultureInfo.InvariantCulture);
                        i_stampData.StampBlockData[blockIndex].FontData.FontStretch = blockViewModel.FontStretch;
                        i_stampData.StampBlockData[blockIndex].FontData.StampFontStyle = CDtStampDialogUtility.GetStampFontStyles(
                            blockViewModel.IsBold, blockViewModel.IsItalic);
                        i_stampData.StampBlockData[blockIndex].FontData.Foreground = blockViewModel.Foreground;
                        i_stampData.StampBlockData[blockIndex].FontData.StampTextDecoration = CDtStampDialogUtility.GetStampTextDecorations(
                            blockViewModel.IsUnderline, blockViewModel.IsStrikethrough);
                        i_stampData.StampBlockData[blockIndex].FontData.LineSpacing = blockViewModel.LineSpacing;
                    }
                }
            }
            else
            {
                // 何れのブロックも使用しないなら、ブロック番号0にマージされたフォントデータを使用する
                var mergedFontData = this.m_stampDialogViewModel.CurrentViewModel.GetMergedBlockViewModel();

                // With no block in use the stamp still needs font data, so block 0, which
                // createTextStampData always keeps, receives the merged block view model's font.
                // The family is stored through FontFamilyString, taken from the family's Source.
                i_stampData.StampBlockData[0].FontData = new CDtStampFontData();
                i_stampData.StampBlockData[0].FontData.FontSize = mergedFontData.FontSize.ToString(CultureInfo.InvariantCulture);
                i_stampData.StampBlockData[0].FontData.FontFamilyString = mergedFontData.FontFamily.Source;
                i_stampData.StampBlockData[0].FontData.StampFontStyle = CDtStampDialogUtility.GetStampFontStyles(
                    mergedFontData.IsBold, mergedFontData.IsItalic);
                i_stampData.StampBlockData[0].FontData.Foreground = mergedFontData.Foreground;
                i_stampData.StampBlockData[0].FontData.StampTextDecoration = CDtStampDialogUtility.GetStampTextDecorations(
                    mergedFontData.IsUnderline, mergedFontData.IsStrikethrough);
                i_stampData.StampBlockData[0].FontData.FontStretch = mergedFontData.FontStretch;
                i_stampData.StampBlockData[0].FontData.Win32FontFamilyString = mergedFontData.FontName;
                i_stampData.StampBlockData[0].FontData.LineSpacing = mergedFontData.LineSpacing;
            }
        }

        /// <summary>
        /// 編集された情報を元に、選択されているスタンプ種類用の注釈情報を取得する。   
        /// </summary>
        /// <returns>リッチテキストスタンプ用情報（横用スタンプ設定情報 または 縦用スタンプ設定情報）</returns>
        private CDtTextStampAnnotationSettings getTextStampSettings()
        {
            // Returns null for an image view model. The annotation type follows the current
            // direction, so switching direction in the dialog turns a horizontal stamp into a
            // vertical one and the reverse.
            CDtTextStampAnnotationSettings data = null;

            // 画像スタンプ以外の場合のみ作成する
            if (this.m_stampDialogViewModel.CurrentViewModel.StampType != StampTypes.ImageStamp)
            {
                AnnotationTypes annotationType = AnnotationTypes.HorizontalTextStampV410;
                if (this.m_stampDialogViewModel.CurrentViewModel.StampDirection == DtTextOrientation.Vertical)
                {
                    annotationType = AnnotationTypes.VerticalTextStampV410;
                }

                CDtTextStampAnnotationSettings originalData = null;
                CDtTextStampAnnotationSettings beforeData = null;
                // beforeData is the saved settings when there are any, otherwise fresh settings of
                // the type computed above.
                if (this.m_beforeStampSettings == null)
                {
                    beforeData = new CDtTextStampAnnotationSettings(annotationType);
                }
                else
                {
                    beforeData = this.m_beforeStampSettings as CDtTextStampAnnotationSettings;
                }

                // originalData is the object that receives the edits. In EditingAndSave it is
                // rebuilt from the stored stamp on each call, in Editing it is a fresh clone of
                // the saved settings, and when adding it is new. Because each call starts over,
                // m_beforeStampSettings keeps its content across repeated previews.
                if (this.m_stampEditMode.Equals(DtStampEditMode.EditingAndSave))
                {
                    originalData = new CDtTextStampAnnotationSettings(beforeData.AnnotationType);
                    CDtUserStampDataUtility.ReflectTextStampData(this.m_beforeStampData, false, this.m_temporaryPath, originalData);
                }
                else if (this.m_stampEditMode.Equals(DtStampEditMode.Editing))
                {
                    originalData = beforeData.Clone();
                }
                else
                {
                    originalData = new CDtTextStampAnnotationSettings(annotationType);
                }

                // ReflectTextStampSettings writes the current view model's values into
                // originalData, with beforeData passed alongside, and the filled object is
                // returned as the result.
                this.m_stampDialogViewModel.CurrentViewModel.ReflectTextStampSettings(beforeData, originalData);

                data = originalData;
            }

            return data;
        }

        /// <summary>
        /// ブロック使用可否フラグと文字列からブロックのTextデータを生成する。
        /// </summary>
        /// <param name="i_beforeBlockSetting">変更前のブロック</param>
        /// <param name="i_isUse">ブロック使用可否フラグ()</param>
        /// <param name="i_text">文字列</param>
        /// <returns></returns>
        private static string getBlockText(CDtStampBlockSetting i_beforeBlockSetting, bool? i_isUse, string i_text)
        {
            string blockText = null;
            bool bEquals = false;

            // CDtStampBlockSetting を引数に持つ場合、 is_useフラグ・textデータを比較して編集が行われていない場合
            // はnullを返す。
            bool? isUseBefore = false;
            string textBefore = null;

            if (i_beforeBlockSetting != null)
            {
                isUseBefore = i_beforeBlockSetting.IsUse;
                textBefore = i_beforeBlockSetting.Text;
            }

            if ((isUseBefore == i_isUse) && (textBefore == null) && (i_text.Length == 0))
            {
                bEquals = true;
            }

            if (bEquals)
            {
                blockText = null;
            }
            // 変更データがある場合はスタンプデータを作成する
            else
            {
                // ブロック作成
                if (i_isUse == true)
                {
                    blockText = i_text;
                }
                else
                {
                    blockText = string.Empty;
                }
            }

            return blockText;
        }

        /// <summary>
        /// ブロック使用可否フラグと日付データからブロックのTextデータを生成する。
        /// </summary>
        /// <param name="i_dateData">日付情報</param>
        /// <param name="i_isUse">ブロック使用可否フラグ()</param>
        /// <returns></returns>
        private static string getBlockText(CDtDateSettingsData i_dateData, bool? i_isUse)
        {
            string blockText = null;

            // ブロック作成
            if (i_isUse == true)
            {
                if (i_dateData != null)
                {
                    // nullが存在した時のみ、nullを返す。
                    if (i_dateData.Date.HasValue && i_dateData.Time.HasValue && i_dateData.Calendar != null &&
                        i_dateData.Culture != null && i_dateData.DateFormat != null &&
                        i_dateData.AMDesignator != null && i_dateData.PMDesignator != null)
                    {
                        blockText = i_dateData.GetDateString();
                    }
                    else
                    {
                        blockText = null;
                    }
                }
                else
                {
                    blockText = String.Empty;
                }
            }
            else
            {
                blockText = String.Empty;
            }

            return blockText;
        }

        /// <summary>
        /// スタンプ名登録リストにスタンプ名が登録可能か
        /// 既に使用されているスタンプ名と重複しないかチェックする
        /// </summary>
        /// <returns></returns>
        private bool isEnabledStampName()
        {
            bool result = true;

            if (string.IsNullOrEmpty(this.StampNameTextBox.Text))
            {
                result = string.IsNullOrEmpty(this.getStampName());
            }

            return result;
        }

        /// <summary>
        /// 名前テキストボックスに格納されている名前記入
        /// 名前テキストボックスに文字列がない場合、上部にテキストのある印影ならば上部テキスト取得
        /// </summary>
        /// <returns>スタンプ登録用の名前</returns>
        private string getStampName()
        {
            // The typed name comes first. When it is empty, the first non-empty line of the upper
            // text is used, unless the upper block is off or its text still equals this kind's
            // sample text. Text stamps and date seals then try the lower text in the same way, and
            // the result is cut to the text box's MaxLength.
            string result = string.Empty;
            result = this.StampNameTextBox.Text;
            int maxLength = StampNameTextBox.MaxLength;

            string sample = getDefaultUpperSampleString();

            if (string.IsNullOrEmpty(result))
            {
                if (m_stampDialogViewModel.CurrentViewModel.UseUpper == true
                    && !string.IsNullOrEmpty(m_stampDialogViewModel.CurrentViewModel.UpperText)
                    && !m_stampDialogViewModel.CurrentViewModel.UpperText.Equals(sample))
                {
                    // Splitting on the platform newline with empty entries removed skips leading
                    // blank lines, so upper text of a blank line, then "Sales", then "Dept" yields
                    // the name "Sales".
                    string[] text = m_stampDialogViewModel.CurrentViewModel.UpperText.Split(new string[] {Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries);
                    if (text.Length > 0)
                    {
                        result = text[0];
                    }                    
                }
            }

            // 上部テキストから取得できない場合は下部テキストから取得する
            if (this.TextStampRadioButton.IsChecked == true || this.DateTextStampRadioButton.IsChecked == true)
            {
                // Name seals skip this fallback. Only text stamps and date seals have a lower
                // sample text to compare with, and an untouched sample is never used as a name.
                sample = getDefaultLowerSampleString();
                if (string.IsNullOrEmpty(result) && (m_stampDialogViewModel.CurrentViewModel.UseLower == true)
                    && !string.IsNullOrEmpty(m_stampDialogViewModel.CurrentViewModel.LowerText)
                    && !m_stampDialogViewModel.CurrentViewModel.LowerText.Equals(sample))
                {
                    string[] text = m_stampDialogViewModel.CurrentViewModel.LowerText.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    if (text.Length > 0)
                    {
                        result = text[0];
                    }
                }
            }

            // 最大文字数チェック
            if (!string.IsNullOrEmpty(result) && result.Length > maxLength)
            {
                // Truncation counts text elements, so a surrogate pair or combining sequence is
                // never split. With MaxLength 10 and a name whose tenth element is a surrogate
                // pair, the first ten elements are 11 chars long, so the loop drops to nine
                // elements and a 9-char name.
                StringInfo stringInfo = new StringInfo(result);
                for (int i = Math.Min(maxLength, stringInfo.LengthInTextElements); 0 < i; i--)
                {
                    string subString = stringInfo.SubstringByTextElements(0, i);
                    if (subString.Length <= maxLength)
                    {
                        result = subString;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 実体文字列が空の場合、上段の入力欄に入力される文字を取得する
        /// </summary>
        /// <returns></returns>
        public string getDefaultUpperSampleString()
        {
            // Returns the resource text the upper field shows for this kind, so getStampName can
            // tell untouched sample text from a real name. An image stamp, or a text stamp whose
            // direction is neither horizontal nor vertical, yields an empty string.
            string defaultSample = string.Empty;

            switch (m_stampDialogViewModel.CurrentViewModel.StampType)
            {
                case StampTypes.DateSealStamp:
                    defaultSample = FindResource("GL_ANO_1003_0004") as string;
                    break;
                case StampTypes.NameSealStamp:
                    defaultSample = FindResource("GL_ANO_1003_0007") as string;
                    break;
                case StampTypes.TextStamp:
                    // For text stamps the sample depends on direction, because horizontal and
                    // vertical stamps show different upper samples.
                    if (m_stampDialogViewModel.CurrentViewModel.StampDirection == DtTextOrientation.Horizontal)
                    {
                        defaultSample = FindResource("GL_ANO_1003_0001") as string;
                    }
                    else if (m_stampDialogViewModel.CurrentViewModel.StampDirection == DtTextOrientation.Vertical)
                    {
                        defaultSample = FindResource("GL_ANO_1003_0009") as string;
                    }
                    break;
            }

            return defaultSample;
        }

        /// <summary>
        /// 実体文字列が空の場合、下段の入力欄に入力される文字を取得する
        /// </summary>
        /// <returns></returns>
        public string getDefaultLowerSampleString()
        {
            // Only text stamps and date seals have a lower sample; every other kind returns an
            // empty string, which getStampName never reaches for them.
            string defaultSample = string.Empty;

            switch (m_stampDialogViewModel.CurrentViewModel.StampType)
            {
                case StampTypes.TextStamp:
                    if (m_stampDialogViewModel.CurrentViewModel.StampDirection == DtTextOrientation.Horizontal)
                    {
                        defaultSample = FindResource("GL_ANO_1003_0002") as string;
                    }
                    else if (m_stampDialogViewModel.CurrentViewModel.StampDirection == DtTextOrientation.Vertical)
                    {
                        defaultSample = FindResource("GL_ANO_1003_0010") as string;
                    }
                    break;
                case StampTypes.DateSealStamp:
                    defaultSample = FindResource("GL_ANO_1003_0005") as string;
                    break;
            }

            return defaultSample;
        }

        /// <summary>
        /// スタンプのサイズ設定値をチェックする
        /// </summary>
        /// <returns>設定値が正しいかどうか</returns>
        private bool checkBoxSettings()
        {
            // Validates the spin boxes of the edit control for the current text kind; the image
            // kind and any other type pass without a check.
            bool result = false;

            switch (this.m_stampDialogViewModel.CurrentViewModel.StampType)
            {
                case StampTypes.TextStamp:
                    // ValidateSpinBoxValue is asked of the control matching the current view
                    // model's StampType, not of the visible tab, and the two agree through
                    // changeTab.
                    result = this.EditText.ValidateSpinBoxValue();
                    break;
                case StampTypes.DateSealStamp:
                    result = this.EditDate.ValidateSpinBoxValue();
                    break;
                case StampTypes.NameSealStamp:
                    result = this.EditName.ValidateSpinBoxValue();
                    break;
                default:
                    result = true;
                    break;
            }

            return result;
        }

        /// <summary>
        /// スタンプの使用フォント名オブジェクトのチェック
        /// </summary>
        /// <returns>スタンプの使用フォント名オブジェクトの可否</returns>
        private bool checkEnabledFontName()
        {
            // The preview check always runs in save modes. In Editing mode it runs only when the
            // view model reports its font name as enabled. A failed check shows a message and
            // stops the OK handler.
            bool result = true;

            bool isCheck = true;
            if (!this.isSaveMode() && !this.m_stampDialogViewModel.CurrentViewModel.IsEnabledFontName())
            {
                // フォント名リストを参照する場合はnullでも正常に動作する。
                isCheck = false;
            }

            if (isCheck && !this.m_stampDialogViewModel.CurrentViewModel.CanUpdatePreview())
            {
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0091", "WANO81035");    // スタンプのプレビューが表示できません。
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 画像スタンプのスタンプ作成可否をチェック
        /// </summary>
        /// <returns></returns>
        private bool checkImageStampSetting()
        {
            // An empty path, a path that names a folder and a missing file each end with a message
            // and false. Each exception from the FileInfo constructor (invalid argument,
            // unsupported format, path too long) gets its own message id.
            bool result = true;

            bool isEmpty = string.IsNullOrEmpty(this.m_stampDialogViewModel.BitmapStampViewMode.ImageFilePath);
            bool isExist = false;

            if (!isEmpty)
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(this.m_stampDialogViewModel.BitmapStampViewMode.ImageFilePath);
                    isExist = fileInfo.Exists;
                }
                catch (ArgumentException)
                {
                    // These catches return straight away, so the existence checks below never see
                    // a path that FileInfo rejected.
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0010", "WANO81003");    // 次の画像ファイルを保存出来ません。
                    return false;
                }
                catch (NotSupportedException)
                {
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0010", "WANO81032");    // 次の画像ファイルを保存出来ません。
                    return false;
                }
                catch (PathTooLongException)
                {
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0010", "WANO81033");    // 次の画像ファイルを保存出来ません。
                    return false;
                }
            }

            if (!isExist)
            {
                bool isDirExist = false;
                if (!isEmpty)
                {
                    // DirectoryInfo is consulted only after the file check failed, to tell a
                    // folder path from a missing file: for an existing folder, FileInfo.Exists is
                    // false and DirectoryInfo.Exists is true.
                    var directryInfo = new DirectoryInfo(this.m_stampDialogViewModel.BitmapStampViewMode.ImageFilePath);
                    isDirExist = directryInfo.Exists;
                }

                if (isDirExist)
                {
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0011", "WANO81010");    // 次の対象パスは、ファイルパスでなくフォルダーのパスです。                                                          
                }
                else
                {
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0010", "WANO81004");    // 次の画像ファイルを保存できません。
                }
                result = false;
            }

            return result;
        }
        #region スタンプ登録、編集時にスタンプを保存するダイアログ
        /// <summary>
        /// OKボタンをクリックされた時の処理を行います。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void okButton_ClickHandler(object sender, RoutedEventArgs e)
        {
            // Checks run in a fixed order, and each failure shows one message and returns with the
            // dialog open: name, then size and font for text kinds, vertical-text support,
            // duplicates, then the image file or the final size sync, and only then the preview
            // that saves.
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("okButton_ClickHandler"));

            // スタンプ名チェック
            string stampName = this.getStampName();

            // スタンプ名が未入力の場合はエラーメッセージを表示する
            if (string.IsNullOrEmpty(stampName) && this.StampNameTextBox.IsEnabled)
            {
                // The empty-name check is skipped while the name box is disabled, which is the
                // case after PrepareStampEdit.
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0012", "WANO81012");    // スタンプ名を入力してください。
                return;
            }

            // テキスト系スタンプの場合はサイズ設定とフォントをチェックする
            if (this.ImageStampRadioButton.IsChecked == false)
            {
                // Size and font checks apply to text kinds only.
                if (!this.checkBoxSettings())
                {
                    return;
                }
                if (!this.checkEnabledFontName())
                {
                    return;
                }
            }

            // 縦字用＋V.UD系は他のOSで正常に表示出来ないので、登録を禁止する
            if (!this.m_stampDialogViewModel.CurrentViewModel.CanCreateVerticalText())
            {
                // 縦書きにはできません
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0112", "WANO81049");    
                return;
            }

            // スタンプ名が登録済みのスタンプ名と重複している場合はエラーメッセージを表示する
            foreach(var name in this.m_StampNameList)
            {
                // Names are compared with string.Equals, which is ordinal and case-sensitive, so
                // "Approved" and "approved" count as different. A match is allowed only in
                // EditingAndSave mode, and only for the stamp's own unchanged name.
                if (stampName.Equals(name))
                {
                    // スタンプ編集保存モードで、かつ、保存するスタンプ名と、元のスタンプ名が同一の場合はエラーメッセージを表示しない
                    if (!this.m_stampEditMode.Equals(DtStampEditMode.EditingAndSave)
                        || this.m_beforeStampData == null
                        || !stampName.Equals(this.m_beforeStampData.Name))
                    {
                        // The first conflicting name stops the handler, so the dialog stays open
                        // for a new name.
                        CDtShowMessageBox.ShowMessageBox("MG_ANO_0013", "WANO81013");    // スタンプ名が重複しています。
                        return;
                    }
                }
            }

            // 画像スタンプの場合
            if (this.ImageStampRadioButton.IsChecked == true)
            {
                // An image stamp needs an existing file path before anything is saved.
                if(!this.checkImageStampSetting())
                {
                    return;
                }
            }
            else
            {
                // スタンプの登録、保存モードなら、以下を処理する
                if (this.m_stampEditMode == DtStampEditMode.Adding || this.m_stampEditMode == DtStampEditMode.EditingAndSave)
                {
                    // プレビューで決まったスタンプのサイズとスタンプ内文字列のサイズを反映する
                    CDtTextStampInfo stampInfo = CDtAnnotationDrawerUtility.GetTextStampInfo(
                        CDtAnnotationDrawerUtility.CreateTextStampAnnotationDrawArgs(
                        getTextStampSettings(),
                        m_stampDialogViewModel.CurrentViewModel.PreviewMode,
                        SampleGrid.ActualWidth,
                        SampleGrid.ActualHeight));
                    
                    // In Adding and EditingAndSave modes the stamp is measured at the preview
                    // grid's current size, and the resulting box and font sizes are written back
                    // into the view model, so the saved data matches what the preview shows.
                    m_stampDialogViewModel.CurrentViewModel.UpdateStampSizeAndFontSize(stampInfo);
                }
            }
            // executeUpdatePreview is what finally saves and sets DialogResult, either through
            // updatePreview for text or through the image callback.
            executeUpdatePreview();
        }

         /// <summary>
        /// プレビュー更新処理を実行し、それから必要に応じて下記の(１)と(２)を実行する。
        /// (1)スタンプ保存処理を実行する。
        /// (2)OKボタンを押下したフラグの値にIsUpdateForUserAcceptanceをセットする。
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exceptionの内処理は各処理に依存するから")]
        private void executeUpdatePreview()
        {
            try
            {
                // 画像スタンプのチェック中はメソッドから抜けないように待機する
                if (this.m_imageCheckEvent != null)
                {
                    // m_imageCheckEvent is reset while an image availability check is pending and
                    // set by its callback. The loop waits 100 ms at a time and pumps the
                    // dispatcher between waits, so the dialog keeps processing messages. When no
                    // check is pending the event is signalled and WaitOne returns at once.
                    while (!this.m_imageCheckEvent.WaitOne(100))
                    {
                        this.doEvents();
                    }
                }

                // The flag is set before updatePreview, which makes this refresh the accepting
                // one. An exception from it, such as the FileNotFoundException for an empty image
                // path, is logged and shown through updatePreviewExceptionHandler instead of being
                // swallowed.
                this.m_isUpdateForUserAcceptance = true;
                this.updatePreview();
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                this.updatePreviewExceptionHandler(e);
            }
        }
        #endregion
        /// <summary>
        /// キャンセルボタンをクリックされた時の処理を行います。
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">イベント引数</param>
        private void cancelButton_ClickHandler(object sender, RoutedEventArgs e)
        {
            CDtDefines.LOGGER.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("cancelButton_ClickHandler"));

            // ぼかしがかかっている状態ならば、ぼかしを外してからウィンドウを閉じる
            if (this.m_paneGard != null)
            {
                // The guard has to be removed first, because window_Closing cancels any close
                // while m_paneGard is non-null.
                this.removeDialogGard();
            }
            this.Close();
        }

        /// <summary>
        /// ウィンドウローディング処理
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">ルーティングイベントの引数</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Mode None means no prepare method ran since construction or Initialize, so the
            // dialog refuses to load at all.
            if (this.m_stampEditMode.Equals(DtStampEditMode.None))
            {
                System.InvalidOperationException ie = new System.InvalidOperationException("準備処理が呼び出されていません");
                CDtDefines.LOGGER.LogError("{0}", ie.Message);
                throw ie;
            }

            // 画像スタンプの場合は画像スタンプのラジオボタンに、それ以外はテキストスタンプのラジオボタンにフォーカスを当てる
            if (this.ImageStampRadioButton.IsChecked == true)
            {
                // Keyboard focus starts on the image button for image stamps and on the text stamp
                // button for every text kind.
                this.ImageStampRadioButton.Focus();
            }
            else
            {
                this.TextStampRadioButton.Focus();
            }
            // The flag is cleared so the first preview is display-only. BeginInvoke queues
            // updatePreview to run after this handler returns, when IsLoaded is already true and
            // the grid has a size.
            this.m_isUpdateForUserAcceptance = false;
            //Dispacherのキューにプレビューを読み込む処理を格納
            Dispatcher.BeginInvoke(new Action(this.updatePreview));
        }

        /// <summary>
        /// ウィンドウクローズ処理
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">ルーティングイベントの引数</param>
        private void window_Closing(object sender, CancelEventArgs e)
        {
            if (this.m_paneGard != null)
            {
                // A close attempt while an image check is running is refused as long as the guard
                // is shown.
                e.Cancel = true;
                return;
            }

            // Before closing, the three text edit controls stop fixing values on lost focus and
            // stop warning, so focus leaving a spin box while the window closes raises no message.
            EditText.TransparencyBox.IsSuppressingFixValueOnLostFocus = true;
            EditText.FontSizeControl.ShowWarningMessage = false;
            EditText.ShowWarningMessage = false;

            EditDate.TransparencyBox.IsSuppressingFixValueOnLostFocus = true;
            EditDate.FontSizeControl.ShowWarningMessage = false;
            EditDate.ShowWarningMessage = false;

            EditName.TransparencyBox.IsSuppressingFixValueOnLostFocus = true;
            EditName.FontSizeControl.ShowWarningMessage = false;
            EditName.ShowWarningMessage = false;
        }

        /// <summary>
        /// ドキュメント再表示処理を暗黙的に行っているコントロールからのフォーカスロスト時に、警告メッセージを表示正常化します。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">ルーティングイベントの引数</param>
        private void ignoreWarningControl_LostFocus(object sender, RoutedEventArgs e)
        {
            // Restores warnings and lost-focus value fixing on all three text edit controls; the
            // PreviewMouseLeftButtonDown handler below turns them off again.
            EditText.TransparencyBox.IsSuppressingFixValueOnLostFocus = false;
            EditText.FontSizeControl.ShowWarningMessage = true;
            EditText.ShowWarningMessage = true;
            EditDate.TransparencyBox.IsSuppressingFixValueOnLostFocus = false;
            EditDate.FontSizeControl.ShowWarningMessage = true;
            EditDate.ShowWarningMessage = true;
            EditName.TransparencyBox.IsSuppressingFixValueOnLostFocus = false;
            EditName.FontSizeControl.ShowWarningMessage = true;
            EditName.ShowWarningMessage = true;
        }

        /// <summary>
        /// ドキュメント再表示処理を暗黙的に抑制しているコントロールからのフォーカスロスト時に、警告メッセージを非表示にします。
        /// </summary>
        /// <param name="sender">イベント発生元のオブジェクト</param>
        /// <param name="e">ルーティングイベントの引数</param>
        private void ignoreWarningControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only an enabled Control as sender turns the warnings off, so pressing on a disabled
            // control leaves them active. This happens in the tunnelling preview phase, before the
            // control's own mouse-down handling.
            Control bufBoxes = sender as Control;
            if ((bufBoxes != null) && (bufBoxes.IsEnabled))
            {
                EditText.TransparencyBox.IsSuppressingFixValueOnLostFocus = true;
                EditText.FontSizeControl.ShowWarningMessage = false;
                EditText.ShowWarningMessage = false;

                EditDate.TransparencyBox.IsSuppressingFixValueOnLostFocus = true;
                EditDate.FontSizeControl.ShowWarningMessage = false;
                EditDate.ShowWarningMessage = false;

                EditName.TransparencyBox.IsSuppressingFixValueOnLostFocus = true;
                EditName.FontSizeControl.ShowWarningMessage = false;
                EditName.ShowWarningMessage = false;
            }
        }
        #region 設定情報の反映
        /// <summary>
        /// 各スタンプ設定画面にスタンプ設定情報を設定します。
        /// </summary>
        /// <param name="i_settings">スタンプ設定情報</param>
        private void applySettingsToControls(CDtAbstractAnnotationSettings i_settings)
        {
            // 指定された注釈が、スタンプ設定情報であれば、下記の処理を行う
            if (i_settings != null)
            {
                
                // Null settings are ignored. The tab is chosen from the checked radio button, not
                // from the settings, so callers must check the right button first.
                int index = 0;

                switch (i_settings.AnnotationType)
                {
                    case AnnotationTypes.HorizontalTextStampV410:
                    case AnnotationTypes.VerticalTextStampV410:
                        // 日付スタンプ or 指名スタンプ or テキストスタンプの設定
                        CDtTextStampAnnotationSettings settings = i_settings as CDtTextStampAnnotationSettings;
                        CDtTextStampAnnotationSettings settingsData = null;
                        if (settings != null)
                        {
                            settingsData = settings.Clone();
                        }

                        if (settingsData == null)
                        {
                            break;
                        }
                        
                        // 該当するタブをデフォルトで開く
                        if (this.DateTextStampRadioButton.IsChecked == true)
                        {
                            index = this.EditStampTab.Items.IndexOf(this.EditDateItem);
                        }
                        else if (this.NameTextStampRadioButton.IsChecked == true)
                        {
                            index = this.EditStampTab.Items.IndexOf(this.EditNameItem);
                        }
                        else if (this.TextStampRadioButton.IsChecked == true)
                        {
                            index = this.EditStampTab.Items.IndexOf(this.EditTextItem);
                        }
                        else if (this.ImageStampRadioButton.IsChecked == true)
                        {
                            index = this.EditStampTab.Items.IndexOf(this.EditImageItem);
                        }

                        // The tab switch happens before the edit control is prepared, so the
                        // prepared control is the visible one whenever radio button and StampType
                        // agree.
                        this.EditStampTab.SelectedIndex = index;

                        // Text settings go to the edit control of their StampType, together with
                        // DateFormatManager and the current mode, so both must be set before this
                        // call. An Image StampType on text settings prepares nothing.
                        switch (settingsData.StampType)
                        {
                            // テキスト
                            case DtStampStyles.Text:
                                this.EditText.PrepareTextEdit(settingsData, this.DateFormatManager, this.m_stampEditMode);
                                break;

                            // 日付
                            case DtStampStyles.Date:
                                this.EditDate.PrepareTextEdit(settingsData, this.DateFormatManager, this.m_stampEditMode);
                                break;

                            // 署名
                            case DtStampStyles.Name:
                                this.EditName.PrepareTextEdit(settingsData, this.DateFormatManager, this.m_stampEditMode);
                                break;

                            default:
                                break;
                        }
                        break;

                    case AnnotationTypes.Image:
                        CDtImageAnnotationSettings bmpSettings = i_settings as CDtImageAnnotationSettings;
                        if (bmpSettings != null)
                        {
                            // Image settings are handed to EditImage without cloning.
                            this.EditImage.PrepareImageEdit(bmpSettings);
                        }
                        break;

                    default:
                        // Any other annotation type is logged and rejected with an exception.
                        ArgumentException ae = new ArgumentException("対象外注釈タイプの設定が指定されています");
                        CDtDefines.LOGGER.LogError("{0}", ae.Message);
                        throw ae;
                }
            }
        }

        /// <summary>
        /// スタンプファイル情報から、編集済みチェックリストを初期化する。
        /// </summary>
        private void initializeStampNameList()
        {
            try
            {
                // The list is rebuilt from scratch on each call. FindStampData starts the
                // enumeration and NextStampData returns stamps until null; Default stamps are
                // skipped, so a user stamp may reuse a default stamp's name.
                this.m_StampNameList.Clear();

                // スタンプファイルからスタンプ情報を全て取得する
                this.m_stampControl.FindStampData();
                CDtStampData currentStampData = this.m_stampControl.NextStampData();
                
                while (currentStampData != null)
                {
                    // それぞれのスタンプ情報からStampNameを取得し、リストに追加していく。
                    // ただし、標準スタンプはリストに追加しない。
                    if (currentStampData.Stamp != Stamps.Default)
                    {
                        // If access is denied part way, the catch below keeps the names already
                        // added, so the duplicate check then covers only the stamps read so far.
                        this.m_StampNameList.Add(currentStampData.Name);
                    }

                    // 次の取得
                    currentStampData = this.m_stampControl.NextStampData();
                }

            }
            catch (UnauthorizedAccessException)
            {
                // アクセス権が無い場合は何もしない
            }
        }

        /// <summary>
        /// プレビューを更新する。
        /// </summary>
        private void updatePreview()
        {
            //ローディングしていない場合はreturnする
            if (!this.IsLoaded)
            {
                // Before the window is loaded this does nothing, which lets the prepare methods
                // and early property changes run without rendering anything.
                return;
            }

            // プレビュー画面を更新
            if (this.ImageStampRadioButton.IsChecked == true)
            {
                // プレビュー画面を白紙にする。
                // テキストスタンプにフォーカスをあてた結果、画像スタンプのプレビューが残る時があるので、
                // 対策を行う。
                this.SampleGrid.Children.Clear();

                // The image picture itself is added later by checkImageAvailableCallBackHandler;
                // for text, updateStampPreviewCallback clears the grid instead.
                this.updateImagePreview();
            }
            else if (this.TextStampRadioButton.IsChecked == true ||
                     this.DateTextStampRadioButton.IsChecked == true ||
                     this.NameTextStampRadioButton.IsChecked == true)
            {
                // テキストスタンプのプレビューを更新する
                this.updateTextPreview();
            }
        }

        /// <summary>
        /// スタンプの種類により、出力用のプレビューを出力する。
        /// </summary>
        private void updateTextPreview()
        {
            // Text previews get a white background; updateImagePreview uses gray for images.
            this.SampleGrid.Background = Brushes.White;

            // プレビュー可能な場合のみプレビューを作成する
            if (this.canPreviewTextStamp() && this.m_stampDialogViewModel.CurrentViewModel.CanUpdatePreview())
            {
                // A preview needs both the saved settings to allow it and the view model to report
                // that it can update. The settings returned are freshly built, so the edits below
                // leave the stored settings alone.
                var textData = this.getTextStampSettings();

                if (textData != null)
                {
                    // プレビューで使用する日付を固定にするための処理(CDtTextStampAnnotationSettingsのDateDataが存在)
                    foreach (CDtStampBlockSetting blockSetting in textData.BlockSettingList)
                    {
                        // For a date block whose date is not fixed, the preview text is rebuilt
                        // from the view model's InitializeDateListDateTime, using the stamp's own
                        // format, culture, calendar and AM/PM markers. A null IsFixedTime leaves
                        // the block text as it is.
                        if (blockSetting.BlockType == DtBlockType.Date
                            && textData.DateData != null
                            && textData.DateData.IsFixedTime != null
                            && !(bool)textData.DateData.IsFixedTime)
                        {
                            blockSetting.Text = CDtDateSettingsData.GetDateString(
                                this.m_stampDialogViewModel.CurrentViewModel.InitializeDateListDateTime,
                                textData.DateData.DateFormat,
                                textData.DateData.Culture,
                                textData.DateData.Calendar,
                                textData.DateData.AMDesignator,
                                textData.DateData.PMDesignator);
                        }
                    }

                    // Horizontal stamps need one set of draw arguments. Vertical stamps need
                    // vertical arguments plus horizontal arguments for the inner text. All are
                    // sized to SampleGrid's actual size.
                    switch (textData.AnnotationType)
                    {
                        case AnnotationTypes.HorizontalTextStampV410:
                            CDtTextStampAnnotationDrawArgs textStampArgs = 
                                CDtAnnotationDrawerUtility.CreateTextStampAnnotationDrawArgs(
                                textData,
                                this.m_stampDialogViewModel.CurrentViewModel.PreviewMode,
                                this.SampleGrid.ActualWidth,
                                this.SampleGrid.ActualHeight);

                            var args = new CDtStampAsyncPreviewDrawArgs();
                            args.SetArgs(textStampArgs);

                            // The render runs through the thread manager and returns through
                            // updateStampPreviewCallback on this window's dispatcher.
                            this.m_textStampPreviewThreadManager.RunUpdateStampPreviewAsync(args);

                            break;

                        case AnnotationTypes.VerticalTextStampV410:
                            CDtVerticalTextStampAnnotationDrawArgs vTexsStampArgs =
                                CDtAnnotationDrawerUtility.CreateVerticalTextStampAnnotationDrawArgs(
                                textData,
                                this.m_stampDialogViewModel.CurrentViewModel.PreviewMode,
                                this.SampleGrid.ActualWidth,
                                this.SampleGrid.ActualHeight,false,false);
                            CDtTextStampAnnotationDrawArgs childTextStampArgs =
                                CDtAnnotationDrawerUtility.CreateTextStampAnnotationDrawArgs(
                                textData,
                                this.m_stampDialogViewModel.CurrentViewModel.PreviewMode,
                                this.SampleGrid.ActualWidth,
                                this.SampleGrid.ActualHeight);
                            var vArgs = new CDtVerticalStampAsyncPreviewDrawArgs();
                            vArgs.SetArgs(vTexsStampArgs, childTextStampArgs);

                            this.m_textStampPreviewThreadManager.RunUpdateStampPreviewAsync(vArgs);

                            break;

                        default:
                            break;
                    }
                }
            }

            // OKボタン押下によるプレビュー更新の場合は、保存してダイアログを閉じる
            if (this.m_isUpdateForUserAcceptance)
            {
                // This runs right after the asynchronous render was started, not after it
                // finished. In Editing mode the dialog closes with true at once; otherwise the
                // stamp is stored first.
                if (!this.isSaveMode())
                {
                    // Setting DialogResult on a window shown with ShowDialog closes it, so nothing
                    // after this runs for the dialog.
                    this.DialogResult = true;
                    return;
                }

                this.saveStampData();
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// スタンププレビューイメージ作成完了時のコールバック処理
        /// </summary>
        /// <param name="i_args">処理された引数</param>
        /// <param name="i_result">処理結果</param>
        private void updateStampPreviewCallback(CDtStampAsyncPreviewDrawArgs i_args, CDtStampPreviewImageResult i_result)
        {
            // The grid is cleared before anything else, so an error leaves it empty. A message
            // appears only for exactly FileNotFoundException or DirectoryNotFoundException, and
            // only during the accepting refresh.
            this.SampleGrid.Children.Clear();

            // 例外発生時メッセージを表示
            if (i_result.Exception != null)
            {
                if ((i_result.Exception.GetType() == typeof(FileNotFoundException) ||
                    i_result.Exception.GetType() == typeof(DirectoryNotFoundException)) &&
                    this.m_isUpdateForUserAcceptance)
                {
                    CDtShowMessageBox.ShowMessageBox("MG_ANO_0091", "WANO81029");
                }

                return;
            }

            // テキストスタンプの向きにより予想図の表示が異なる
            if (i_args != null)
            {
                // The direction stored in the draw arguments picks the horizontal or vertical
                // builder, not the dialog's current setting.
                if (i_args.TextStampDrawArgs.Direction == DtTextStampDirection.Horizontal)
                {
                    this.updateHorizontalStampPreview(i_args, i_result);
                }
                else
                {
                    this.updateVerticalStampPreview(i_args, i_result);
                }
            }
        }

        /// <summary>
        /// 横書きスタンプのプレビューを更新する。
        /// </summary>
        /// <param name="i_args">処理された引数</param>
        /// <param name="i_result">処理結果</param>
        private void updateHorizontalStampPreview(CDtStampAsyncPreviewDrawArgs i_args, CDtStampPreviewImageResult i_result)
        {
            // スタンプ情報の更新
            m_stampDialogViewModel.CurrentViewModel.UpdateStampSizeAndFontSize(i_result.TextStampInfo);

            // 横書きスタンプ描画
            UIElement bitmapImage = null;
            // The computed size and font size were pushed into the view model before drawing. A
            // missing font or image file during drawing is logged, and a message follows only
            // during the accepting refresh.
            bool isHorizontalStampImageFinded = false;

            try
            {
                // The builder's result is used only if it is a Grid; any other element type
                // becomes null and nothing is added.
                bitmapImage = CDtAnnotationDrawer.GetTextStampAnnotationUIElement(
                    i_args.TextStampDrawArgs, i_result.TextStampInfo) as Grid;
            }
            catch (FileNotFoundException fe)
            {
                CDtDefines.LOGGER.LogErrorException(fe);
                isHorizontalStampImageFinded = true;
            }
            catch (DirectoryNotFoundException de)
            {
                CDtDefines.LOGGER.LogErrorException(de);
                isHorizontalStampImageFinded = true;
            }

            if (isHorizontalStampImageFinded &&
                this.m_isUpdateForUserAcceptance)
            {
                CDtShowMessageBox.ShowMessageBox("MG_ANO_0091", "WANO81029");    // スタンプのプレビューが表示できません。
            }

            if (bitmapImage != null)
            {
                this.SampleGrid.Children.Add(bitmapImage);
            }

            this.SampleGrid.UpdateLayout();
        }

        /// <summary>
        /// 縦書きスタンプのプレビューを更新する。
        /// </summary>
        /// <param name="i_args">処理された引数</param>
        /// <param name="i_result">処理結果</param>
        private void updateVerticalStampPreview(CDtStampAsyncPreviewDrawArgs i_args, CDtStampPreviewImageResult i_result)
        {
            // Only a vertical result that carries a bitmap produces a preview. The view model is
            // updated and the element built from the vertical draw arguments and that bitmap;
            // otherwise the grid stays empty.
            var previewResult = i_result as CDtVerticalStampPreviewImageResult;
            var tempArgs = i_args as CDtVerticalStampAsyncPreviewDrawArgs;

            if (previewResult != null)
            {
                // 縦書きスタンプ描画
                if (previewResult.BitmapImage != null && i_args != null)
                {
                    // スタンプ情報の更新
                    m_stampDialogViewModel.CurrentViewModel.UpdateStampSizeAndFontSize(i_result.TextStampInfo);

                    Grid bitmapImage = CDtAnnotationDrawer.GetVerticalTextStampAnnotationUIElement(
                        tempArgs.VerticalDrawArgs, previewResult.BitmapImage) as Grid;

                    if (bitmapImage != null)
                    {
                        this.SampleGrid.Children.Add(bitmapImage);
                    }
                }

                this.SampleGrid.UpdateLayout();
            }
        }

        /// <summary>
        /// 画像スタンプのプレビューを更新する。
        /// </summary>
        private void updateImagePreview()
        {
            // An empty path throws FileNotFoundException, which the display-only refresh swallows
            // and the accepting refresh reports. For an existing file the wait event is reset, the
            // guard shown and an asynchronous availability check started; a missing file does
            // nothing and leaves the cleared grid.
            this.SampleGrid.Background = Brushes.Gainsboro;

            string path = this.m_stampDialogViewModel.BitmapStampViewMode.ImageFilePath;

            // 画像ファイルが指定されていない場合は例外とする
            if (string.IsNullOrEmpty(path))
            {
                throw new FileNotFoundException();
            }

            // 画像ファイルが存在する場合は画像の使用可否チェックを実行する。
            if (new FileInfo(path).Exists == true)
            {
                if (this.m_imageCheckEvent != null)
                {
                    // Reset before the check starts, so executeUpdatePreview keeps waiting until
                    // the callback sets it again.
                    this.m_imageCheckEvent.Reset();
                }
                this.addDialogGard();

                // MethodBase.GetCurrentMethod passes this method's description to the check along
                // with the callback.
                CDtAnnotationUIUtility.CheckImageAvailable(path, this.checkImageAvailableCallBackHandler, MethodBase.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Dispatcherのキュー内のすべての処理を完了させます。
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exceptionの内処理は各処理に依存するから")]
        private void doEvents()
        {
            try
            {
                // A nested dispatcher frame is pushed and an exitFrames call is queued at
                // Background priority. PushFrame keeps processing the dispatcher queue until
                // exitFrames clears Continue, so pending work at Background priority or above that
                // was queued earlier runs first.
                DispatcherFrame frame = new DispatcherFrame();

                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(this.exitFrames), frame);

                Dispatcher.PushFrame(frame);
            }
            catch (Exception ex)
            {
                // どのようなExceptionが上がって来るか特定出来ないからログのみ
                CDtDefines.LOGGER.LogErrorException(ex);
            }
        }

        /// <summary>
        /// DispatcherFrameを中断します。
        /// </summary>
        /// <param name="i_frame">DispatcherFrameインスタンス</param>
        /// <returns>処理結果(null)を返します。</returns>
        private object exitFrames(object i_frame)
        {
            object result = null;

            try
            {
                // The cast throws if the argument is not a DispatcherFrame; that is logged and
                // rethrown, and doEvents then logs it again.
                DispatcherFrame tmpFrame = (DispatcherFrame)i_frame;

                tmpFrame.Continue = false;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return result;
        }
        /// <summary>
        /// 日付データを作成する
        /// </summary>
        /// <returns>日付設定</returns>
        private static CDtDateSettingsData creteDateSettings()
        {
            // Date and Time both start from one DateTime.Now reading, and the short date pattern,
            // AM and PM markers, calendar and culture name come from the current culture.
            // IsFixedTime false makes updateTextPreview replace the date text when it previews.
            CDtDateSettingsData date = new CDtDateSettingsData() { IsFixedTime = false, Date = DateTime.Now };
            date.Time = date.Date;
            DateTimeFormatInfo formatInfo = CultureInfo.CurrentCulture.DateTimeFormat;
            date.DateFormat = formatInfo.ShortDatePattern;
            date.AMDesignator = formatInfo.AMDesignator;
            date.PMDesignator = formatInfo.PMDesignator;
            date.Calendar = CultureInfo.CurrentCulture.Calendar;
            date.Culture = CultureInfo.CurrentCulture.ToString();
            return date;
        }
        /// <summary>
        /// 入力スタンプデータ、変更前スタンプデータから変更されているかを判定
        /// </summary>
        /// <param name="i_editingStampData"></param>
        /// <param name="i_beforeStampData"></param>
        /// <returns></returns>
        private static bool isStampEdited(CDtStampData i_editingStampData, CDtStampData i_beforeStampData)
        {
            // Null editing data counts as unchanged and a null baseline as changed. A different
            // name counts as changed for any kind. Otherwise text kinds compare blocks, opacity,
            // box and fonts, and image stamps compare the image path and opacity.
            if (i_editingStampData == null)
                return false;
            if (i_beforeStampData == null)
                return true;

            bool result = false;

            // スタンプ名が異なる場合
            if (!String.Equals(i_editingStampData.Name, i_beforeStampData.Name))
            {
                result = true;
            }
            else
            {
                // 以下 テキスト、日付印、指名スタンプの場合のみ比較する
                StampTypes stampType = i_editingStampData.StampType;
                if (stampType.Equals(StampTypes.TextStamp) ||
                    stampType.Equals(StampTypes.DateSealStamp) ||
                    stampType.Equals(StampTypes.NameSealStamp))
                {
                    bool isEqual = false;

                    // -- 文字列
                    //// 上ブロック、固定ブロック、下ブロック
                    if (i_editingStampData.StampBlockData.Count == i_beforeStampData.StampBlockData.Count)
                    {
                        // 上ブロック
                        isEqual = i_editingStampData.StampBlockData[0].IsUse.Equals(i_beforeStampData.StampBlockData[0].IsUse);
                        if (isEqual)
                        {
                            isEqual = String.Equals(i_editingStampData.StampBlockData[0].Text, i_beforeStampData.StampBlockData[0].Text);
                        }

                        // Blocks beyond the first are compared only if they exist, so a stamp
                        // trimmed to one block is judged on block 0, opacity, box and fonts alone.
                        if (2 <= i_editingStampData.StampBlockData.Count)
                        {
                            // 固定ブロック
                            if (isEqual)
                            {
                                isEqual = i_editingStampData.StampBlockData[1].IsUse.Equals(i_beforeStampData.StampBlockData[1].IsUse);
                            }
                            if (isEqual)
                            {
                                isEqual = String.Equals(i_editingStampData.StampBlockData[1].Text, i_beforeStampData.StampBlockData[1].Text);
                            }
                            // 日付データ
                            if (isEqual)
                            {
                                // DateData is compared from whichever side is non-null; when both
                                // are null, isEqual keeps its previous true.
                                if (i_editingStampData.DateData != null)
                                {
                                    isEqual = i_editingStampData.DateData.Equals(i_beforeStampData.DateData);
                                }
                                else
                                {
                                    if (i_beforeStampData.DateData != null)
                                    {
                                        isEqual = i_beforeStampData.DateData.Equals(i_editingStampData.DateData);
                                    }
                                }
                            }

                            if (3 <= i_editingStampData.StampBlockData.Count)
                            {
                                // 下ブロック
                                if (isEqual)
                                {
                                    isEqual = i_editingStampData.StampBlockData[2].IsUse.Equals(i_beforeStampData.StampBlockData[2].IsUse);
                                }
                                if (isEqual)
                                {
                                    isEqual = String.Equals(i_editingStampData.StampBlockData[2].Text, i_beforeStampData.StampBlockData[2].Text);
                                }
                            }
                        }
                    }

                    // -- 不透明度
                    if (isEqual)
                    {
                        // Opacity is compared as an exact double, so 0.7 against 0.70000000001
                        // counts as edited.
                        isEqual = i_editingStampData.Opacity.Equals(i_beforeStampData.Opacity);
                    }

                    // -- 外周線 
                    if (isEqual)
                    {
                        isEqual = i_editingStampData.StampShapeData.Box.Equals(i_beforeStampData.StampShapeData.Box);
                    }

                    // Fonts are compared only after everything else matched. At that point the
                    // block counts are equal, so every index used there exists on both sides.
                    if (isEqual && isStampFontDataEditing(i_editingStampData, i_beforeStampData))
                        isEqual = false;

                    result = !isEqual;
                }

                // 以下 画像スタンプの場合のみ比較する
                stampType = i_editingStampData.StampType;
                // The image path is compared as a stored string, so the same file reached through
                // a differently written path counts as edited.
                if (stampType.Equals(StampTypes.ImageStamp))
                {
                    // -- 使用する画像ファイル
                    result = !String.Equals(i_editingStampData.ImageSource, i_beforeStampData.ImageSource);

                    if (!result)
                    {
                        // -- 不透明度
                        result = !i_editingStampData.Opacity.Equals(i_beforeStampData.Opacity);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// スタンプフォントデータの編集有無判定
        /// </summary>
        /// <param name="i_editingStampData"></param>
        /// <param name="i_beforeStampData"></param>
        /// <returns></returns>
        private static bool isStampFontDataEditing(CDtStampData i_editingStampData, CDtStampData i_beforeStampData)
        {
            bool result = false;
            // Returns true at the first block whose size, family string, style, colour, decoration
            // or Win32 font name differs. Foregrounds match when both are null, or both are
            // non-null and Equals; one null and one set counts as edited.
            for (int index = 0; index < i_editingStampData.StampBlockData.Count; index++)
            {
                // フォントサイズの編集有無
                if (!i_editingStampData.StampBlockData[index].FontData.FontSize.Equals(i_beforeStampData.StampBlockData[index].FontData.FontSize))
                {
                    result = true;
                    break;
                }

                // フォントファミリーの編集有無
                if (!i_editingStampData.StampBlockData[index].FontData.FontFamilyString.Equals(i_beforeStampData.StampBlockData[index].FontData.FontFamilyString))
                {
                    result = true;
                    break;
                }

                // フォントスタイルの編集有無
                if (!i_editingStampData.StampBlockData[index].FontData.StampFontStyle.Equals(i_beforeStampData.StampBlockData[index].FontData.StampFontStyle))
                {
                    result = true;
                    break;
                }

                bool isFontEdit = false;
                if (i_editingStampData.StampBlockData[index].FontData.Foreground == null && i_beforeStampData.StampBlockData[index].FontData.Foreground == null)
                {
                    isFontEdit = true;
                }
                else if (i_editingStampData.StampBlockData[index].FontData.Foreground != null && i_beforeStampData.StampBlockData[index].FontData.Foreground != null &&
                    i_editingStampData.StampBlockData[index].FontData.Foreground.Equals(i_beforeStampData.StampBlockData[index].FontData.Foreground))
                {
                    isFontEdit = true;
                }
                // フォント色の編集有無
                if (!isFontEdit)
                {
                    result = true;
                    break;
                }

                // 装飾の編集有無
                if (!i_editingStampData.StampBlockData[index].FontData.StampTextDecoration.Equals(i_beforeStampData.StampBlockData[index].FontData.StampTextDecoration))
                {
                    result = true;
                    break;
                }

                // フォント名の編集有無
                if (!i_editingStampData.StampBlockData[index].FontData.Win32FontFamilyString.Equals(i_beforeStampData.StampBlockData[index].FontData.Win32FontFamilyString))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// ビットマップ画像が取得できた場合の処理
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <param name="isAvailable">取得結果</param>
        /// <param name="e">例外</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exceptionの内処理は各処理に依存するから")]
        private void checkImageAvailableCallBackHandler(string filePath, bool isAvailable, Exception e)
        {
            // The event is set and the guard removed first, on every outcome, so a waiting
            // executeUpdatePreview resumes and the dialog accepts input again. A tab switch
            // requested during the check then runs, and if a text kind is now selected nothing is
            // drawn.
            if (this.m_imageCheckEvent != null)
            {
                this.m_imageCheckEvent.Set();
            }
            this.removeDialogGard();

            // TabItem変更待ち
            if (this.m_isWaitingTabChange)
            {
                this.changeTab();
                this.m_isWaitingTabChange = false;
            }

            //画像スタンプ以外がセットされているなら以下処理は不要。逆に存在した場合スタンプがおかしくなる
            if (this.ImageStampRadioButton.IsChecked == false)
            {
                return;
            }

            // An unavailable image is reported only during the accepting refresh, through
            // CDtErrorAnalysis; in a display-only refresh the preview just stays empty.
            if (!isAvailable)
            {
                if (this.m_isUpdateForUserAcceptance)
                {
                    CDtErrorAnalysis.AnalyzeCheckSupportImageException(e, ActionState.StampDialog);
                }
                return;
            }

            bool isErrorMessage = false;

            string errorMsg = string.Empty;
            string id = string.Empty;

            try
            {
                Image img = new Image();
                // The bitmap is loaded from the path as a Uri. An image wider or taller than the
                // preview border's maximum size is scaled uniformly to fit; a smaller one is shown
                // at its own size, so with a 200 by 200 maximum a 150 by 100 image stays 150 by
                // 100.
                BitmapImage image = new BitmapImage(new Uri(filePath));
                img.Source = image;

                if ((this.PreviewBorder.MaxWidth < image.Width) || (this.PreviewBorder.MaxHeight < image.Height))
                {
                    img.Stretch = Stretch.Uniform;
                }
                else
                {
                    img.Stretch = Stretch.None;
                }

                img.HorizontalAlignment = HorizontalAlignment.Center;
                img.VerticalAlignment = VerticalAlignment.Center;
                decimal opacity = decimal.One - new Decimal(this.m_stampDialogViewModel.BitmapStampViewMode.Transparency / 100d);
                img.Opacity = System.Convert.ToDouble(opacity);    // デフォルトは不透明度 0 % => opacity = 1

                this.SampleGrid.Children.Add(img);
                this.SampleGrid.UpdateLayout();
            }
            // ファイルパスに不正な文字が含まれていると、System.ArgumentExceptionが発生する。
            catch (ArgumentException)
            {
                // Each load exception maps to a message and id pair that is shown only during the
                // accepting refresh; in a display-only refresh the failure just leaves the grid
                // empty.
                errorMsg = "MG_ANO_0011";
                id = "WANO81005";    // {0}ファイルを開けません。
                isErrorMessage = true;
            }
            // SVG形式等、WPFが対応していない画像拡張子だと発生する
            catch (NotSupportedException)
            {
                errorMsg = "MG_ANO_0011";
                id = "WANO81011";    // {0}は、形式が対応されていないファイルを開けません。         
                isErrorMessage = true;
            }
            // ファイル、ディレクトリ無し。
            catch (DirectoryNotFoundException)
            {
                errorMsg = "MG_ANO_0010";
                id = "WANO81006";    // 次のフォルダが見つかりません。
                isErrorMessage = true;
            }
            // ファイル、ディレクトリ無し。
            catch (FileNotFoundException)
            {
                errorMsg = "MG_ANO_0010";
                id = "WANO81007";    // 次の画像ファイルを開けません。
                isErrorMessage = true;
            }
            // ファイルにアクセス権が無い。
            catch (UnauthorizedAccessException)
            {
                errorMsg = "MG_ANO_0010";
                id = "WANO81008";    // 次の画像ファイルを開けません。
                isErrorMessage = true;
            }
            // URI形式違反
            catch (UriFormatException)
            {
                errorMsg = "MG_ANO_0010";
                id = "WANO81009";    // 次の画像ファイルを開けません。
                isErrorMessage = true;
            }
            catch (FileFormatException)
            {
                errorMsg = "MG_ANO_0011";
                id = "WANO81039";    // {0}ファイル形式が対応されていません。
                isErrorMessage = true;
            }

            //ユーザー確認後のメッセージ表示
            if (this.m_isUpdateForUserAcceptance)
            {
                // On the accepting refresh an error stops here and leaves the dialog open; success
                // closes it with DialogResult true, after saving unless the mode is Editing.
                if (isErrorMessage)
                {
                    CDtShowMessageBox.ShowMessageBox(errorMsg, id);
                    return;
                }

                // スタンプ保存処理
                if (!this.isSaveMode())
                {
                    this.DialogResult = true;
                    return;
                }

                this.saveStampData();
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// プレビューの更新時に発生した例外のハンドラ
        /// </summary>
        /// <param name="i_ex">例外情報</param>
        private void updatePreviewExceptionHandler(Exception i_ex)
        {
            // null検査
            if (i_ex == null)
            {
                // The message pair depends on the exception type and, for access, disk space and
                // unknown errors, also on whether a new stamp is being added.
                // DirectoryNotFoundException is tested before FileNotFoundException, and the disk
                // space case is whatever CDtEAnalysis.IsNotEnoughHDDException accepts.
                throw new ArgumentNullException("i_ex");
            }

            string message = string.Empty;
            string id = string.Empty;

            if (i_ex is DirectoryNotFoundException)
            {
                message = "MG_ANO_0010";
                id = "WANO81006";    // 次のフォルダが見つかりません
            }
            else if (i_ex is FileNotFoundException)
            {
                message = "MG_ANO_0010";
                id = "WANO81007";    // 次の画像ファイルを開けません。
            }
            else if (i_ex is UnauthorizedAccessException)
            {
                if (this.m_stampEditMode == DtStampEditMode.Adding)
                {
                    message = "MG_ANO_0015";
                    id = "WANO81103";    // 次の書き込み可能なドライブを指定してください。
                }
                else
                {
                    message = "MG_ANO_0017";
                    id = "WANO81303";    // 次の編集、保存したいフォルダを、書き込み可能なドライブ又はフォルダに変更してください。
                }
            }
            else if (CDtEAnalysis.IsNotEnoughHDDException(i_ex))
            {
                if (this.m_stampEditMode == DtStampEditMode.Adding)
                {
                    message = "MG_ANO_0014";
                    id = "WANO81101";    // ドライブの空き容量が不足しています。
                }
                else
                {
                    message = "MG_ANO_0016";
                    id = "WANO81301";    // 編集、保存したいフォルダの選択しているドライブの空き容量が不足しています。
                }
            }
            else
            {
                if (this.m_stampEditMode == DtStampEditMode.Adding)
                {
                    message = "MG_ANO_0039";
                    id = "WANO81100";    // プレビュー中に予期せぬエラーが発生しました。
                }
                else
                {
                    message = "MG_ANO_0039";
                    id = "WANO81300";    // プレビュー中に予期せぬエラーが発生しました。
                }
            }

            // Exactly one message is shown for each exception, including the generic
            // unexpected-error pair when no specific case matches.
            CDtShowMessageBox.ShowMessageBox(message, id);
        }

        /// <summary>
        /// 使用中のスタンプに対してプレビューが表示できるかどうか
        /// </summary>
        /// <returns>プレビューが可能かどうか</returns>
        private bool canPreviewTextStamp()
        {
            // Only saved text settings with CanPreview false forbid the preview; with no saved
            // settings, or image settings, the preview is allowed. PrepareStampEditAndSave forces
            // CanPreview to true, so in practice only settings passed to PrepareStampEdit can
            // block it.
            bool bRslt = true;

            var textData = this.m_beforeStampSettings as CDtTextStampAnnotationSettings;

            if (textData != null)
            {
                // プレビュー不可であれば登録は不可
                if (!textData.CanPreview)
                {
                    bRslt = false;
                }
            }

            return bRslt;
        }

        /// <summary>
        /// スタンプデータを保存
        /// </summary>
        private void saveStampData()
        {
            try
            {
                // The outer finally closes the log scope opened here, and each branch opens and
                // closes an inner scope around its store call.
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "CDtManegeStampDialog ... call IDtStampControl.Initialize()");
                // スタンプ編集上書き保存モード
                if (this.m_stampEditMode.Equals(DtStampEditMode.EditingAndSave))
                {
                    // 編集したものをスタンプデータへ設定
                    CDtStampData editingStampData = this.createStampData(Stamps.User);

                    // 前回と保存するデータが異なるかチェック
                    if (isStampEdited(editingStampData, this.m_beforeStampData))
                    {
                        // 前回の情報から引き継いで上書き
                        if (this.m_beforeStampData != null)
                        {
                            // When the data differs from the baseline, the stored ID and flags are
                            // carried over so ReplaceStampData replaces the same stamp. Identical
                            // data writes nothing, and the caller still sets DialogResult to true.
                            editingStampData.StampID = this.m_beforeStampData.StampID;
                            editingStampData.IsModified = this.m_beforeStampData.IsModified;
                            editingStampData.IsMoved = this.m_beforeStampData.IsMoved;
                            editingStampData.IsRegistered = this.m_beforeStampData.IsRegistered;
                            editingStampData.IsRemoved = this.m_beforeStampData.IsRemoved;
                            editingStampData.IsVisible = this.m_beforeStampData.IsVisible;
                        }

                        try
                        {
                            CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "CDtEditingStampDialog ... call IDtStampControl.ReplaceStampData()");
                            // ReplaceStampData runs only for an edited stamp; its exceptions
                            // propagate to executeUpdatePreview, which reports them through
                            // updatePreviewExceptionHandler.
                            this.m_stampControl.ReplaceStampData(editingStampData);
                        }
                        finally
                        {
                            CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                        }
                    }
                    return;
                }
                else
                // スタンプの新規登録モード時の設定情報 
                {
                    if (this.m_stampEditMode.Equals(DtStampEditMode.Adding))
                    {
                        try
                        {
                            CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "CDtEditingStampDialog ... call IDtStampControl.RegisterStampData()");
                            // 編集したものをスタンプデータへ設定
                            CDtStampData newNameStampData = this.createStampData(Stamps.User);
                            // New stamps are registered as user stamps and made visible. Editing
                            // and None modes store nothing in this method.
                            newNameStampData.IsVisible = true;
                            this.m_stampControl.RegisterStampData(newNameStampData, Stamps.User);
                        }
                        finally
                        {
                            CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                        }
                        return;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// スタンプ保存モードかどうか判定
        /// </summary>
        /// <returns></returns>
        private bool isSaveMode()
        {
            // Only Editing counts as not saving; Adding, EditingAndSave and None all count as
            // saving, though Window_Loaded already rejects None.
            bool result = false;

            switch (this.m_stampEditMode)
            {
                case DtStampEditMode.Editing:
                    result = false;
                    break;
                default:
                    // 以下の場合は保存モード
                    // 「DtStampEditMode == None」の場合は、ただシステムの呼び出しミスが発生している
                    // どのみち保存モードと判断して問題ない
                    result = true;
                    break;
            }

            return result;
        }

        #region ダイアログガード
        /// <summary>
        /// ダイアログの操作を抑止するガードを表示する。
        /// </summary>
        private void addDialogGard()
        {
            // The guard is created once and placed in cell 0 of DialogGrid. It takes keyboard
            // focus and remembers the previous focus for removeDialogGard. A guard that already
            // has a parent is left alone, so repeated calls add it only once.
            if (this.m_paneGard == null)
            {
                this.m_paneGard = new CDtPaneGardThumb();
            }

            if (this.m_paneGard.Parent != null)
            {
                // ガードは表示済みであるため、終了する
                return;
            }
            
            Grid.SetColumn(this.m_paneGard, 0);
            Grid.SetColumnSpan(this.m_paneGard, 1); // 上端から下端まで
            Grid.SetRow(this.m_paneGard, 0);
            Grid.SetRowSpan(this.m_paneGard, 1);        // 左端から右端まで ※余白が出ないように最大
            this.DialogGrid.Children.Add(this.m_paneGard);

            // The element that had focus is stored so that removeDialogGard can give focus back
            // once the check ends.
            this.m_beforeFocus = Keyboard.FocusedElement;
            this.m_paneGard.Focus();
        }

        /// <summary>
        /// ダイアログの操作を抑止するガードを非表示にする。
        /// </summary>
        private void removeDialogGard()
        {
            // Undoes addDialogGard: it removes the guard, detaches its events, drops it and
            // restores focus. Calls without a guard, or with one that has no parent, return at
            // once.
            if (this.m_paneGard == null)
            {
                return;
            }

            if (this.m_paneGard.Parent == null)
            {
                return;
            }

            // DialogGridからガードを削除
            this.DialogGrid.Children.Remove(this.m_paneGard);

            // イベントを削除
            this.m_paneGard.DeleteEvent();

            // m_paneGard becoming null is what cancel, window_Closing and the text radio handler
            // take as the sign that no image check is running.
            this.m_paneGard = null;

            if (this.m_beforeFocus != null)
            {
                // Focus goes back to the element saved by addDialogGard, and the reference is
                // cleared so it is not reused by a later guard.
                this.m_beforeFocus.Focus();
                this.m_beforeFocus = null;
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
