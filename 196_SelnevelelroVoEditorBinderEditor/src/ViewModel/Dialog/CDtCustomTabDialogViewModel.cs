/*
 * A WPF dialog view model for editing a custom tab. Each setting is fetched lazily from the
 * IDtCustomTabEditInformation source by its DtBindingSourceKey the first time it is read, and then
 * cached. The TabWidth and font-size validation callbacks show a message on failure and record the
 * outcome in the shared m_hasError flag. On save, executeSave forces pending numeric validation
 * through hasValidateError, copies every setting into a result object created by the same source,
 * and lets the source validate it. A valid result is stored as Result and the dialog closes;
 * otherwise the error is shown and the dialog stays open. Initialize reads the binder's custom
 * colours into CustomFontColors, and Terminate writes that list back.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog
{
	public class CDtCustomTabDialogViewModel : CDtDialogViewModelBase
	{
		private DtCustomTabValidateError _validateError;
		private CDtPrintSettingsBasicItemsControlData _paperSize;
		private CDtPrintSettingsBasicItemsControlData _tabCount;
		private CDtDecimalNumericControlData _tabStartPosition;
		private CDtDecimalNumericControlData _tabWidth;
		private CDtDecimalNumericControlData _nextTabInterval;
		private bool? _isPrintChapterName;
		private CDtSelectableControlData<CDtFontNameItemData> _font;
		private CDtPrintSettingsBasicItemsControlData _fontSize;
		private CDtSelectableControlData<CDtColorItemData> _fontColor;
		private ReadOnlyCollection<Color> _customFontColors;
		private CDtPrintSettingsBasicItemsControlData _textAlign;
		private string _tabShapeName;
		private ICommand _saveCommand;
		private Action<Window, bool> _fontsizeValidateCallback;
		private Action<Window> _tabNameEmptyCallback;
		private IDtCustomTabEditInformation m_infomation;
		/// <summary>
		/// Written by the TabWidth and font-size callbacks and read and cleared by
		/// hasValidateError. Whichever callback runs last decides its value, so a passing check
		/// clears an error that the other one recorded.
		/// </summary>
		private bool m_hasError;

		public bool IsNew
		{
			get { return m_infomation.IsNewData; }
		}

		public DtCustomTabValidateError ValidateError
		{
			get
			{
				return _validateError;
			}
			set
			{
				// Uses Equals so a notification is raised only when the value really differs.
				if (!_validateError.Equals(value))
				{
					_validateError = value;
					NotifyPropertyChanged("ValidateError");
				}
			}
		}

		public CDtPrintSettingsBasicItemsControlData PaperSize
		{
			get
			{
				if (_paperSize == null)
				{
					// Each lazy getter follows this pattern. The entry is cast with as, so a
					// missing or wrongly typed entry leaves the field null, and the source is
					// asked again on the next read.
					var tmp = m_infomation.GetBindingData(DtBindingSourceKey.CustomTabDialog_PaperSize);
					_paperSize = tmp as CDtPrintSettingsBasicItemsControlData;
				}

				return _paperSize;
			}
		}

		public CDtPrintSettingsBasicItemsControlData TabCount
		{
			get
			{
				if (_tabCount == null)
				{
					var tmp = m_infomation.GetBindingData(DtBindingSourceKey.CustomTabDialog_TabCount);
					_tabCount = tmp as CDtPrintSettingsBasicItemsControlData;
				}

				return _tabCount;
			}
		}

		public CDtDecimalNumericControlData TabStartPosition
		{
			get
			{
				if (_tabStartPosition == null)
				{
					var tmp = m_infomation.GetBindingData(DtBindingSourceKey.CustomTabDialog_TabStartPosition);
					_tabStartPosition = tmp as CDtDecimalNumericControlData;
				}

				return _tabStartPosition;
			}
		}

		public CDtDecimalNumericControlData TabWidth
		{
			get
			{
				if (_tabWidth == null)
				{
					var tmp = m_infomation.GetBindingData(DtBindingSourceKey.CustomTabDialog_TabWidth);
					_tabWidth = tmp as CDtDecimalNumericControlData;

					if (_tabWidth != null)
					{
						// Attached once, when the control data is first fetched. On failure it
						// shows the range message with the control's MinValue. It records every
						// outcome, so a passing value clears m_hasError.
						_tabWidth.ValidateCallback = (w, error) =>
						{
							if (error)
							{
								CDtCustomTabMessageHelper.ShowMessage(w, CDtDefines.DtErrorCode.InvalidTabWidthRange, _tabWidth.MinValue);
							}

							m_hasError = error;
						};
					}
				}

				return _tabWidth;
			}
		}

		public CDtDecimalNumericControlData NextTabInterval
		{
			get
			{
				if (_nextTabInterval == null)
				{
					var tmp = m_infomation.GetBindingData(DtBindingSourceKey.CustomTabDialog_NextTabInterval);
					_nextTabInterval = tmp as CDtDecimalNumericControlData;
				}

				return _nextTabInterval;
			}
		}

		public bool IsPrintChapterName
		{
			get
			{
				// Null means not yet fetched. If the stored entry is not a bool, the field stays
				// null, the getter returns false, and the source is queried on every read until
				// the setter assigns a value.
				if (!_isPrintChapterName.HasValue)
				{
					var tmp = m_infomation.GetBindingData(DtBindingSourceKey.CustomTabDialog_PrintChapterName);
					_isPrintChapterName = tmp as bool?;
				}
			
				return _isPrintChapterName.GetValueOrDefault();
			}

			set
			{
				// Lifted bool? comparison: assigning true or false to a still-unfetched field
				// counts as a change and raises a notification.
				if (_isPrintChapterName != value)
				{
					_isPrintChapterName = value;
					NotifyPropertyChanged("IsPrintChapterName");
				}
			}
		}

		public CDtSelectableControlData<CDtFontNameItemData> Font
		{
			get
			{
				if (_font == null)
				{
					var tmp = m_infomation.GetBindingData(DtBindingSourceKey.CustomTabDialog_Font);
					_font = tmp as CDtSelectableControlData<CDtFontNameItemData>;
				}

				return _font;
			}
		}

		public CDtPrintSettingsBasicItemsControlData FontSize
		{
			get
			{
				if (_fontSize == null)
				{
					var tmp = m_infomation.GetBindingData(DtBindingSourceKey.CustomTabDialog_FontSize);
					_fontSize = tmp as CDtPrintSettingsBasicItemsControlData;
				}

				return _fontSize;
			}
		}

		public CDtSelectableControlData<CDtColorItemData> FontColor
		{
			get
			{
				if (_fontColor == null)
				{
					var tmp = m_infomation.GetBindingData(DtBindingSourceKey.CustomTabDialog_FontColor);
					_fontColor = tmp as CDtSelectableControlData<CDtColorItemData>;
				}

				return _fontColor;
			}
		}

		public ReadOnlyCollection<Color> CustomFontColors
		{
			get
			{
				return _customFontColors;
			}
			// Unlike the other setters, this one notifies even when the same list is assigned
			// again.
			set
			{
				_customFontColors = value;
				NotifyPropertyChanged("CustomFontColors");
			}
		}

		public CDtPrintSettingsBasicItemsControlData TextAlign
		{
			get
			{
				if (_textAlign == null)
				{
					var tmp = m_infomation.GetBindingData(DtBindingSourceKey.CustomTabDialog_TextAlign);
					_textAlign = tmp as CDtPrintSettingsBasicItemsControlData;
				}

				return _textAlign;
			}
		}

		public string TabShapeName
		{
			get
			{
				// An empty string is cached like any other string, while a non-string entry is
				// fetched again on each read.
				if (_tabShapeName == null)
				{
					var tmp = m_infomation.GetBindingData(DtBindingSourceKey.CustomTabDialog_TabShapeName);
					_tabShapeName = tmp as string;
				}

				return _tabShapeName;
			}
			set
			{
				// Static string.Equals is null-safe and ordinal, so only an exact text change
				// notifies.
				if (!string.Equals(_tabShapeName, value))
				{
					_tabShapeName = value;
					NotifyPropertyChanged("TabShapeName");
				}
			}
		}

		public int TabNameGreatestLength
		{
			get
			{
				// Not cached; read from the source on every access.
				return m_infomation.TabNameGreatestLength;
			}
		}

		public ICommand SaveCommand
		{
			get
			{
				if (_saveCommand == null)
				{
					_saveCommand = CreateCommand(executeSave);
				}

				return _saveCommand;
			}
		}

		public Action<Window, bool> FontsizeValidateCallback
		{
			get
			{
				if (_fontsizeValidateCallback == null)
				{
					// Shows the font-size error only when error is true, but stores every outcome
					// in m_hasError.
					_fontsizeValidateCallback = (w, error) =>
					{
						if (error)
						{
							CDtCustomTabMessageHelper.ShowMessage(w, CDtDefines.DtErrorCode.InvalidFontSizeError);
						}

						m_hasError = error;
					};
				}

				return _fontsizeValidateCallback;
			}
		}

		public Action<Window> TabNameEmptyCallback
		{
			get
			{
				if (_tabNameEmptyCallback == null)
				{
					// Only shows a warning and leaves m_hasError untouched, so this case never
					// makes hasValidateError return true.
					_tabNameEmptyCallback = w =>
					{
						CDtCustomTabMessageHelper.ShowMessage(w, CDtDefines.DtErrorCode.TabNameEmptyWarning);
					};
				}

				return _tabNameEmptyCallback;
			}
		}

		private CDtCustomTabDialogViewModel() : base(null)
		{
			//--Nothing.
		}

		public CDtCustomTabDialogViewModel(IDtCustomTabEditInformation i_infomation, CDtBinderStatusViewModel i_binderStatusViewModel)
			: base(i_binderStatusViewModel)
		{
			var loggerSource = GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor");
			
			try
			{
				CDtDefines.Logger.LogFunctionStart(loggerSource, "Argument1 = {0} : Argument2 = {1}", i_infomation, i_binderStatusViewModel);

				// Checked first because IsNew and every lazy getter dereference m_infomation.
				if (i_infomation == null)
				{
					throw new ArgumentNullException("i_infomation");
				}

				m_infomation = i_infomation;
				// Starts in the None state that executeSave compares against.
				ValidateError = DtCustomTabValidateError.None;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(loggerSource);
			}
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("Base: ").Append(base.ToString());

			sb.Append(", IsNew: ").Append(IsNew);
			sb.Append(", ValidateError: ").Append(ValidateError);
			// Reads backing fields rather than properties, so formatting never triggers lazy
			// fetching, and unfetched settings print as empty.
			sb.Append(", PaperSize: ").Append(_paperSize);
			sb.Append(", TabCount: ").Append(_tabCount);
			sb.Append(", TabStartPosition: ").Append(_tabStartPosition);
			sb.Append(", TabWidth: ").Append(_tabWidth);
			sb.Append(", NextTabInterval: ").Append(_nextTabInterval);
			sb.Append(", IsPrintChapterName: ").Append(_isPrintChapterName);
			sb.Append(", Font: ").Append(_font);
			sb.Append(", FontSize: ").Append(_fontSize);
			sb.Append(", FontColor: ").Append(_fontColor);
			sb.Append(", TextAlign: ").Append(_textAlign);
			sb.Append(", TabShapeName: ").Append(_tabShapeName);
			sb.Append(", SaveCommand: ").Append(_saveCommand);
			sb.Append(", FontsizeValidateCallback: ").Append(_fontsizeValidateCallback);
			sb.Append(", TabNameEmptyCallback: ").Append(_tabNameEmptyCallback);

			return sb.ToString();
		}

		public override void Initialize()
		{
			var loggerSource = GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Initialize");

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(loggerSource);

				// Takes the binder's shared custom colour list into the bound property.
				CustomFontColors = BinderStatusViewModel.GetCustomColors();
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(loggerSource);
			}
		}

		public override void Terminate()
		{
			var loggerSource = GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("Terminate");

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(loggerSource);

				// Hands the possibly edited list back to the binder.
				BinderStatusViewModel.SetCustomColors(CustomFontColors);
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(loggerSource);
			}
		}

		private void executeSave(object i_parameter)
		{
			var loggerSource = GetType().Name + "." + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName("executeSave");
			// Null when the parameter is not a Window, in which case the message helpers receive
			// null.
			var w = i_parameter as Window;
			// Defaults to closing. Only the two validation-failure branches clear it, so the
			// dialog also closes after a general exception has been shown.
			var isClosed = true;

			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(loggerSource, "Argument1 = {0}", i_parameter);

				if (!hasValidateError())
				{
					var data = m_infomation.CreateResultData();

					// Uses the getters, so any setting the view never read is fetched from the
					// source before it is copied.
					m_infomation.SetResultData(data, DtBindingSourceKey.CustomTabDialog_PaperSize, PaperSize);
					m_infomation.SetResultData(data, DtBindingSourceKey.CustomTabDialog_TabCount, TabCount);
					m_infomation.SetResultData(data, DtBindingSourceKey.CustomTabDialog_TabStartPosition, TabStartPosition);
					m_infomation.SetResultData(data, DtBindingSourceKey.CustomTabDialog_TabWidth, TabWidth);
					m_infomation.SetResultData(data, DtBindingSourceKey.CustomTabDialog_NextTabInterval, NextTabInterval);
					m_infomation.SetResultData(data, DtBindingSourceKey.CustomTabDialog_PrintChapterName, IsPrintChapterName);
					m_infomation.SetResultData(data, DtBindingSourceKey.CustomTabDialog_Font, Font);
					m_infomation.SetResultData(data, DtBindingSourceKey.CustomTabDialog_FontSize, FontSize);
					m_infomation.SetResultData(data, DtBindingSourceKey.CustomTabDialog_FontColor, FontColor);
					m_infomation.SetResultData(data, DtBindingSourceKey.CustomTabDialog_TextAlign, TextAlign);
					m_infomation.SetResultData(data, DtBindingSourceKey.CustomTabDialog_TabShapeName, TabShapeName);

					// Validation runs on the assembled result object, not on the individual
					// controls.
					ValidateError = m_infomation.Validate(data);

					if (ValidateError.Equals(DtCustomTabValidateError.None))
					{
						Result = data;
					}
					else
					{
						CDtCustomTabMessageHelper.ShowMessage(w, ValidateError);
						// Reset after the message so the next save attempt starts from None.
						ValidateError = DtCustomTabValidateError.None;
						isClosed = false;
					}
				}
				else
				{
					isClosed = false;
				}
			}
			catch (OutOfMemoryException ex)
			{
				// Logged and rethrown. The finally block still runs first, and because isClosed is
				// still true, DialogClose is set before the exception leaves.
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			catch (CDtRestoreImpossibleException ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			catch (Exception ex)
			{
				// Any other exception is logged and shown but not rethrown.
				CDtDefines.Logger.LogErrorException(ex);

				CDtCustomTabMessageHelper.ShowMessage(w, ex);
			}
			finally
			{
				if (isClosed)
				{
					DialogClose = true;
				}

				CDtDefines.Logger.LogLocalFunctionEnd(loggerSource);
			}
		}

		/// <summary>
		/// Returns true if a callback has already flagged an error, or if forcing validation of
		/// start position, then width, then interval flags one. It stops at the first error.
		/// </summary>
		private bool hasValidateError()
		{
			var hasError = m_hasError;

			if (!hasError)
			{
				//--Important! 最後にフォーカスが当たった場合だけバリデーションが行われないため、強制的にバリデーションを行う。
				TabStartPosition.FixValue = true;
				// Re-read right after the assignment so an error raised while FixValue was set is
				// seen.
				hasError = m_hasError;
			}

			if (!hasError)
			{
				//--Important! 最後にフォーカスが当たった場合だけバリデーションが行われないため、強制的にバリデーションを行う。
				TabWidth.FixValue = true;
				hasError = m_hasError;
			}

			if (!hasError)
			{
				//--Important! 最後にフォーカスが当たった場合だけバリデーションが行われないため、強制的にバリデーションを行う。
				NextTabInterval.FixValue = true;
				hasError = m_hasError;
			}

			// Whatever the result, the flag and all three FixValue switches are cleared, so the
			// next save validates from scratch.
			m_hasError = false;

			TabStartPosition.FixValue = false;
			TabWidth.FixValue = false;
			NextTabInterval.FixValue = false;

			return hasError;
		}
	}
}
