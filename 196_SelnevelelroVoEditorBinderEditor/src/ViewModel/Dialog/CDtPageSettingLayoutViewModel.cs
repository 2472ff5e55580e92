/*
 * Backs the layout tab of the page settings dialog: a fit-to-printable-area toggle, a zoom toggle,
 * a scale rate, an arrange choice and a horizontal and vertical arrange offset. Initialize
 * registers each setting in the base class's attribute process list, with callbacks that move
 * values between the print job and the control data. It then loads one direction image per offset
 * case from the resource manager. Edits to either offset refresh the direction image and write
 * both offsets back to the print job, unless the base class reports IsUpdating. The validate
 * callbacks record errors in one shared flag, which IsDecision reads when OK is pressed, and
 * Terminate detaches the offset handlers that Initialize attached.
 */
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog
{
    /// <summary>
    /// ページ設定画面[レイアウト]のViewModelを表すクラスです。
    /// </summary>
    public class CDtPageSettingLayoutViewModel : CDtPageSettingChildViewModel
    {
        #region Constructors
        /// <summary>ログクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtPageSettingLayoutViewModel.";

        /// <summary>原稿寄せオフセットのイメージテーブル</summary>
        private Dictionary<DtArrangeOffsetImage, ImageSource> m_arrangeOffsetImageTable;

        /// <summary>入力値の検証エラー状態</summary>
        private Boolean m_hasValidateError;

        /// <summary>原稿サイズに合わせて印刷可能な範囲で最大サイズに印刷するフラグ 第１原稿</summary>
        private CDtToggleButtonControlData _isUseScale;

        /// <summary>原稿ズーム印刷設定</summary>
        private CDtToggleButtonControlData _isManuscriptZoom;

        /// <summary>拡大縮小率</summary>
        private CDtDecimalNumericControlData _manuscriptScaleRate;

        /// <summary>原稿寄せ</summary>
        private CDtPrintSettingsBasicItemsControlData _manuscriptArrange;

        /// <summary>原稿寄せオフセット値（横）取得と設定用</summary>
        private CDtDecimalNumericControlData _arrangeHorizontalOffset;

        /// <summary>原稿寄せオフセット値（縦）取得と設定用</summary>
        private CDtDecimalNumericControlData _arrangeVerticalOffset;

        /// <summary>原稿寄せオフセットのイメージ</summary>
        private ImageSource _arrangeOffsetImage;

        /// <summary>
        ///     原稿サイズに合わせて印刷可能な範囲で最大サイズに印刷するフラグ 第１原稿を取得、設定する
        /// </summary>
        public CDtToggleButtonControlData IsUseScale
        {
            get
            {
                // Created on first read, so the binding and createAttributeProcessList get the
                // same instance; the same lazy pattern is used by the other control data
                // properties below.
                if (null == _isUseScale)
                {
                    _isUseScale = new CDtToggleButtonControlData(DtBindingSourceKey.IsUseScale);
                }

                return _isUseScale;
            }
        }

        /// <summary>
        ///     原稿ズーム印刷設定を取得、設定する
        /// </summary>
        public CDtToggleButtonControlData IsManuscriptZoom
        {
            get
            {
                if (null == _isManuscriptZoom)
                {
                    _isManuscriptZoom = new CDtToggleButtonControlData(DtBindingSourceKey.IsManuscriptZoom);
                }

                return _isManuscriptZoom;
            }
        }

        /// <summary>
        ///     拡大縮小率を取得、設定する
        /// </summary>
        public CDtDecimalNumericControlData ManuscriptScaleRate
        {
            get
            {
                if (null == _manuscriptScaleRate)
                {
                    // The factory sets the 25–200 range and the validate callback, so every reader
                    // sees a configured instance, not a bare one.
                    _manuscriptScaleRate = createManuscriptScaleRateControlData();
                }

                return _manuscriptScaleRate;
            }
        }

        /// <summary>
        ///     原稿寄せを取得、設定する
        /// </summary>
        public CDtPrintSettingsBasicItemsControlData ManuscriptArrange
        {
            get
            {
                if (null == _manuscriptArrange)
                {
                    _manuscriptArrange = new CDtPrintSettingsBasicItemsControlData(DtBindingSourceKey.ManuscriptArrange);
                }

                return _manuscriptArrange;
            }
        }

        /// <summary>
        ///     原稿寄せオフセット値（横）を取得、設定する
        /// </summary>
        public CDtDecimalNumericControlData ArrangeHorizontalOffset
        {
            get
            {
                if (null == _arrangeHorizontalOffset)
                {
                    // Both offsets come from the same factory, so they share limits, step and
                    // validate callback, but each is its own instance with its own handler
                    // subscription.
                    _arrangeHorizontalOffset = createManuscriptArrangeOffset();
                }

                return _arrangeHorizontalOffset;
            }
        }

        /// <summary>
        ///     原稿寄せオフセット値（縦）を取得、設定する
        /// </summary>
        public CDtDecimalNumericControlData ArrangeVerticalOffset
        {
            get
            {
                if (null == _arrangeVerticalOffset)
                {
                    // A separate call from the horizontal one; reusing that instance would make
                    // the two offsets one value.
                    _arrangeVerticalOffset = createManuscriptArrangeOffset();
                }

                return _arrangeVerticalOffset;
            }
        }

        /// <summary>
        ///     原稿寄せオフセットのイメージを取得、設定する
        /// </summary>
        public ImageSource ArrangeOffsetImage
        {
            get
            {
                return _arrangeOffsetImage;
            }

            set
            {
                // Notifies only when the image reference changes, so recomputing the same
                // direction raises no PropertyChanged.
                if (_arrangeOffsetImage != value)
                {
                    _arrangeOffsetImage = value;
                    NotifyPropertyChanged("ArrangeOffsetImage");
                }
            }
        }
        #endregion

        #region Implementation of CDtPageSettingChildViewModel class

        /// <summary>
        /// <see cref="CDtPageSettingLayoutViewModel"/>クラスの既定のコンストラクタ
        /// </summary>
        private CDtPageSettingLayoutViewModel()
            : base(null, null)
        {
        }

        /// <summary>
        ///     <see cref="CDtPageSettingLayoutViewModel"/>クラスのインスタンスを初期化する
        /// </summary>
        /// <param name="i_accessAssistant">アクセスアシスタントオブジェクト</param>
        /// <param name="i_binderStatusViewModel">状態管理オブジェクト</param>
        public CDtPageSettingLayoutViewModel(IDtPageSettingChildAccessAssistant i_accessAssistant
                                           , CDtBinderStatusViewModel i_binderStatusViewModel)
            : base(i_accessAssistant, i_binderStatusViewModel)
        {
            // Starts with no error, so IsDecision passes until a validate callback reports one.
            m_hasValidateError = false;
        }

        /// <summary>
        ///     文字列表現を返す。
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            // The image and the validation flag are not part of the string; only the base state
            // and the six control data fields are.
            return Selnevel.iW.Common.Library.Log.CIwToStringFormatter.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "IsUseScale", _isUseScale,
                "IsManuscriptZoom", _isManuscriptZoom,
                "ManuscriptScaleRate", _manuscriptScaleRate,
                "ManuscriptArrange", _manuscriptArrange,
                "ArrangeHorizontalOffset", _arrangeHorizontalOffset,
                "ArrangeVerticalOffset", _arrangeVerticalOffset
                );
        }

        /// <summary>
        ///     初期化する
        /// </summary>
        public override void Initialize()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "Initialize", null);
                // Runs first: it clears and refills the base lists and attaches the offset
                // handlers before the image table exists, so the table must be filled before any
                // offset Value change reaches those handlers.
                createAttributeProcessList();

                m_arrangeOffsetImageTable = new Dictionary<DtArrangeOffsetImage, ImageSource>();
                // Maps each of the nine direction cases to a resource key;
                // updateArrangeOffsetImage indexes the table with every case it can produce, so a
                // key left out here would make that lookup fail.
                var imageTable = new Dictionary<DtArrangeOffsetImage, String>
                {
                    { DtArrangeOffsetImage.None, "IMG_ARRANGE_OFFSET_NONE" },
                    { DtArrangeOffsetImage.Up, "IMG_ARRANGE_OFFSET_UP" },
                    { DtArrangeOffsetImage.Down, "IMG_ARRANGE_OFFSET_DOWN" },
                    { DtArrangeOffsetImage.Left, "IMG_ARRANGE_OFFSET_LEFT" },
                    { DtArrangeOffsetImage.Right, "IMG_ARRANGE_OFFSET_RIGHT" },
                    { DtArrangeOffsetImage.LeftUp, "IMG_ARRANGE_OFFSET_LEFTUP" },
                    { DtArrangeOffsetImage.LeftDown, "IMG_ARRANGE_OFFSET_LEFTDOWN" },
                    { DtArrangeOffsetImage.RightUp, "IMG_ARRANGE_OFFSET_RIGHTUP" },
                    { DtArrangeOffsetImage.RightDown, "IMG_ARRANGE_OFFSET_RIGHTDOWN" }
                };

                foreach (var key in imageTable.Keys)
                    {
                        var imageName = imageTable[key];
                        // The cast fails with an exception if the resource is not an ImageSource;
                        // a null result passes through and would later show no image.
                        var image = (ImageSource)BinderStatusViewModel.ResourceManager.FindResource(imageName);
                        m_arrangeOffsetImageTable.Add(key, image);
                    }

                    // Sets the first image from the current offsets; with both at their default of
                    // 0 this yields the None image.
                    updateArrangeOffsetImage();
                }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "Initialize", null);
            }
        }

        /// <summary>
        ///     終了処理
        /// </summary>
        public override void Terminate()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "Terminate", null);
                // Stops the base class watching, then removes the two handlers added in
                // createAttributeProcessList so the control data no longer call back into this
                // instance.
                EndWatchChange();
                ArrangeHorizontalOffset.PropertyChanged -= arrangeOffsetControlDataPropertyChanged;
                ArrangeVerticalOffset.PropertyChanged -= arrangeOffsetControlDataPropertyChanged;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "Terminate", null);
            }
        }

        /// <summary>
        ///     OK押下時に設定値を変更できるかを判定する
        /// </summary>
        /// <returns>OK押下時に設定値を変更できるか判定結果<c>true</c>であれば変更できる</returns>
        public override bool IsDecision()
        {
            // Stays true when no field is being edited, so a stale error flag alone never blocks
            // OK.
            Boolean result = true;

            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "IsDecision", null);
                //拡大縮小率のバリデーションエラーチェック
                if (ManuscriptScaleRate.IsEditing == true)
                {
                    // Setting FixValue asks the control data to fix the value being edited; the
                    // outcome is read from m_hasValidateError, which only the two validate
                    // callbacks write, and FixValue is reset afterwards.
                    ManuscriptScaleRate.FixValue = true;
                    if (m_hasValidateError == true)
                    {
                        result = false;
                    }

                    ManuscriptScaleRate.FixValue = false;
                }
                //縦オフセットのバリデーションエラーチェック
                else if (ArrangeVerticalOffset.IsEditing == true)
                {
                    // Reached only when the scale rate is not being edited; at most one field is
                    // checked, in the order scale rate, vertical offset, horizontal offset.
                    ArrangeVerticalOffset.FixValue = true;
                    if (m_hasValidateError == true)
                    {
                        result = false;
                    }

                    ArrangeVerticalOffset.FixValue = false;
                }
                //横オフセットのバリデーションエラーチェック
                else if (ArrangeHorizontalOffset.IsEditing == true)
                {
                    // Same check for the horizontal offset; its callback shares the flag with the
                    // vertical offset and the scale rate.
                    ArrangeHorizontalOffset.FixValue = true;
                    if (m_hasValidateError == true)
                    {
                        result = false;
                    }

                    ArrangeHorizontalOffset.FixValue = false;
                }

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "IsDecision", "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// 機能IDと各機能同士の関連情報を生成する
        /// </summary>
        private void createAttributeProcessList()
        {
            // Both lists are cleared first, so calling Initialize again rebuilds the entries
            // instead of adding them a second time.
            PageExceptionList.Clear();

            AttributeProcessList.Clear();
            //原稿サイズに合わせて印刷可能な範囲で最大サイズに印刷するフラグ第１原稿
            var inhibitConditionChangeMoldingSetting = new CDtPageSettingExceptionData(IsUseScale);
            // The fit toggle is registered as a page exception tied to the zoom flag, the scale
            // rate, the arrange choice and the offset, and BeginWatchChangePageException watches
            // that toggle.
            inhibitConditionChangeMoldingSetting.AssociateAttribute.Add(DtAttribute.IsManuscriptZoom);
            inhibitConditionChangeMoldingSetting.AssociateAttribute.Add(DtAttribute.ManuscriptScaleRate);
            inhibitConditionChangeMoldingSetting.AssociateAttribute.Add(DtAttribute.ManuscriptArrange);
            inhibitConditionChangeMoldingSetting.AssociateAttribute.Add(DtAttribute.ManuscriptArrangeOffset);
            PageExceptionList.Add(inhibitConditionChangeMoldingSetting);
            BeginWatchChangePageException(IsUseScale);

            //原稿ズーム印刷設定
            var manuscriptZoomFlg = new CDtPageSettingAttributeProcessData(DtAttribute.IsManuscriptZoom);
            manuscriptZoomFlg.BindingControlData = IsManuscriptZoom;
            // The zoom flag sets an update action and the NoPageException option but has no
            // GetCurrentValueFunc and is not passed to BeginWatchChangeValue, unlike the scale
            // rate and the arrange choice.
            manuscriptZoomFlg.UseNoPageExceptionValue = CDtPageSettingAttributeProcessData.DtUseNoPageExceptionValue.None;
            manuscriptZoomFlg.UpdateValueAction = updateIsManuscriptZoomValue;
            AttributeProcessList.Add(manuscriptZoomFlg.Attribute, manuscriptZoomFlg);
            
            //拡大縮小率
            var manuscriptScaleRate = new CDtPageSettingAttributeProcessData(DtAttribute.ManuscriptScaleRate);
            manuscriptScaleRate.BindingControlData = ManuscriptScaleRate;
            manuscriptScaleRate.UpdateValueAction = updateManuscriptScaleRateValue;
            // The scale rate reads and writes through int conversions in
            // updateManuscriptScaleRateValue and getCurrenManuscriptScaleValue, while the control
            // holds a float.
            manuscriptScaleRate.GetCurrentValueFunc = getCurrenManuscriptScaleValue;
            AttributeProcessList.Add(manuscriptScaleRate.Attribute, manuscriptScaleRate);
            BeginWatchChangeValue(ManuscriptScaleRate);
            
            //原稿寄せ
            var manuscriptArrange = new CDtPageSettingAttributeProcessData(DtAttribute.ManuscriptArrange);
            // The arrange choice needs no callbacks; only its control data is bound and watched.
            manuscriptArrange.BindingControlData = ManuscriptArrange;
            AttributeProcessList.Add(manuscriptArrange.Attribute, manuscriptArrange);
            BeginWatchChangeValue(ManuscriptArrange);
            
            //原稿寄せオフセット
            var manuscriptArrangeOffset = new CDtPageSettingAttributeProcessData(DtAttribute.ManuscriptArrangeOffset);
            // The offset has no single BindingControlData because it is split over two controls,
            // so its value is assembled by GetCurrentValueFunc and its enabled state is set
            // through UpdateStateAction.
            manuscriptArrangeOffset.UpdateValueAction = updateManuscriptArrangeOffsetValue;
            manuscriptArrangeOffset.UpdateStateAction = updateManuscriptArrangeOffsetState;
            manuscriptArrangeOffset.GetCurrentValueFunc = getCurrenManuscriptArrangeOffsetValue;
            AttributeProcessList.Add(manuscriptArrangeOffset.Attribute, manuscriptArrangeOffset);
            
            // Instead of BeginWatchChangeValue, these handlers push offset edits to the print job
            // through setManuscriptArrangeOffsetValue.
            ArrangeHorizontalOffset.PropertyChanged += arrangeOffsetControlDataPropertyChanged;
            ArrangeVerticalOffset.PropertyChanged += arrangeOffsetControlDataPropertyChanged;
        }

        /// <summary>
        ///     拡大縮小率のコントロールデータを生成する
        /// </summary>
        /// <returns>拡大縮小率のコントロールデータ</returns>
        private CDtDecimalNumericControlData createManuscriptScaleRateControlData()
        {
            // A percentage from 25 to 200 in steps of 1 with no decimals, starting at 100.
            var controlData = new CDtDecimalNumericControlData
            {
                Value = 100.0f,
                MinValue = 25.0f,
                MaxValue = 200.0f,
                Increment = 1.0f,
                DecimalPlace = 0,
                FixValue = false,
                IsEditing = false,
                ValidateCallback = validateManuscriptScaleRateCallback
            };

            return controlData;

        }

        /// <summary>
        ///     拡大縮小率の入力チェック時の処理
        /// </summary>
        /// <param name="i_window">親画面</param>
        /// <param name="i_isError">入力値がエラー状態かを判定する値</param>
        private void validateManuscriptScaleRateCallback(Window i_window, Boolean i_isError)
        {
            if (i_isError == true)
            {
                // Shows the scale rate warning in the parent window and records the error for
                // IsDecision.
                var warningInfo = CDtMessageBox.FormatWarningCode("BND", 114);
                CDtMessageBox.ShowMessageBox(i_window, "MG_BND_0256", warningInfo);
                m_hasValidateError = true;
            }
            else
            {
                // A valid entry clears the flag, including an error left by an offset field,
                // because all three fields share it.
                m_hasValidateError = false;
            }
        }

        /// <summary>
        ///     拡大縮小率の各項目の値を設定する
        /// </summary>
        /// <param name="i_value">拡大縮小率の値</param>
        private void updateManuscriptScaleRateValue(Object i_value)
        {
            // A null value from the print job resets the rate to 100.
            if (i_value != null)
            {
                // The unboxing cast needs a boxed int; any other boxed type, such as a float,
                // makes this cast throw.
                var manuscriptScaleVlaue = (int)i_value;
                // Compares after truncation, so a shown 150.0 and an incoming 150 count as equal
                // and no redundant Value change is raised.
                if ((int)ManuscriptScaleRate.Value != manuscriptScaleVlaue)
                {
                    ManuscriptScaleRate.Value = manuscriptScaleVlaue;
                }
            }
            else
            {
                // Written even when the rate is already 100; only the non-null path skips equal
                // values.
                ManuscriptScaleRate.Value = 100.0f;
            }
        }

        /// <summary>
        ///     現在の拡大縮小率の値を取得する
        /// </summary>
        /// <returns>現在の拡大縮小率の値</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object", Justification = "ファイルフォーマッタ仕様に基づいて作成")]
        private Object getCurrenManuscriptScaleValue()
        {
            // Truncates toward zero, so a Value of 150.7 is reported as 150.
            return (int)ManuscriptScaleRate.Value;

        }

        /// <summary>
        ///     斜めオフセットのコントロールデータを生成する
        /// </summary>
        /// <returns>コントロールデータ</returns>
        private CDtDecimalNumericControlData createManuscriptArrangeOffset()
        {
            var controlData = new CDtDecimalNumericControlData();

            // Configures the shared LengthUnitUtility with mm and inch limits; the MinValue and
            // MaxValue read below depend on these calls coming first.
            LengthUnitUtility.SetMinValue(CDtDefines.ARRANGE_OFFSET_MM_MIN_VALUE, CDtDefines.ARRANGE_OFFSET_INCH_MIN_VALUE);
            LengthUnitUtility.SetMaxValue(CDtDefines.ARRANGE_OFFSET_MM_MAX_VALUE, CDtDefines.ARRANGE_OFFSET_INCH_MAX_VALUE);

            // Starts at 0 points, shown in the user's length unit.
            controlData.Value = LengthUnitUtility.ConvertPointToDisplayValue(0);
            controlData.MinValue = LengthUnitUtility.MinValue;
            controlData.MaxValue = LengthUnitUtility.MaxValue;
            controlData.Increment = LengthUnitUtility.IncrimentValue;
            controlData.DecimalPlace = LengthUnitUtility.DecimalPlace;
            controlData.FixValue = false;
            controlData.IsEditing = false;
            controlData.ValidateCallback = validateArrangeOffsetCallback;

            return controlData;
        }

        /// <summary>
        ///     斜めオフセットの入力チェック時の処理
        /// </summary>
        /// <param name="i_window">親画面</param>
        /// <param name="i_isError">入力値がエラー状態かを判定する値</param>
        private void validateArrangeOffsetCallback(Window i_window, Boolean i_isError)
        {
            if (i_isError == true)
            {
                // Shows the offset warning and sets the same shared flag the scale rate callback
                // uses.
                var warningInfo = CDtMessageBox.FormatWarningCode("BND", 115);
                CDtMessageBox.ShowMessageBox(i_window, "MG_BND_0257", warningInfo);
                m_hasValidateError = true;
            }
            else
            {

                // Clears the shared flag, including an error that came from the scale rate field.
                m_hasValidateError = false;
            }
        }

        /// <summary>
        ///     各項目の値を設定する
        /// </summary>
        /// <param name="i_value">原稿寄せオフセット値</param>
        private void updateManuscriptArrangeOffsetValue(Object i_value)
        {
            // A null value or an object of another type is treated as no offset, and both fields
            // show 0 points in the display unit.
            var manuscriptArrangeOffsetVlaue = i_value as CDtManuscriptArrangeOffset;
            if (manuscriptArrangeOffsetVlaue == null)
            {
                //画面の値をユーザの単位に変換
                var horizontal = LengthUnitUtility.ConvertPointToDisplayValue(0);
                ArrangeHorizontalOffset.Value = horizontal;
                // Both fields get the converted zero, which is the same for either direction.
                ArrangeVerticalOffset.Value = horizontal;
            }
            else
            {
                //画面の値をユーザの単位に変換
                var horizontal = LengthUnitUtility.ConvertPointToDisplayValue(manuscriptArrangeOffsetVlaue.HorizontalOffset);
                var vertical = LengthUnitUtility.ConvertPointToDisplayValue(manuscriptArrangeOffsetVlaue.VerticalOffset);

                // Values are set only when they differ, which avoids a PropertyChanged that the
                // handler would turn into a write back to the print job when IsUpdating is false.
                if (false == ArrangeHorizontalOffset.Value.Equals(horizontal))
                {
                    ArrangeHorizontalOffset.Value = horizontal;
                }
                if (false == ArrangeVerticalOffset.Value.Equals(vertical))
                {
                    ArrangeVerticalOffset.Value = vertical;
                }
            }
            // Refreshes the image directly, because the Value handler skips that step while
            // IsUpdating is set.
            updateArrangeOffsetImage();
        }

        /// <summary>
        ///     各項目の有効状態を変更する
        /// </summary>
        /// <param name="i_isValid">項目が有効であれば<c>true</c></param>
        private void updateManuscriptArrangeOffsetState(Boolean i_isValid)
        {
            // Both offset fields are always enabled or disabled together.
            ArrangeHorizontalOffset.IsEnabled = i_isValid;
            ArrangeVerticalOffset.IsEnabled = i_isValid;
        }

        /// <summary>
        ///     現在に各の項目の値を取得する
        /// </summary>
        /// <returns>原稿寄せオフセット値</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "object", Justification = "ファイルフォーマッタ仕様に基づいて作成")]
        private Object getCurrenManuscriptArrangeOffsetValue()
        {
            // Converts both display values back to points, the unit the print job's offset object
            // holds.
            var arrangeOffset = new CDtManuscriptArrangeOffset
            {
                HorizontalOffset = LengthUnitUtility.ConvertDisplayValueToPoint(ArrangeHorizontalOffset.Value),
                VerticalOffset = LengthUnitUtility.ConvertDisplayValueToPoint(ArrangeVerticalOffset.Value)
            };
            return arrangeOffset;
        }

        /// <summary>
        ///     斜めオフセットの「Value」のプロパティ変更時の処理
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">プロパティ名称</param>
        private void arrangeOffsetControlDataPropertyChanged(Object i_sender, System.ComponentModel.PropertyChangedEventArgs i_e)
        {
            // While IsUpdating is set, values come from the print job, so changes are neither
            // echoed back nor used for the image here.
            if (false == IsUpdating)
            {
                var propertyName = i_e.PropertyName;
                // Only Value changes count; IsEnabled and other property changes on the control
                // data are ignored.
                if (propertyName == "Value")
                {
                    updateArrangeOffsetImage();
                    setManuscriptArrangeOffsetValue();
                }
            }
        }

        /// <summary>
        ///     斜めオフセットの値をプリントジョブに設定する
        /// </summary>
        private void setManuscriptArrangeOffsetValue()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_CLASS_NAME + ".setManuscriptArrangeOffsetValue", null);
                var arrangeOffset = new CDtManuscriptArrangeOffset();
                // Both offsets are sent together in one object even when only one of them changed.
                arrangeOffset.VerticalOffset = LengthUnitUtility.ConvertDisplayValueToPoint(ArrangeVerticalOffset.Value);
                arrangeOffset.HorizontalOffset = LengthUnitUtility.ConvertDisplayValueToPoint(ArrangeHorizontalOffset.Value);

                PageSettingAccessAssistant.SetPagePrintSetting(DtAttribute.ManuscriptArrangeOffset, arrangeOffset);
            }
            catch (Exception e)
            {
                // Out-of-memory and restore-impossible errors are logged and rethrown; every other
                // error is logged, shown to the user through the access assistant and swallowed.
                if (e is System.OutOfMemoryException || e is CDtRestoreImpossibleException)
                {
                    CDtDefines.Logger.LogErrorException(e);
                    throw;
                }
                
                CDtDefines.Logger.LogErrorException(e);
                          
                PageSettingAccessAssistant.ShowCommonExeptionErrorMessage(e);
      
            }
            finally 
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".setManuscriptArrangeOffsetValue", null);
            }
        }

        /// <summary>
        ///     斜めオフセットのイメージの更新
        /// </summary>
        private void updateArrangeOffsetImage()
        {
            //初期値は「無し」
            var resultImage = DtArrangeOffsetImage.None;
            // Scaling by 100 and truncating treats magnitudes under 0.01 as zero; for example
            // 0.004 and -0.005 both give 0, while 0.01 gives 1.
            var xValue = (int)(ArrangeHorizontalOffset.Value * 100);
            var yValue = (int)(ArrangeVerticalOffset.Value * 100);

            // A positive vertical value means up and a negative one means down; each sign pair
            // picks one of eight directions.
            if (0 < yValue && xValue < 0)
            {
                resultImage = DtArrangeOffsetImage.LeftUp;
            }
            else if (0 < yValue && 0 < xValue)
            {
                resultImage = DtArrangeOffsetImage.RightUp;
            }
            else if (yValue == 0 && xValue < 0)
            {
                resultImage = DtArrangeOffsetImage.Left;
            }
            else if (yValue == 0 && 0 < xValue)
            {
                resultImage = DtArrangeOffsetImage.Right;
            }
            else if (yValue < 0 && xValue < 0)
            {
                resultImage = DtArrangeOffsetImage.LeftDown;
            }
            else if (yValue < 0 && 0 < xValue)
            {
                resultImage = DtArrangeOffsetImage.RightDown;
            }
            else if (yValue < 0 && xValue == 0)
            {
                resultImage = DtArrangeOffsetImage.Down;
            }
            else if (0 < yValue && xValue == 0)
            {
                // When both values are zero no branch matches and the image stays None.
                resultImage = DtArrangeOffsetImage.Up;
            }

            // イメージを画面に反映
            ArrangeOffsetImage = m_arrangeOffsetImageTable[resultImage];
        }

        /// <summary>
        ///     原稿ズーム設定値の更新
        /// </summary>
        /// <param name="i_value">原稿ズーム設定値</param>
        private void updateIsManuscriptZoomValue(Object i_value)
        {
            Boolean updateValue = false;
            // A null value from the print job turns zoom on; otherwise the value must be a boxed
            // Boolean for the unboxing cast to succeed.
            if (i_value != null)
            {
                updateValue = (Boolean)i_value;

            }
            else
            {
                updateValue = true;
            }

            // The chosen state is applied through the shared toggle utility with the zoom
            // attribute, not written to IsManuscriptZoom directly.
            CDtPrintSettingsControlDataUtility.CheckPrintSettingsToggleButton(
                IsManuscriptZoom,
                DtAttribute.IsManuscriptZoom,
                updateValue);
        }

        /// <summary>
        /// 原稿寄せオフセットのイメージを区別するための列挙型です。
        /// </summary>
        private enum DtArrangeOffsetImage
        {
            /// <summary>無し</summary>
            None,                   
            /// <summary>上</summary>     
            Up,                     
            /// <summary>下</summary>       
            Down,                   
            /// <summary>左</summary>     
            Left,                   
            /// <summary>右</summary>     
            Right,                
            /// <summary>左上</summary>       
            LeftUp,                
            /// <summary>左下</summary>       
            LeftDown,             
            /// <summary>右上</summary> 
            RightUp,                
            /// <summary>右下</summary>       
            RightDown,        
        }
        #endregion
    }
}
