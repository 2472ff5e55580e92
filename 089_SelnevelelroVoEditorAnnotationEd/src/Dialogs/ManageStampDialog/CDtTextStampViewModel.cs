/*
 * Backs the text-stamp page of the stamp management dialog. It loads a stored text stamp's
 * settings into upper, middle (date) and lower block view models, exposes enable and visibility
 * flags for the page's controls, and turns control events into edits of shared stamp state:
 * direction, alignment, sizing, border and date format. PrepareTextEdit runs first, because the
 * event commands read the DateSettings, block view models and StampDirection it sets. Bulk changes
 * set IgnoreNotifyUpdatePreview, then a finally block clears it and calls NotifyUpdatePreview, so
 * the preview is redrawn once. The font and date dialogs work on copies or snapshots, and results
 * are written back or restored depending on how the dialog closes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Dialogs.ManageStampDialog
{
	/// <summary>
	/// 文字スタンプ用ViewModel
	/// </summary>
	public partial class CDtTextStampViewModel : CDtStampViewModelBase
	{
		#region variables

		/// <summary>スタンプ方向選択の有効/無効</summary>
		private bool _stampDirectionEnabled;

		/// <summary>フォントサイズ変更の有効/無効</summary>
		private bool m_fontSizeEnabled = true;

		/// <summary>スタンプサイズ選択の有効/無効</summary>
		private bool m_stampSizeSelectEnabled = true;

		/// <summary>サイズ変更の有効/無効</summary>
		private bool m_stampSizeEnabled;

		/// <summary>上ブロックの表示</summary>
		private string m_upperContent = string.Empty;

		/// <summary>下ブロックの表示</summary>
		private string m_lowerContent = string.Empty;

		/// <summary>横位置選択の表示/非表示</summary>
		private Visibility m_horizontalAlignVisibility;

		/// <summary>縦位置選択の表示/非表示</summary>
		private Visibility m_verticalAlignVisibility = Visibility.Collapsed;

		/// <summary>
		/// ComboBoxSelectionChanged 変更イベント無視
		/// </summary>
		private bool ignoreStampMiddleComboBoxSelectionChanged = false;

		#endregion

		#region Property
		/// <summary>
		/// スタンプ方向選択の有効/無効
		/// </summary>
		public bool StampDirectionEnabled
		{
			get
			{
				return this._stampDirectionEnabled;
			}
			set
			{
				// Every setter in this region raises PropertyChanged only when the value really
				// differs, so assigning the same flag again during PrepareTextEdit causes no extra
				// binding updates.
				if (this._stampDirectionEnabled.Equals(value) == false)
				{
					this._stampDirectionEnabled = value;
					this.NotifyPropertyChanged("StampDirectionEnabled");
				}
			}
		}

		/// <summary>
		/// フォントサイズ変更の有効/無効
		/// </summary>
		public bool FontSizeEnabled
		{
			get
			{
				return this.m_fontSizeEnabled;
			}
			set
			{
				if(this.m_fontSizeEnabled.Equals(value) == false)
				{
					this.m_fontSizeEnabled = value;
					this.NotifyPropertyChanged("FontSizeEnabled");
				}
			}
		}
		
		/// <summary>
		/// スタンプサイズ選択の有効/無効
		/// </summary>
		public bool StampSizeSelectEnabled
		{
			get
			{
				return this.m_stampSizeSelectEnabled;
			}
			set
			{
				if(this.m_stampSizeSelectEnabled.Equals(value) == false)
				{
					this.m_stampSizeSelectEnabled = value;
					this.NotifyPropertyChanged("StampSizeSelectEnabled");
				}
			}
		}

		/// <summary>
		/// サイズ変更の有効/無効
		/// </summary>
		public bool StampSizeEnabled
		{
			get
			{
				return this.m_stampSizeEnabled;
			}
			set
			{
				if(this.m_stampSizeEnabled.Equals(value) == false)
				{
					this.m_stampSizeEnabled = value;
					this.NotifyPropertyChanged("StampSizeEnabled");
				}
			}
		}

		/// <summary>
		/// 上ブロック
		/// </summary>
		public string UpperContent
		{
			get
			{
				return m_upperContent;
			}
			set
			{
				// The instance string Equals is ordinal and case-sensitive, so text that differs
				// only in letter case still counts as a change and is announced.
				if (!m_upperContent.Equals(value))
				{
					m_upperContent = value;
					NotifyPropertyChanged("UpperContent");
				}
			}
		}
		/// <summary>
		/// 下ブロック
		/// </summary>
		public string LowerContent
		{
			get
			{
				return m_lowerContent;
			}
			set
			{
				if (!m_lowerContent.Equals(value))
				{
					m_lowerContent = value;
					NotifyPropertyChanged("LowerContent");
				}
			}
		}

		/// <summary>
		/// 横位置選択の表示/非表示
		/// </summary>
		public Visibility HorizontalAlignVisibility 
		{
			get
			{
				return m_horizontalAlignVisibility;
			}
			set
			{
				// Visibility is an enum compared by value. This field starts at the enum's zero
				// value, Visible, while the vertical picker starts Collapsed, so until
				// PrepareTextEdit runs only the horizontal alignment picker shows.
				if(!m_horizontalAlignVisibility.Equals(value))
				{
					m_horizontalAlignVisibility = value;
					NotifyPropertyChanged("HorizontalAlignVisibility");
				}
			}
		}

		/// <summary>
		/// 縦位置選択の表示/非表示
		/// </summary>
		public Visibility VerticalAlignVisibility
		{
			get
			{
				return m_verticalAlignVisibility;
			}
			set
			{
				if(!m_verticalAlignVisibility.Equals(value))
				{
					m_verticalAlignVisibility = value;
					NotifyPropertyChanged("VerticalAlignVisibility");
				}
			}
		}

		#endregion

		#region Constructor
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CDtTextStampViewModel()
		{
			// Preview updates are suppressed from construction on. A later finally block, such as
			// the one ending PrepareTextEdit, clears the flag and triggers the first preview.
			this.IgnoreNotifyUpdatePreview = true;
			// Hooking its own PropertyChanged lets changes of the Use flags create missing block
			// view models (see myPropertyChangedEventHandler). It is attached before anything
			// else, so every later notification passes through it.
			this.PropertyChanged += this.myPropertyChangedEventHandler;
			this.StampType = StampTypes.TextStamp;
			// Text stamps edit a rectangular width and height, so only those size fields are shown
			// and the diameter and padding fields stay collapsed.
			this.CanEditStampSize = true;
			this.StampSizeVisibility = Visibility.Visible;
			this.StampSizeDiameterVisibility = Visibility.Collapsed;
			this.PaddingLabelVisibility = Visibility.Collapsed;
			this.PaddingTopBottomAndLeftRightVisibility = Visibility.Collapsed;
			this.PaddingTopBottomLeftRightVisibility = Visibility.Collapsed;
		}

		#endregion

		#region public method
		
		/// <summary>
		/// テキスト編集の初期歌を行う
		/// </summary>
		/// <param name="i_settings">スタンプ設定</param>
		/// <param name="i_dateFormatManager">日付書式管理者</param>
		/// <param name="i_editMode">スタンプの編集モード</param>
		/// <exception cref="System.ArgumentNullException"><paramref name="i_settings==null"/></exception>
		/// <exception cref="System.ArgumentNullException"><paramref name>i_dateFormatManager==null"/></exception>
		[SuppressMessage("Microsoft.Design", "CA1062:予期せぬ Null 引数の有効性を検証", Justification = "<保留中>")]
		[SuppressMessage("Microsoft.Design", "CA1062:予期せぬ Null 引数の有効性を検証", Justification = "<保留中>")]
		[CLSCompliant(false)]
		public void PrepareTextEdit(CDtTextStampAnnotationSettings i_settings, CDtDateFormatManager i_dateFormatManager, DtStampEditMode i_editMode)
		{
			// Both arguments are checked before any state changes, and each failure is logged
			// before it is thrown, so a null argument leaves the view model untouched.
			if (i_settings == null)
			{
				var ex = new ArgumentNullException("i_settings");
				CDtDefines.LOGGER.LogError("{0}", ex.Message);
				throw ex;
			}
			if (i_dateFormatManager == null)
			{
				var ex = new ArgumentNullException("i_dateFormatManager");
				CDtDefines.LOGGER.LogError("{0}", ex.Message);
				throw ex;
			}

			// プロパティの初期化
			this.IgnoreNotifyUpdatePreview = true;
			// Every property write in this block runs with preview suppressed. The finally
			// re-enables it and redraws once, even if an exception escapes partway.
			try
			{
				// 日付設定を行
				this.DateSettings = i_settings.DateData;
				this.DateFormatManager = i_dateFormatManager;

				// プレビュー有効
				this.CanPreview = i_settings.CanPreview;

				// BlockSettingList is read by position: index 0 is the upper text block, 1 the
				// middle date block and 2 the lower text block, and an entry counts as used unless
				// IsUse is false. The upper block is loaded when it is the only entry even if
				// unused. For example, a single entry with IsUse false gives UseUpper false but
				// keeps its text and view model, while the middle and lower blocks are switched
				// off.
				if (i_settings.BlockSettingList.Count == 1 || i_settings.BlockSettingList[0].IsUse != false)
				{
					// 上ブロック設定を行う
					this.UseUpper = i_settings.BlockSettingList[0].IsUse;
					// Null or empty stored text becomes string.Empty, so UpperText never receives
					// null from here.
					if (!string.IsNullOrEmpty(i_settings.BlockSettingList[0].Text))
					{
						this.UpperText = i_settings.BlockSettingList[0].Text;
					}
					else
					{
						this.UpperText = string.Empty;
					}
					// The view model is built from the stored entry. When the block is skipped,
					// the else branch leaves whatever UpperBlockViewModel already holds.
					this.UpperBlockViewModel = this.createBlockViewModel(i_settings.BlockSettingList[0]);
				}
				else
				{
					this.UseUpper = false;
					this.UpperText = string.Empty;
				}

				// The middle and lower blocks also require the list to be long enough, so a one-
				// or two-entry list switches them off instead of reading past the end.
				if (i_settings.BlockSettingList.Count > 1 && i_settings.BlockSettingList[1].IsUse != false)
				{
					// 中ブロック設定を行う
					this.UseDate = i_settings.BlockSettingList[1].IsUse;
					this.MiddleBlockViewModel = this.createBlockViewModel(i_settings.BlockSettingList[1]);
				}
				else
				{
					this.UseDate = false;
				}

				if (i_settings.BlockSettingList.Count > 2 && i_settings.BlockSettingList[2].IsUse != false)
				{
					// 下ブロック設定を行う
					this.UseLower = i_settings.BlockSettingList[2].IsUse;
					// Same normalization as the upper block: null or empty stored text is shown as
					// string.Empty.
					if (!string.IsNullOrEmpty(i_settings.BlockSettingList[2].Text))
					{
						this.LowerText = i_settings.BlockSettingList[2].Text;
					}
					else
					{
						this.LowerText = string.Empty;
					}
					this.LowerBlockViewModel = this.createBlockViewModel(i_settings.BlockSettingList[2]);
				}
				else
				{
					this.UseLower = false;
					this.LowerText = string.Empty;
				}

				// 不透明度
				this.BaseColor = i_settings.ShapeSettings.LineColor;
				// ColorOpacity is stored as an opacity, while the dialog shows transparency in
				// percent. For example, ColorOpacity 0.25 gives 1 − 0.25 = 0.75 and Transparency
				// 75. The subtraction and scaling are done in decimal before converting to double.
				decimal opacity = 1m - new decimal(i_settings.ColorOpacity);
				this.Transparency = Convert.ToDouble(opacity * 100m);

				//スタンプ枠
				this.StampBoxType = i_settings.StampBoxType;

				//表示方向
				this.StampDirection = (i_settings.AnnotationType == AnnotationTypes.VerticalTextStampV410 ? DtTextOrientation.Vertical : DtTextOrientation.Horizontal);

				// padding設定を行う
				this.PaddingLeftRight = ConvertToUnit(i_settings.PaddingLeftRight);
				// Padding and box size pass through ConvertToUnit before being shown, so the
				// stored values and the displayed values are in different units.
				this.PaddingTopBottom = ConvertToUnit(i_settings.PaddingTopBottom);

				// スタンプサイズ設定を行う
				this.StampSizeHorizontal = ConvertToUnit(i_settings.BoxSize.Width);
				this.StampSizeVertical = ConvertToUnit(i_settings.BoxSize.Height);

				// 編集モードごとのテキスト編集デフォルト値設定を行う
				if (i_editMode == DtStampEditMode.Adding)
				{
					// Adding enables both size selection and direction. EditingAndSave keeps size
					// selection but locks direction. Every other mode locks both, so in this
					// method only Adding leaves the orientation choosable.
					this.StampSizeSelectEnabled = true;
					this.StampDirectionEnabled = true;
				}
				else
					if (i_editMode == DtStampEditMode.EditingAndSave)
					{
						this.StampSizeSelectEnabled = true;
						this.StampDirectionEnabled = false;
					}
					else
					{
						this.StampSizeSelectEnabled = false;
						this.StampDirectionEnabled = false;
					}

				// 文字スタンプのサイズ種別を設定する
				this.updateStampSizeType(i_editMode, i_settings.BoxSize);

				// サイズ種別によるパラメータ設定
				if (this.StampSizeType == DtTextStampSizings.SpecifiedFontSize)
				{
					// 指定フォントサイズの場合値を直接入力できないよう設定
					this.StampSizeEnabled = false;
					// SpecifiedFontSize lets the user edit the font size while the box size is
					// locked; SpecifiedOuterSize below is the reverse. These branches read
					// StampSizeType only after updateStampSizeType has run with the edit mode and
					// box size.
					this.FontSizeEnabled = true;
				}
				else if (this.StampSizeType == DtTextStampSizings.SpecifiedOuterSize)
				{
					// 自動サイズの場合は値直接入力不可
					this.StampSizeEnabled = true;
					this.FontSizeEnabled = false;
				}
				else
				{
					// 指定サイズの場合は値直接入力不可
					this.StampSizeEnabled = false;
					// Any sizing other than the two named ones is treated like SpecifiedFontSize
					// when loading.
					this.FontSizeEnabled = true;
				}

				// 表示方向によるパラメータ設定
				this.HorizontalAlignVisibility = (i_settings.AnnotationType == AnnotationTypes.VerticalTextStampV410 ? Visibility.Collapsed : Visibility.Visible);
				// Exactly one of the two alignment pickers is visible. Both are chosen from
				// AnnotationType by the same test that set StampDirection.
				this.VerticalAlignVisibility = (i_settings.AnnotationType == AnnotationTypes.VerticalTextStampV410 ? Visibility.Visible : Visibility.Collapsed);

				// マージ済みのテキスト配置設定プロパティを通知
				UpdateMergedAlignment();

				// 表示方向によるコンテンツ＆デフォルト値設定
				switch (this.StampDirection)
				{
					case DtTextOrientation.Horizontal:
						// The labels follow the direction set above. The switch has no default, so
						// a direction outside these two leaves the previous labels in place.
						this.UpperContent = Application.Current.FindResource("GL_ANO_0101_0009") as string;	// 保存日時
						this.LowerContent = Application.Current.FindResource("GL_ANO_0101_0072") as string;	// ユーザ
						break;
					case DtTextOrientation.Vertical:
						this.UpperContent = Application.Current.FindResource("GL_ANO_0101_0103") as string;	// 保存回数
						this.LowerContent = Application.Current.FindResource("GL_ANO_0101_0105") as string;	// 備考
						break;
				}
			}
			finally
			{
				// This runs even when loading throws, so preview updates are not left suppressed,
				// and one preview shows whatever was loaded.
				this.IgnoreNotifyUpdatePreview = false;
				this.NotifyUpdatePreview();
			}
		}

		/// <summary>
		/// 日付設定ダイアログの表示する
		///
		/// ※DateSettingsの値がダイアログで変更された場合、このViewModelのDateSettingsも更新されて通知される
		/// </summary>
		/// <param name="i_window">表示元ウィンドウ</param>
		/// <returns>ユーザの結果</returns>
		public bool? ShowDateSettingsDialog(DependencyObject i_window)
		{
			// false is only a placeholder. It is replaced by ShowDialog's result, which is a
			// nullable bool and may also be null.
			var result = (bool?) false;

			var dialog = new CDtDateSettingsDialog();
			// The dialog edits a clone, so cancelling leaves this.DateSettings unchanged. Only a
			// true result replaces it with the dialog's Data.
			dialog.Data = this.DateSettings.Clone();
			dialog.DateFormatManager = this.DateFormatManager;

			// ダイアログ表示位置の設定
			CDtCommonUIControlsUtility.SetWindowStartupLocation(dialog, Window.GetWindow(i_window));

			// ダイアログを表示する
			result = dialog.ShowDialog();

			// The dialog type and result are logged for every outcome, cancelled ones included.
			CDtDefines.LOGGER.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", result);

			if (result == true)
			{
				// 設定データを取
				this.DateSettings = dialog.Data;
			}

			return result;
		}
		
		#endregion

		#region Protected method

		/// <summary>
		/// プレビューの更新が可能か判定します。
		/// </summary>
		/// <returns>
		/// プレビュー更新が可能な場合は、<see langword="true"/>。<br/>
		/// そうでない場合は、<see langword="false"/>。
		/// </returns>
		internal override bool CanUpdatePreview()
		{
			// Each of the three blocks passes if its Use flag is exactly false, or if it has a
			// view model with a non-empty FontName. A null Use flag is not equal to false, so it
			// counts as in use. For example, UseUpper null with no UpperBlockViewModel yields
			// false and holds back the preview.
			var result = false;

			// 全ブロックに適合かどうか判定
			if ((this.UseUpper == false || (this.UpperBlockViewModel != null && !string.IsNullOrEmpty(this.UpperBlockViewModel.FontName))) &&
				(this.UseDate == false || (this.MiddleBlockViewModel != null && !string.IsNullOrEmpty(this.MiddleBlockViewModel.FontName))) &&
				(this.UseLower == false || (this.LowerBlockViewModel != null && !string.IsNullOrEmpty(this.LowerBlockViewModel.FontName))))
			{
				result = true;
			}

			return result;
		}

		/// <summary>
		/// フォント名が選択可能かどうかを判定する
		/// </summary>
		/// <returns>フォント名が選択可能な場合はtrue
		/// 不可の場合はfalseを返す</returns>
		internal override bool IsEnabledFontName()
		{
			// Same per-block rule as CanUpdatePreview, but it tests IsEnabledFontName. The result
			// is true only if no block in use rejects font selection.
			var result = false;

			// 全ブロックに適合かどうか判定
			if ((this.UseUpper == false || (this.UpperBlockViewModel != null && this.UpperBlockViewModel.IsEnabledFontName)) &&
				(this.UseDate == false || (this.MiddleBlockViewModel != null && this.MiddleBlockViewModel.IsEnabledFontName)) &&
				(this.UseLower == false || (this.LowerBlockViewModel != null && this.LowerBlockViewModel.IsEnabledFontName)))
			{
				result = true;
			}

			return result;
		}
		#endregion
	
		#region Event

		#region DirectionComboBoxSelectionChanged event

		/// <summary>
		/// スタンプの表示方向のコンボボックスの選択変更時の処理
		/// </summary>
		private CDtIntegrateRelayCommand _directionComboBoxSelectionChangedCommand;

		/// <summary>
		/// DirectionComboBoxSelectionChangedCommandのコマンドを取得します。
		/// </summary>
		public ICommand DirectionComboBoxSelectionChangedCommand
		{
			get
			{
				// The command is created on first access and cached, so bindings always get the
				// same instance. The other command getters below follow the same pattern.
				if (this._directionComboBoxSelectionChangedCommand == null)
				{
					this._directionComboBoxSelectionChangedCommand = new CDtIntegrateRelayCommand(this.directionComboBoxSelectionChangedExecute);
				}
				return this._directionComboBoxSelectionChangedCommand;
			}
		}

		/// <summary>
		/// スタンプの表示方向のコンボボックスの選択変更時の実行処理を行います。
		/// </summary>
		/// <param name="i_parameter">引数</param>
		private void directionComboBoxSelectionChangedExecute(object i_parameter)
		{
			try
			{
				// With preview suppressed, the font, direction, text and alignment writes below
				// produce a single refresh in the finally block.
				this.IgnoreNotifyUpdatePreview = true;

				var comboBox = CDtTriggerActionUtility.GetAssociatedObject<ComboBox>(i_parameter);
				var selectedItem = comboBox.SelectedItem as ComboBoxItem;

				if (selectedItem != null)
				{
					// Tag値をenum値に変
					var selectTagValue = selectedItem.Tag.ToString();
					var assoiatedEnumValue = default(DtTextOrientation);

					// The Tag text is compared with each enum name. If no name matches,
					// assoiatedEnumValue keeps default(DtTextOrientation).
					foreach (DtTextOrientation enumValue in Enum.GetValues(typeof(DtTextOrientation)))
					{
						if (selectTagValue == enumValue.ToString())
						{
							assoiatedEnumValue = enumValue;
							break;
						}
					}

					// The page selects the loaded direction again; only a change swaps fonts and alignments.
					if (assoiatedEnumValue == this.StampDirection)
					{
						// Returning here still runs the finally block, so the suppression flag is
						// cleared and the preview is refreshed even though nothing changed.
						return;
					}

					// フォント種別変
					var fontDirecton = DtFontDirections.Horizontal;
					if (assoiatedEnumValue == DtTextOrientation.Vertical)
					{
						fontDirecton = DtFontDirections.Vertical;
					}
					// Fonts are converted before StampDirection changes. FontName is rewritten in
					// every existing block, whether that block is used or not.
					updateDirectionFontNames(fontDirecton);

					// 縦横文字を判定
					this.StampDirection = assoiatedEnumValue;

					// 各設定値の取
					var newTimeText = Application.Current.FindResource("GL_ANO_1003_0001") as string;
					var reserverText = Application.Current.FindResource("GL_ANO_1003_0002") as string;
					var verticalNewTimeText = Application.Current.FindResource("GL_ANO_1003_0009") as string;
					var verticalReserverText = Application.Current.FindResource("GL_ANO_1003_0010") as string;

					// コンテンツ、表示文字
					switch (this.StampDirection)
					{
						case DtTextOrientation.Horizontal:
							this.UpperContent = Application.Current.FindResource("GL_ANO_0101_0009") as string;	// 保存日時
							this.LowerContent = Application.Current.FindResource("GL_ANO_0101_0072") as string;	// ユーザ

							// 表示方向ごとに、表示位置の有無
							this.HorizontalAlignVisibility = Visibility.Visible;
							this.VerticalAlignVisibility = Visibility.Collapsed;

							// ブロック文字を反映する。初期値の場合のみ書込み（ユーザ設定値でない場合はユーザ非表示）
							if (verticalNewTimeText.Equals(this.UpperText))
							{
								// A default text is swapped only when the block still holds the
								// other direction's default resource. Switching to horizontal
								// turns the vertical default upper text into the horizontal one,
								// while text the user typed is kept.
								this.UpperText = newTimeText;
							}
							if (verticalReserverText.Equals(this.LowerText))
							{
								this.LowerText = reserverText;
							}
							break;
						case DtTextOrientation.Vertical:
							this.UpperContent = Application.Current.FindResource("GL_ANO_0101_0103") as string;	// 保存回数
							this.LowerContent = Application.Current.FindResource("GL_ANO_0101_0105") as string;	// 備考

							// 表示方向ごとに、表示位置の有
							this.HorizontalAlignVisibility = Visibility.Collapsed;
							this.VerticalAlignVisibility = Visibility.Visible;

							// ブロック文字を反映する。初期値の場合のみ書込み（ユーザ設定値でない場合はユーザ非表示）
							if (newTimeText.Equals(this.UpperText))
							{
								// This mirrors the horizontal case: only the horizontal default
								// texts are replaced by their vertical counterparts.
								this.UpperText = verticalNewTimeText;
							}
							if (reserverText.Equals(this.LowerText))
							{
								this.LowerText = verticalReserverText;
							}
							break;
					}
				}

				// 表示方向に合わせて各ブロックのテキスト配置を入れ替える
				foreach (var viewModel in new[] { this.UpperBlockViewModel, this.MiddleBlockViewModel, this.LowerBlockViewModel})
				{
					// The swap runs for every existing block regardless of its Use flag, and also
					// when no combo item was selected. Left/Top and Right/Bottom trade places, so
					// a left-aligned block becomes top-aligned when turned vertical and
					// left-aligned again when turned back. Other values stay as they are.
					if(viewModel == null) continue;

					switch(viewModel.TextAlignment)
					{
						case DtTextStampAlignment.Left:
							viewModel.TextAlignment = DtTextStampAlignment.Top;
							break;
						case DtTextStampAlignment.Right:
							viewModel.TextAlignment = DtTextStampAlignment.Bottom;
							break;
						case DtTextStampAlignment.Top:
							viewModel.TextAlignment = DtTextStampAlignment.Left;
							break;
						case DtTextStampAlignment.Bottom:
							viewModel.TextAlignment = DtTextStampAlignment.Right;
							break;
						default:
							// 他の値には変更しない
							break;
					}
				}

				// The merged alignment is announced again after the per-block swap, so the
				// alignment picker shows the new values.
				UpdateMergedAlignment();
			}
			finally
			{
				this.IgnoreNotifyUpdatePreview = false;
				this.NotifyUpdatePreview();
			}
		}
		#endregion

		#region TextBoxTextChange event

		/// <summary>
		/// スタンプの表示文字のテキストボックス入力時の処理
		/// </summary>
		private CDtIntegrateRelayCommand _textBoxTextChangeCommand;

		/// <summary>
		/// スタンプの表示文字のTextBoxTextChangeのコマンドを取得します。
		/// </summary>
		public ICommand TextBoxTextChangeCommand
		{
			get
			{
				if (this._textBoxTextChangeCommand == null)
				{
					this._textBoxTextChangeCommand = new CDtIntegrateRelayCommand(this.textBoxTextChangeExecute);
				}
				return this._textBoxTextChangeCommand;
			}
		}

		/// <summary>
		/// スタンプの表示文字のテキストボックス入力時の処理
		/// </summary>
		/// <param name="i_parameter">引数</param>
		private void textBoxTextChangeExecute(object i_parameter)
		{
			// The parameter carries the TextBox and a string naming the block. Only "Upper" and
			// "Lower" are handled; any other string, or a missing TextBox, leaves the texts
			// unchanged.
			var textBox = CDtTriggerActionUtility.GetAssociatedObject<TextBox>(i_parameter);

			var blockTypeString = CDtTriggerActionUtility.GetParameter<string>(i_parameter);

			if (textBox != null)
			{
				if (blockTypeString == "Upper")
				{
					//上ブロック
					this.UpperText = textBox.Text;
				}
				else if (blockTypeString == "Lower")
				{
					//下ブロック
					this.LowerText = textBox.Text;
				}

			}
		}
		#endregion

		#region StampMiddleComboBoxSelectionChanged event

		/// <summary>
		/// 日付書式のコンボボックスの選択変更時の処理
		/// </summary>
		private CDtIntegrateRelayCommand _stampMiddleComboBoxSelectionChangedCommand;

		/// <summary>
		/// StampMiddleComboBoxSelectionChangedCommandのコマンドを取得します。
		/// </summary>
		public ICommand StampMiddleComboBoxSelectionChangedCommand
		{
			get
			{
				if (this._stampMiddleComboBoxSelectionChangedCommand == null)
				{
					this._stampMiddleComboBoxSelectionChangedCommand = new CDtIntegrateRelayCommand(this.stampMiddleComboBoxSelectionChangedExecute);
				}
				return this._stampMiddleComboBoxSelectionChangedCommand;
			}
		}

		/// <summary>
		/// 日付書式のコンボボックスの選択変更時の実行処理を行います。
		/// </summary>
		/// <param name="i_parameter">引数</param>
		private void stampMiddleComboBoxSelectionChangedExecute(object i_parameter)
		{

			//イベント無視
			if (ignoreStampMiddleComboBoxSelectionChanged) return;

			// Without a ComboBox, selectedItem stays null and selectIndex 0, so only the preview
			// refresh at the end takes effect.
			var comboBox = CDtTriggerActionUtility.GetAssociatedObject<ComboBox>(i_parameter);
			CDtItemData selectedItem = null;
			var selectIndex = 0;


			if (comboBox != null)
			{
				selectedItem = comboBox.SelectedItem as CDtItemData;
				selectIndex = comboBox.SelectedIndex;
			}

			if (selectedItem != null && (this.StampDirection) == (DtTextOrientation.Vertical) && this.CanPreview)
			{
				// 何もしないようにする
				var clonedDateSettings = this.DateSettings.Clone();
				clonedDateSettings.DateFormat = selectedItem.Tag.ToString();
			}

			if (selectedItem != null)
			{
				// The selected item's Tag is written first. When the index also lies inside
				// DateTimeFormat, the block below writes that list entry's Tag over it.
				this.DateSettings.DateFormat = selectedItem.Tag.ToString();
			}
			
			// The Count check guards the index reads below. For example, with three formats an
			// index of 3 skips the calendar update and keeps only the Tag written above.
			if (selectedItem != null && !string.IsNullOrEmpty(this.DateSettings.DateFormat) && selectIndex < this.DateTimeFormat.Count)
			{
				System.Globalization.Calendar cal;

				this.DateSettings.DateFormat = this.DateTimeFormat[selectIndex].Tag.ToString();
				if (this.DateTimeFormat[selectIndex].DateSettingsData != null)
				{
					// When the format entry carries its own DateSettingsData, its calendar name,
					// type and culture build a Calendar. Culture and AM/PM designators are copied
					// too, so the preview formats dates with that entry's calendar and culture.
					cal = CDtDateSettingsData.CreateCalendar(this.DateTimeFormat[selectIndex].DateSettingsData.CalendarName.ToString(),
					                                         this.DateTimeFormat[selectIndex].DateSettingsData.CalendarType.ToString(),
					                                         this.DateTimeFormat[selectIndex].DateSettingsData.Culture.ToString());

					this.DateSettings.Calendar = cal;
					this.DateSettings.Culture = this.DateTimeFormat[selectIndex].DateSettingsData.Culture.ToString();
					this.DateSettings.AMDesignator = this.DateTimeFormat[selectIndex].DateSettingsData.AMDesignator.ToString();
					this.DateSettings.PMDesignator = this.DateTimeFormat[selectIndex].DateSettingsData.PMDesignator.ToString();
				}
			}

            // The preview is refreshed even when nothing was selected, with PreviewMode following
            // the current sizing.
            this.PreviewMode = this.StampSizeType;	// プレビュー更新
			this.NotifyUpdatePreview();
		}
		#endregion

		#region StampMiddleDateButton event

		/// <summary>
		/// 日付ボタン時の処理
		/// </summary>
		private CDtIntegrateRelayCommand _stampMiddleDateButtonCommand;

		/// <summary>
		/// StampMiddleDateButtonCommandのコマンドを取得します
		/// </summary>
		public ICommand StampMiddleDateButtonCommand
		{
			get
			{
				if (this._stampMiddleDateButtonCommand == null)
				{
					this._stampMiddleDateButtonCommand = new CDtIntegrateRelayCommand(this.stampMiddleDateButtonExecute);
				}
				return this._stampMiddleDateButtonCommand;
			}
		}

		/// <summary>
		/// 日付ボタン押下時の実行処理を行います。
		/// </summary>
		/// <param name="i_parameter">引数</param>
		private void stampMiddleDateButtonExecute(object i_parameter)
		{
			
			//DateSettingsにまず値が入っていなければエラー
			if (this.DateSettings == null)
			{
				// The checks run in order: DateSettings, then the parameter array, the owner
				// Window at index 0 and the ComboBox at index 1. Each failure is logged and thrown
				// as InvalidOperationException before any dialog opens.
				var ex = new InvalidOperationException("DateSettingsを設定してください");
				CDtDefines.LOGGER.LogError("{0}", ex.Message);
				throw ex;
			}


			var param = i_parameter as object[];
			if (param == null)
			{
				var ex = new InvalidOperationException("i_parameterを設定してください");
				CDtDefines.LOGGER.LogError("{0}", ex.Message);
				throw ex;
			}

			var owner = param[0] as Window;
			if (owner == null)
			{
				var ex = new InvalidOperationException("i_parameterを設定してください");
				CDtDefines.LOGGER.LogError("{0}", ex.Message);
				throw ex;
			}

			var comboBox = param[1] as ComboBox;
			if (comboBox == null)
			{
				var ex = new InvalidOperationException("i_parameterを設定してください");
				CDtDefines.LOGGER.LogError("{0}", ex.Message);
				throw ex;
			}

			//日付表示ダイアログを開く
			var selectResult = this.ShowDateSettingsDialog(owner);
			if (selectResult == true)
			{
				// One timestamp is taken, so for a non-fixed time DateSettings.Date,
				// DateSettings.Time and the rebuilt list share the same instant. A fixed time
				// keeps its stored values, but the list is still rebuilt from the current time.
				DateTime selectedDateTime = DateTime.Now;

				if (this.DateSettings.IsFixedTime == false)
				{
					this.DateSettings.Date = selectedDateTime;
					this.DateSettings.Time = selectedDateTime;

				}
				//日付コンボボックスにリストを生成
				this.InitializeDateList(selectedDateTime, comboBox);

				// Cancelling the dialog skips both the list rebuild and the preview refresh.
				this.PreviewMode = this.StampSizeType;	// プレビュー更新
				this.NotifyUpdatePreview();
			}
		}
		#endregion

		#region BorderComboBoxSelectionChanged event

		/// <summary>
		/// スタンプの枠線のコンボボックスの選択変更時の処理
		/// </summary>
		private CDtIntegrateRelayCommand _borderComboBoxSelectionChangedCommand;

		/// <summary>
		/// BorderComboBoxSelectionChangedCommandのコマンドを取得します。
		/// </summary>
		public ICommand BorderComboBoxSelectionChangedCommand
		{
			get
			{
				if (this._borderComboBoxSelectionChangedCommand == null)
				{
					this._borderComboBoxSelectionChangedCommand = new CDtIntegrateRelayCommand(this.borderComboBoxSelectionChangedExecute);
				}
				return this._borderComboBoxSelectionChangedCommand;
			}
		}

		/// <summary>
		/// スタンプの枠線のコンボボックスの選択変更時の実行処理を行います。
		/// </summary>
		/// <param name="i_parameter">引数</param>
		private void borderComboBoxSelectionChangedExecute(object i_parameter)
		{

			var comboBox = CDtTriggerActionUtility.GetAssociatedObject<ComboBox>(i_parameter);

			var selectedItem = comboBox.SelectedItem as ComboBoxItem;
			if (selectedItem != null)
			{
				// Tag値をenum値に変
				var selectTagValue = selectedItem.Tag.ToString();

				// Only the first enum whose name equals the Tag is applied. A Tag that matches no
				// name changes nothing.
				foreach (StampBoxTypes enumValue in Enum.GetValues(typeof(StampBoxTypes)))
				{
					if (selectTagValue == enumValue.ToString())
					{
						// When a border is turned on from None while the base color is fully
						// transparent, the new border would not be visible. The base color is
						// therefore seeded from the merged foreground or, without one, from the
						// TextStampBeginData_StrokeColor resource.
						if (enumValue != StampBoxTypes.None &&
							this.StampBoxType == StampBoxTypes.None && 
							this.CanPreview &&
							Color.Equals((this.BaseColor as SolidColorBrush).Color, Colors.Transparent))
						{
							//枠線があって、不透明度が0のとき
							var mergedBlockViewModel = this.GetMergedBlockViewModel();
							if (mergedBlockViewModel.Foreground != null)
							{
								//文字色が設定されているとき
								var foreGroundBrush = mergedBlockViewModel.Foreground as SolidColorBrush;
								// A new brush is built from the color, so BaseColor and the
								// block's Foreground are separate brush objects afterwards.
								this.BaseColor = new SolidColorBrush(foreGroundBrush.Color);
							}
							else
							{
								//文字色が設定されていないとき、デフォルト色
								this.BaseColor = new SolidColorBrush((Color)Application.Current.FindResource("TextStampBeginData_StrokeColor"));
							}

						}
						// StampBoxType is assigned after the color check, because that check
						// compares against the previous box type.
						this.StampBoxType = enumValue;
						break;
					}
				}
			}
		}
		#endregion

		#region selectAlignment event

		/// <summary>
		/// 文字の位置決めの処理
		/// </summary>
		private CDtIntegrateRelayCommand _selectAlignmentCommand;

		/// <summary>
		/// SelectAlignmentCommandのコマンドを取得します。
		/// </summary>
		public ICommand SelectAlignmentCommand
		{
			get
			{
				if (this._selectAlignmentCommand == null)
				{
					this._selectAlignmentCommand = new CDtIntegrateRelayCommand(this.selectAlignmentCommandExecute);
				}
				return this._selectAlignmentCommand;
			}
		}

		/// <summary>
		/// 文字の位置決めのコマンド実行処理を行います。
		/// </summary>
		/// <param name="i_parameter">引数</param>
		private void selectAlignmentCommandExecute(object i_parameter)
		{
			// The parameter must be a boxed DtTextStampAlignment. The unboxing cast throws
			// otherwise, before the suppression flag is set.
			var alignment = (DtTextStampAlignment) i_parameter;

			try
			{
				// テキスト配置効しない
				this.IgnoreNotifyBlockPropertyChanged = true;

				// 各アラインメント値更
				if (this.UpperBlockViewModel != null)
				{
					// A block receives the alignment when its Use flag is null or true. A block
					// explicitly switched off keeps its alignment.
					if (!this.UseUpper.HasValue || this.UseUpper.Value)
					{
						this.UpperBlockViewModel.TextAlignment = alignment;
					}
				}
				if (this.MiddleBlockViewModel != null)
				{
					if (!this.UseDate.HasValue || this.UseDate.Value)
					{
						this.MiddleBlockViewModel.TextAlignment = alignment;
					}
				}
				if (this.LowerBlockViewModel != null)
				{
					if (!this.UseLower.HasValue || this.UseLower.Value)
					{
						this.LowerBlockViewModel.TextAlignment = alignment;
					}
				}
			}
			finally
			{
				// テキスト配置有効する
				this.IgnoreNotifyBlockPropertyChanged = false;

				// With per-block notifications suppressed, this single TextAlignment notification
				// announces the change. It is raised even if an assignment above throws.
				this.NotifyPropertyChanged("TextAlignment");
			}

			// アノーテーションサンプルの変更
			this.PreviewMode = this.StampSizeType;
			this.NotifyUpdatePreview();
		}
		#endregion

		#region StampSizeComboBoxSelectionChanged event

		/// <summary>
		/// スタンプサイズのコンボボックス選択変更時の処理
		/// </summary>
		private CDtIntegrateRelayCommand _stampSizeComboBoxSelectionChangedCommand;

		/// <summary>
		/// StampSizeComboBoxSelectionChangedCommandのコマンドを取得します。
		/// </summary>
		public ICommand StampSizeComboBoxSelectionChangedCommand
		{
			get
			{
				if (this._stampSizeComboBoxSelectionChangedCommand == null)
				{
					this._stampSizeComboBoxSelectionChangedCommand = new CDtIntegrateRelayCommand(this.stampSizeComboBoxSelectionChangedExecute);
				}
				return this._stampSizeComboBoxSelectionChangedCommand;
			}
		}

		/// <summary>
		/// スタンプサイズのコンボボックス選択変更時の実行処理を行います。
		/// </summary>
		/// <param name="i_parameter">引数</param>
		private void stampSizeComboBoxSelectionChangedExecute(object i_parameter)
		{

			var comboBox = CDtTriggerActionUtility.GetAssociatedObject<ComboBox>(i_parameter);

			var selectedItem = comboBox.SelectedItem as ComboBoxItem;
			if (selectedItem != null)
			{
				// Tag値をenum値に変
				var selectTagValue = selectedItem.Tag.ToString();

				// If no sizing name matches the Tag, StampSizeType keeps its value, but the enable
				// flags below are still recomputed from it.
				foreach (DtTextStampSizings enumValue in Enum.GetValues(typeof(DtTextStampSizings)))
				{
					if (selectTagValue == enumValue.ToString())
					{
						this.StampSizeType = enumValue;
						break;
					}
				}

				// フォントサイズ/サイズを変更不で設定
				this.FontSizeEnabled = (this.StampSizeType == DtTextStampSizings.SpecifiedFontSize);
				// Unlike PrepareTextEdit, a sizing other than the two named ones disables both
				// font size and box size editing here.
				this.StampSizeEnabled = (this.StampSizeType == DtTextStampSizings.SpecifiedOuterSize);

				// アノーテーションサンプルの変更
				this.PreviewMode = this.StampSizeType;
				this.NotifyUpdatePreview();
			}
		}
		#endregion

		#region ShowFontSettingsDialog event

		/// <summary>
		/// フォント設定ダイアログ表示要求の処理
		/// </summary>
		private CDtIntegrateRelayCommand _showFontSettingsDialogCommand;

		/// <summary>
		/// ShowFontSettingsDialogCommandのコマンドを取得します
		/// </summary>
		public ICommand ShowFontSettingsDialogCommand
		{
			get
			{
				if (this._showFontSettingsDialogCommand == null)
				{
					this._showFontSettingsDialogCommand = new CDtIntegrateRelayCommand(this.showFontSettingsDialogCommandExecute);
				}
				return this._showFontSettingsDialogCommand;
			}
		}

		/// <summary>
		/// フォント設定ダイアログ表示要求の実行処理を行います。
		/// </summary>
		/// <param name="i_parameter">引数</param>
		private void showFontSettingsDialogCommandExecute(object i_parameter)
		{
			try
			{
				// The parameter is an array holding the owner Window and a boxed DtTargetBlock.
				// Whatever happens, the outer finally leaves TargetBlock at All.
				var param = i_parameter as object[];
				var targetWindow = param[0] as Window;
				var eventTargetBlock = (DtTargetBlock)param[1];

				// 表示結果保持用
				bool? result = default(bool?);

				//TargetBlockを初期化
				this.TargetBlock = DtTargetBlock.None;

				// キャンセル処理用にクロ設定（表示前）
				CDtStampBlockViewModel tmpUpperBlockViewModel = null;
				CDtStampBlockViewModel tmpMiddleBlockViewModel = null;
				CDtStampBlockViewModel tmpLowerBlockViewModel = null;

				// Clones taken before the dialog opens, together with the current width and
				// height, are the restore point if the dialog is cancelled.
				if (this.UpperBlockViewModel != null)
				{
					tmpUpperBlockViewModel = this.UpperBlockViewModel.Clone();
				}
				if (this.MiddleBlockViewModel != null)
				{
					tmpMiddleBlockViewModel = this.MiddleBlockViewModel.Clone();
				}
				if (this.LowerBlockViewModel != null)
				{
					tmpLowerBlockViewModel = this.LowerBlockViewModel.Clone();
				}

				// 値変更通知を無視してTargetBlockを現在のターゲットに変
				var tmpStampSizeHorizontal = this.StampSizeHorizontal;
				var tmpStampSizeVertical = this.StampSizeVertical;
				try
				{
					// TargetBlock is switched with preview suppressed, so selecting the block does
					// not redraw the preview.
					this.IgnoreNotifyUpdatePreview = true;
					this.TargetBlock = eventTargetBlock;

				}
				finally
				{
					this.IgnoreNotifyUpdatePreview = false;
				}

				// ダイアログ生成
				var dialog = new CDtStampFontSettingDialog(this, this.TargetBlock);
				
				// 値変更通知を無視して変
				try
				{
					this.IgnoreNotifyUpdatePreview = true;
					// Dialog preparation may write into this view model, so it also runs with
					// preview suppressed.
					dialog.PrepareTextEdit();
				}
				finally
				{
					this.IgnoreNotifyUpdatePreview = false;
				}
				// ダイアログ表示位置の設定
				CDtCommonUIControlsUtility.SetWindowStartupLocation(dialog, targetWindow);

				// ダイアログを表示する
				result = dialog.ShowDialog();

				CDtDefines.LOGGER.LogCommand(false, dialog.GetType().FullName, "Result[{0}]", result);
				// Only an explicit false restores the snapshots. A true or null result keeps what
				// the dialog changed.
				if (result == false)
				{
					try
					{
						// 値変更通知を無視してキャンセル処理用クローンビューモデ
						this.IgnoreNotifyUpdatePreview = true;
						if (tmpUpperBlockViewModel != null)
						{
							// A fresh clone of the snapshot is installed, and
							// blockPropertyChangedEventHandler is subscribed again so later edits
							// on the restored block still reach this view model.
							this.UpperBlockViewModel = tmpUpperBlockViewModel.Clone();
							//再度イベントを設定して設定更新できるようにする。2014/04/18
							this.UpperBlockViewModel.PropertyChanged += this.blockPropertyChangedEventHandler;
						}
						if (tmpMiddleBlockViewModel != null)
						{
							this.MiddleBlockViewModel = tmpMiddleBlockViewModel.Clone();
							//再度イベントを設定して設定更新できるようにする。2014/04/18
							this.MiddleBlockViewModel.PropertyChanged += this.blockPropertyChangedEventHandler;
						}
						if (tmpLowerBlockViewModel != null)
						{
							this.LowerBlockViewModel = tmpLowerBlockViewModel.Clone();
							//再度イベントを設定して設定更新できるようにする。2014/04/18
							this.LowerBlockViewModel.PropertyChanged += this.blockPropertyChangedEventHandler;
						}
						// Width and height go back to their values from before the dialog, since
						// the dialog may have changed them.
						this.StampSizeHorizontal = tmpStampSizeHorizontal;
						this.StampSizeVertical = tmpStampSizeVertical;

						// マージ済みのテキスト配置設定プロパティを通知
						UpdateMergedAlignment();

						// マージ済みのFontSettingsプロパティを通
						this.NotifyPropertyChanged("FontSettings");

						// TextStampSizingのFontSizeを通知する
						this.NotifyPropertyChanged("FontSize");

						// TextStampSizingのForegroundを通知する
						this.NotifyPropertyChanged("Foreground");

						// After a cancel, the preview is drawn in SpecifiedFixedSize mode rather
						// than in the current sizing.
						this.PreviewMode = DtTextStampSizings.SpecifiedFixedSize;
					}
					finally
					{
						this.IgnoreNotifyUpdatePreview = false;
						this.NotifyUpdatePreview();
					}
				}
			}
			finally
			{
				// TargetBlock is reset to All on every exit, including when an exception leaves
				// the dialog code.
				this.TargetBlock = DtTargetBlock.All;
			}
		}
		#endregion

		#region メンバ変数に通知する処理
		/// <summary>
		/// Handles this view model's own notifications; a null argument is ignored. A change of a
		/// Use flag creates that block's view model the first time, so the block exists before it
		/// is edited, and an existing one is kept.
		/// </summary>
		protected void myPropertyChangedEventHandler(object i_sender, System.ComponentModel.PropertyChangedEventArgs i_args)
		{
			if(i_args == null)
				return;

			//private変数へ通知
			switch (i_args.PropertyName)
			{
				case "UseUpper":
					if (this.UpperBlockViewModel == null)
					{
						this.UpperBlockViewModel = createTextTypeBlockViewModel(DtTargetBlock.Upper);
					}
					break;
				case "UseDate":
					if (this.MiddleBlockViewModel == null)
					{
						// The middle block is built as a date-type block, while the upper and
						// lower blocks are text-type.
						this.MiddleBlockViewModel = createDateTypeBlockViewModel(DtTargetBlock.Middle);;
					}
					break;
				case "UseLower":
					if (this.LowerBlockViewModel == null)
					{
						this.LowerBlockViewModel = createTextTypeBlockViewModel(DtTargetBlock.Lower);
					}
					break;
				default:
					// 他の場合は何もしない
					break;
			}
		}
		#endregion

		#region 方向によるフォント変更処

		/// <summary>
		/// フォント種別によってフォント名を変更する
		/// 
		/// 
		/// </summary>
		/// <param name="i_fontDirection">フォント種別</param>
		private void updateDirectionFontNames(DtFontDirections i_fontDirection)
		{
			// ブロック使用の可否に関わらずフォント名を正しい文字列に変
			if (this.UpperBlockViewModel != null)
			{
				// Every existing block is converted whether or not it is in use, so a block
				// switched on later already has a font suited to the current direction.
				this.UpperBlockViewModel.FontName = getChangeDirectionFontName(this.UpperBlockViewModel.FontName, i_fontDirection);
			}

			if (this.MiddleBlockViewModel != null)
			{
				this.MiddleBlockViewModel.FontName = getChangeDirectionFontName(this.MiddleBlockViewModel.FontName, i_fontDirection);
			}

			if (this.LowerBlockViewModel != null)
			{
				this.LowerBlockViewModel.FontName = getChangeDirectionFontName(this.LowerBlockViewModel.FontName, i_fontDirection);
			}
		}

		#endregion
		
		#region 指定フォントを方向のフォントに対応した互換フォントに変換処
		/// <summary>
		/// 指定フォントを方向のフォントに対応した互換フォントに変換処理
		/// </summary>
		/// <param name="i_fontName">指定フォント</param>
		/// <param name="i_fontDirection">フォント種別</param>
		/// <returns>フォント名</returns>
		private static string getChangeDirectionFontName(string i_fontName, DtFontDirections i_fontDirection)
		{
			// フォント名の初期
			var defaultFont = Application.Current.FindResource("GL_ANO_1003_0003");
			// The fallback is the default font for the direction. The vertical default is a
			// separate resource with "@" in front, the Win32 naming convention for a font's
			// vertical face.
			var verticalDefaultFont = "@" + Application.Current.FindResource("GL_ANO_1003_0011");
			var resultFont = ((i_fontDirection == DtFontDirections.Vertical) ? verticalDefaultFont : defaultFont) as string;
			
			// 指定フォント
			var specifiedFont = i_fontName;

			// フォントに指定されてい@不要も
			if (i_fontDirection == DtFontDirections.Horizontal)
			{
				// Horizontal removes every "@" from the name, and vertical puts one in front. For
				// example, with direction Vertical, "Foo" becomes "@Foo".
				specifiedFont = specifiedFont.Replace("@", "");
			}
			else
			{
				specifiedFont = "@" + specifiedFont;
			}
			
			// 選択したフォントが使えるフォントなのかどうかチェック
			foreach (string fontName in CDtTextPropertySettings.GetMatchedWin32FontNames(i_fontDirection))
			{
				// The converted name is returned only if it appears exactly, compared ordinally
				// and case-sensitively, in the installed font list for that direction. For
				// example, if "@Foo" is missing from the vertical list, the vertical default is
				// returned instead.
				if (specifiedFont.Equals(fontName))
				{
					// 指定されたフォント名が、システム内部に入っていたので選
					resultFont = fontName;
					break;
				}
			}

			// 初期フォント名を返す
			return resultFont;
		}
		#endregion
	}
	#endregion
}
