/*
 * Drives a modal WPF window in which the user picks table-of-contents settings: paper orientation,
 * header sign, page numbering, lead line, font name, size and color, the chapters to list, the
 * insertion position and two header/footer check boxes. The constructor takes a snapshot of the
 * current contents information from the facade access agent and fills the choice lists. No
 * selections are made until the Loaded handler runs, so a caller has to set InsertOptionVisible
 * before the window loads. PropertyChanged handlers on the parts of SettingsData refresh the
 * preview image and enable or force dependent choices as the user edits. After the dialog closes
 * with true, the caller reads the outcome through the GetSelected methods, which turn list items
 * back into settings values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.CustomControl;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.Contents {
	/// <summary>目次設定ダイアログ</summary>
	public partial class CDtContentsSettingsDialog : Window {
		/// <summary>ログ出力用クラス名称</summary>
		private const string LOG_CLASS_NAME = "CDtContentsSettingsDialog";
		/// <summary>無効ヘッダー・フッター挿入する／しないの既定値</summary>
		private const bool DEFAULT_HEADERFOOTERINAPPLICABLEMODE = true;
		/// <summary>無効ヘッダー・フッターページを掲載する／しないの既定値</summary>
		private const bool DEFAULT_HEADERFOOTERUNCOUNTABLEMODE = true;

		
		/// <summary>ダイアログ管理クラスオブジェクト</summary>
		private IDtDialogUtility m_dialogUtility;
		/// <summary>変更前の目次情報</summary>
		private readonly CDtContentsInformation m_beforeContentsInformation;
		/// <summary>バリデーションエラー検出情報</summary>
		private DtValidationErrors m_validationErrors;
		/// <summary>目次ページ用紙方向</summary>
		private DtPaperOrient? m_contentsPageOrient;

		#region プロパティ
		/// <summary>設定値</summary>
		public CDtContentsSettingsData SettingsData {
			// Created once in the constructor, and the change handlers are attached to its parts
			// there, so an instance assigned from outside afterwards would not raise them.
			get;
			set;
		}
		/// <summary>目次挿入オプション</summary>
		public Visibility InsertOptionVisible {
			// Read by the Loaded handler to pick the window title and by
			// initializeHeaderFooterSettings to pick the initial check states. As an auto-property
			// it starts at default(Visibility), which is Visible, so the caller must assign it
			// before the window loads to get the editing behavior.
			get;
			set;
		}
		#endregion

		#region コンストラクタ・デストラクタ
		/// <summary>コンストラクタ</summary>
		private CDtContentsSettingsDialog() {
		}

		/// <summary>コンストラクタ</summary>
		/// <param name="i_dialogUtility">ダイアログ管理クラスオブジェクト</param>
		/// <param name="i_contentsPageOrient">目次ページ用紙方向</param>
		public CDtContentsSettingsDialog(IDtDialogUtility i_dialogUtility, DtPaperOrient? i_contentsPageOrient) {
			// The null check runs before InitializeComponent, so a missing utility fails before
			// any control is built; every later step reaches the facade agent, the resources and
			// the custom colors through it.
			try {
				CDtDefines.Logger.LogFunctionStart("CDtContentsSettingsDialog.CDtContentsSettingsDialog", "Argument1 = {0} : Argument2 = {1}", i_dialogUtility, i_contentsPageOrient);
				if (i_dialogUtility == null) {
					var exception = new ArgumentNullException("i_dialogUtility");
					CDtDefines.Logger.LogError("{0}", exception.Message);
					throw exception;
				}

				this.InitializeComponent();
				this.m_dialogUtility = i_dialogUtility;
				// Snapshot taken once here. It supplies the initial selections, the chapter
				// visibility flags, the fallback font size after a validation error, and the
				// baseline that the header/footer getters compare against.
				this.m_beforeContentsInformation = m_dialogUtility.GetFacadeAccessAgent().GetContensInformation();				
				this.Icon = CDtUIUtility.GetIcon();

				// 設定値の初期化
				this.SettingsData = new CDtContentsSettingsData();

				// プロパティ値変更イベントの登録
				this.SettingsData.PaperOrient.PropertyChanged += new PropertyChangedEventHandler(this.changePaperOrientEventHandler);
				this.SettingsData.HeaderSign.PropertyChanged += new PropertyChangedEventHandler(this.changeHeaderSignEventHandler);
				this.SettingsData.PageNumbering.PropertyChanged += new PropertyChangedEventHandler(this.changePageNumberingEventHandler);
				this.SettingsData.LeadLine.PropertyChanged += new PropertyChangedEventHandler(this.changeLeadLineEventHandler);
				this.SettingsData.HeaderFooterInapplicable.PropertyChanged += new PropertyChangedEventHandler(this.changeHeaderFooterInapplicableEventHandler);

				// プロパティ値を初期化
				this.setHeaderSign();
				this.setPageNumbering();
				this.setLeadLine();
				this.setFontName();
				this.setFontSize();
				this.setFontColor();
				this.setChapterList();

				// The lists are filled above but nothing is selected yet; selection from the
				// snapshot waits for the Loaded handler. Every part starts enabled here, and later
				// handlers may disable the lead line or the count check box again.
				this.SettingsData.PaperOrient.IsEnabled = true;
				this.SettingsData.HeaderSign.IsEnabled = true;
				this.SettingsData.PageNumbering.IsEnabled = true;
				this.SettingsData.LeadLine.IsEnabled = true;
				this.SettingsData.FontName.IsEnabled = true;
				this.SettingsData.FontSize.IsEnabled = true;
				this.SettingsData.FontColor.IsEnabled = true;
				this.SettingsData.ChapterList.IsEnabled = true;
				this.SettingsData.Insertion.IsEnabled = true;
				this.SettingsData.HeaderFooterInapplicable.IsEnabled = true;
				this.SettingsData.HeaderFooterUncountable.IsEnabled = true;

				// Kept for the Loaded handler, where a non-null value overrides the orientation
				// stored in the snapshot.
				this.m_contentsPageOrient = i_contentsPageOrient;
			}
			catch (Exception exception) {
				// Every method here logs and rethrows with a bare throw, which keeps the original
				// stack trace, and its finally block logs the end even on failure.
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd("CDtContentsSettingsDialog.CDtContentsSettingsDialog");
			}
		}
		#endregion

		/// <summary>文字列表現</summary>
		/// <returns>文字列表現</returns>
		public override string ToString() {
			// Formats with the current culture and includes SettingsData through its own ToString.
			return string.Format(CultureInfo.CurrentCulture, "base:{0}, SettingsData:{1}", base.ToString(), this.SettingsData);
		}

		/// <summary>選択された設定値を取得する</summary>
		/// <returns>設定値</returns>
		public CDtContentsSettings GetSelectedContentsSettings() {
			// Created before the try block so the finally block can log it even when a later step
			// throws.
			var settings = new CDtContentsSettings();
			try {
				CDtDefines.Logger.LogFunctionStart("CDtContentsSettingsDialog.GetSelectedContentsSettings");

				// ページ用紙方向
				settings.PaperOrient = this.SettingsData.PaperOrient.SelectedItem;
				// ヘッダー符号表示
				settings.HeaderSign = (DtContentsHeaderSign)this.SettingsData.HeaderSign.SelectedItem.ID;
				// ページ番号表示
				settings.PageNumbering = (DtContentsPageNumbering)this.SettingsData.PageNumbering.SelectedItem.ID;
				// 引き出し線表示
				settings.LeadLine = (DtContentsLeadLine)this.SettingsData.LeadLine.SelectedItem.ID;

				// 目次フォント情報
				settings.FontSettings.Font = this.SettingsData.FontName.SelectedItem.InvariantCultureFontName;
				// The casts above turn list item IDs back into enum values, so each list needs a
				// selected item; a null SelectedItem makes the ID access throw. The size is parsed
				// from the item's text with the current culture, matching the ToString in
				// initializeFontSettings: in a culture with a decimal comma, 10.5 is shown as
				// "10,5" and parses back to 10.5.
				settings.FontSettings.Size = Convert.ToDouble(this.SettingsData.FontSize.SelectedItem.Name, CultureInfo.CurrentCulture);
				// The color is taken as stored on the item, including a custom item appended by
				// initializeFontSettings.
				settings.FontSettings.Color = this.SettingsData.FontColor.SelectedItem.Color;
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd("CDtContentsSettingsDialog.GetSelectedContentsSettings", "Return = {0}", settings);
			}

			return settings;
		}

		/// <summary>選択された章名一覧の表示状態を取得する</summary>
		/// <returns>章名一覧の表示状態</returns>
		public IList<bool> GetSelectedChapterVisibleList() {
			List<bool> chapterVisibleList = null;
			try {
				CDtDefines.Logger.LogFunctionStart("CDtContentsSettingsDialog.GetSelectedChapterVisibleList");

				// One flag per item, in list order, so index i matches chapter i as built in
				// setChapterList; with no chapters the result is an empty list, not null.
				chapterVisibleList = new List<bool>();
				for (int i = 0; i < this.SettingsData.ChapterList.Items.Count; i++) {
					bool select = this.SettingsData.ChapterList.Items[i].Selected;
					chapterVisibleList.Add(select);
				}
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd("CDtContentsSettingsDialog.GetSelectedChapterVisibleList", "Return = {0}", chapterVisibleList);
			}

			return chapterVisibleList;
		}

		/// <summary>選択された挿入位置を取得する</summary>
		/// <returns>挿入位置</returns>
		public DtContentsInsertion GetSelectedInsertion() {
			// Starts at the enum default so the finally block has a value to log if reading the
			// selection throws.
			DtContentsInsertion insertPosition = default(DtContentsInsertion);

			try {
				CDtDefines.Logger.LogFunctionStart("CDtContentsSettingsDialog.GetSelectedInsertion");

				// Returns what the Insertion data holds, which the Loaded handler presets to the
				// insert position of a fresh CDtContentsSettings instance.
				insertPosition = this.SettingsData.Insertion.SelectedItem;
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd("CDtContentsSettingsDialog.GetSelectedInsertion", "Return = {0}", insertPosition);
			}

			return insertPosition;
		}

		/// <summary>無効ヘッダー・フッター挿入する／しないの状態を取得する</summary>
		/// <returns>無効ヘッダー・フッター挿入する／しない</returns>
		public bool? GetSelectedHeaderFooterInapplicableMode() {
			string logFuncName =
				LOG_CLASS_NAME + CIwLogger.GetMethodName("GetSelectedHeaderFooterInapplicableMode");
			bool? headerFooterInapplicableMode = null;
			try {
				CDtDefines.Logger.LogFunctionStart(logFuncName);

				// The stored flag and the check box have opposite senses, because
				// initializeHeaderFooterSettings checks the box when the stored flag is false.
				// Negating the box gives a value that can be compared with the stored one, and
				// null is returned when they match. Example: stored false and box checked gives
				// !true = false, equal, so the result is null; with the box unchecked, !false =
				// true differs, so the result is false.
				bool? beforeHeaderFooterInapplicableMode = this.m_beforeContentsInformation.IsHeaderFooterLayoutedPage;
				bool? afterHeaderFooterInapplicableMode = !SettingsData.HeaderFooterInapplicable.IsChecked;
				if (beforeHeaderFooterInapplicableMode != afterHeaderFooterInapplicableMode) {
					// 値が変更されている場合のみ、選択された値を取得する
					afterHeaderFooterInapplicableMode = this.SettingsData.HeaderFooterInapplicable.IsChecked;
					// Reached only when the two differ, and relies on IsChecked holding true or
					// false at this point.
					headerFooterInapplicableMode = afterHeaderFooterInapplicableMode.Value;
				}
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(logFuncName, "Return = {0}", headerFooterInapplicableMode);
			}

			return headerFooterInapplicableMode;
		}

		/// <summary>無効ヘッダー・フッターページを掲載する／しないを取得する</summary>
		/// <returns>無効ヘッダー・フッターページを掲載する／しない</returns>
		public bool? GetSelectedHeaderFooterUncountableMode() {
			string logFuncName =
				LOG_CLASS_NAME + CIwLogger.GetMethodName("GetSelectedHeaderFooterUncountableMode");
			bool? headerFooterUncountableMode = null;
			try {
				CDtDefines.Logger.LogFunctionStart(logFuncName);

				// Same scheme as the insert getter, compared against
				// IsHeaderFooterLayoutedPageCount: null means unchanged, otherwise the check state
				// is returned. Because unchecking the insert box forces this box off, the result
				// can be false without the user touching this box.
				bool? beforeHeaderFooterUncountableMode = this.m_beforeContentsInformation.IsHeaderFooterLayoutedPageCount;
				bool? afterHeaderFooterUncountableMode = !SettingsData.HeaderFooterUncountable.IsChecked;
				if (beforeHeaderFooterUncountableMode != afterHeaderFooterUncountableMode) {
					// 値が変更されている場合のみ、選択された値を取得する
					afterHeaderFooterUncountableMode = this.SettingsData.HeaderFooterUncountable.IsChecked;
					headerFooterUncountableMode = afterHeaderFooterUncountableMode.Value;
				}
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd(logFuncName, "Return = {0}", headerFooterUncountableMode);
			}

			return headerFooterUncountableMode;
		}

		/// <summary>ページ用紙方向変更イベントハンドラ</summary>
		/// <param name="i_sender">発生元オブジェクト</param>
		/// <param name="io_args">引数クラスオブジェクト</param>
		private void changePaperOrientEventHandler(object i_sender, PropertyChangedEventArgs io_args) {
			try {
				CDtDefines.Logger.LogLocalFunctionStart("CDtContentsSettingsDialog.changePaperOrientEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

				if (io_args == null) {
					var exception = new ArgumentNullException("io_args");
					CDtDefines.Logger.LogError("{0}", exception.Message);
					throw exception;
				}

				// Only SelectedItem notifications refresh the preview; any other property name is
				// ignored. The header sign and lead line handlers below follow the same rule.
				if (io_args.PropertyName == CDtSelectableControlData<DtPaperOrient>.PROPERTY_NAME_SELECTED_ITEM) {
					this.changePreviewImage();
				}
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtContentsSettingsDialog.changePaperOrientEventHandler");
			}
		}

		/// <summary>OKボタンクリックイベントハンドラ</summary>
		/// <param name="i_sender">発生元オブジェクト</param>
		/// <param name="io_args">引数クラスオブジェクト</param>
		private void clickOKButtonHandler(object i_sender, RoutedEventArgs io_args) {
			try {
				CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("clickOKButtonHandler"));
				CDtDefines.Logger.LogLocalFunctionStart("CDtContentsSettingsDialog.clickOKButtonHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

				// The font size combo's binding is pushed to its source only when no validation
				// error is pending, so text typed but not yet committed is validated before the
				// dialog closes. A null binding expression means nothing is bound, and nothing is
				// pushed.
				if (DtValidationErrors.None.Equals(this.m_validationErrors)) {
					var binding = ((ComboBox)this.FontSizeComboBox).GetBindingExpression(CDtFontSizeComboBox.ValueProperty);
					if (binding != null) {
						binding.UpdateSource();
					}
				}
				// Checked again because UpdateSource can fail validation and, through
				// sizeComboValidateEventHandler, set the font size flag. The queued recovery
				// clears that flag only later, so a rejected value keeps the dialog open.
				if (DtValidationErrors.None.Equals(this.m_validationErrors)) {
					// Setting DialogResult on a window shown with ShowDialog closes it and makes
					// ShowDialog return true.
					this.DialogResult = true;
				}
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtContentsSettingsDialog.clickOKButtonHandler");
			}
		}

		/// <summary>文字サイズのバリデーションチェックイベントハンドラ</summary>
		/// <param name="i_sender">発生元オブジェクト</param>
		/// <param name="io_args">引数クラスオブジェクト</param>
		private void sizeComboValidateEventHandler(object i_sender, ValidationErrorEventArgs io_args) {
			try {
				CDtDefines.Logger.LogLocalFunctionStart("CDtContentsSettingsDialog.sizeComboValidateEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

				if (io_args == null) {
					var exception = new ArgumentNullException("io_args");
					CDtDefines.Logger.LogError("{0}", exception.Message);
					throw exception;
				}

				// Only newly added errors are handled; removals pass through. No message or
				// coercion happens once DialogResult has a value or while the Cancel button holds
				// keyboard focus, so leaving by Cancel does not raise the warning.
				if (ValidationErrorEventAction.Added.Equals(io_args.Action)) {
					if (!this.DialogResult.HasValue
						&& !this.CancelButton.IsKeyboardFocused
					) {
						// フォントサイズの何れかのバリデーションエラーを検知した時の処理
						if (io_args.Error.RuleInError is CDtFontSizeValidationRule) {
							// The flag is OR-ed in so recoverFromValidationError can test it with
							// a mask. The message box appears only for CDtFontSizeValidationRule;
							// errors from CDtFontSizeFormatValidationRule are coerced without a
							// message.
							this.m_validationErrors |= DtValidationErrors.FontSize;
							// エラーを理解させるためにメッセージボックスを表示します。
							CDtMessageBox.ShowMessageBox(this, "MG_BND_0126", CDtMessageBox.FormatWarningCode("BND", Convert.ToInt32((int)CDtDefines.DtErrorCode.InvalidFontSizeError, CultureInfo.InvariantCulture)));
						}

						// コンボボックスに表示する値を取得する
						string value = null;
						// Each rule type has its own Coerce, which receives the rejected content
						// as text; a rule of any other type leaves value null.
						var error = io_args.Error.RuleInError as CDtFontSizeValidationRule;
						if (error != null) {
							value = error.Coerce(io_args.Error.ErrorContent.ToString());
						} else {
							var formatError = io_args.Error.RuleInError as CDtFontSizeFormatValidationRule;
							if (formatError != null) {
								value = formatError.Coerce(io_args.Error.ErrorContent.ToString());
							}
						}
						// バリデーションエラーから値が取得できなかった場合、以前の値を設定する
						var data = new CDtPrintSettingsBasicItemData();
						data.Selected = true;
						// A null or empty result from Coerce falls back to the size in the
						// snapshot, formatted with the current culture to match the parsing in
						// GetSelectedContentsSettings.
						if (string.IsNullOrEmpty(value)) {
							data.Name = this.m_beforeContentsInformation.Settings.FontSettings.Size.ToString(CultureInfo.CurrentCulture);
						} else {
							data.Name = value;
						}

						// The replacement item is marked selected and passed to CoerceSelectItem,
						// so the combo shows a usable size instead of the rejected text.
						this.SettingsData.FontSize.CoerceSelectItem(data);

						// バリデーションエラー発生後にフォーカスを戻すと、再度Validationが実施されるため、次回のLayoutの更新サイクルで戻すように非同期でフォーカスを戻す
						Action action = this.recoverFromValidationError;
						// Queued at Normal priority instead of called directly, because moving
						// focus now would start validation again inside this handler. The queued
						// call both refocuses the combo and clears the flag.
						this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
					}
				}
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtContentsSettingsDialog.sizeComboValidateEventHandler");
			}
		}

		/// <summary>ヘッダー符号表示変更イベントハンドラ</summary>
		/// <param name="i_sender">発生元オブジェクト</param>
		/// <param name="io_args">引数クラスオブジェクト</param>
		private void changeHeaderSignEventHandler(object i_sender, PropertyChangedEventArgs io_args) {
			try {
				CDtDefines.Logger.LogLocalFunctionStart("CDtContentsSettingsDialog.changeHeaderSignEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

				if (io_args == null) {
					var exception = new ArgumentNullException("io_args");
					CDtDefines.Logger.LogError("{0}", exception.Message);
					throw exception;
				}

				if (io_args.PropertyName == CDtSelectableControlData<CDtPrintSettingsBasicItemData>.PROPERTY_NAME_SELECTED_ITEM) {
					this.changePreviewImage();
				}
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtContentsSettingsDialog.changeHeaderSignEventHandler");
			}
		}

		/// <summary>ページ番号表示変更イベントハンドラ</summary>
		/// <param name="i_sender">発生元オブジェクト</param>
		/// <param name="io_args">引数クラスオブジェクト</param>
		private void changePageNumberingEventHandler(object i_sender, PropertyChangedEventArgs io_args) {
			try {
				CDtDefines.Logger.LogLocalFunctionStart("CDtContentsSettingsDialog.changePageNumberingEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

				if (io_args == null) {
					var exception = new ArgumentNullException("io_args");
					CDtDefines.Logger.LogError("{0}", exception.Message);
					throw exception;
				}

				if (io_args.PropertyName == CDtSelectableControlData<CDtPrintSettingsBasicItemData>.PROPERTY_NAME_SELECTED_ITEM) {
					this.changePreviewImage();
					if (SettingsData.PageNumbering.SelectedItem.ID == 0) {
						// 「表示しない」が選択された場合は「引き出し線：表示しない」を強制的に設定する
						this.SettingsData.LeadLine.IsEnabled = false;
						// Searches for the item with ID 0 rather than using an index; if none
						// exists, the lead line keeps its current selection but is still disabled.
						foreach (var item in this.SettingsData.LeadLine.Items) {
							if (item.ID == 0) {
								this.SettingsData.LeadLine.SelectedItem = item;
								break;
							}
						}
					} else {
						// 「表示しない」以外が選択された場合は「引き出し線」が選択可能
						this.SettingsData.LeadLine.IsEnabled = true;
					}
				}
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtContentsSettingsDialog.changePageNumberingEventHandler");
			}
		}

		/// <summary>引き出し線変更イベントハンドラ</summary>
		/// <param name="i_sender">発生元オブジェクト</param>
		/// <param name="io_args">引数クラスオブジェクト</param>
		private void changeLeadLineEventHandler(object i_sender, PropertyChangedEventArgs io_args) {
			try {
				CDtDefines.Logger.LogLocalFunctionStart("CDtContentsSettingsDialog.changeLeadLineEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

				if (io_args == null) {
					var exception = new ArgumentNullException("io_args");
					CDtDefines.Logger.LogError("{0}", exception.Message);
					throw exception;
				}

				if (io_args.PropertyName == CDtSelectableControlData<CDtPrintSettingsBasicItemData>.PROPERTY_NAME_SELECTED_ITEM) {
					this.changePreviewImage();
				}
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtContentsSettingsDialog.changeLeadLineEventHandler");
			}
		}

		/// <summary>無効ヘッダー・フッター挿入する／しない変更イベントハンドラ</summary>
		/// <param name="i_sender">発生元オブジェクト</param>
		/// <param name="io_args">引数クラスオブジェクト</param>
		private void changeHeaderFooterInapplicableEventHandler(
			object i_sender,
			PropertyChangedEventArgs io_args
		) {
			try {
				CDtDefines.Logger.LogLocalFunctionStart("CDtContentsSettingsDialog.changeHeaderFooterInapplicableEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

				if (io_args == null) {
					var exception = new ArgumentNullException("io_args");
					CDtDefines.Logger.LogError("{0}", exception.Message);
					throw exception;
				}
				// This handler also fires when initializeHeaderFooterSettings assigns the insert
				// box, if that assignment raises the notification. Any count-box check state
				// assigned right after that replaces the one set here, but the enabled state set
				// here remains.
				if (io_args.PropertyName == CDtToggleButtonControlData.PROPERTY_NAME_IS_CHECKED) {
					if (this.SettingsData.HeaderFooterInapplicable.IsChecked == true) {
						// 無効ヘッダー・フッター挿入する場合
						// 　	無効ページ数コント「掲載する」は有効に。
						this.SettingsData.HeaderFooterUncountable.IsEnabled = true;
					} else {
						// 無効ヘッダー・フッター挿入しない場合
						// 　	無効ページ数コント「掲載する」を、「掲載しない」にチェックを入れ、
						// 　   無効に。
						this.SettingsData.HeaderFooterUncountable.IsChecked = false;
						this.SettingsData.HeaderFooterUncountable.IsEnabled = false;
					}
				}
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtContentsSettingsDialog.changeHeaderFooterInapplicableEventHandler");
			}
		}

		/// <summary>プレビュー画像ファイルを変更する</summary>
		private void changePreviewImage() {
			try {
				CDtDefines.Logger.LogLocalFunctionStart("CDtContentsSettingsDialog.changePreviewImage");

				// During initializeContentsSettings the orientation is selected first, while the
				// other three lists have no selection yet, so this early return avoids a lookup
				// with a partial key. Orientation needs no null check because its selected item is
				// an enum value.
				if ((this.SettingsData.HeaderSign.SelectedItem == null) 
					|| (this.SettingsData.PageNumbering.SelectedItem == null) 
					|| (this.SettingsData.LeadLine.SelectedItem == null)) {
					return;
				}

				string resourceName = string.Empty;
				StringBuilder key = new StringBuilder();
				key.Append((int)this.SettingsData.PaperOrient.SelectedItem);
				key.Append(this.SettingsData.HeaderSign.SelectedItem.ID);
				key.Append(this.SettingsData.PageNumbering.SelectedItem.ID);
				key.Append(this.SettingsData.LeadLine.SelectedItem.ID);
				switch (key.ToString()) {
					case "1000": resourceName = "IMG_CONTENTS_SETTINGS_1000"; break;
					case "1001": resourceName = "IMG_CONTENTS_SETTINGS_1000"; break;
					case "1010": resourceName = "IMG_CONTENTS_SETTINGS_1010"; break;
					case "1020": resourceName = "IMG_CONTENTS_SETTINGS_1010"; break;
					case "1011": resourceName = "IMG_CONTENTS_SETTINGS_1011"; break;
					case "1021": resourceName = "IMG_CONTENTS_SETTINGS_1011"; break;
					case "1100": resourceName = "IMG_CONTENTS_SETTINGS_1100"; break;
					case "1101": resourceName = "IMG_CONTENTS_SETTINGS_1100"; break;
					case "1110": resourceName = "IMG_CONTENTS_SETTINGS_1110"; break;
					case "1120": resourceName = "IMG_CONTENTS_SETTINGS_1110"; break;
					case "1111": resourceName = "IMG_CONTENTS_SETTINGS_1111"; break;
					case "1121": resourceName = "IMG_CONTENTS_SETTINGS_1111"; break;
					case "2000": resourceName = "IMG_CONTENTS_SETTINGS_2000"; break;
					case "2001": resourceName = "IMG_CONTENTS_SETTINGS_2000"; break;
					case "2010": resourceName = "IMG_CONTENTS_SETTINGS_2010"; break;
					case "2020": resourceName = "IMG_CONTENTS_SETTINGS_2010"; break;
					case "2011": resourceName = "IMG_CONTENTS_SETTINGS_2011"; break;
					case "2021": resourceName = "IMG_CONTENTS_SETTINGS_2011"; break;
					case "2100": resourceName = "IMG_CONTENTS_SETTINGS_2100"; break;
					case "2101": resourceName = "IMG_CONTENTS_SETTINGS_2100"; break;
					case "2110": resourceName = "IMG_CONTENTS_SETTINGS_2110"; break;
					case "2120": resourceName = "IMG_CONTENTS_SETTINGS_2110"; break;
					case "2111": resourceName = "IMG_CONTENTS_SETTINGS_2111"; break;
					case "2121": resourceName = "IMG_CONTENTS_SETTINGS_2111"; break;
					// Any other key, such as an unlisted orientation value or ID, throws instead
					// of keeping the previous preview.
					default: throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Invalid combination. --> '{0}'", key));
				}

				// The resource is cast directly to BitmapImage, so a resource of another type
				// throws here.
				var image = (BitmapImage)this.m_dialogUtility.ResourceManager.FindResource(resourceName);
				this.SettingsData.PreviewImage = image;
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtContentsSettingsDialog.changePreviewImage");
			}
		}

		/// <summary>バリデーションエラーからフォーカスを戻す</summary>
		private void recoverFromValidationError() {
			try {
				CDtDefines.Logger.LogLocalFunctionStart("CDtContentsSettingsDialog.recoverFromValidationError");
				// エラー出力したコントロールにフォーカスを戻す

				if (DtValidationErrors.FontSize.Equals(this.m_validationErrors & DtValidationErrors.FontSize)) {
					this.FontSizeComboBox.Focus();
				}

				// Cleared in every case, which lets both checks in the OK handler pass on the next
				// click.
				this.m_validationErrors = DtValidationErrors.None;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtContentsSettingsDialog.recoverFromValidationError");
			}
		}

		/// <summary>フォント名ドロップダウンリストデータを設定する</summary>
		private void setFontName() {
			try {
				CDtDefines.Logger.LogLocalFunctionStart("CDtContentsSettingsDialog.setFontName");

				// The facade agent supplies ready-made items, and clearing first keeps a repeated
				// call from adding duplicates. setFontSize and setFontColor follow the same
				// pattern.
				var list = m_dialogUtility.GetFacadeAccessAgent().GetFontNameAlternative();
				this.SettingsData.FontName.Items.Clear();
				foreach (var data in list) {
					this.SettingsData.FontName.Items.Add(data);
				}
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtContentsSettingsDialog.setFontName");
			}
		}

		/// <summary>フォントサイズドロップダウンリストデータを設定する</summary>
		private void setFontSize() {
			try {
				CDtDefines.Logger.LogLocalFunctionStart("CDtContentsSettingsDialog.setFontSize");

				var list = m_dialogUtility.GetFacadeAccessAgent().GetFontSizeAlternative();
				this.SettingsData.FontSize.Items.Clear();
				foreach (var data in list) {
					this.SettingsData.FontSize.Items.Add(data);
				}
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtContentsSettingsDialog.setFontSize");
			}
		}

		/// <summary>フォント色ドロップダウンリストデータを設定する</summary>
		private void setFontColor() {
			try {
				CDtDefines.Logger.LogLocalFunctionStart("CDtContentsSettingsDialog.setFontColor");

				var list = m_dialogUtility.GetFacadeAccessAgent().GetFontColorAlternative();
				// The color pane's DataContext is the dialog utility itself. Its custom colors are
				// loaded from that utility here and written back in closedEventHandler, so edits
				// made in this dialog are handed back to the same utility.
				this.FontColorPane.DataContext = this.m_dialogUtility;
				this.SettingsData.FontColor.Items.Clear();
				foreach (var data in list) {
					this.SettingsData.FontColor.Items.Add(data);
				}

				this.FontColorPane.CustomColors = this.m_dialogUtility.GetCustomColors();
	 		}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtContentsSettingsDialog.setFontColor");
			}
		}

		/// <summary>ヘッダー符号表示ドロップダウンリストデータを設定する</summary>
		private void setHeaderSign() {
			try {
				CDtDefines.Logger.LogLocalFunctionStart("CDtContentsSettingsDialog.setHeaderSign");

				this.SettingsData.HeaderSign.Items.Clear();
				// Each alternative is copied into a new CDtPrintSettingsBasicItemData holding only
				// ID and Name, the same form the page numbering and lead line lists use. These IDs
				// feed the enum casts in GetSelectedContentsSettings and the preview key.
				foreach (var item in m_dialogUtility.GetFacadeAccessAgent().GetPrintSettingsAlternative(DtAlternativeKind.ContentsHeaderSign)) {
					var data = new CDtPrintSettingsBasicItemData();
					data.ID = item.ID;
					data.Name = item.Name;

					this.SettingsData.HeaderSign.Items.Add(data);
				}
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtContentsSettingsDialog.setHeaderSign");
			}
		}

		/// <summary>ページ番号ドロップダウンリストデータを設定する</summary>
		private void setPageNumbering() {
			try {
				CDtDefines.Logger.LogLocalFunctionStart("CDtContentsSettingsDialog.setPageNumbering");

				this.SettingsData.PageNumbering.Items.Clear();
				foreach (var item in m_dialogUtility.GetFacadeAccessAgent().GetPrintSettingsAlternative(DtAlternativeKind.ContentsPageNumbering)) {
					var data = new CDtPrintSettingsBasicItemData();
					data.ID = item.ID;
					data.Name = item.Name;

					this.SettingsData.PageNumbering.Items.Add(data);
				}
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtContentsSettingsDialog.setPageNumbering");
			}
		}

		/// <summary>引き出し線ドロップダウンリストデータを設定する</summary>
		private void setLeadLine() {
			try {
				CDtDefines.Logger.LogLocalFunctionStart("CDtContentsSettingsDialog.setLeadLine");

				this.SettingsData.LeadLine.Items.Clear();
				foreach (var item in m_dialogUtility.GetFacadeAccessAgent().GetPrintSettingsAlternative(DtAlternativeKind.ContentsLeadLine)) {
					var data = new CDtPrintSettingsBasicItemData();
					data.ID = item.ID;
					data.Name = item.Name;

					this.SettingsData.LeadLine.Items.Add(data);
				}
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtContentsSettingsDialog.setLeadLine");
			}
		}

		/// <summary>章名一覧リストデータを設定する</summary>
		private void setChapterList() {
			try {
				CDtDefines.Logger.LogLocalFunctionStart("CDtContentsSettingsDialog.setChapterList");

				this.SettingsData.ChapterList.Items.Clear();
				// The count comes from the facade agent, while the visibility flags come from the
				// snapshot taken in the constructor; VisibilityChapters must have at least
				// chapterCount entries, or the index below throws.
				int chapterCount = this.m_dialogUtility.GetFacadeAccessAgent().GetChapterCount();
				for (int i = 0; i < chapterCount; i++) {
					var data = new CDtPrintSettingsBasicItemData();
					// The ID is the chapter index, and items are added in index order, which
					// GetSelectedChapterVisibleList relies on.
					data.ID = i;
					data.Name = this.m_dialogUtility.GetFacadeAccessAgent().GetChapterName(i);
					// Only chapters that are visible in the snapshot are marked selected here.
					if (this.m_beforeContentsInformation.VisibilityChapters[i]) {
						data.Selected = true;
					}

					this.SettingsData.ChapterList.Items.Add(data);
				}
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtContentsSettingsDialog.setChapterList");
			}
		}

		/// <summary>目次設定の初期化を行う</summary>
		private void initializeContentsSettings() {
			try {
				CDtDefines.Logger.LogLocalFunctionStart("CDtContentsSettingsDialog.initializeContentsSettings");

				CDtContentsSettings beforeContentsSettings = this.m_beforeContentsInformation.Settings;
				// A non-null orientation passed to the constructor takes precedence over the
				// stored one. Selecting it fires changePaperOrientEventHandler, but the preview
				// stays unchanged until the other three lists have a selection.
				if (this.m_contentsPageOrient != null) {
					this.SettingsData.PaperOrient.SelectedItem = (DtPaperOrient)this.m_contentsPageOrient;
				} else {
					this.SettingsData.PaperOrient.SelectedItem = beforeContentsSettings.PaperOrient;
				}
				// Matching is by ID against the stored enum value. If no item matches, the list
				// stays without a selection and changePreviewImage keeps returning early.
				foreach (var item in this.SettingsData.HeaderSign.Items) {
					if (item.ID == (int)beforeContentsSettings.HeaderSign) {
						this.SettingsData.HeaderSign.SelectedItem = item;
						break;
					}
				}
				foreach (var item in this.SettingsData.PageNumbering.Items) {
					if (item.ID == (int)beforeContentsSettings.PageNumbering) {
						this.SettingsData.PageNumbering.SelectedItem = item;
						break;
					}
				}
				foreach (var item in this.SettingsData.LeadLine.Items) {
					if (item.ID == (int)beforeContentsSettings.LeadLine) {
						this.SettingsData.LeadLine.SelectedItem = item;
						break;
					}
				}
				// Font name, size and color are matched separately; see initializeFontSettings for
				// the fallbacks.
				this.initializeFontSettings(beforeContentsSettings);
				// Insertion comes from a new CDtContentsSettings instance, not from the snapshot.
				this.SettingsData.Insertion.SelectedItem = CDtContentsSettings.CreateInstance().InsertPosition;    // 新規の場合は先頭を常に

				// The header/footer check states are decided after the list selections, from the
				// document attribute, InsertOptionVisible and the snapshot.
				this.initializeHeaderFooterSettings(beforeContentsSettings);
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtContentsSettingsDialog.initializeContentsSettings");
			}
		}

		/// <summary>フォント設定の初期化を行う</summary>
		/// <param name="i_contentsSettings">目次設定</param>
		private void initializeFontSettings(CDtContentsSettings i_contentsSettings) {
			try {
				CDtDefines.Logger.LogLocalFunctionStart("CDtContentsSettingsDialog.initializeFontSettings", "Argument1 = {0}", i_contentsSettings);

				// 目次フォント情報
				if (!string.IsNullOrEmpty(i_contentsSettings.FontSettings.Font)) {
					// A stored font with an empty name, or one that is not in the list, leaves the
					// font name without a selection.
					foreach (var item in this.SettingsData.FontName.Items) {
						if (item.InvariantCultureFontName.Equals(i_contentsSettings.FontSettings.Font)) {
							this.SettingsData.FontName.SelectedItem = item;
							break;
						}
					}
				}
				// A new item is built from the stored size instead of searching the list, so a
				// size missing from the alternatives is still shown.
				CDtPrintSettingsBasicItemData data = new CDtPrintSettingsBasicItemData();
				data.Name = i_contentsSettings.FontSettings.Size.ToString(CultureInfo.CurrentCulture);
				this.SettingsData.FontSize.SelectedItem = data;

				bool bSet = false;
				foreach (var item in this.SettingsData.FontColor.Items) {
					// Colors are compared by ARGB value, so an item matches whenever its
					// components equal the stored color, even if it is a different object.
					if (item.Color.ToArgb().Equals(i_contentsSettings.FontSettings.Color.ToArgb())) {
						this.SettingsData.FontColor.SelectedItem = item;
						bSet = true;
						break;
					}
				}
				if (!bSet) {
					// When no item matches, a custom item is appended with an ID equal to the
					// current count; with 16 items it gets ID 16. If the list is empty, no custom
					// item is added and no color is selected.
					if (0 < this.SettingsData.FontColor.Items.Count) {
						var customItem = CDtColorItemData.CreateCustomColorItem(i_contentsSettings.FontSettings.Color);
						customItem.ID = this.SettingsData.FontColor.Items.Count;
						customItem.Selected = true;
						this.SettingsData.FontColor.Items.Add(customItem);
						this.SettingsData.FontColor.SelectedItem = customItem;
					}
				}
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtContentsSettingsDialog.initializeFontSettings");
			}
		}

		/// <summary>ヘッダー/フッター挿入する／しないの初期化を行う</summary>
		/// <param name="i_contentsSettings">目次設定</param>
		private void initializeHeaderFooterSettings(CDtContentsSettings i_contentsSettings) {
			try {
				CDtDefines.Logger.LogLocalFunctionStart("CDtContentsSettingsDialog.initializeHeaderFooterSettings", "Argument1 = {0}", i_contentsSettings);

				// The document attribute is unboxed to bool, so it must hold a bool. Four cases
				// follow: when the attribute is false both boxes are cleared and disabled; when
				// the insertion option is visible the defaults apply; when the snapshot reports
				// per-chapter header/footer setup the stored flags are copied inverted; otherwise
				// both boxes start unchecked.
				if (!(bool)(m_dialogUtility.GetFacadeAccessAgent().GetDocumentValue(DtAttribute.IsPrintHeaderFooter))) {
					// 　 標準コントロールが無効
					// 　 無効ヘッダー・フッター挿入するコント、無効ページ数コントはチェック無し
					SettingsData.HeaderFooterInapplicable.IsChecked = false;    // false:「挿入しない」を選択するので、無効化されるように、プロパティ変更イベントが発生
					// The insert box is disabled explicitly because the change handler only
					// disables the count box and leaves the insert box enabled.
					SettingsData.HeaderFooterInapplicable.IsEnabled = false;
					SettingsData.HeaderFooterUncountable.IsChecked = false;
					SettingsData.HeaderFooterUncountable.IsEnabled = false;
				} else if (this.InsertOptionVisible.Equals(Visibility.Visible)) {
					// (目次編集の呼び出し)
					// 　	無効ヘッダー・フッター挿入するコント=「挿入する」を選択
					// 　	無効ページ数コント=「掲載する」を選択
					SettingsData.HeaderFooterInapplicable.IsChecked = DEFAULT_HEADERFOOTERINAPPLICABLEMODE;
					SettingsData.HeaderFooterUncountable.IsChecked = DEFAULT_HEADERFOOTERUNCOUNTABLEMODE;
				}
				else if ((m_beforeContentsInformation.IsChapterHeaderFooterSetUp)) {
					// (追加・編集、下記(標準コントロールが有効)パターン)
					// 　	「無効ヘッダー・フッター挿入する」＝「レイアウト済ページに無効章でのヘッダ・フッタ挿入」
					// 　	「無効ページ数」＝「レイアウト済ページの計数」(計算にも掲載)
					SettingsData.HeaderFooterInapplicable.IsChecked = !m_beforeContentsInformation.IsHeaderFooterLayoutedPage;
					// Both boxes show the inverse of the stored flags, which is why the
					// header/footer getters negate IsChecked before comparing.
					SettingsData.HeaderFooterUncountable.IsChecked = !m_beforeContentsInformation.IsHeaderFooterLayoutedPageCount;
	 			} else {
					// 　	IsChapterHeaderFooterSetUp=無し(章毎のヘッダ・フッタが無い文書)に
					// 　	無効ページにヘッダー・フッタを挿入するとは。
					// 　	(無効ページが章毎のヘッダーになる。章毎のヘッダー・フッター
					// 「設定」が、指定されていない文書では挿入不可)
					// 　	無効ヘッダー・フッター挿入するコント、無効ページ数コントはチェック無し
					SettingsData.HeaderFooterInapplicable.IsChecked = false;
					SettingsData.HeaderFooterUncountable.IsChecked = false;
				}
			}
			catch (Exception exception) {
				CDtDefines.Logger.LogErrorException(exception);
				throw;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtContentsSettingsDialog.initializeHeaderFooterSettings");
			}
		}

		/// <summary>ロードイベントハンドラ</summary>
		/// <param name="i_sender">発生元オブジェクト</param>
		/// <param name="io_args">引数クラスオブジェクト</param>
		private void loadedEventHandler(object i_sender, RoutedEventArgs io_args) {
			try {
				CDtDefines.Logger.LogLocalFunctionStart("CDtContentsSettingsDialog.loadedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);

				// The title is looked up by resource key: Visible selects the settings title, and
				// any other value selects the editing title.
				if (this.InsertOptionVisible.Equals(Visibility.Visible)) {
					this.Title = string.Format(CultureInfo.CurrentCulture, m_dialogUtility.ResourceManager.FindResource("WINDOW_TITLE_CONTENTS_SETTINGS").ToString());
				}
				else {
					this.Title = string.Format(CultureInfo.CurrentCulture, m_dialogUtility.ResourceManager.FindResource("WINDOW_TITLE_CONTENTS_EDITING").ToString());
				}

				// Selections are made here rather than in the constructor, after the caller has
				// had the chance to set InsertOptionVisible.
				this.initializeContentsSettings();
				// Positions the window relative to Owner through the shared UI helper.
				CDtCommonUIControlsUtility.SetWindowStartupLocation(this, this.Owner);

				this.PortraitRadioButton.Focus();
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtContentsSettingsDialog.loadedEventHandler");
			}
		}

		/// <summary>ウィンドウ閉じることのイベントハンドラ</summary>
		/// <param name="i_sender">発生元オブジェクト</param>
		/// <param name="io_args">引数クラスオブジェクト</param>
		private void closedEventHandler(object i_sender, EventArgs io_args) {
			try {
				CDtDefines.Logger.LogLocalFunctionStart("CDtContentsSettingsDialog.closedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_args);
				// Hands the color pane's custom colors back to the dialog utility on close,
				// whatever the dialog result, so colors added here are kept by the utility.
				this.m_dialogUtility.SetCustomColors(this.FontColorPane.CustomColors);
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd("CDtContentsSettingsDialog.closedEventHandler");
			}
		}

		#region 内部列挙型
		/// <summary>アプリケーション固有のバリデーションエラー</summary>
		[Flags]
		private enum DtValidationErrors {
			/// <summary>無し</summary>
			None = 0x00,
			/// <summary>文字サイズバリデーションエラー</summary>
			FontSize = 0x01,
		}
		#endregion
	}
}
