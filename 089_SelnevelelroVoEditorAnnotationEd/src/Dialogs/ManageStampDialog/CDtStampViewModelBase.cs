/*
 * Holds the state of the stamp settings dialog and exposes it as bindable properties. There are
 * three text blocks (upper, date, lower), each backed by a CDtStampBlockViewModel, plus box shape,
 * size, padding, colour, transparency, direction and date format. Many setters raise their own
 * change, copy StampSizeType (or None for colour-only changes) into PreviewMode, and then call
 * NotifyUpdatePreview, which raises the UpdatePreview property name. UpdateStampSizeAndFontSize
 * later reads PreviewMode to decide whether rendered sizes are written back.
 * IgnoreNotifyBlockPropertyChanged and the preview-ignore flag are raised around bulk edits so
 * block events and setter side effects stay quiet until one notification at the end.
 * ReflectTextStampSettings and GetCurrentSettings turn the state into
 * CDtTextStampAnnotationSettings, while GetMergedBlockViewModel folds the used blocks into one
 * block view model for the shared font controls.
 */
namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog {
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.elroVo.CommonUI.MVVMToolKit;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
    using Selnevel.elroVo.Editor.Annotation.Editor.Common;
    using Selnevel.elroVo.Editor.Annotation.Editor.Controls;
    using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
    using Selnevel.elroVo.Editor.Annotation.FileControl;
    using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
    using Selnevel.elroVo.Editor.Integrate.CommonUI;
    using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common;
    using Selnevel.elroVo.Editor.Integrate.Editor.Common;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using CDtDefines = Selnevel.elroVo.Editor.Annotation.Editor.CDtDefines;

    using static CDtStampDialogUtility;

    /// <summary>
    /// スタンプ設定ダイアログのViewModel基底クラス
    /// </summary>
    public abstract class CDtStampViewModelBase : CDtViewModelBase {
        #region 内部列挙型
        /// <summary>
        /// コレクション作成タイプを表します。
        /// </summary>
        private enum DtCreateCollections {
            /// <summary>
            /// スタンプ向き
            /// </summary>
            StampDirection,

            /// <summary>
            /// スタンプ形状
            /// </summary>
            StampBox,

            /// <summary>
            /// スタンプサイズ種別
            /// </summary>
            StampSizeType,
        }
        #endregion

        #region 内部定義
        /// <summary>
        /// ブロックのViewModelとUseがペアになっているクラス
        /// </summary>
        private class CDtBlockViewModelAndIsUse {
            /// <summary>
            /// ブロックのViewModelを取得します。
            /// </summary>
            public CDtStampBlockViewModel BlockViewModel { get; private set; }

            /// <summary>
            /// Useを取得します。
            /// </summary>
            public bool? IsUse { get; private set; }

            /// <summary>
            /// コンストラクタです。
            /// </summary>
            /// <param name="i_blockViewModel">ブロックのViewModel</param>
            /// <param name="i_isUse">Use値</param>
            public CDtBlockViewModelAndIsUse(CDtStampBlockViewModel i_blockViewModel, bool? i_isUse) {
                // Pairs a block view model with its Use flag so fontStyleChangedExecute can walk
                // upper, middle and lower in one loop. IsUse keeps the three-state value: null
                // counts as in use and only an explicit false makes the loop skip the block.
                this.BlockViewModel = i_blockViewModel;
                this.IsUse = i_isUse;
            }
        }
        #endregion

        #region フィールド
        #region 定数
        /// <summary>
        /// クラス名です。
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtStampViewModelBase";
        #endregion

        #region 変数
        /// <summary>
        /// 時刻書式リスト
        /// </summary>
        private List<CDtItemData> m_dateTimeFormat;

        /// <summary>
        /// プレビュー更新通知中かどうか
        /// </summary>
        private bool m_isUpdating;

        /// <summary>
        /// 上ブロックのViewModel
        /// </summary>
        private CDtStampBlockViewModel m_upperBlockViewModel;

        /// <summary>
        /// 中ブロックのViewModel
        /// </summary>
        private CDtStampBlockViewModel m_middleBlockViewModel;

        /// <summary>
        /// 下ブロックのViewModel
        /// </summary>
        private CDtStampBlockViewModel m_lowerBlockViewModel;
        #endregion
        #region プロパティフィールド

        /// <summary>
        /// m_stampSizeInitializeValue のインスタンス
        /// </summary>
        private double _stampSizeInitializeValue = 1d;
        /// <summary>
        /// m_stampSizeDiameterVisibility のインスタンス
        /// </summary>
        private Visibility _stampSizeDiameterVisibility = Visibility.Collapsed;
        /// <summary>
        /// m_paddingTopBottomLeftRightVisibility のインスタンス
        /// </summary>
        private Visibility _paddingTopBottomLeftRightVisibility = Visibility.Collapsed;
        /// <summary>
        /// m_useUpper のインスタンス
        /// </summary>
        private bool? m_useUpper = false;
        /// <summary>
        /// m_upperText のインスタンス
        /// </summary>
        private string m_upperText = string.Empty;
        /// <summary>
        /// m_useDate のインスタンス
        /// </summary>
        private bool? m_useDate = false;
        /// <summary>
        /// m_dateText のインスタンス
        /// </summary>
        private string m_dateText = string.Empty;
        /// <summary>
        /// m_useLower のインスタンス
        /// </summary>
        private bool? m_useLower = false;
        /// <summary>
        /// m_lowerText のインスタンス
        /// </summary>
        private string m_lowerText = string.Empty;
        /// <summary>
        /// m_imageFilePath のインスタンス
        /// </summary>
        private string m_imageFilePath = string.Empty;
        #endregion
        #endregion

        #region メソッド
        /// <summary>
        /// プレビューを更新できるかを取得します。
        /// </summary>
        internal abstract bool CanUpdatePreview();
        internal abstract bool IsEnabledFontName();
        /// <summary>
        /// Read only by updateStampSizeAndPaddingVisibility. When it is not true, a box shape
        /// change leaves StampSizeVisibility and StampSizeDiameterVisibility as they were, and only
        /// the three padding visibilities switch.
        /// </summary>
        protected bool CanEditStampSize { get; set; }
        #endregion

        #region プロパティ
        /// <summary>
        /// プレビュー可能かどうかを取得または設定します。
        /// </summary>
        /// 
        /// <value>
        /// プレビュー可能：true、不可：false
        /// </value>
        internal bool CanPreview {
            // Gates both NotifyUpdatePreview and CanCreateVerticalText. While it is false,
            // property setters still raise their own names but no UpdatePreview notification is
            // raised, and the vertical text check returns true without looking at any block.
            get { return _canPreview; }
            set { _canPreview = value; }
        } private bool _canPreview;

        /// <summary>
        /// ブロックViewModelの変更通知を無視するかどうかを取得または設定します。
        /// ブロックViewModelの変更通知を無視する：true、無視しない：false
        /// </summary>
        /// <value>
        /// ブロックViewModelの変更通知を無視する：true、無視しない：false
        /// </value>
        protected bool IgnoreNotifyBlockPropertyChanged {
            // While true, blockPropertyChangedEventHandler drops every block event it handles. The
            // command methods and UpdateStampSizeAndFontSize set it around edits to all three
            // blocks, so the edits produce one notification and one preview afterwards instead of
            // one per block.
            get { return this._ignoreNotifyBlockPropertyChanged; }
            set { this._ignoreNotifyBlockPropertyChanged = value; }
        } private bool _ignoreNotifyBlockPropertyChanged;

        /// <summary>
        /// プレビュー更新通知を無視するかどうかを取得または設定します。
        /// プレビュー更新通知を無視する：true、無視しない：false
        /// </summary>
        /// <value>
        /// プレビュー更新通知を無視する：true、無視しない：false
        /// </value>
        protected bool IgnoreNotifyUpdatePreview {
            // Wraps the same field that UpdateStampSizeAndFontSize sets directly. While it is
            // true, NotifyUpdatePreview returns without raising anything, so setters called during
            // a write-back store their values without asking for another preview.
            get { return this.m_ignoreNotifyUpdatePreview; }
            set { this.m_ignoreNotifyUpdatePreview = value; }
        }

        /// <summary>
        /// プレビュー更新通知を一時的に止めるフラグを取得または設定します。
        /// </summary>
        /// <value>プレビュー更新通知を止めるかを表すフラグ。</value>
        private bool m_ignoreNotifyUpdatePreview;

        /// <summary>
        /// プレビューモードを取得または設定します。
        /// </summary>
        /// <value>
        /// プレビューモードを表す値。
        /// </value>
        public DtTextStampSizings PreviewMode { get; set; }

        /// <summary>
        /// 時刻書式リストを取得します。
        /// </summary>
        /// <value>
        /// 時刻書式リストを表すリストです。
        /// </value>
        public IList<CDtItemData> DateTimeFormat { get { return this.m_dateTimeFormat; } }

        /// <summary>
        /// 日付フォーマットマネージャーを取得または設定します。
        /// </summary>
        /// <value>
        /// 日付フォーマットマネージャーを表す値。
        /// </value>
        public CDtDateFormatManager DateFormatManager { get; set; }

        /// <summary>
        /// 時刻一覧初期化時点の時刻を取得または設定します。
        /// </summary>
        /// <value>
        /// 時刻一覧初期化時点の時刻を表す値。
        /// </value>
        public DateTime InitializeDateListDateTime { get; set; }

        /// <summary>
        /// 対象ブロックを取得または設定します。
        /// </summary>
        /// <value>
        /// 対象ブロックを表す値。
        /// </value>
        internal DtTargetBlock TargetBlock { get; set; }

        /// <summary>
        /// 長さの単位を設定します。
        /// </summary>
        /// <value>
        /// 長さの単位
        /// <para>
        /// 長さの単位を表す列挙型（<see cref="DtLengthUnit"/>）の値を使用してください。
        /// </para>
        /// </value>
        public DtLengthUnit LengthUnit {
            get { return this._lengthUnit; }
            set {
                // Only a real change notifies and recomputes the ranges, so assigning the current
                // unit again leaves the limits, ticks and DecimalPlace untouched.
                if (this._lengthUnit != value) {
                    this._lengthUnit = value;
                    this.NotifyPropertyChanged("LengthUnit");
                    // Runs after the new unit is stored, because updateLengthUnitValue reads
                    // LengthUnit to choose between the Inch ranges and the defaults. This setter
                    // converts no stored size or padding number. ConvertToPoint and ConvertToUnit
                    // read LengthUnit each time they run.
                    this.updateLengthUnitValue();
                }
            }
        } private DtLengthUnit _lengthUnit;

        /// <summary>
        /// スタンプサイズ、フォント
        /// スタンプ書式などのインクリメント値を取得または設定します。
        /// </summary>
        /// <value>
        /// スタンプサイズなどのインクリメント値
        /// </value>
        public double PaddingIncrementValue {
            get { return this._paddingIncrementValue; }
            private set {
                // Object.Equals boxes both doubles, so NaN equals NaN here and assigning NaN twice
                // raises one notification. The setter is private, and within this class only
                // updateLengthUnitValue assigns it.
                if (!Object.Equals(this._paddingIncrementValue, value)) {
                    this._paddingIncrementValue = value;
                    this.NotifyPropertyChanged("PaddingIncrementValue");
                }
            }
        } private double _paddingIncrementValue;

        /// <summary>
        /// スタンプサイズの細かい目盛りを取得または設定します。
        /// </summary>
        /// <value>
        /// スタンプサイズの細かい目盛り
        /// <para>
        /// 目盛りの位置ﾘｽﾄを格納した値を使用してください。
        /// </para>
        /// </value>
        public DoubleCollection PaddingTicks {
            get { return this._paddingTicks; }
            private set {
                // DoubleCollection is a DependencyObject, whose Equals compares references. Each
                // new collection built by createSliderTicks therefore raises a notification even
                // when its values match the previous ticks. Only the Inch branch of
                // updateLengthUnitValue assigns it.
                if (!Object.Equals(this._paddingTicks, value)) {
                    this._paddingTicks = value;
                    this.NotifyPropertyChanged("PaddingTicks");
                }
            }
        } private DoubleCollection _paddingTicks;

        /// <summary>
        /// 小数点以下桁数を取得します。
        /// </summary>
        /// <value>
        /// 小数点以下桁数
        /// </value>
        [CLSCompliant(false)]
        public uint DecimalPlace { get; private set; }

        /// <summary>
        /// スタンプサイズの最小値を取得または設定します。
        /// </summary>
        /// <value>
        /// スタンプサイズの最小値
        /// </value>
        public double StampSizeMinValue {
            get { return this._stampSizeMinValue; }
            set {
                // StampSizeMinValue, StampSizeMaxValue and StampSizeInitializeValue are written
                // together by updateLengthUnitValue. Nothing in this class clamps
                // StampSizeVertical or StampSizeHorizontal to them, so the limits act only where a
                // bound control uses these values.
                if (!Object.Equals(this._stampSizeMinValue, value)) {
                    this._stampSizeMinValue = value;
                    this.NotifyPropertyChanged("StampSizeMinValue");
                }
            }
        } private double _stampSizeMinValue;

        /// <summary>
        /// スタンプサイズの最大値を取得または設定します。
        /// </summary>
        /// <value>
        /// スタンプサイズの最大値
        /// </value>
        public double StampSizeMaxValue {
            get { return this._stampSizeMaxValue; }
            set {
                if (!Object.Equals(this._stampSizeMaxValue, value)) {
                    this._stampSizeMaxValue = value;
                    this.NotifyPropertyChanged("StampSizeMaxValue");
                }
            }
        } private double _stampSizeMaxValue;

        /// <summary>
        /// スタンプサイズの初期化値を取得または設定します。
        /// </summary>
        /// <value>
        /// スタンプサイズの初期化値
        /// </value>
        public double StampSizeInitializeValue {
            get { return this._stampSizeInitializeValue; }
            set {
                if (!Object.Equals(this._stampSizeInitializeValue, value)) {
                    this._stampSizeInitializeValue = value;
                    this.NotifyPropertyChanged("StampSizeInitializeValue");
                }
            }
        }

        /// <summary>
        /// 余白の最小値を取得または設定します。
        /// </summary>
        /// <value>
        /// 余白の最小値
        /// </value>
        public double PaddingMinValue {
            get { return this._paddingMinValue; }
            set {
                // PaddingMinValue and PaddingMaxValue come from updateLengthUnitValue as well. For
                // the default unit they are -13 and 13. PaddingTopBottom and PaddingLeftRight are
                // not clamped to them in this class.
                if (!Object.Equals(this._paddingMinValue, value)) {
                    this._paddingMinValue = value;
                    this.NotifyPropertyChanged("PaddingMinValue");
                }
            }
        } private double _paddingMinValue;

        /// <summary>
        /// 余白の最大値を取得または設定します。
        /// </summary>
        /// <value>
        /// 余白の最大値
        /// </value>
        public double PaddingMaxValue {
            get { return this._paddingMaxValue; }
            set {
                if (!Object.Equals(this._paddingMaxValue, value)) {
                    this._paddingMaxValue = value;
                    this.NotifyPropertyChanged("PaddingMaxValue");
                }
            }
        } private double _paddingMaxValue;

        /// <summary>
        /// スタンプサイズコントロールの表示状態を取得または設定します。
        /// </summary>
        /// <value>スタンプサイズコントロールの表示状態</value>
        public Visibility StampSizeVisibility {
            get { return this._stampSizeVisibility; }
            set {
                // Visibility is an enum, so Equals compares values.
                // updateStampSizeAndPaddingVisibility can assign the same visibility on every
                // shape change and only real changes notify.
                if (!this._stampSizeVisibility.Equals(value)) {
                    this._stampSizeVisibility = value;
                    this.NotifyPropertyChanged("StampSizeVisibility");
                }
            }
        } private Visibility _stampSizeVisibility;

        /// <summary>
        /// スタンプサイズ直径コントロールの表示状態を取得または設定します。
        /// </summary>
        /// <value>スタンプサイズ直径コントロールの表示状態</value>
        public Visibility StampSizeDiameterVisibility {
            get { return this._stampSizeDiameterVisibility; }
            set {
                if (!this._stampSizeDiameterVisibility.Equals(value)) {
                    this._stampSizeDiameterVisibility = value;
                    this.NotifyPropertyChanged("StampSizeDiameterVisibility");
                }
            }
        }

        /// <summary>
        /// 余白ラベルの表示状態を取得または設定します。
        /// </summary>
        /// <value>余白ラベルの表示状態</value>
        public Visibility PaddingLabelVisibility {
            get { return this._paddingLabelVisibility; }
            set {
                if (!this._paddingLabelVisibility.Equals(value)) {
                    this._paddingLabelVisibility = value;
                    this.NotifyPropertyChanged("PaddingLabelVisibility");
                }
            }
        } private Visibility _paddingLabelVisibility;

        /// <summary>
        /// 余白上下・左右コントロールの表示状態を取得または設定します。
        /// </summary>
        /// <value>余白上下・左右コントロールの表示状態</value>
        public Visibility PaddingTopBottomAndLeftRightVisibility {
            get { return this._paddingTopBottomAndLeftRightVisibility; }
            set {
                if (!this._paddingTopBottomAndLeftRightVisibility.Equals(value)) {
                    this._paddingTopBottomAndLeftRightVisibility = value;
                    this.NotifyPropertyChanged("PaddingTopBottomAndLeftRightVisibility");
                }
            }
        } private Visibility _paddingTopBottomAndLeftRightVisibility;

        /// <summary>
        /// 余白上下左右コントロールの表示状態を取得または設定します。
        /// </summary>
        /// <value>余白上下左右コントロールの表示状態</value>
        public Visibility PaddingTopBottomLeftRightVisibility {
            get { return this._paddingTopBottomLeftRightVisibility; }
            set {
                if (!this._paddingTopBottomLeftRightVisibility.Equals(value)) {
                    this._paddingTopBottomLeftRightVisibility = value;
                    this.NotifyPropertyChanged("PaddingTopBottomLeftRightVisibility");
                }
            }
        }

        /// <summary>
        /// 丸い角の形状の比率を取得または設定します。
        /// </summary>
        /// <value>
        /// 丸い角の形状の比率を表す値です。
        /// <para>
        /// 0～1(デフォルト値0に設定する)。
        /// </para>
        /// </value>
        public double RoundRatio { get; set; }

        /// <summary>
        /// スタンプ種別を取得または設定します。
        /// </summary>
        /// <value>
        /// スタンプ種別
        /// </value>
        public StampTypes StampType {
            get { return m_stampType; }
            set {
                // Changing the stamp type raises only its own name and requests no preview.
                // createMergedBlockViewModel reads it later to choose a default font, and
                // CanCreateVerticalText reads it to choose which blocks to check.
                if (!m_stampType.Equals(value)) {
                    this.m_stampType = value;
                    this.NotifyPropertyChanged("StampType");
                }
            }
        } private StampTypes m_stampType;

        /// <summary>
        /// スタンプ向きを取得または設定します。
        /// </summary>
        /// <value>
        /// スタンプ向き
        /// </value>
        public DtTextOrientation StampDirection {
            get { return m_stampDirection; }
            set {
                // A direction change previews with the current sizing type. GetCurrentSettings and
                // createMergedBlockViewModel choose the vertical or horizontal annotation type
                // from this value, and the reflect methods resolve MultiSelected alignment to Top
                // or Left by it.
                if (!m_stampDirection.Equals(value)) {
                    this.m_stampDirection = value;
                    this.NotifyPropertyChanged("StampDirection");

                    // PreviewMode has to be set before NotifyUpdatePreview because
                    // UpdateStampSizeAndFontSize reads it once the redrawn stamp comes back.
                    // StampSizeType then decides whether the box size or the block font sizes are
                    // written back.
                    this.PreviewMode = this.StampSizeType;
                    this.NotifyUpdatePreview();
                }
            }
        } private DtTextOrientation m_stampDirection;

        /// <summary>
        /// 上を使用するかを表す値を取得または設定します。
        /// 上は通常：1行目　縦：1列目
        /// </summary>
        /// <value>
        /// 上を使用する：true／上を使用しない：false
        /// </value>
        public bool? UseUpper {
            get { return m_useUpper; }
            set {
                // bool? Equals compares both HasValue and the value, so moving between null and
                // false counts as a change. Null is the mixed state, which the merge, write-back
                // and command code all treat as in use.
                if (!m_useUpper.Equals(value)) {
                    this.m_useUpper = value;
                    this.NotifyPropertyChanged("UseUpper");

                    this.PreviewMode = this.StampSizeType;
                    this.NotifyUpdatePreview();
                }
            }
        }

        /// <summary>
        /// 上のテキストを取得または設定します。
        /// </summary>
        /// <value>
        /// 上のテキスト
        /// </value>
        public string UpperText {
            get { return m_upperText; }
            set {
                // A text edit previews with the current sizing type, as the Use flags do. The text
                // reaches the annotation settings through getBlockText in
                // reflectUpperBlockSetting, which can turn it into null or an empty string
                // depending on the earlier settings and UseUpper.
                if (!m_upperText.Equals(value)) {
                    this.m_upperText = value;
                    this.NotifyPropertyChanged("UpperText");

                    this.PreviewMode = this.StampSizeType;
                    this.NotifyUpdatePreview();
                }
            }
        }

        /// <summary>
        /// 上ブロックのViewModelを取得または設定します。
        /// </summary>
        /// <value>上ブロックのViewModel</value>
        public CDtStampBlockViewModel UpperBlockViewModel {
            get { return m_upperBlockViewModel; }
            set {
                // Assigns and notifies even when the same instance is set again. This setter does
                // not attach blockPropertyChangedEventHandler; createBlockViewModel does that, so
                // a view model built any other way does not relay its font changes to this dialog.
                this.m_upperBlockViewModel = value;
                this.NotifyPropertyChanged("UpperBlockViewModel");
            }
        }

        /// <summary>
        /// 時刻を使用するかを表す値を取得または設定します。
        /// 時刻は通常：2行目　縦：2列目
        /// </summary>
        /// <value>
        /// 日付を使用する：true／日付を使用しない：false
        /// </value>
        public bool? UseDate {
            get { return m_useDate; }
            set {
                if (!m_useDate.Equals(value)) {
                    this.m_useDate = value;
                    this.NotifyPropertyChanged("UseDate");

                    this.PreviewMode = this.StampSizeType;
                    this.NotifyUpdatePreview();
                }
            }
        }

        /// <summary>
        /// 時刻テキストを取得または設定します。
        /// </summary>
        /// <value>
        /// 日付テキスト
        /// </value>
        public string DateText {
            get { return m_dateText; }
            set {
                if (!m_dateText.Equals(value)) {
                    this.m_dateText = value;
                    this.NotifyPropertyChanged("DateText");

                    this.PreviewMode = this.StampSizeType;
                    this.NotifyUpdatePreview();
                }
            }
        }

        /// <summary>
        /// 時刻設定を取得または設定します。
        /// </summary>
        /// <value>
        /// 時刻設定
        /// </value>
        public CDtDateSettingsData DateSettings {
            get { return m_dateSettings; }
            set {
                // A missing stored value is first replaced by a new CDtDateSettingsData so the
                // comparison has an instance to call Equals on. If CDtDateSettingsData.Equals
                // reports the first value equal to that default, the new default instance is kept
                // and nothing is notified or previewed.
                if (this.m_dateSettings == null) {
                    this.m_dateSettings = new CDtDateSettingsData();
                }

                if (!this.m_dateSettings.Equals(value)) {
                    this.m_dateSettings = value;
                    this.NotifyPropertyChanged("DateSettings");

                    this.PreviewMode = this.StampSizeType;
                    this.NotifyUpdatePreview();
                }
            }
        } private CDtDateSettingsData m_dateSettings;

        /// <summary>
        /// 中ブロックのViewModelを取得または設定します。
        /// </summary>
        /// <value>中ブロックのViewModel</value>
        public CDtStampBlockViewModel MiddleBlockViewModel {
            get { return m_middleBlockViewModel; }
            set {
                this.m_middleBlockViewModel = value;
                this.NotifyPropertyChanged("MiddleBlockViewModel");
            }
        }

        /// <summary>
        /// 下を使用するかを表す値を取得または設定します。
        /// 下は通常：3行目　縦：3列目
        /// </summary>
        /// <value>
        /// 下を使用する：true／下を使用しない：false
        /// </value>
        public bool? UseLower {
            get { return m_useLower; }
            set {
                if (!m_useLower.Equals(value)) {
                    this.m_useLower = value;
                    this.NotifyPropertyChanged("UseLower");

                    this.PreviewMode = this.StampSizeType;
                    this.NotifyUpdatePreview();
                }
            }
        }

        /// <summary>
        /// 下のテキストを取得または設定します。
        /// </summary>
        /// <value>
        /// 下のテキスト
        /// </value>
        public string LowerText {
            get { return m_lowerText; }
            set {
                if (!m_lowerText.Equals(value)) {
                    this.m_lowerText = value;
                    this.NotifyPropertyChanged("LowerText");

                    this.PreviewMode = this.StampSizeType;
                    this.NotifyUpdatePreview();
                }
            }
        }

        /// <summary>
        /// 下ブロックのViewModelを取得または設定します。
        /// </summary>
        /// <value>下ブロックのViewModel</value>
        public CDtStampBlockViewModel LowerBlockViewModel {
            get { return m_lowerBlockViewModel; }
            set {
                this.m_lowerBlockViewModel = value;
                this.NotifyPropertyChanged("LowerBlockViewModel");
            }
        }

        /// <summary>
        /// スタンプ形状を取得または設定します。
        /// </summary>
        /// <value>
        /// スタンプ形状
        /// </value>
        public StampBoxTypes StampBoxType {
            get { return m_stampBoxType; }
            set {
                if (!m_stampBoxType.Equals(value)) {
                    this.m_stampBoxType = value;
                    this.NotifyPropertyChanged("StampBoxType");
                    this.PreviewMode = this.StampSizeType;
                    this.NotifyUpdatePreview();

                    // The shape change first previews with the current sizing type. It then
                    // switches the size and padding controls to match the new shape through
                    // updateStampSizeAndPaddingVisibility, which honours CanEditStampSize for the
                    // size controls.
                    this.updateStampSizeAndPaddingVisibility();
                }
            }
        } private StampBoxTypes m_stampBoxType;

        /// <summary>
        /// スタンプサイズ種別を取得または設定します。
        /// </summary>
        /// 
        /// <value>
        /// スタンプサイズ種別
        /// </value>
        public DtTextStampSizings StampSizeType {
            get { return m_stampSizeType; }
            set {
                // Changing the sizing type only notifies. PreviewMode picks the new value up at
                // the next setter or command that previews, and UpdateStampSizeAndFontSize reads
                // it to choose between writing back the box size or the font sizes.
                if (!m_stampSizeType.Equals(value)) {
                    this.m_stampSizeType = value;
                    this.NotifyPropertyChanged("StampSizeType");
                }
            }
        } private DtTextStampSizings m_stampSizeType;

        /// <summary>
        /// スタンプ縦サイズを取得または設定します。
        /// </summary>
        /// <value>
        /// スタンプ縦サイズ
        /// </value>
        public double StampSizeVertical {
            get { return m_stampSizeVertical; }
            set {
                // Both values are compared in points after ConvertToPoint, with 1E-1 passed to
                // PointNearlyEquals. When PointNearlyEquals reports the values nearly equal, the
                // new value is dropped and the stored one stays, so small round-trip differences
                // from the pixel, point and unit conversions in UpdateStampSizeAndFontSize raise
                // nothing.
                double oldPointStampizeVertical = ConvertToPoint(m_stampSizeVertical);
                double newPointStampSizeVertical = ConvertToPoint(value);

                if (!PointNearlyEquals(oldPointStampizeVertical, newPointStampSizeVertical, 1E-1d)) {
                    this.m_stampSizeVertical = value;
                    this.NotifyPropertyChanged("StampSizeVertical");

                    this.PreviewMode = this.StampSizeType;
                    this.NotifyUpdatePreview();
                }
            }
        } private double m_stampSizeVertical;

        /// <summary>
        /// スタンプ横サイズを取得または設定します。
        /// </summary>
        /// <value>
        /// スタンプ横サイズ
        /// </value>
        public double StampSizeHorizontal {
            get { return m_stampSizeHorizontal; }
            set {
                // Uses the same point-based comparison as StampSizeVertical. For a Round box,
                // ReflectTextStampSettings takes only the vertical value for both sides, so a
                // horizontal edit there still notifies and previews but leaves BoxSize unchanged.
                double oldPointStampSizeHorizontal = ConvertToPoint(m_stampSizeHorizontal);
                double newPointStampSizeHorizontal = ConvertToPoint(value);

                if (!PointNearlyEquals(oldPointStampSizeHorizontal, newPointStampSizeHorizontal, 1E-1d)) {
                    this.m_stampSizeHorizontal = value;
                    this.NotifyPropertyChanged("StampSizeHorizontal");

                    this.PreviewMode = this.StampSizeType;
                    this.NotifyUpdatePreview();
                }
            }
        } private double m_stampSizeHorizontal;

        /// <summary>
        /// 1行用テキストの配置を取得します。
        /// </summary>
        public DtTextStampAlignment MergedAlignment {
            get { return m_mergedAlignment; }
            set {
                // Assigned by UpdateMergedAlignment with the combined alignment of the used
                // blocks, which is MultiSelected when they disagree. No preview is requested from
                // here.
                if (!m_mergedAlignment.Equals(value)) {
                    this.m_mergedAlignment = value;
                    this.NotifyPropertyChanged("MergedAlignment");
                }
            }
        } private DtTextStampAlignment m_mergedAlignment;

        /// <summary>
        /// スタンプの基本色を取得または設定します。
        /// </summary>
        /// <value>
        /// スタンプの基本色
        /// </value>
        public System.Windows.Media.Brush BaseColor {
            get { return m_baseColor; }
            set {
                // Brushes compare by reference through Object.Equals, so the fresh
                // CloneCurrentValue copy assigned by baseColorChangedExecute always counts as a
                // change. ReflectTextStampSettings passes the brush as ShapeSettings.LineColor
                // only when it is a SolidColorBrush; any other brush becomes null there.
                if (!Object.Equals(this.m_baseColor, value)) {
                    this.m_baseColor = value;
                    this.NotifyPropertyChanged("BaseColor");
                }
            }
        } private System.Windows.Media.Brush m_baseColor;

        /// <summary>
        /// 上下を取得または設定します。
        /// </summary>
        /// <value>
        /// 上下
        /// </value>
        public double PaddingTopBottom {
            get { return _paddingTopBottom; }
            set {
                // For a Round box this value fills both padding sides in ReflectTextStampSettings.
                // For box None neither padding field is used and both settings are written as
                // zero.
                if (!_paddingTopBottom.Equals(value)) {
                    this._paddingTopBottom = value;
                    this.NotifyPropertyChanged("PaddingTopBottom");

                    this.PreviewMode = this.StampSizeType;
                    this.NotifyUpdatePreview();
                }
            }
        } private double _paddingTopBottom;

        /// <summary>
        /// ユーザーが選択したスタンプの基本色を取得または設定します。
        /// </summary>
        /// <value>
        /// ユーザーが選択したスタンプの基本色
        /// </value>
        public System.Windows.Media.Brush UserBaseColor {
            get { return m_userBaseColor; }
            set {
                if (!Object.Equals(this.m_userBaseColor, value)) {
                    this.m_userBaseColor = value;

                    this.NotifyPropertyChanged("UserBaseColor");

                    // Colour changes preview with None, so UpdateStampSizeAndFontSize
                    // leaves the size and font sizes alone.
                    this.PreviewMode = DtTextStampSizings.None;
                    this.NotifyUpdatePreview();
                }
            }
        } private System.Windows.Media.Brush m_userBaseColor;

        /// <summary>
        /// 左右を取得または設定します。
        /// </summary>
        /// <value>
        /// 左右
        /// </value>
        public double PaddingLeftRight {
            get { return _paddingLeftRight; }
            set {
                // Reaches the settings only for shapes other than Round and None, such as Square
                // and RoundSquare. A Round box takes PaddingTopBottom for both sides, which
                // matches the single padding control shown for Round.
                if (!_paddingLeftRight.Equals(value)) {
                    this._paddingLeftRight = value;
                    this.NotifyPropertyChanged("PaddingLeftRight");

                    this.PreviewMode = this.StampSizeType;
                    this.NotifyUpdatePreview();
                }
            }
        } private double _paddingLeftRight;

        /// <summary>
        /// 透過を取得または設定します。
        /// </summary>
        /// <value>
        /// 透過
        /// </value>
        public double Transparency {
            get { return m_transparency; }
            set {
                // Held as a percentage. ReflectTextStampSettings turns it into ColorOpacity as 1 -
                // Transparency / 100, so 25 gives 0.75 and 100 gives 0.
                if (!this.m_transparency.Equals(value)) {
                    this.m_transparency = value;
                    this.NotifyPropertyChanged("Transparency");

                    // This previews with None, as the colour setters do.
                    this.PreviewMode = DtTextStampSizings.None;
                    this.NotifyUpdatePreview();
                }
            }
        } private double m_transparency;

        /// <summary>
        /// イメージフィルファイルパス
        /// </summary>
        /// <value>
        /// イメージファイルパス
        /// </value>
        public string ImageFilePath {
            get { return m_imageFilePath; }
            set {
                // Unlike the other previewing setters this one leaves PreviewMode as it was. The
                // write-back after the redraw therefore follows whatever mode the previous change
                // set.
                if (!string.Equals(m_imageFilePath, value)) {
                    this.m_imageFilePath = value;
                    this.NotifyPropertyChanged("ImageFilePath");
                    this.NotifyUpdatePreview();
                }
            }
        }
        #endregion

        #region コマンドプロパティ
        /// <summary>
        /// フォント名変更コマンドを取得します。
        /// </summary>
        /// <value>フォント名変更コマンド</value>
        public ICommand FontFamilyChangedCommand {
            get {
                // Each command is created on first read and then reused, so every binding that
                // reads the property gets the same CDtIntegrateRelayCommand. The other three
                // command properties follow the same pattern.
                if (this._fontFamilyChangedCommand == null) {
                    this._fontFamilyChangedCommand = new CDtIntegrateRelayCommand(this.fontFamilyChangedExecute);
                }
                return this._fontFamilyChangedCommand;
            }
        } private CDtIntegrateRelayCommand _fontFamilyChangedCommand;

        /// <summary>
        /// フォントサイズ変更コマンドを取得します。
        /// </summary>
        /// <value>フォントサイズ変更コマンド</value>
        public ICommand FontSizeChangedCommand {
            get {
                if (this._fontSizeChangedCommand == null) {
                    this._fontSizeChangedCommand = new CDtIntegrateRelayCommand(this.fontSizeChangedExecute);
                }
                return this._fontSizeChangedCommand;
            }
        } private CDtIntegrateRelayCommand _fontSizeChangedCommand;

        /// <summary>
        /// フォントスタイル変更コマンドを取得します。
        /// </summary>
        /// <value>フォントスタイル変更コマンド</value>
        public ICommand FontStyleChangedCommand {
            get {
                if (this._fontStyleChangedCommand == null) {
                    this._fontStyleChangedCommand = new CDtIntegrateRelayCommand(this.fontStyleChangedExecute);
                }
                return this._fontStyleChangedCommand;
            }
        } private CDtIntegrateRelayCommand _fontStyleChangedCommand;

        /// <summary>
        /// 背景基本色変更コマンドを取得します。
        /// </summary>
        /// <value>背景基本色変更コマンド</value>
        public ICommand BaseColorChangedCommand {
            get {
                if (this._baseColorChangedCommand == null) {
                    this._baseColorChangedCommand = new CDtIntegrateRelayCommand(this.baseColorChangedExecute);
                }
                return this._baseColorChangedCommand;
            }
        } private CDtIntegrateRelayCommand _baseColorChangedCommand;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// <see cref="CDtStampViewModelBase"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        protected CDtStampViewModelBase() {
        }
        #endregion

        #region パブリックメソッド
        /// <summary>
        /// 日時一覧を初期化します。
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// DateFormatManagerがnullです。<br />
        /// 引数(i_dateComboBox)がComboBoxではありません。<br />
        /// </exception>
        /// <param name="i_currentTime">日時一覧初期化時点の時刻</param>
        /// <param name="i_dateComboBox">日時ComboBoxコントロール</param>
        public void InitializeDateList(DateTime i_currentTime, object i_dateComboBox) {
            // Both checks log the message through CDtDefines.LOGGER and throw before anything is
            // changed. A failed call leaves the combo box, m_dateTimeFormat and
            // InitializeDateListDateTime as they were.
            if (this.DateFormatManager == null) {
                InvalidOperationException invalidEx = new InvalidOperationException("i_dateFormatManagerを設定してください");
                CDtDefines.LOGGER.LogError("{0}", invalidEx.Message);
                throw invalidEx;
            }

            // The combo box arrives as object, so null or any control that is not a ComboBox fails
            // the cast and is rejected with InvalidOperationException.
            ComboBox dateComboBox = i_dateComboBox as ComboBox;
            if (dateComboBox == null) {
                InvalidOperationException invalidEx = new InvalidOperationException("i_dateComboBoxを設定してください");
                CDtDefines.LOGGER.LogError("{0}", invalidEx.Message);
                throw invalidEx;
            }

            // The value returned by DateSettings.Clone() is the working copy. Its blanks are
            // filled below and its format fields are overwritten once per list entry in the loop.
            CDtDateSettingsData currentDateSettingsData = this.DateSettings.Clone();
            CultureInfo currentCul = CultureInfo.CurrentCulture;
            // An empty or missing culture name falls back to the name returned by
            // CultureInfo.CurrentCulture.ToString(). The calendar and the AM/PM strings below fall
            // back to the same culture.
            if (string.IsNullOrEmpty(currentDateSettingsData.Culture)) {
                currentDateSettingsData.Culture = currentCul.ToString();
            }

            if (currentDateSettingsData.Calendar == null) {
                // 現在のカルチャの暦を設定する
                currentDateSettingsData.Calendar = currentCul.Calendar;
            }

            // Both designators are replaced together when either one is missing, so a stored AM
            // string is never paired with the current culture's PM string.
            if (currentDateSettingsData.AMDesignator == null ||
                currentDateSettingsData.PMDesignator == null) {
                // 現在のカルチャのAM/PMを設定する
                currentDateSettingsData.AMDesignator = currentCul.DateTimeFormat.AMDesignator;
                currentDateSettingsData.PMDesignator = currentCul.DateTimeFormat.PMDesignator;
            }

            // 固定時刻で日時未指定ならば現在時刻を設定する
            if (currentDateSettingsData.IsFixedTime == true) {
                if (!currentDateSettingsData.Date.HasValue) {
                    currentDateSettingsData.Date = i_currentTime;
                }

                if (!currentDateSettingsData.Time.HasValue) {
                    currentDateSettingsData.Time = i_currentTime;
                }
            }
            else {
                // Without fixed time the list always formats i_currentTime, whatever date and time
                // were stored. With fixed time, only missing parts take i_currentTime.
                currentDateSettingsData.Date = i_currentTime;
                currentDateSettingsData.Time = i_currentTime;
            }

            // 書式に設定されている値を保持する
            string currentDateFormat = currentDateSettingsData.DateFormat;
            // These captured values identify the stored format. The loop below overwrites the same
            // fields on the working copy, so they must be read before it starts, and they are used
            // both for matching and for the fallback entry.
            string currentCalendarName = currentDateSettingsData.CalendarName;
            string currentCalendarType = currentDateSettingsData.CalendarType;
            string currentCulture = currentDateSettingsData.Culture;
            string currentAmDesignator = currentDateSettingsData.AMDesignator;
            string currentPmDesignator = currentDateSettingsData.PMDesignator;

            // Clearing the combo and replacing m_dateTimeFormat keeps the two lists in step. Each
            // pass adds to both; a separator entry goes into the combo as a Separator control but
            // into m_dateTimeFormat as the manager's own item, so an index in one list matches the
            // same index in the other.
            dateComboBox.Items.Clear();
            // Kept so canCreateVerticalBlockText can later format the date block from the same
            // moment this list shows.
            this.InitializeDateListDateTime = i_currentTime;
            this.m_dateTimeFormat = new List<CDtItemData>();
            CDtItemData selectedFormatData = null;
            foreach (CDtItemData dateFormatData in this.DateFormatManager.DateFormatList) {
                if (!dateFormatData.IsSeparator) {
                    // 表示する日付を設定する
                    currentDateSettingsData.DateFormat = dateFormatData.DateSettingsData.DateFormat;
                    currentDateSettingsData.Culture = dateFormatData.DateSettingsData.Culture;
                    // SetCalender takes name, type and culture together so the calendar matches
                    // this entry's culture. Date and Time on the working copy stay as set above,
                    // so every entry formats the same moment.
                    currentDateSettingsData.SetCalender(
                        dateFormatData.DateSettingsData.CalendarName,
                        dateFormatData.DateSettingsData.CalendarType,
                        dateFormatData.DateSettingsData.Culture
                        );
                    currentDateSettingsData.AMDesignator = dateFormatData.DateSettingsData.AMDesignator;
                    currentDateSettingsData.PMDesignator = dateFormatData.DateSettingsData.PMDesignator;

                    // カルチャ名が不正な場合などで文字列が生成できなかったらスキップする
                    string itemFormat = string.Empty;
                    try {
                        itemFormat = currentDateSettingsData.GetDateString();
                    }
                    catch (ArgumentOutOfRangeException) {
                    }
                    if (!string.IsNullOrEmpty(itemFormat)) {
                        // The formatted string becomes the item's display text. Tag keeps only the
                        // format string and DateSettingsData keeps the manager's settings object,
                        // which the selection match below reads.
                        CDtItemData addItemData = new CDtItemData(itemFormat, false);
                        // Dictionary内で日付情報を持っているので、タグには書式だけを指定する
                        addItemData.Tag = dateFormatData.DateSettingsData.DateFormat;
                        addItemData.DateSettingsData = dateFormatData.DateSettingsData;
                        dateComboBox.Items.Add(addItemData);
                        this.m_dateTimeFormat.Add(addItemData);

                        // An entry matches only when format, culture, calendar name, calendar type
                        // and both designators all equal the captured values, and String.Equals
                        // counts two nulls as equal. If several entries match, the last one wins
                        // because selectedFormatData keeps being overwritten.
                        if (Object.Equals(currentDateFormat, addItemData.Tag)             &&
                            String.Equals(currentCulture, addItemData.DateSettingsData.Culture)         &&
                            String.Equals(currentCalendarName, addItemData.DateSettingsData.CalendarName)    &&
                            String.Equals(currentCalendarType, addItemData.DateSettingsData.CalendarType)    &&
                            String.Equals(currentAmDesignator, addItemData.DateSettingsData.AMDesignator) &&
                            String.Equals(currentPmDesignator, addItemData.DateSettingsData.PMDesignator)
                            ) {
                            selectedFormatData = addItemData;
                        }
                    }
                }
                else {
                    dateComboBox.Items.Add(new Separator());
                    this.m_dateTimeFormat.Add(dateFormatData);
                }
            }

            // A stored format that the manager does not list is restored on the working copy,
            // formatted, and inserted at index 0 of both lists, so it becomes the selection. With
            // no stored format nothing is inserted, and if no entry matched, SelectedItem is set
            // to null.
            if (selectedFormatData == null && currentDateFormat != null) {
                // マネージャーが持っているデータに含まれていない場合は先頭にのみ追加する
                currentDateSettingsData.DateFormat = currentDateFormat;
                currentDateSettingsData.Culture = currentCulture;
                currentDateSettingsData.SetCalender(currentCalendarName, currentCalendarType, currentCulture);
                currentDateSettingsData.AMDesignator = currentAmDesignator;
                currentDateSettingsData.PMDesignator = currentPmDesignator;
                CDtItemData addItemData = new CDtItemData(currentDateSettingsData.GetDateString(), false);
                addItemData.Tag = currentDateFormat;
                dateComboBox.Items.Insert(0, addItemData);
                selectedFormatData = addItemData;
                this.m_dateTimeFormat.Insert(0, addItemData);
            }

            // 選択されていない状態だと更新通知が来ないので明示的に指定する
            dateComboBox.SelectedItem = selectedFormatData;
        }

        /// <summary>
        /// ポイントの長さを現在設定されている単位に変換した値を取得します。
        /// </summary>
        /// <param name="i_point">
        /// 変換対象
        /// </param>
        /// <returns>
        /// 変換した値
        /// </returns>
        public double ConvertToUnit(double i_point) {
            // NaN maps to 0 rather than NaN. Other values pass through
            // CIwTypeConverter.DoubleToFixed into an int before PtToInch or PtToMm, so the result
            // depends on that fixed representation. Every unit other than Inch is treated as
            // millimetres.
            double convertValue = 0;

            if (double.IsNaN(i_point) == false) {
                int targetValue = CIwTypeConverter.DoubleToFixed(i_point);

                // 現在選択されている単位より変換値を取得する
                if (this.LengthUnit == Selnevel.elroVo.Editor.Integrate.CommonUI.DtLengthUnit.Inch) {
                    convertValue = CIwUnitConverter.PtToInch(targetValue);
                }
                else {
                    convertValue = CIwUnitConverter.PtToMm(targetValue);
                }
            }

            return convertValue;
        }

        /// <summary>
        /// 現在設定されている単位の長さをポイントに変換した値を取得します。
        /// </summary>
        /// <param name="i_unit">変換対象</param>
        /// <returns>変換した値</returns>
        public double ConvertToPoint(double i_unit) {
            // The inverse path: InchToPt or MmToPt gives an int in the fixed representation, which
            // FixedToDouble turns back into a point value. NaN again gives 0, and every non-Inch
            // unit counts as millimetres.
            double convertValue = 0;

            if (double.IsNaN(i_unit) == false) {
                int iPoint = 0;

                // 現在選択されている単位より変換値を取得する
                if (this.LengthUnit == Selnevel.elroVo.Editor.Integrate.CommonUI.DtLengthUnit.Inch) {
                    iPoint = CIwUnitConverter.InchToPt(i_unit);
                }
                else {
                    iPoint = CIwUnitConverter.MmToPt(i_unit);
                }

                convertValue = CIwTypeConverter.FixedToDouble(iPoint);
            }

            return convertValue;
        }

        /// <summary>
        /// すべての部分を統合した1行ブロックを作成します。
        /// </summary>
        /// <returns>作成したViewModel</returns>
        internal CDtStampBlockViewModel GetMergedBlockViewModel() {
            // DtTargetBlock.None excludes nothing, so all three blocks take part according to
            // their Use flags. UpdateMergedAlignment and the all-unused branch of
            // ReflectTextStampSettings call this overload.
            return this.GetMergedBlockViewModel(DtTargetBlock.None);
        }

        /// <summary>
        /// 指定したブロック以外の部分を統合した1行ブロックを作成します。
        /// </summary>
        /// <param name="i_excludeBlock">除外対象ブロック</param>
        /// <returns>作成したViewModel</returns>
        internal CDtStampBlockViewModel GetMergedBlockViewModel(DtTargetBlock i_excludeBlock) {
            CDtStampBlockViewModel basisViewModel = null;

            // isAllNotUse looks only at blocks that are not excluded. When it is true, every Use
            // check below passes, but only the first non-null block is cloned and no merge
            // follows, so the result carries that one block's settings.
            bool isAllNotUse = false;
            // すべて使用しない場合は共通設定を統合して返す
            if (this.isAllNotUse(i_excludeBlock)) {
                isAllNotUse = true;
            }

            // 基準となるベースブロックの設定を複製する（状態により1行目の場合もある）
            if (i_excludeBlock.HasFlag(DtTargetBlock.Upper) == false) {
                // Trace: with UseUpper false, UseDate true and UseLower null, the upper block is
                // skipped, the middle block is cloned as the basis, and the lower block is merged
                // into that clone. Null counts as in use through !HasValue.
                if (!this.UseUpper.HasValue || this.UseUpper.Value || isAllNotUse) {
                    if (this.UpperBlockViewModel != null) {
                        basisViewModel = this.UpperBlockViewModel.Clone();
                    }
                }
            }

            // A later block becomes the basis only when nothing earlier was cloned. Otherwise it
            // is merged into basisViewModel through mergeBlockViewModel, which marks differing
            // alignment and line spacing as unset.
            if (i_excludeBlock.HasFlag(DtTargetBlock.Middle) == false) {
                if (!this.UseDate.HasValue || this.UseDate.Value || isAllNotUse) {
                    if (this.MiddleBlockViewModel != null) {
                        if (basisViewModel == null) {
                            basisViewModel = this.MiddleBlockViewModel.Clone();
                        }
                        else {
                            if (isAllNotUse == false) {
                                mergeBlockViewModel(this.MiddleBlockViewModel, basisViewModel);
                            }
                        }
                    }
                }
            }

            if (i_excludeBlock.HasFlag(DtTargetBlock.Lower) == false) {
                if (!this.UseLower.HasValue || this.UseLower.Value || isAllNotUse) {
                    if (this.LowerBlockViewModel != null) {
                        if (basisViewModel == null) {
                            basisViewModel = this.LowerBlockViewModel.Clone();
                        }
                        else {
                            if (isAllNotUse == false) {
                                mergeBlockViewModel(this.LowerBlockViewModel, basisViewModel);
                            }
                        }
                    }
                }
            }

            // When every block is excluded, or every candidate view model is null, a default
            // CDtStampBlockViewModel is returned, so callers always receive an object.
            if (basisViewModel == null) {
                // この場合はブロックの設定無視のViewModelを返す
                basisViewModel = new CDtStampBlockViewModel();
            }

            return basisViewModel;
        }

        /// <summary>
        /// 現在の設定に基づいた設定値を取得します。
        /// </summary>
        /// <returns>現在の設定を表した注釈情報</returns>
        internal CDtTextStampAnnotationSettings GetCurrentSettings() {
            // The annotation type follows StampDirection. The fresh settings from
            // CDtAnnotationDataCreator are then filled by ReflectTextStampSettings with no earlier
            // settings, so each block text follows getBlockText with a null previous block.
            AnnotationTypes annotationType = AnnotationTypes.HorizontalTextStampV410;
            if (this.StampDirection == DtTextOrientation.Vertical) {
                annotationType = AnnotationTypes.VerticalTextStampV410;
            }

            CDtTextStampAnnotationSettings retSettings = CDtAnnotationDataCreator.CreateAnnotationSettings(annotationType) as CDtTextStampAnnotationSettings;
            this.ReflectTextStampSettings(null, retSettings);
            return retSettings;
        }

        /// <summary>
        /// すべてのViewModelの情報を設定値に反映します。
        /// </summary>
        /// <param name="i_beforeSettings">変更前の設定値(無視する場合はnull)</param>
        /// <param name="io_textStampAnnotationSettings">反映先の設定値</param>
        internal void ReflectTextStampSettings(CDtTextStampAnnotationSettings i_beforeSettings, CDtTextStampAnnotationSettings io_textStampAnnotationSettings) {
            // Writes the dialog state into the target in a fixed order: shape, line colour,
            // opacity, box size, roundness, padding, date data, and finally the block list, which
            // is cleared and rebuilt.
            io_textStampAnnotationSettings.StampBoxType = this.StampBoxType;
            io_textStampAnnotationSettings.ShapeSettings.LineColor = this.BaseColor as System.Windows.Media.SolidColorBrush;

            // decimal arithmetic turns the percentage into opacity, so Transparency 30 gives 1 -
            // 0.3 = 0.7. new decimal(double) throws OverflowException for NaN, infinity or values
            // outside the decimal range.
            decimal immDecimal = decimal.One - new decimal(this.Transparency / 100D);
            io_textStampAnnotationSettings.ColorOpacity = Convert.ToDouble(immDecimal);

            // スタンプ（サイズ、角の丸み）
            if (this.StampBoxType == StampBoxTypes.Round) {
                // A Round box uses StampSizeVertical for both sides. For example, vertical 30 and
                // horizontal 50 give a 30 by 30 box, converted from the current unit to points.
                // Other shapes use horizontal for width and vertical for height.
                io_textStampAnnotationSettings.BoxSize = new Size(
                    this.ConvertToPoint(this.StampSizeVertical), this.ConvertToPoint(this.StampSizeVertical));
            }
            else {
                io_textStampAnnotationSettings.BoxSize = new Size(
                    this.ConvertToPoint(this.StampSizeHorizontal), this.ConvertToPoint(this.StampSizeVertical));
            }

            io_textStampAnnotationSettings.RoundRatio = this.RoundRatio;

            // 余白
            if (this.StampBoxType == StampBoxTypes.None) {
                // Box None writes zero padding whatever the padding fields hold. Round copies
                // PaddingTopBottom into both sides, and every other shape converts the two fields
                // separately.
                io_textStampAnnotationSettings.PaddingTopBottom = 0d;
                io_textStampAnnotationSettings.PaddingLeftRight = 0d;
            }
            else if (this.StampBoxType == StampBoxTypes.Round) {
                io_textStampAnnotationSettings.PaddingTopBottom = this.ConvertToPoint(this.PaddingTopBottom);
                io_textStampAnnotationSettings.PaddingLeftRight = this.ConvertToPoint(this.PaddingTopBottom);
            }
            else {
                io_textStampAnnotationSettings.PaddingTopBottom = this.ConvertToPoint(this.PaddingTopBottom);
                io_textStampAnnotationSettings.PaddingLeftRight = this.ConvertToPoint(this.PaddingLeftRight);
            }

            // DateData receives DateSettings.Clone() even when the date block is not in use.
            io_textStampAnnotationSettings.DateData = this.DateSettings.Clone();

            // ブロック
            io_textStampAnnotationSettings.BlockSettingList.Clear();
            // Only three explicit false values take this branch. Any null Use flag keeps the
            // per-block path below, where null counts as in use.
            if (this.UseUpper.HasValue && !this.UseUpper.Value &&
                this.UseDate.HasValue && !this.UseDate.Value &&
                this.UseLower.HasValue && !this.UseLower.Value) {

                // すべて使用しない場合はUseがfalseで1つだけ作成して終了
                CDtStampBlockViewModel immediateViewModel = this.GetMergedBlockViewModel();

                // 共通設定（フォント、色、文字揃え）を取得
                CDtStampBlockSetting immediateSetting = new CDtStampBlockSetting();
                // The merged view model comes from the all-unused case of GetMergedBlockViewModel,
                // which is the first non-null block's own settings. This single block therefore
                // carries that block's font, colour, alignment and line spacing, with IsUse false
                // and type Normal.
                immediateSetting.IsUse = false;
                immediateSetting.BlockType = DtBlockType.Normal;

                // 文字揃えが未確定の場合は向きに応じた既定の配置にする
                DtTextStampAlignment immediateAlignment = immediateViewModel.TextAlignment;
                // MultiSelected is replaced by Top for vertical stamps and Left otherwise. The
                // same rule appears in each of the three reflect methods below.
                if (immediateAlignment == DtTextStampAlignment.MultiSelected) {
                    immediateAlignment = (this.StampDirection == DtTextOrientation.Vertical) ? DtTextStampAlignment.Top : DtTextStampAlignment.Left;
                }
                immediateSetting.TextAlignment = immediateAlignment;

                CDtTextPropertySettings immediateTextSetting = new CDtTextPropertySettings();
                immediateTextSetting.CultureInfo = CultureInfo.CurrentCulture;

                immediateTextSetting.FontName = immediateViewModel.FontName;
                immediateTextSetting.FontSize = immediateViewModel.FontSize;

                immediateTextSetting.CanSettingBold = immediateViewModel.CanSettingBold;
                immediateTextSetting.CanSettingItalic = immediateViewModel.CanSettingItalic;
                immediateTextSetting.IsBold = immediateViewModel.IsBold;
                immediateTextSetting.IsItalic = immediateViewModel.IsItalic;

                // The four decoration values map onto the two flags. Any other value leaves
                // IsStrikethrough and IsUnderline as the new CDtTextPropertySettings holds them.
                switch (immediateViewModel.TextDecorations) {
                    case StampTextDecorations.None:
                        immediateTextSetting.IsStrikethrough = false;
                        immediateTextSetting.IsUnderline = false;
                        break;

                    case StampTextDecorations.Strikethrough:
                        immediateTextSetting.IsStrikethrough = true;
                        immediateTextSetting.IsUnderline = false;
                        break;

                    case StampTextDecorations.Underline:
                        immediateTextSetting.IsStrikethrough = false;
                        immediateTextSetting.IsUnderline = true;
                        break;

                    case StampTextDecorations.StrikethroughAndUnderline:
                        immediateTextSetting.IsStrikethrough = true;
                        immediateTextSetting.IsUnderline = true;
                        break;

                    default:
                        break;
                }

                immediateTextSetting.FontColor = immediateViewModel.Foreground as System.Windows.Media.SolidColorBrush;
                // The assembled text property passes through GetMultiSelectableClone before it is
                // stored on the block setting, as in the three reflect methods.
                immediateSetting.TextProperty = immediateTextSetting.GetMultiSelectableClone();

                // The single unused block gets empty text, so the annotation has one entry with no
                // visible text but still carries the shared font and colour.
                immediateSetting.Text = string.Empty;
                immediateSetting.LineSpacing = immediateViewModel.LineSpacing;

                // ブロック設定の追加
                io_textStampAnnotationSettings.BlockSettingList.Add(immediateSetting);
                // The method returns here so the per-block methods never run for the all-unused
                // case. Otherwise upper, middle and lower are reflected in that order.
                // Placeholders keep positions: for example, Use flags false, false, true give
                // three entries with the text block at index 2.
                return;
            }
            else {
                // 上ブロック
                this.reflectUpperBlockSetting(i_beforeSettings, io_textStampAnnotationSettings);

                // 中ブロック
                this.reflectMiddleBlockSetting(io_textStampAnnotationSettings);

                // 下ブロック
                this.reflectLowerBlockSetting(i_beforeSettings, io_textStampAnnotationSettings);
            }
        }

        /// <summary>
        /// ビューモデルとスタンプ情報よりスタンプサイズ・フォントサイズを更新します。
        /// </summary>
        /// <param name="i_stampInfo">スタンプ情報</param>
        internal void UpdateStampSizeAndFontSize(CDtTextStampInfo i_stampInfo) {
            // This writes the result of a rendered stamp back into the dialog. None, which
            // colour and transparency changes set, skips it so that a colour-only redraw leaves
            // the size and font sizes as they are.
            if (this.PreviewMode != DtTextStampSizings.None) {
                // Under SpecifiedFontSize the measured border is written back as the stamp size.
                // Device pixels go to points through ConvertDevPixelToPoint and then to the
                // current unit through ConvertToUnit.
                if (this.StampSizeType == DtTextStampSizings.SpecifiedFontSize) {
                    // スタンプサイズ・フォントサイズの更新
                    try {
                        // Both flags are raised before the assignments, so the size setters store
                        // their values without requesting another preview and block events are
                        // ignored. The finally block clears them even if a conversion throws.
                        this.m_ignoreNotifyUpdatePreview = true;
                        this.IgnoreNotifyBlockPropertyChanged = true;

                        this.StampSizeHorizontal = this.ConvertToUnit(CDtDataConvertCommon.ConvertDevPixelToPoint(i_stampInfo.BorderRect.Width));
                        this.StampSizeVertical = this.ConvertToUnit(CDtDataConvertCommon.ConvertDevPixelToPoint(i_stampInfo.BorderRect.Height));
                    }
                    finally {
                        this.IgnoreNotifyBlockPropertyChanged = false;
                        this.m_ignoreNotifyUpdatePreview = false;

                        // The two names are raised by hand after the flags clear. A setter stays
                        // silent when the new value is within the point tolerance, and these calls
                        // still refresh the bindings.
                        this.NotifyPropertyChanged("StampSizeHorizontal");
                        this.NotifyPropertyChanged("StampSizeVertical");
                    }
                }
                else {
                    // フォントサイズのみを作成スタンプより更新
                    try {
                        // For any other sizing type the box size stays and the rendered font sizes
                        // come back instead. BlockInfoList entries 0, 1 and 2 go to upper, middle
                        // and lower, each only when the block exists, its Use flag is null or
                        // true, and the list is long enough.
                        this.m_ignoreNotifyUpdatePreview = true;
                        this.IgnoreNotifyBlockPropertyChanged = true;

                        if (this.UpperBlockViewModel != null && (this.UseUpper == null || this.UseUpper == true)) {
                            // For example, with two entries in BlockInfoList, upper and middle
                            // take their output font sizes and the lower block keeps its own.
                            if (i_stampInfo.BlockInfoList.Count > 0) {
                                this.UpperBlockViewModel.FontSize = i_stampInfo.BlockInfoList[0].OutputFontSize;
                            }
                        }

                        if (this.MiddleBlockViewModel != null && (this.UseDate == null || this.UseDate == true)) {
                            if (i_stampInfo.BlockInfoList.Count > 1) {
                                this.MiddleBlockViewModel.FontSize = i_stampInfo.BlockInfoList[1].OutputFontSize;
                            }
                        }

                        if (this.LowerBlockViewModel != null && (this.UseLower == null || this.UseLower == true)) {
                            if (i_stampInfo.BlockInfoList.Count > 2) {
                                this.LowerBlockViewModel.FontSize = i_stampInfo.BlockInfoList[2].OutputFontSize;
                            }
                        }
                    }
                    finally {
                        this.IgnoreNotifyBlockPropertyChanged = false;
                        this.m_ignoreNotifyUpdatePreview = false;
                        this.NotifyPropertyChanged("FontSize"); // 複数選択されている場合はNaNになっている
                    }
                }
            }
        }

        /// <summary>
        /// マージされたブロックの設定を反映します。
        /// </summary>
        internal void UpdateMergedAlignment() {
            // The combined alignment is MultiSelected when the used blocks differ and otherwise
            // their shared value. Assigning it notifies MergedAlignment but requests no preview.
            CDtStampBlockViewModel mergedViewModel = this.GetMergedBlockViewModel();
            if (mergedViewModel != null) {
                this.MergedAlignment = mergedViewModel.TextAlignment;
            }
        }

        /// <summary>
        /// 縦書きスタンプのテキストを作成できるかを確認します。
        /// </summary>
        /// <returns>作成できる：<see langword="true"/>、作成できない：<see langword="false"/></returns>
        internal bool CanCreateVerticalText() {
            bool canCreate = true;
            // Horizontal stamps, and any stamp while CanPreview is false, pass without a check.
            // Date stamps check each block whose Use flag is exactly true and stop at the first
            // failure. Name seal stamps check only the upper block, whatever UseUpper holds, and
            // any other type passes.
            if (this.StampDirection == DtTextOrientation.Vertical && this.CanPreview) {
                if (this.StampType == StampTypes.DateStamp) {
                    if (this.UseUpper == true) {
                        canCreate = this.canCreateVerticalBlockText(DtTargetBlock.Upper);
                    }
                    if (canCreate && this.UseDate == true) {
                        canCreate = this.canCreateVerticalBlockText(DtTargetBlock.Middle);
                    }
                    if (canCreate && this.UseLower == true) {
                        canCreate = this.canCreateVerticalBlockText(DtTargetBlock.Lower);
                    }
                }
                else if (this.StampType == StampTypes.NameSealStamp) {
                    canCreate = this.canCreateVerticalBlockText(DtTargetBlock.Upper);
                }
            }
            return canCreate;
        }

        #endregion

        #region プロテクトメソッド
        /// <summary>
        /// スタンプサイズ編集モードを更新します。
        /// </summary>
        /// <param name="i_editMode">編集モード</param>
        /// <param name="i_boxSize">基本方形サイズ</param>
        protected void updateStampSizeType(DtStampEditMode i_editMode, Size i_boxSize) {
            // The mode starts from SpecifiedFontSize. Adding or EditingAndSave with both box
            // sides above zero switches both the type and the preview to SpecifiedOuterSize.
            // Editing with a positive box keeps the type but previews None, so
            // UpdateStampSizeAndFontSize does not overwrite the loaded size. Any other mode, or a
            // side of 0, keeps SpecifiedFontSize for both. Example: Adding with a 0 x 40 box
            // stays SpecifiedFontSize.
            DtTextStampSizings timeStampSizeType = DtTextStampSizings.SpecifiedFontSize;
            this.PreviewMode = DtTextStampSizings.SpecifiedFontSize;

            if (i_editMode == DtStampEditMode.EditingAndSave || i_editMode == DtStampEditMode.Adding) {
                // スタンプサイズ指定ありの場合は以下のとおり
                if (i_boxSize.Width > 0 && i_boxSize.Height > 0) {
                    timeStampSizeType = DtTextStampSizings.SpecifiedOuterSize;
                    this.PreviewMode = DtTextStampSizings.SpecifiedOuterSize;
                }
            }
            else if (i_editMode == DtStampEditMode.Editing) {
                if (i_boxSize.Width > 0 && i_boxSize.Height > 0) {
                    this.PreviewMode = DtTextStampSizings.None;
                }
            }

            // StampSizeType is assigned last. Its setter raises only StampSizeType, and no preview
            // is requested here, so PreviewMode keeps the value chosen above until the next
            // change.
            this.StampSizeType = timeStampSizeType;
        }

        /// <summary>
        /// ブロック設定からブロックのViewModelを作成します。
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// 引数(i_blockSetting)がnullです。
        /// </exception>
        /// <param name="i_blockSetting">ブロック設定</param>
        /// <returns>作成したViewModel</returns>
        [CLSCompliant(false)]
        protected CDtStampBlockViewModel createBlockViewModel(CDtStampBlockSetting i_blockSetting) {
            // A null setting is logged and rejected with InvalidOperationException before any view
            // model is built.
            if (i_blockSetting == null) {
                InvalidOperationException invalidEx = new InvalidOperationException("i_blockSettingを設定してください");
                CDtDefines.LOGGER.LogError("{0}", invalidEx.Message);
                throw invalidEx;
            }

            CDtStampBlockViewModel blockViewModel = new CDtStampBlockViewModel();
            // Font settings are applied first. The size, colour, line spacing and alignment are
            // then copied one by one from the block setting.
            blockViewModel.UpdateFontSettings(i_blockSetting.TextProperty);
            blockViewModel.FontSize = i_blockSetting.TextProperty.FontSize;
            blockViewModel.Foreground = i_blockSetting.TextProperty.FontColor;
            blockViewModel.LineSpacing = i_blockSetting.LineSpacing;
            blockViewModel.TextAlignment = i_blockSetting.TextAlignment;
            // This subscription links the new block to this dialog. Its FontName, FontSize,
            // FontSettings, FontStyles, Foreground, TextAlignment and LineSpacing changes reach
            // blockPropertyChangedEventHandler, which relays them and requests previews.
            blockViewModel.PropertyChanged += this.blockPropertyChangedEventHandler;
            return blockViewModel;
        }

        /// <summary>
        /// 指定したブロック以外を統合した日時ブロックのViewModelを作成します。
        /// </summary>
        /// <param name="i_excludeBlock">除外対象ブロック</param>
        /// <returns>作成したViewModel</returns>
        protected CDtStampBlockViewModel createDateTypeBlockViewModel(DtTargetBlock i_excludeBlock) {
            // Builds a Date-type block seeded from the merged settings of the blocks that are not
            // excluded. createTextTypeBlockViewModel below does the same with type Normal.
            return this.createMergedBlockViewModel(DtBlockType.Date, i_excludeBlock);
        }

        /// <summary>
        /// 指定したブロック以外を統合したテキストブロックのViewModelを作成します。
        /// </summary>
        /// <param name="i_excludeBlock">除外対象ブロック</param>
        /// <returns>作成したViewModel</returns>
        protected CDtStampBlockViewModel createTextTypeBlockViewModel(DtTargetBlock i_excludeBlock) {
            return this.createMergedBlockViewModel(DtBlockType.Normal, i_excludeBlock);
        }

        /// <summary>
        /// プレビュー更新イベントを発火します。
        /// </summary>
        protected void NotifyUpdatePreview() {
            // Three conditions must hold: the ignore flag is clear, no UpdatePreview notification
            // is already in progress, and CanPreview is true. m_isUpdating stays set while
            // listeners handle the notification, so a setter they call cannot raise a nested one,
            // and finally clears it even if a listener throws.
            if (this.m_ignoreNotifyUpdatePreview == false && this.m_isUpdating == false) {
                if (this.CanPreview) {
                    try {
                        this.m_isUpdating = true;   // 途中で呼ばれたら制御する
                        this.NotifyPropertyChanged("UpdatePreview");
                    }
                    finally {
                        this.m_isUpdating = false;
                    }
                }
            }
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// 指定したブロック以外を統合し、指定した種別のブロックのViewModelを作成します。
        /// </summary>
        /// <param name="i_blockType">ブロック種別</param>
        /// <param name="i_excludeBlock">除外対象ブロック</param>
        /// <returns>作成したViewModel</returns>
        private CDtStampBlockViewModel createMergedBlockViewModel(DtBlockType i_blockType, DtTargetBlock i_excludeBlock) {
            // The merged view model supplies the values. A fresh default text stamp of the current
            // direction supplies the fallbacks through a clone of its first block setting.
            CDtStampBlockViewModel mergedViewModel = this.GetMergedBlockViewModel(i_excludeBlock);

            AnnotationTypes annotationType = AnnotationTypes.HorizontalTextStampV410;
            if (this.StampDirection == DtTextOrientation.Vertical) {
                annotationType = AnnotationTypes.VerticalTextStampV410;
            }

            CDtTextStampAnnotationSettings defaultSettings = CDtAnnotationDataCreator.CreateAnnotationSettings(annotationType) as CDtTextStampAnnotationSettings;
            defaultSettings.StampType = DtStampStyles.Text;
            // The first default block is cloned, and blockSetting is cloned again from that.
            // defaultBlockSetting then serves as the source for the size and colour fallbacks
            // below.
            CDtStampBlockSetting defaultBlockSetting = defaultSettings.BlockSettingList[0].Clone();
            defaultSettings.BlockSettingList.Clear();

            CDtStampBlockSetting blockSetting = defaultBlockSetting.Clone();
            blockSetting.BlockType = i_blockType;
            blockSetting.IsUse = true;
            blockSetting.Text = string.Empty;

            // When the merged font name is null or empty, the default comes from application
            // resources keyed by stamp type and direction. Horizontal date stamps and date seal
            // stamps use the resource string as it is, vertical date stamps and name seal stamps
            // get an @ prefix, and any other type leaves the name null.
            if (!string.IsNullOrEmpty(mergedViewModel.FontName)) {
                blockSetting.TextProperty.FontName = mergedViewModel.FontName;
            }
            else {
                // 既定のフォント名をスタンプ種別と向きより取得する
                string fontName = null;
                if (this.StampType == StampTypes.DateStamp) {
                    if (this.StampDirection == DtTextOrientation.Horizontal) {
                        fontName = Application.Current.FindResource("GL_ANO_1003_0003") as string;
                    }
                    else {
                        fontName = "@" + Application.Current.FindResource("GL_ANO_1003_0011");
                    }
                }
                else if (this.StampType == StampTypes.DateSealStamp) {
                    fontName = Application.Current.FindResource("GL_ANO_1003_0006") as string;
                }
                else if (this.StampType == StampTypes.NameSealStamp) {
                    fontName = "@" + Application.Current.FindResource("GL_ANO_1003_0008");
                }
                blockSetting.TextProperty.FontName = fontName;
            }

            // 0d < FontSize is false for zero, negatives and NaN, so each of those falls back to
            // the default block's size. A NaN from blocks with differing sizes therefore becomes
            // the default size.
            if (0d < mergedViewModel.FontSize) {
                blockSetting.TextProperty.FontSize = mergedViewModel.FontSize;
            }
            else {
                blockSetting.TextProperty.FontSize = defaultBlockSetting.TextProperty.FontSize;
            }

            // A null Foreground takes the default colour. A brush that is not a SolidColorBrush
            // becomes null after the as cast.
            if (mergedViewModel.Foreground != null) {
                blockSetting.TextProperty.FontColor = mergedViewModel.Foreground as System.Windows.Media.SolidColorBrush;
            }
            else {
                blockSetting.TextProperty.FontColor = defaultBlockSetting.TextProperty.FontColor;
            }

            // Styles and alignment are copied from the merged view model as they are, with no
            // fallback. A MultiSelected alignment is kept here.
            blockSetting.TextProperty.IsBold = mergedViewModel.IsBold;
            blockSetting.TextProperty.IsItalic = mergedViewModel.IsItalic;
            blockSetting.TextProperty.IsUnderline = mergedViewModel.IsUnderline;
            blockSetting.TextProperty.IsStrikethrough = mergedViewModel.IsStrikethrough;
            blockSetting.TextAlignment = mergedViewModel.TextAlignment;

            // The result goes through createBlockViewModel, so the new block is already subscribed
            // to blockPropertyChangedEventHandler.
            return this.createBlockViewModel(blockSetting);
        }

        /// <summary>
        /// 上blockの設定を反映します。
        /// </summary>
        /// <param name="i_beforeSettings">変更前の設定値(無視する場合はnull)</param>
        /// <param name="io_textStampAnnotationSettings">反映先の設定値</param>
        private void reflectUpperBlockSetting(CDtTextStampAnnotationSettings i_beforeSettings, CDtTextStampAnnotationSettings io_textStampAnnotationSettings) {
            // UseUpper null or true writes a full block, and IsUse keeps the three-state value.
            // Only explicit false falls through to the placeholder path below.
            if (UseUpper != false) {
                CDtStampBlockSetting upperBlockSetting = new CDtStampBlockSetting();
                upperBlockSetting.IsUse = UseUpper;
                upperBlockSetting.BlockType = DtBlockType.Normal;

                DtTextStampAlignment immediateAlignment = UpperBlockViewModel.TextAlignment;
                if (immediateAlignment == DtTextStampAlignment.MultiSelected) {
                    immediateAlignment = (this.StampDirection == DtTextOrientation.Vertical) ? DtTextStampAlignment.Top : DtTextStampAlignment.Left;
                }
                upperBlockSetting.TextAlignment = immediateAlignment;

                CDtTextPropertySettings immediateTextSetting = new CDtTextPropertySettings();
                immediateTextSetting.CultureInfo = CultureInfo.CurrentCulture;

                immediateTextSetting.FontName = UpperBlockViewModel.FontName;
                immediateTextSetting.FontSize = UpperBlockViewModel.FontSize;

                immediateTextSetting.CanSettingBold = UpperBlockViewModel.CanSettingBold;
                immediateTextSetting.CanSettingItalic = UpperBlockViewModel.CanSettingItalic;
                immediateTextSetting.IsBold = UpperBlockViewModel.IsBold;
                immediateTextSetting.IsItalic = UpperBlockViewModel.IsItalic;

                switch (UpperBlockViewModel.TextDecorations) {
                    case StampTextDecorations.None:
                        immediateTextSetting.IsStrikethrough = false;
                        immediateTextSetting.IsUnderline = false;
                        break;

                    case StampTextDecorations.Strikethrough:
                        immediateTextSetting.IsStrikethrough = true;
                        immediateTextSetting.IsUnderline = false;
                        break;

                    case StampTextDecorations.Underline:
                        immediateTextSetting.IsStrikethrough = false;
                        immediateTextSetting.IsUnderline = true;
                        break;

                    case StampTextDecorations.StrikethroughAndUnderline:
                        immediateTextSetting.IsStrikethrough = true;
                        immediateTextSetting.IsUnderline = true;
                        break;

                    default:
                        break;
                }

                immediateTextSetting.FontColor = UpperBlockViewModel.Foreground as System.Windows.Media.SolidColorBrush;
                upperBlockSetting.TextProperty = immediateTextSetting.GetMultiSelectableClone();

                // Only BlockSettingList[0] of the earlier settings is compared, and only when the
                // list is not empty. With no earlier settings getBlockText receives a null block.
                CDtStampBlockSetting currentBlock = null; // null なら無視
                if ((i_beforeSettings != null) && (0 < i_beforeSettings.BlockSettingList.Count)) {
                    currentBlock = i_beforeSettings.BlockSettingList[0];
                }
                upperBlockSetting.Text = getBlockText(currentBlock, this.UseUpper, this.UpperText);
                upperBlockSetting.LineSpacing = UpperBlockViewModel.LineSpacing;

                // ブロック設定の追加
                io_textStampAnnotationSettings.BlockSettingList.Add(upperBlockSetting);
                return;
            }

            // 上を使用しない場合、中・下がともに使用しないでなければ空のブロックを追加する
            if (!(UseDate == false && UseLower == false)) {
                // An unused upper block becomes a bare setting with IsUse false, so the date block
                // stays at index 1 and the lower block at index 2.
                CDtStampBlockSetting upperBlockSetting = new CDtStampBlockSetting();
                upperBlockSetting.IsUse = UseUpper;
                io_textStampAnnotationSettings.BlockSettingList.Add(upperBlockSetting);
            }
        }

        /// <summary>
        /// 中blockの設定を反映します。
        /// </summary>
        /// <param name="io_textStampAnnotationSettings">反映先の設定値</param>
        private void reflectMiddleBlockSetting(CDtTextStampAnnotationSettings io_textStampAnnotationSettings) {
            // UseDate null or true writes a Date-type block. Its text comes from DateSettings, not
            // DateText, and no earlier settings are consulted.
            if (UseDate != false) {
                CDtStampBlockSetting middleBlockSetting = new CDtStampBlockSetting();
                middleBlockSetting.IsUse = UseDate;
                middleBlockSetting.BlockType = DtBlockType.Date;

                DtTextStampAlignment immediateAlignment = MiddleBlockViewModel.TextAlignment;
                if (immediateAlignment == DtTextStampAlignment.MultiSelected) {
                    immediateAlignment = (this.StampDirection == DtTextOrientation.Vertical) ? DtTextStampAlignment.Top : DtTextStampAlignment.Left;
                }
                middleBlockSetting.TextAlignment = immediateAlignment;

                CDtTextPropertySettings immediateTextSetting = new CDtTextPropertySettings();
                immediateTextSetting.CultureInfo = CultureInfo.CurrentCulture;

                immediateTextSetting.FontName = MiddleBlockViewModel.FontName;
                immediateTextSetting.FontSize = MiddleBlockViewModel.FontSize;

                immediateTextSetting.CanSettingBold = MiddleBlockViewModel.CanSettingBold;
                immediateTextSetting.CanSettingItalic = MiddleBlockViewModel.CanSettingItalic;
                immediateTextSetting.IsBold = MiddleBlockViewModel.IsBold;
                immediateTextSetting.IsItalic = MiddleBlockViewModel.IsItalic;

                switch (MiddleBlockViewModel.TextDecorations) {
                    case StampTextDecorations.None:
                        immediateTextSetting.IsStrikethrough = false;
                        immediateTextSetting.IsUnderline = false;
                        break;

                    case StampTextDecorations.Strikethrough:
                        immediateTextSetting.IsStrikethrough = true;
                        immediateTextSetting.IsUnderline = false;
                        break;

                    case StampTextDecorations.Underline:
                        immediateTextSetting.IsStrikethrough = false;
                        immediateTextSetting.IsUnderline = true;
                        break;

                    case StampTextDecorations.StrikethroughAndUnderline:
                        immediateTextSetting.IsStrikethrough = true;
                        immediateTextSetting.IsUnderline = true;
                        break;

                    default:
                        break;
                }

                immediateTextSetting.FontColor = MiddleBlockViewModel.Foreground as System.Windows.Media.SolidColorBrush;
                middleBlockSetting.TextProperty = immediateTextSetting.GetMultiSelectableClone();

                // The date overload of getBlockText gives null when any date field is missing, and
                // the formatted string otherwise.
                middleBlockSetting.Text = getBlockText(this.DateSettings, this.UseDate);
                middleBlockSetting.LineSpacing = MiddleBlockViewModel.LineSpacing;

                // ブロック設定の追加
                io_textStampAnnotationSettings.BlockSettingList.Add(middleBlockSetting);
                return;
            }

            // 中を使用しない場合、下が使用しないでなければ空のブロックを追加する
            if (UseLower != false) {
                // An unused date block leaves a placeholder only when the lower block may still be
                // used, so the lower block lands at index 2. When the lower block is also false,
                // the list simply ends after the upper entry.
                CDtStampBlockSetting middleBlockSetting = new CDtStampBlockSetting();
                middleBlockSetting.IsUse = UseDate;
                io_textStampAnnotationSettings.BlockSettingList.Add(middleBlockSetting);
            }
        }

        /// <summary>
        /// 下blockの設定を反映します。
        /// </summary>
        /// <param name="i_beforeSettings">変更前の設定値(無視する場合はnull)</param>
        /// <param name="io_textStampAnnotationSettings">反映先の設定値</param>
        private void reflectLowerBlockSetting(CDtTextStampAnnotationSettings i_beforeSettings, CDtTextStampAnnotationSettings io_textStampAnnotationSettings) {
            // The lower block is added only when UseLower is null or true. An unused lower block
            // needs no placeholder because no entry follows it.
            if (UseLower != false) {
                CDtStampBlockSetting lowerBlockSetting = new CDtStampBlockSetting();
                lowerBlockSetting.BlockType = DtBlockType.Normal;
                lowerBlockSetting.IsUse = UseLower;

                DtTextStampAlignment immediateAlignment = LowerBlockViewModel.TextAlignment;
                if (immediateAlignment == DtTextStampAlignment.MultiSelected) {
                    immediateAlignment = (this.StampDirection == DtTextOrientation.Vertical) ? DtTextStampAlignment.Top : DtTextStampAlignment.Left;
                }
                lowerBlockSetting.TextAlignment = immediateAlignment;

                CDtTextPropertySettings immediateTextSetting = new CDtTextPropertySettings();
                immediateTextSetting.CultureInfo = CultureInfo.CurrentCulture;

                immediateTextSetting.FontName = LowerBlockViewModel.FontName;
                immediateTextSetting.FontSize = LowerBlockViewModel.FontSize;

                immediateTextSetting.CanSettingBold = LowerBlockViewModel.CanSettingBold;
                immediateTextSetting.CanSettingItalic = LowerBlockViewModel.CanSettingItalic;
                immediateTextSetting.IsBold = LowerBlockViewModel.IsBold;
                immediateTextSetting.IsItalic = LowerBlockViewModel.IsItalic;

                switch (LowerBlockViewModel.TextDecorations) {
                    case StampTextDecorations.None:
                        immediateTextSetting.IsStrikethrough = false;
                        immediateTextSetting.IsUnderline = false;
                        break;

                    case StampTextDecorations.Strikethrough:
                        immediateTextSetting.IsStrikethrough = true;
                        immediateTextSetting.IsUnderline = false;
                        break;

                    case StampTextDecorations.Underline:
                        immediateTextSetting.IsStrikethrough = false;
                        immediateTextSetting.IsUnderline = true;
                        break;

                    case StampTextDecorations.StrikethroughAndUnderline:
                        immediateTextSetting.IsStrikethrough = true;
                        immediateTextSetting.IsUnderline = true;
                        break;

                    default:
                        break;
                }

                immediateTextSetting.FontColor = LowerBlockViewModel.Foreground as System.Windows.Media.SolidColorBrush;
                lowerBlockSetting.TextProperty = immediateTextSetting.GetMultiSelectableClone();

                CDtStampBlockSetting currentBlock = null; // null なら無視
                // Index 2 is read only when the earlier list holds at least three entries. A
                // shorter list is treated like no earlier settings.
                if ((i_beforeSettings != null) && (2 < i_beforeSettings.BlockSettingList.Count)) {
                    currentBlock = i_beforeSettings.BlockSettingList[2];
                }
                lowerBlockSetting.Text = getBlockText(currentBlock, this.UseLower, this.LowerText);
                lowerBlockSetting.LineSpacing = LowerBlockViewModel.LineSpacing;

                // ブロック設定の追加
                io_textStampAnnotationSettings.BlockSettingList.Add(lowerBlockSetting);
            }
        }

        /// <summary>
        /// 前の設定値とViewModelの情報を比較し、設定値に設定するテキストのstringを取得します。
        /// </summary>
        /// <param name="i_beforeBlockSetting">変更前の設定値(無視する場合はnull)</param>
        /// <param name="i_isUse">ViewModelのUse</param>
        /// <param name="i_text">ViewModelのText</param>
        /// <returns>設定値に設定するstring</returns>
        private static string getBlockText(CDtStampBlockSetting i_beforeBlockSetting, bool? i_isUse, string i_text) {
            string retStr = null;

            // Without earlier settings the previous state counts as unused with null text.
            bool? beforeUse = false;
            var beforeText = default(string);
            if (i_beforeBlockSetting != null) {
                beforeUse = i_beforeBlockSetting.IsUse;
                beforeText = i_beforeBlockSetting.Text;
            }

            // 設定値の状態と一致していたらnullを返す
            if ((beforeUse == i_isUse) && (beforeText == null) && (i_text.Length == 0)) {
                // 具体的には前の設定値がnullならViewModelも空文字列だったら、設定値の文字列もnull
                retStr = null;
            }
            else {
                // Trace: with no earlier settings, isUse false and text "" give null, because
                // false equals false, the earlier text is null and the text is empty. isUse true
                // with "" gives "", because the Use flags differ. isUse null gives "" whatever the
                // text, and true gives the text itself.
                if (i_isUse == true) {
                    retStr = i_text;
                }
                else {
                    retStr = "";
                }
            }
            return retStr;
        }

        /// <summary>
        /// 日時ブロックの設定値を取得します。
        /// </summary>
        /// <param name="i_dateData">設定値</param>
        /// <param name="i_isUse">ブロックの使用する/しない</param>
        /// <returns>日時描画時に使用する文字列</returns>
        private static string getBlockText(CDtDateSettingsData i_dateData, bool? i_isUse) {
            string retStr = null;
            // Unused gives an empty string, and so does a null settings object. A settings object
            // with any of its seven fields null gives null, which reflectMiddleBlockSetting stores
            // as the block text.
            if (i_isUse == true) {
                if (i_dateData != null) {
                    if (i_dateData.Date != null && i_dateData.Time != null && i_dateData.Calendar != null && i_dateData.Culture != null && i_dateData.DateFormat != null && i_dateData.AMDesignator != null && i_dateData.PMDesignator != null) {
                        retStr = i_dateData.GetDateString();
                    }
                    else {
                        retStr = null;
                    }
                }
                else {
                    retStr = string.Empty;
                }
            }
            else {
                retStr = string.Empty;
            }

            return retStr;
        }

        /// <summary>
        /// 指定したブロック以外がすべて使用しないかを取得します。
        /// </summary>
        /// <param name="i_excludeBlock">除外対象ブロック</param>
        /// <returns>
        /// すべてuseがfalseならばtrue、それ以外はfalse
        /// </returns>
        private bool isAllNotUse(DtTargetBlock i_excludeBlock) {
            // Null counts as in use, so the result is true only when every non-excluded block is
            // explicitly false. For example, excluding Upper with UseDate and UseLower false
            // returns true even if UseUpper is true, and excluding all three returns true because
            // nothing is checked.
            bool retFlag = true;
            if (i_excludeBlock.HasFlag(DtTargetBlock.Upper) == false) {
                if (UseUpper == true || UseUpper == null) {
                    retFlag = false;
                }
            }
            if (retFlag && i_excludeBlock.HasFlag(DtTargetBlock.Middle) == false) {
                if (UseDate == true || UseDate == null) {
                    retFlag = false;
                }
            }
            if (retFlag && i_excludeBlock.HasFlag(DtTargetBlock.Lower) == false) {
                if (UseLower == true || UseLower == null) {
                    retFlag = false;
                }
            }
            return retFlag;
        }

        /// <summary>
        /// 「横」問題のチェックを行います。
        /// </summary>
        /// <returns>正常：<see langword="true"/>、<br />
        /// 「横」問題発生状態：<see langword="false"/></returns>
        private bool canCreateVerticalBlockText(DtTargetBlock i_targetBlock) {
            // Pairs the target block's text with a clone of its view model. For the date block the
            // text is formatted from InitializeDateListDateTime and the stored DateSettings
            // fields, so it matches the moment used to fill the date list.
            string iText = string.Empty;
            CDtStampBlockViewModel viewModel = null;

            switch (i_targetBlock) {
                case DtTargetBlock.Upper:
                    iText = UpperText;
                    viewModel = UpperBlockViewModel.Clone();
                    break;

                case DtTargetBlock.Middle:
                    iText = CDtDateSettingsData.GetDateString(this.InitializeDateListDateTime, DateSettings.DateFormat, DateSettings.Culture, DateSettings.Calendar, DateSettings.AMDesignator, DateSettings.PMDesignator);
                    viewModel = this.MiddleBlockViewModel.Clone();
                    break;

                case DtTargetBlock.Lower:
                    iText = LowerText;
                    viewModel = this.LowerBlockViewModel.Clone();
                    break;

                default:
                    // 上記のcase以外は通らない
                    break;
            }

            return CDtStampDialogUtility.CanCreateVerticalText(iText, viewModel);
        }

        /// <summary>
        /// 単位を更新します。
        /// </summary>
        private void updateLengthUnitValue() {
            // The defaults serve every unit other than Inch: size 1 to 1500 with an initial value
            // of 1, padding -13 to 13 in steps of 1, and one decimal place.
            double minValue = 1D;
            double maxValue = 1500D;
            double initialValue = 1D;
            double pddingMinValue = -13D;
            double pddingMaxValue = 13D;
            double pddingIncrementValue = 1D;
            uint decimalPlace = 1;

            // For Inch, lower bounds go through PointCeiling and upper bounds through
            // PointTruncation with two decimal places, the padding step becomes 0.1, and
            // PaddingTicks is rebuilt. The default branch leaves PaddingTicks as it was.
            if (this.LengthUnit == DtLengthUnit.Inch) {
                decimalPlace = 2;

                minValue = PointCeiling(0.03937007874015748, decimalPlace);
                maxValue = PointTruncation(59.05511811023622, decimalPlace);
                initialValue = PointTruncation(0.03937007874015748, decimalPlace);
                pddingMinValue = PointCeiling(-0.5118110236220472, decimalPlace);
                pddingMaxValue = PointTruncation(0.5118110236220472, decimalPlace);
                pddingIncrementValue = 0.1;


                this.PaddingTicks = createSliderTicks(pddingMinValue, pddingMaxValue, pddingIncrementValue, decimalPlace);
            }

            // The limits are assigned after the branch so both units go through the same notifying
            // setters. DecimalPlace is set last, and its auto property raises no notification.
            this.StampSizeMinValue = minValue;
            this.StampSizeMaxValue = maxValue;
            this.StampSizeInitializeValue = initialValue;
            this.PaddingMinValue = pddingMinValue;
            this.PaddingMaxValue = pddingMaxValue;
            this.PaddingIncrementValue = pddingIncrementValue;

            this.DecimalPlace = decimalPlace;
        }

        /// <summary>
        /// DoubleComboBoxの複数選択目学線を作成します。
        /// </summary>
        /// <param name="i_minValue">最小値</param>
        /// <param name="i_maxValue">最大値</param>
        /// <param name="i_incrementValue">増分を表す値(目盛り間の距離)</param>
        /// <param name="i_decimalPlace">小数点以下桁数を表す値</param>
        /// <returns>DoubleComboBoxの複数選択目学線</returns>
        private static DoubleCollection createSliderTicks(double i_minValue, double i_maxValue, double i_incrementValue, decimal i_decimalPlace) {
            DoubleCollection createdDoubleCollection = new DoubleCollection();

            // 桁数が足りないのでRoundで丸める
            double remainingValue = Math.Round(i_minValue % i_incrementValue, (int)i_decimalPlace);
            // In C#, % keeps the dividend's sign, so a negative minimum gives a negative
            // remainder. For example, with min -0.51, increment 0.1 and two places, the remainder
            // rounds to -0.01 and start becomes -0.5.
            decimal start = (decimal)(i_minValue - remainingValue);
            decimal max = (decimal)i_maxValue;
            decimal increment = (decimal)i_incrementValue;

            // The loop runs in decimal so repeated additions of 0.1 stay exact. With the example
            // above and max 0.51 it adds -0.5, -0.4 and so on up to 0.5. The strict comparison
            // leaves out a tick equal to max.
            for (decimal i = start; i < max; i += increment) {
                createdDoubleCollection.Add((double)i);
            }

            return createdDoubleCollection;
        }

        /// <summary>
        /// スタンプサイズ、上下コントロールの表示状態を更新します。
        /// </summary>
        private void updateStampSizeAndPaddingVisibility() {
            // Round shows the diameter control and the single padding control. Square and
            // RoundSquare show the size control and the separate top/bottom and left/right
            // padding. None and any other value hide all padding, and the size controls change
            // only when CanEditStampSize is true.
            switch (this.StampBoxType) {
                case StampBoxTypes.Round:
                    if (this.CanEditStampSize == true) {
                        this.StampSizeVisibility = Visibility.Collapsed;
                        this.StampSizeDiameterVisibility = Visibility.Visible;
                    }
                    this.PaddingLabelVisibility = Visibility.Visible;
                    this.PaddingTopBottomAndLeftRightVisibility = Visibility.Collapsed;
                    this.PaddingTopBottomLeftRightVisibility = Visibility.Visible;
                    break;
                case StampBoxTypes.Square:
                case StampBoxTypes.RoundSquare:
                    if (this.CanEditStampSize == true) {
                        this.StampSizeVisibility = Visibility.Visible;
                        this.StampSizeDiameterVisibility = Visibility.Collapsed;
                    }
                    this.PaddingLabelVisibility = Visibility.Visible;
                    this.PaddingTopBottomAndLeftRightVisibility = Visibility.Visible;
                    this.PaddingTopBottomLeftRightVisibility = Visibility.Collapsed;
                    break;
                case StampBoxTypes.None:
                default:
                    if (this.CanEditStampSize == true) {
                        this.StampSizeVisibility = Visibility.Visible;
                        this.StampSizeDiameterVisibility = Visibility.Collapsed;
                    }
                    this.PaddingLabelVisibility = Visibility.Collapsed;
                    this.PaddingTopBottomAndLeftRightVisibility = Visibility.Collapsed;
                    this.PaddingTopBottomLeftRightVisibility = Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// 左右のブロックの情報を統合します。
        /// </summary>
        /// <param name="i_destViewModel">参照先ViewModel</param>
        /// <param name="io_sourceViewModel">設定先ViewModel</param>
        /// <remarks>
        /// 文字揃えや行間が異なる場合は未確定の値になります。
        /// </remarks>
        private static void mergeBlockViewModel(CDtStampBlockViewModel i_destViewModel, CDtStampBlockViewModel io_sourceViewModel) {
            // Bold stays settable unless both blocks report CanSettingBold false, so false and
            // true give true. Italic follows the same rule.
            bool isBold = true;
            if (i_destViewModel.CanSettingBold == false && (i_destViewModel.CanSettingBold == io_sourceViewModel.CanSettingBold)) {
                isBold = false;
            }
            bool isItalic = true;
            if (i_destViewModel.CanSettingItalic == false && (i_destViewModel.CanSettingItalic == io_sourceViewModel.CanSettingItalic)) {
                isItalic = false;
            }

            // The capability flags are written after the text property merge, so
            // io_sourceViewModel ends up with the values computed above.
            CDtAnnotationSettingsMerger.MergeTextPropertySettings(i_destViewModel.GetTextProperty(),
                                                                  io_sourceViewModel.GetTextProperty());

            io_sourceViewModel.CanSettingBold = isBold;
            io_sourceViewModel.CanSettingItalic = isItalic;

            // Differing alignments become MultiSelected and differing line spacings become NaN.
            // Object.Equals on the boxed doubles counts two NaN spacings as equal, so NaN stays
            // NaN through later merges.
            if (i_destViewModel.TextAlignment != io_sourceViewModel.TextAlignment) {
                io_sourceViewModel.TextAlignment = DtTextStampAlignment.MultiSelected;
            }

            if (!Object.Equals(i_destViewModel.LineSpacing, io_sourceViewModel.LineSpacing)) {
                io_sourceViewModel.LineSpacing = Double.NaN;
            }
        }
        #endregion

        #region コマンド実行メソッド
        /// <summary>
        /// フォント名変更コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter">変更後のテキスト設定</param>
        private void fontFamilyChangedExecute(object i_parameter) {
            // The parameter must be a CDtTextPropertySettings. Anything else changes no block but
            // still raises FontSettings and requests a preview.
            try {
                this.IgnoreNotifyBlockPropertyChanged = true;
                CDtTextPropertySettings textSettings = i_parameter as CDtTextPropertySettings;
                if (textSettings != null) {
                    // Blocks whose Use flag is false keep their font, and null counts as in use,
                    // as in the other commands.
                    if (this.UpperBlockViewModel != null && (this.UseUpper == null || this.UseUpper == true)) {
                        this.UpperBlockViewModel.UpdateFontName(textSettings);
                    }

                    if (this.MiddleBlockViewModel != null && (this.UseDate == null || this.UseDate == true)) {
                        this.MiddleBlockViewModel.UpdateFontName(textSettings);
                    }

                    if (this.LowerBlockViewModel != null && (this.UseLower == null || this.UseLower == true)) {
                        this.LowerBlockViewModel.UpdateFontName(textSettings);
                    }
                }
                this.PreviewMode = this.StampSizeType;
            }
            finally {
                // Clearing the flag in finally lets later block events through even if an update
                // throws. The single FontSettings notification then stands in for the per-block
                // ones suppressed above.
                this.IgnoreNotifyBlockPropertyChanged = false;
                this.NotifyPropertyChanged("FontSettings");
            }

            this.PreviewMode = this.StampSizeType;
            this.NotifyUpdatePreview();
        }

        /// <summary>
        /// フォントサイズ変更コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter">フォントサイズのComboBox</param>
        private void fontSizeChangedExecute(object i_parameter) {
            ComboBox fontSizeComboBox = i_parameter as ComboBox;
            try {
                this.IgnoreNotifyBlockPropertyChanged = true;
                double fontSize = 0d;
                // double.TryParse uses the current culture. Text that does not parse leaves all
                // sizes unchanged, yet FontSize is still raised and a preview is requested.
                if (double.TryParse(fontSizeComboBox.Text, out fontSize)) {
                    if (this.UpperBlockViewModel != null && (this.UseUpper == null || this.UseUpper == true)) {
                        this.UpperBlockViewModel.FontSize = fontSize;
                    }

                    if (this.MiddleBlockViewModel != null && (this.UseDate == null || this.UseDate == true)) {
                        this.MiddleBlockViewModel.FontSize = fontSize;
                    }

                    if (this.LowerBlockViewModel != null && (this.UseLower == null || this.UseLower == true)) {
                        this.LowerBlockViewModel.FontSize = fontSize;
                    }
                }
            }
            finally {
                this.IgnoreNotifyBlockPropertyChanged = false;
                this.NotifyPropertyChanged("FontSize");
            }

            this.PreviewMode = this.StampSizeType;
            this.NotifyUpdatePreview();
        }

        /// <summary>
        /// フォントスタイル変更コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter">押下されたトグルボタン</param>
        private void fontStyleChangedExecute(object i_parameter) {
            // Only the style whose toggle was pressed gets a value. The others stay null, so each
            // block keeps its own current setting for them. A null IsChecked on the pressed toggle
            // also keeps each block's value for that style.
            ToggleButton toggleButton = i_parameter as ToggleButton;
            bool? isBold = null;
            bool? isItalic = null;
            bool? isUnderline = null;
            bool? isStrikethrough = null;

            if (toggleButton is CDtBoldToggleButton) {
                isBold = toggleButton.IsChecked;
            }
            else if (toggleButton is CDtItalicToggleButton) {
                isItalic = toggleButton.IsChecked;
            }
            else if (toggleButton is CDtUnderlineToggleButton) {
                isUnderline = toggleButton.IsChecked;
            }
            else if (toggleButton is CDtStrikethroughToggleButton) {
                isStrikethrough = toggleButton.IsChecked;
            }

            try {
                this.IgnoreNotifyBlockPropertyChanged = true;
                List<CDtBlockViewModelAndIsUse> blockList = new List<CDtBlockViewModelAndIsUse>();
                blockList.Add(new CDtBlockViewModelAndIsUse(this.UpperBlockViewModel, this.UseUpper));
                blockList.Add(new CDtBlockViewModelAndIsUse(this.MiddleBlockViewModel, this.UseDate));
                blockList.Add(new CDtBlockViewModelAndIsUse(this.LowerBlockViewModel, this.UseLower));

                foreach (CDtBlockViewModelAndIsUse block in blockList) {
                    // Only an explicit false skips a block, so null Use flags are styled like true
                    // ones. A missing view model is skipped as well.
                    if (block.BlockViewModel == null || block.IsUse == false) {
                        continue;
                    }

                    // 変更されたスタイルのみ反映し、それ以外は現在の値を使用する
                    block.BlockViewModel.UpdateFontStyle(
                        isBold.HasValue ? isBold.Value : block.BlockViewModel.IsBold,
                        isItalic.HasValue ? isItalic.Value : block.BlockViewModel.IsItalic,
                        isUnderline.HasValue ? isUnderline.Value : block.BlockViewModel.IsUnderline,
                        isStrikethrough.HasValue ? isStrikethrough.Value : block.BlockViewModel.IsStrikethrough);
                }
            }
            finally {
                this.IgnoreNotifyBlockPropertyChanged = false;
                this.NotifyPropertyChanged("FontStyles");
            }

            this.PreviewMode = this.StampSizeType;
            this.NotifyUpdatePreview();
        }

        /// <summary>
        /// 背景基本色変更コマンドを実行します。
        /// </summary>
        /// <param name="i_parameter">色選択のComboBox</param>
        private void baseColorChangedExecute(object i_parameter) {
            // CloneCurrentValue gives each block and BaseColor its own brush instance, so later
            // changes to one brush do not reach the combo item or another block.
            ComboBox colorComboBox = i_parameter as ComboBox;
            if (colorComboBox != null) {
                try {
                    this.IgnoreNotifyBlockPropertyChanged = true;
                    CDtColorComboItem colorItem = colorComboBox.SelectedItem as CDtColorComboItem;
                    if (colorItem != null) {
                        if (this.UpperBlockViewModel != null && (this.UseUpper == null || this.UseUpper == true)) {
                            this.UpperBlockViewModel.Foreground = colorItem.Fill.CloneCurrentValue() as System.Windows.Media.SolidColorBrush;
                        }

                        if (this.MiddleBlockViewModel != null && (this.UseDate == null || this.UseDate == true)) {
                            this.MiddleBlockViewModel.Foreground = colorItem.Fill.CloneCurrentValue() as System.Windows.Media.SolidColorBrush;
                        }

                        if (this.LowerBlockViewModel != null && (this.UseLower == null || this.UseLower == true)) {
                            this.LowerBlockViewModel.Foreground = colorItem.Fill.CloneCurrentValue() as System.Windows.Media.SolidColorBrush;
                        }

                        // BaseColor is taken from the same item after the blocks are updated, so
                        // the shape line colour written by ReflectTextStampSettings follows the
                        // text colour chosen here.
                        this.BaseColor = colorItem.Fill.CloneCurrentValue();
                    }
                }
                finally {
                    this.IgnoreNotifyBlockPropertyChanged = false;
                    this.NotifyPropertyChanged("BaseColor");
                }
            }

            // This is a colour-only change, so previewing with None keeps the size and font sizes
            // as they are. The preview is requested even when i_parameter is not a ComboBox.
            this.PreviewMode = DtTextStampSizings.None;
            this.NotifyUpdatePreview();
        }
        #endregion

        #region プロテクトイベントハンドラ
        /// <summary>
        /// 各ブロックが共通して持つプロパティが更新されたときに発火するプロパティ変更イベントハンドラです。
        /// </summary>
        /// <param name="i_sender">イベント発生元</param>
        /// <param name="i_args">その他引数</param>
        protected void blockPropertyChangedEventHandler(object i_sender, System.ComponentModel.PropertyChangedEventArgs i_args) {
            // A null argument is ignored. Each case does nothing while
            // IgnoreNotifyBlockPropertyChanged is set; otherwise it re-raises the block's property
            // name on this object so the shared controls refresh, and then requests a preview.
            if (i_args == null) {
                return;
            }

            switch (i_args.PropertyName) {
                // 共通処理部分
                case "FontName":
                    if (this.IgnoreNotifyBlockPropertyChanged) {
                        break;
                    }
                    this.NotifyPropertyChanged("FontName");

                    // 1行フォント表示を更新
                    this.PreviewMode = this.StampSizeType;
                    this.NotifyUpdatePreview();
                    break;

                case "FontSettings":
                    if (this.IgnoreNotifyBlockPropertyChanged) {
                        break;
                    }
                    this.NotifyPropertyChanged("FontSettings");

                    // 1行フォント表示を更新
                    this.PreviewMode = this.StampSizeType;
                    this.NotifyUpdatePreview();
                    break;

                case "FontSize":
                    if (this.IgnoreNotifyBlockPropertyChanged) {
                        break;
                    }
                    this.NotifyPropertyChanged("FontSize");

                    // 1行フォント表示を更新
                    this.PreviewMode = this.StampSizeType;
                    this.NotifyUpdatePreview();
                    break;

                case "FontStyles":
                    if (this.IgnoreNotifyBlockPropertyChanged) {
                        break;
                    }
                    this.NotifyPropertyChanged("FontStyles");

                    // 1行フォント表示を更新
                    this.PreviewMode = this.StampSizeType;
                    this.NotifyUpdatePreview();
                    break;

                case "Foreground":
                    if (this.IgnoreNotifyBlockPropertyChanged) {
                        break;
                    }
                    this.NotifyPropertyChanged("Foreground");

                    // Foreground is colour only, hence the preview with None.
                    this.PreviewMode = DtTextStampSizings.None;
                    this.NotifyUpdatePreview();
                    break;

                // TextAlignment does not re-raise its own name. It recomputes MergedAlignment,
                // whose setter notifies, and previews after that so the combined alignment is
                // already up to date.
                case "TextAlignment":
                    if (this.IgnoreNotifyBlockPropertyChanged) {
                        break;
                    }

                    // 1行フォント表示を更新
                    this.PreviewMode = this.StampSizeType;
                    this.UpdateMergedAlignment();
                    this.NotifyUpdatePreview();
                    break;

                // LineSpacing only requests a preview. No property name is raised on this object
                // for it.
                case "LineSpacing":
                    if (this.IgnoreNotifyBlockPropertyChanged) {
                        break;
                    }

                    // 1行フォント表示を更新
                    this.PreviewMode = this.StampSizeType;
                    this.NotifyUpdatePreview();
                    break;

                // Any other block property, including names raised by the view models themselves
                // that are not listed here, is ignored.
                default:
                    break;
            }
        }
        #endregion
    }
}
