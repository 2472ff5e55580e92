/*
 * Shows a modal WPF dialog for moving the three anchor points (Left, Center and Right) of one
 * header or footer area. ShowDialog stores its arguments and reads mm or inch from a resource
 * string. It then selects the area for the whole document or for one chapter range, converts that
 * area's point coordinates into the chosen unit and loads them into SettingsData, which the XAML
 * reaches through DataContext. Four spin buttons edit the values; each is range-checked when it
 * loses focus and again on OK, which converts back to points and writes the coordinates into the
 * area. For a footer, the Top and Center spin buttons swap roles.
 */
#region NameSpace
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonUI;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Controls;
#endregion

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter
{
    /// <summary>
    /// Header and footer position adjustment dialog
    /// </summary>
    public partial class CDtHeaderFooterPositionDialog : CDtFunctionableDialog, IDeviceSettingChange
    {
        #region Constractor

        /// <summary>
        /// Header and footer position adjustment dialog constructor.
        /// The processing which is necessary in order to function dialog initializes.
        /// </summary>
        /// <param name="i_dialogUtility">Dialog utility</param>
        public CDtHeaderFooterPositionDialog(IDtDialogUtility i_dialogUtility)
        {
            try
            {
                this.InitializeComponent();
                // Makes the dialog its own binding source, so XAML bindings such as those to
                // SettingsData resolve against this instance's properties.
                this.DataContext = this;

                this.m_dialogUtility = i_dialogUtility;

                this.Icon = CDtUIUtility.GetIcon();

                // SettingsData must exist before ShowDialog runs, because initializeContrl,
                // updateImage and the button handlers write into this object rather than creating
                // one.
                this.SettingsData = new CDtHeaderFooterPositionData();
                
                // Preview handlers run before focus actually leaves a spin button, so marking the
                // event handled there keeps focus in a field whose text failed the range check;
                // closingEventHandler removes these same four subscriptions.
                this.LeftSpinButton.PreviewLostKeyboardFocus += this.leftSpinButtonLostFocusEventHandler;
                this.TopSpinButton.PreviewLostKeyboardFocus += this.topSpinButtonLostFocusEventHandler;
                this.RightSpinButton.PreviewLostKeyboardFocus += this.rightSpinButtonLostFocusEventHandler;
                this.CenterSpinButton.PreviewLostKeyboardFocus += this.centerSpinButtonLostFocusEventHandler;
            }
            catch (Exception ex)
            {
                var log = CDtDefines.Logger;

                log.LogErrorException(ex);

                // The failure is logged and then rethrown unchanged, so the caller still sees the
                // constructor fail; most methods in this class follow the same log-and-rethrow
                // pattern.
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Implements IDeviceSettingChange by clearing the IsFunctionable flag inherited from
        /// CDtFunctionableDialog; no other state of the dialog is touched.
        /// </summary>
        public void DeviceSettingChange()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHeaderFooterPositionDialog.DeviceSettingChange");

                this.IsFunctionable = false;
            }
            catch (Exception ex)
            {
                var log = CDtDefines.Logger;

                log.LogErrorException(ex);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHeaderFooterPositionDialog.DeviceSettingChange");
            }
        }
        #region Properties
        // The data bound to this dialog

        public CDtHeaderFooterPositionData SettingsData { get; set; }
        #endregion

        #region Override Methods

        /// <summary>
        /// String expression when overriding ToString method
        /// </summary>
        /// <returns>Appearance of data in string expression</returns>
        public override string ToString()
        {
            // Puts the bound SettingsData into the text, so a log line that formats the dialog
            // also shows its current position values.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} SettingsData: {1}", base.ToString(), this.SettingsData);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Method to display the header and footer position dialog
        /// </summary>
        /// <param name="i_commandParameter">Header or footer position</param>
        /// <param name="i_headerFooterAttribute">Header and footer settings</param>
        /// <param name="i_headerSettingType">Settingup type of Header and Footer</param>
        /// <param name="i_range">Designation type of Header and Footer</param>
        /// <returns>The return value to return from this Method(Window.ShowDaialogl method return value)</returns>
        /// <remarks>
        /// Do modal display of the header and footer position dialog.
        /// </remarks>
        public bool? ShowDialog(elroVo.Binder.Common.DtHeaderFooterSettingPosition i_commandParameter, CDtHeaderFooter i_headerFooterAttribute, DtHeaderFooterSettingType i_headerSettingType, CDtHeaderFooterRange i_range)
        {
            // The false default is replaced by the window's result whenever this method returns
            // normally, because every failure path below rethrows instead of returning.
            bool? result = false;

            try
            {
                // All four arguments are logged on entry, before the null check, so a rejected
                // call still leaves its inputs in the log.
                CDtDefines.Logger.LogFunctionStart("CDtHeaderFooterPositionDialog.ShowDialog", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_commandParameter, i_headerFooterAttribute, i_headerSettingType, i_range);

                // It checks null by parameter
                if (null == i_headerFooterAttribute)
                {
                    // Only the header/footer settings are checked for null; i_range is used only
                    // on the per-chapter path in getHeaderFooterAttribute.
                    ArgumentNullException ex = new ArgumentNullException("i_headerFooterAttribute");

                    CDtDefines.Logger.LogError("{0}", ex.Message);

                    throw ex;
                }

                // These fields carry the call's arguments to every later step; m_commandParameter
                // in particular decides header versus footer in each branch of the dialog.
                this.m_commandParameter = i_commandParameter;
                this.m_headerFooterAttribute = i_headerFooterAttribute;
                this.m_range = i_range;
                this.m_headerFooterSettingType = i_headerSettingType;

                // The order of these calls matters: the length unit must be known before
                // initializeContrl chooses increments and ranges, and the area must be selected
                // before initializeContrl reads its coordinates.
                this.initializeLocaleSettings();

                // Acquires header Footer related class
                this.getHeaderFooterAttribute();

                // Fills SettingsData and the spin buttons from the selected area; an exception
                // here propagates to the catch below and the window is never shown.
                this.initializeContrl();

                // Sets the preview image and the label texts before the window appears; if no spin
                // button has keyboard focus, updateImage falls back to the Left image.
                this.updateImage();

                // Resolves to Window's parameterless ShowDialog, which blocks until the dialog
                // closes; it yields true when okButtonClickHandler sets DialogResult.
                result = this.ShowDialog();
            }
            catch (Exception ex)
            {
                var log = CDtDefines.Logger;
                log.LogErrorException(ex);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHeaderFooterPositionDialog.ShowDialog");
            }

            return result;
        }

        #endregion

        #region private Method

        /// <summary>
        /// Acquires header Footer related class
        /// </summary>
        private void getHeaderFooterAttribute()
        {
            // m_commandParameter chooses header or footer, and m_headerFooterSettingType chooses
            // between the whole-document area and the area stored for chapter range m_range; any
            // position other than the two header values is handled as a footer.
            const string LOG_METHOD_NAME = "CDtHeaderFooterPositionDialog.getHeaderFooterAttribute";

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(LOG_METHOD_NAME);

                // It processes the header.
                if (this.m_commandParameter == elroVo.Binder.Common.DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == elroVo.Binder.Common.DtHeaderFooterSettingPosition.DocumentPageHeader)
                {
                    // If it is Settingup of entire document
                    if (this.m_headerFooterSettingType == DtHeaderFooterSettingType.EntireDocument)
                    {
                        this.m_documentHeaderFooterAttribute = this.m_headerFooterAttribute.EntireDocumentHeader;
                    }
                    // If it is Settingup for each chapter
                    else
                    {
                        // Any setting type other than EntireDocument takes this path, looking the
                        // area up by m_range in the per-chapter header collection.
                        this.m_documentHeaderFooterAttribute = this.m_headerFooterAttribute.EveryChapterHeaders[this.m_range];
                    }
                }
                // It processes as the footer
                else
                {
                    // If it is Settingup of entire document
                    if (this.m_headerFooterSettingType == DtHeaderFooterSettingType.EntireDocument)
                    {
                        this.m_documentHeaderFooterAttribute = this.m_headerFooterAttribute.EntireDocumentFooter;
                    }
                    // If it is Settingup for each chapter
                    else
                    {
                        // Same per-chapter lookup by m_range, this time in the footer collection.
                        this.m_documentHeaderFooterAttribute = this.m_headerFooterAttribute.EveryChapterFooters[this.m_range];
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_METHOD_NAME);
            }
        }

        /// <summary>
        /// It initializes all display objects for this dialog.
        /// </summary>
        private void initializeContrl()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtHeaderFooterPositionDialog.initializeContrl");

                // mm mode steps by 0.1 and shows 1 decimal place; inch mode steps by 0.01 and
                // shows 2. Any unit other than Mm gets the inch settings, and all four spin
                // buttons receive the same pair.
                if (this.m_lengthUnit == DtLengthUnit.Mm)
                {
                    // Sets Increment property of spin buttons
                    this.LeftSpinButton.Increment = POSITION_INCREMENT_FOR_MM;
                    this.LeftSpinButton.DecimalPlace = POSITION_DECIMAL_PLACE_FOR_MM;

                    this.TopSpinButton.Increment = POSITION_INCREMENT_FOR_MM;
                    this.TopSpinButton.DecimalPlace = POSITION_DECIMAL_PLACE_FOR_MM;

                    this.RightSpinButton.Increment = POSITION_INCREMENT_FOR_MM;
                    this.RightSpinButton.DecimalPlace = POSITION_DECIMAL_PLACE_FOR_MM;

                    this.CenterSpinButton.Increment = POSITION_INCREMENT_FOR_MM;
                    this.CenterSpinButton.DecimalPlace = POSITION_DECIMAL_PLACE_FOR_MM;
                }
                else
                {
                    // Sets Increment property of spin buttons
                    this.LeftSpinButton.Increment = POSITION_INCREMENT_FOR_INCH;
                    this.LeftSpinButton.DecimalPlace = POSITION_DECIMAL_PLACE_FOR_INCH;

                    this.TopSpinButton.Increment = POSITION_INCREMENT_FOR_INCH;
                    this.TopSpinButton.DecimalPlace = POSITION_DECIMAL_PLACE_FOR_INCH;

                    this.RightSpinButton.Increment = POSITION_INCREMENT_FOR_INCH;
                    this.RightSpinButton.DecimalPlace = POSITION_DECIMAL_PLACE_FOR_INCH;

                    this.CenterSpinButton.Increment = POSITION_INCREMENT_FOR_INCH;
                    this.CenterSpinButton.DecimalPlace = POSITION_DECIMAL_PLACE_FOR_INCH;
                }

                // topForFooter is kept apart from top so that, for a footer, the vertical position
                // can be routed into the Center spin button while top stays zero.
                double left = 0.0;
                double top = 0.0;
                double right = 0.0;
                double center = 0.0;

                double topForFooter = 0.0;

                double maxLength = 0.0;
                double minLength = 0.0;
                double centerMaxLength = 0.0;
                double centerMinLength = 0.0;

                // Converts the pt values retrieved from the base library to the length unit
                if (this.m_lengthUnit == DtLengthUnit.Mm)
                {
                    // Left, Right and the vertical position may range from 0 to 30 mm; the center
                    // offset may range from -15 to 15 mm, half the full span on either side of
                    // zero.
                    maxLength = POSITION_MAX_FOR_MM;
                    minLength = POSITION_MIN_FOR_MM;
                    centerMaxLength = POSITION_CENTER_MAX_FOR_MM;
                    centerMinLength = POSITION_CENTER_MIN_FOR_MM;

                    // Only the X coordinate of each anchor is read for the horizontal positions;
                    // each value passes through Convert.ToInt32 before the point-to-unit
                    // conversion.
                    left = CIwUnitConverter.PtToMm(Convert.ToInt32(this.m_documentHeaderFooterAttribute.Left.Coordinates.X));
                    right = CIwUnitConverter.PtToMm(Convert.ToInt32(this.m_documentHeaderFooterAttribute.Right.Coordinates.X));
                    center = CIwUnitConverter.PtToMm(Convert.ToInt32(this.m_documentHeaderFooterAttribute.Center.Coordinates.X));

                    if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                    {
                        // The vertical position comes from the Left anchor's Y alone; the Center
                        // and Right Y values are not read, and on OK all three anchors receive
                        // this single Y.
                        top = CIwUnitConverter.PtToMm(Convert.ToInt32(this.m_documentHeaderFooterAttribute.Left.Coordinates.Y));
                    }
                    else
                    {
                        // For a footer the same Left Y goes into topForFooter instead, leaving top
                        // at zero.
                        topForFooter = CIwUnitConverter.PtToMm(Convert.ToInt32(this.m_documentHeaderFooterAttribute.Left.Coordinates.Y));
                    }
                }
                else // this.m_lengthUnit == DtLengthUnit.Inch
                {
                    // In inch mode the spans are 0 to 1.2 inch and -0.6 to 0.6 inch; 1.2 inch is
                    // 30.48 mm, so inch mode allows slightly more than mm mode.
                    maxLength = POSITION_MAX_FOR_INCH;
                    minLength = POSITION_MIN_FOR_INCH;
                    centerMaxLength = POSITION_CENTER_MAX_FOR_INCH;
                    centerMinLength = POSITION_CENTER_MIN_FOR_INCH;

                    left = CIwUnitConverter.PtToInch(Convert.ToInt32(this.m_documentHeaderFooterAttribute.Left.Coordinates.X));
                    right = CIwUnitConverter.PtToInch(Convert.ToInt32(this.m_documentHeaderFooterAttribute.Right.Coordinates.X));
                    center = CIwUnitConverter.PtToInch(Convert.ToInt32(this.m_documentHeaderFooterAttribute.Center.Coordinates.X));

                    if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                    {
                        top = CIwUnitConverter.PtToInch(Convert.ToInt32(this.m_documentHeaderFooterAttribute.Left.Coordinates.Y));
                    }
                    else
                    {
                        topForFooter = CIwUnitConverter.PtToInch(Convert.ToInt32(this.m_documentHeaderFooterAttribute.Left.Coordinates.Y));
                    }
                }

                //Rounding
                left = Math.Round(left, Convert.ToInt32(this.LeftSpinButton.DecimalPlace + 1), MidpointRounding.AwayFromZero);
                // Rounds to one digit more than the spin button shows, so mm values keep 2
                // decimals and inch values keep 3, with midpoints rounded away from zero. For
                // example, a converted 7.0556 mm becomes 7.06, and 0.27778 inch becomes 0.278.
                right = Math.Round(right, Convert.ToInt32(this.RightSpinButton.DecimalPlace + 1), MidpointRounding.AwayFromZero);

                if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                {
                    // Header layout: the Top spin button edits the vertical position and the
                    // Center spin button edits the center X.
                    top = Math.Round(top, Convert.ToInt32(this.TopSpinButton.DecimalPlace + 1), MidpointRounding.AwayFromZero);
                    center = Math.Round(center, Convert.ToInt32(this.CenterSpinButton.DecimalPlace + 1), MidpointRounding.AwayFromZero);

                    this.SettingsData.PositionCenterValue = center;
                    this.SettingsData.PositionTopValue = top;

                    // The center X gets the symmetric range (±15 mm or ±0.6 inch), while Top runs
                    // from 0 up to the full maximum.
                    this.SettingsData.PositionCenterMax = centerMaxLength;
                    this.SettingsData.PositionCenterMin = centerMinLength;

                    this.SettingsData.PositionTopMax = maxLength;
                    this.SettingsData.PositionTopMin = minLength;
                }
                else
                {
                    // Footer layout swaps the two controls. The vertical position is stored as
                    // PositionCenterValue and the center X as PositionTopValue, and each is
                    // rounded with the decimal places of the spin button that will show it.
                    topForFooter = Math.Round(topForFooter, Convert.ToInt32(this.CenterSpinButton.DecimalPlace + 1), MidpointRounding.AwayFromZero);
                    center = Math.Round(center, Convert.ToInt32(this.TopSpinButton.DecimalPlace + 1), MidpointRounding.AwayFromZero);

                    this.SettingsData.PositionCenterValue = topForFooter;
                    this.SettingsData.PositionTopValue = center;

                    // The ranges follow the swap: the Center spin button gets 0 to the maximum and
                    // the Top spin button gets the symmetric center range.
                    this.SettingsData.PositionCenterMax = maxLength;
                    this.SettingsData.PositionCenterMin = minLength;

                    this.SettingsData.PositionTopMax = centerMaxLength;
                    this.SettingsData.PositionTopMin = centerMinLength;
                }

                // Left and Right share the 0-to-maximum range in both header and footer mode.
                this.SettingsData.PositionLeftMax = maxLength;
                this.SettingsData.PositionRightMax = maxLength;

                // Sets the minimum value of all spin button of the position
                this.SettingsData.PositionLeftMin = minLength;
                this.SettingsData.PositionRightMin = minLength;

                this.SettingsData.PositionLeftValue = left;
                this.SettingsData.PositionRightValue = right;

                // InitiliazeValue is copied from SettingsData only after every value is set, so
                // each spin button starts from the same rounded value that the binding holds.
                this.LeftSpinButton.InitiliazeValue = this.SettingsData.PositionLeftValue;

                this.RightSpinButton.InitiliazeValue = this.SettingsData.PositionRightValue;

                this.CenterSpinButton.InitiliazeValue = this.SettingsData.PositionCenterValue;

                this.TopSpinButton.InitiliazeValue = this.SettingsData.PositionTopValue;
            }
            finally
            {
                // There is no catch here: an exception goes straight to ShowDialog, which logs and
                // rethrows it.
                CDtDefines.Logger.LogFunctionEnd("CDtHeaderFooterPositionDialog.initializeContrl");
            }
        }

        /// <summary>
        /// The event handler called when the OK button is clicked.
        /// </summary>
        /// <param name="i_sender">wnd.sender the parameter</param>
        /// <param name="i_e">wnd.EventArgs the parameter</param>
        /// <remarks>OK button click event handler</remarks>
        private void okButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            const string LOG_METHOD_NAME = "CDtHeaderFooterPositionDialog.okButtonClickHandler";

            try
            {
                // Logs the command of the UI events
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("okButtonClickHandler"));

                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterPositionDialog.okButtonClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // Moving focus to OK first fires the spin buttons' PreviewLostKeyboardFocus
                // handlers. If one of them marks the event handled, focus stays in that field,
                // Focus returns false and nothing is saved.
                if (this.HeaderFooterPositionOKButton.Focus())
                {
                    // These hold whole points, the integer type the System.Drawing.Point
                    // constructor below takes.
                    int left = 0;
                    int top = 0;
                    int right = 0;
                    int center = 0;

                    int topForFooter = 0;

                    // Range check
                    bool result = this.checkPositionLimitValue(this.LeftSpinButton);

                    // The checks run in the order Left, Top, Right, Center and stop at the first
                    // failure, so at most one warning box appears and focus lands on the first
                    // field that failed.
                    if (result)
                    {
                        result = this.checkPositionLimitValue(this.TopSpinButton);
                    }
                    else
                    {
                        // Doesn't process
                    }

                    // Range check
                    if (result)
                    {
                        result = this.checkPositionLimitValue(this.RightSpinButton);
                    }
                    else
                    {
                        // Doesn't process
                    }

                    // Range check
                    if (result)
                    {
                        result = this.checkPositionLimitValue(this.CenterSpinButton);
                    }
                    else
                    {
                        // Doesn't process
                    }

                    // The values are converted and written only when all four checks pass; a
                    // failure leaves the area untouched and the dialog open.
                    if (result)
                    {
                        //mm->pt
                        if (this.m_lengthUnit == DtLengthUnit.Mm)
                        {
                            left = CIwUnitConverter.MmToPt(this.SettingsData.PositionLeftValue);
                            right = CIwUnitConverter.MmToPt(this.SettingsData.PositionRightValue);

                            if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                            {
                                top = CIwUnitConverter.MmToPt(this.SettingsData.PositionTopValue);
                                center = CIwUnitConverter.MmToPt(this.SettingsData.PositionCenterValue);
                            }
                            else
                            {
                                // Converting back reverses the footer swap: PositionCenterValue
                                // holds the vertical position and PositionTopValue holds the
                                // center X.
                                topForFooter = CIwUnitConverter.MmToPt(this.SettingsData.PositionCenterValue);
                                center = CIwUnitConverter.MmToPt(this.SettingsData.PositionTopValue);
                            }
                        }
                        else
                        {
                            // Inch mode uses the same routing as the mm branch above, converting
                            // with InchToPt instead.
                            left = CIwUnitConverter.InchToPt(this.SettingsData.PositionLeftValue);
                            right = CIwUnitConverter.InchToPt(this.SettingsData.PositionRightValue);

                            if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                            {
                                top = CIwUnitConverter.InchToPt(this.SettingsData.PositionTopValue);
                                center = CIwUnitConverter.InchToPt(this.SettingsData.PositionCenterValue);
                            }
                            else
                            {
                                topForFooter = CIwUnitConverter.InchToPt(this.SettingsData.PositionCenterValue);
                                center = CIwUnitConverter.InchToPt(this.SettingsData.PositionTopValue);
                            }
                        }

                        //Updates position attribute value
                        if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                        {
                            // All three anchors get the same Y, so the single vertical value moves
                            // the whole header line, while each anchor keeps its own X.
                            this.m_documentHeaderFooterAttribute.Left.Coordinates = new System.Drawing.Point(left, top);
                            this.m_documentHeaderFooterAttribute.Center.Coordinates = new System.Drawing.Point(center, top);
                            this.m_documentHeaderFooterAttribute.Right.Coordinates = new System.Drawing.Point(right, top);
                        }
                        else
                        {
                            // Footer anchors likewise share one Y, taken from the value edited in
                            // the Center spin button.
                            this.m_documentHeaderFooterAttribute.Left.Coordinates = new System.Drawing.Point(left, topForFooter);
                            this.m_documentHeaderFooterAttribute.Center.Coordinates = new System.Drawing.Point(center, topForFooter);
                            this.m_documentHeaderFooterAttribute.Right.Coordinates = new System.Drawing.Point(right, topForFooter);
                        }

                        // Setting DialogResult on a modal window closes it, and the ShowDialog
                        // call returns true.
                        this.DialogResult = true;
                    }
                    else
                    {
                        // Doesnt process
                    }
                }
                else
                {
                    // Doesnt process
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_METHOD_NAME);
            }
        }

        /// <summary>
        /// The event handler called when the Standard button is clicked.
        /// </summary>
        /// <param name="i_sender">wnd.sender the parameter</param>
        /// <param name="i_e">wnd.EventArgs the parameter</param>
        /// <remarks>Standard button click event handler</remarks>
        private void standardButtonClickHandler(object i_sender, RoutedEventArgs i_e)
        {
            // Resets the spin buttons to default positions read from a newly created area. It uses
            // the same conversion, rounding and footer swap as initializeContrl but writes only to
            // SettingsData, so the edited area changes only if OK is pressed afterwards.
            const string LOG_METHOD_NAME = "CDtHeaderFooterPositionDialog.standardButtonClickHandler";

            try
            {
                // Logs the command of the UI events
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("standardButtonClickHandler"));

                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterPositionDialog.standardButtonClickHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // Focusing Standard is not blocked by validation, because the lost-focus handlers
                // skip their check when the new focus is the Standard button; text that failed the
                // check is simply overwritten.
                if (this.HeaderFooterPositionStandardButton.Focus())
                {
                    double left = 0.0;
                    double top = 0.0;
                    double right = 0.0;
                    double center = 0.0;

                    // All four values are first set to -100.0, outside every range, and are then
                    // overwritten below with the defaults.
                    this.SettingsData.PositionCenterValue = -100.0;
                    this.SettingsData.PositionTopValue = -100.0;
                    this.SettingsData.PositionLeftValue = -100.0;
                    this.SettingsData.PositionRightValue = -100.0;

                    // The default area is created with DtArea.Header and disposed when the using
                    // block ends, after its coordinates have been read into locals.
                    using (CDtHeaderFooterArea area = CDtHeaderFooterArea.CreateInstance(CDtHeaderFooterArea.DtArea.Header))
                    {
                        if (this.m_lengthUnit == DtLengthUnit.Mm)
                        {
                            // These conversions match initializeContrl: X from each anchor and the
                            // vertical value from the Left anchor's Y, each passed through
                            // Convert.ToInt32.
                            left = CIwUnitConverter.PtToMm(Convert.ToInt32(area.Left.Coordinates.X));
                            right = CIwUnitConverter.PtToMm(Convert.ToInt32(area.Right.Coordinates.X));
                            center = CIwUnitConverter.PtToMm(Convert.ToInt32(area.Center.Coordinates.X));

                            if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                            {
                                top = CIwUnitConverter.PtToMm(Convert.ToInt32(area.Left.Coordinates.Y));
                            }
                            else
                            {
                                top = CIwUnitConverter.PtToMm(Convert.ToInt32(area.Left.Coordinates.Y));
                            }
                        }
                        else
                        {
                            // The inch branch mirrors the mm branch with PtToInch.
                            left = CIwUnitConverter.PtToInch(Convert.ToInt32(area.Left.Coordinates.X));
                            right = CIwUnitConverter.PtToInch(Convert.ToInt32(area.Right.Coordinates.X));
                            center = CIwUnitConverter.PtToInch(Convert.ToInt32(area.Center.Coordinates.X));

                            if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                            {
                                top = CIwUnitConverter.PtToInch(Convert.ToInt32(area.Left.Coordinates.Y));
                            }
                            else
                            {
                                top = CIwUnitConverter.PtToInch(Convert.ToInt32(area.Left.Coordinates.Y));
                            }
                        }
                    }

                    //Rounding
                    left = Math.Round(left, Convert.ToInt32(this.LeftSpinButton.DecimalPlace + 1), MidpointRounding.AwayFromZero);
                    // Same rounding as initializeContrl: one digit beyond the displayed decimal
                    // places, with midpoints rounded away from zero.
                    right = Math.Round(right, Convert.ToInt32(this.RightSpinButton.DecimalPlace + 1), MidpointRounding.AwayFromZero);

                    if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                    {
                        top = Math.Round(top, Convert.ToInt32(this.TopSpinButton.DecimalPlace + 1), MidpointRounding.AwayFromZero);
                        center = Math.Round(center, Convert.ToInt32(this.CenterSpinButton.DecimalPlace + 1), MidpointRounding.AwayFromZero);

                        // Header layout: the Center spin button gets the center X and the Top spin
                        // button gets the vertical value.
                        this.SettingsData.PositionCenterValue = center;
                        this.SettingsData.PositionTopValue = top;
                    }
                    else
                    {
                        // Footer swap as in initializeContrl. The vertical default goes to
                        // PositionCenterValue and the center X to PositionTopValue; ranges and
                        // InitiliazeValue stay as initializeContrl set them.
                        top = Math.Round(top, Convert.ToInt32(this.CenterSpinButton.DecimalPlace + 1), MidpointRounding.AwayFromZero);
                        center = Math.Round(center, Convert.ToInt32(this.TopSpinButton.DecimalPlace + 1), MidpointRounding.AwayFromZero);

                        this.SettingsData.PositionCenterValue = top;
                        this.SettingsData.PositionTopValue = center;
                    }

                    // Left and Right are not part of the swap and are written the same way for
                    // header and footer.
                    this.SettingsData.PositionLeftValue = left;
                    this.SettingsData.PositionRightValue = right;
                }
                else
                {
                    // Doesnt process
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_METHOD_NAME);
            }
        }

        /// <summary>
        /// The event handler called when the dialog is loaded.
        /// </summary>
        /// <param name="i_sender">wnd.sender the parameter</param>
        /// <param name="i_e">wnd.EventArgs the parameter</param>
        /// <remarks>Load event handler</remarks>
        private void loadedEventHandler(object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterPositionDialog.loadedEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // Positions the window relative to its Owner, then gives the Left field the first
                // keyboard focus.
                CDtCommonUIControlsUtility.SetWindowStartupLocation(this, this.Owner);

                this.LeftSpinButton.Focus();

                // Sets the title of this dialog
                if (this.m_commandParameter == elroVo.Binder.Common.DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == elroVo.Binder.Common.DtHeaderFooterSettingPosition.DocumentPageHeader)
                {
                    // The title resource text is passed through string.Format with no arguments,
                    // so any braces in it must be valid format syntax or the call throws.
                    this.Title = string.Format(CultureInfo.CurrentCulture, this.m_dialogUtility.ResourceManager.FindResource("HEADER_POSITION_ADJUSTMENT_DLG_TITLE").ToString());
                }
                else
                {
                    // The footer title uses its own resource key; the choice follows the same
                    // header test as every other branch.
                    this.Title = string.Format(CultureInfo.CurrentCulture, this.m_dialogUtility.ResourceManager.FindResource("FOOTER_POSITION_ADJUSTMENT_DLG_TITLE").ToString());
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterPositionDialog.loadedEventHandler");
            }
        }

        /// <summary>
        /// It updates preview image.
        /// </summary>
        private void updateImage()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterPositionDialog.updateImage");

                bool left = false;
                bool top = false;
                bool right = false;
                bool center = false;
                string source = string.Empty;

                // Reads which spin button has keyboard focus to choose the preview. The checks go
                // Left, Top, Right, Center, so if more than one reported focus, the first in that
                // order would win.
                left = this.LeftSpinButton.IsFocused;
                top = this.TopSpinButton.IsFocused;
                right = this.RightSpinButton.IsFocused;
                center = this.CenterSpinButton.IsFocused;

                // left focus
                if (left)
                {
                    if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                    {
                        source = "IMG_HEADER_LEFT";
                    }
                    else
                    {
                        source = "IMG_FOOTER_LEFT";
                    }
                }
                // top focus
                else if (top)
                {
                    // The image names follow the footer swap: for a footer the Top field shows the
                    // center image and the Center field shows the bottom image.
                    if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                    {
                        source = "IMG_HEADER_TOP";
                    }
                    else
                    {
                        source = "IMG_FOOTER_CENTER";
                    }
                }
                // right focus
                else if (right)
                {
                    if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                    {
                        source = "IMG_HEADER_RIGHT";
                    }
                    else
                    {
                        source = "IMG_FOOTER_RIGHT";
                    }
                }
                // center focus
                else if (center)
                {
                    if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                    {
                        source = "IMG_HEADER_CENTER";
                    }
                    else
                    {
                        source = "IMG_FOOTER_BOT";
                    }
                }
                else
                {
                    // With no spin button focused, the Left image is used, which matches the field
                    // that loadedEventHandler focuses first.
                    if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                    {
                        source = "IMG_HEADER_LEFT";
                    }
                    else
                    {
                        source = "IMG_FOOTER_LEFT";
                    }
                }

                // The resource is cast directly, so a resource that is not a BitmapImage throws an
                // InvalidCastException, which the catch below logs and rethrows.
                System.Windows.Media.Imaging.BitmapImage bitmap = (System.Windows.Media.Imaging.BitmapImage)this.m_dialogUtility.ResourceManager.FindResource(source);

                this.SettingsData.PreviewImage = bitmap;

                string preComment = string.Empty;
                string afterComment = string.Empty;

                // The explanatory label is built from two resource strings joined with nothing
                // between them; it is the same for header and footer.
                preComment = string.Format(CultureInfo.CurrentCulture, this.m_dialogUtility.ResourceManager.FindResource("HEADER_POSITION_ADJUSTMENT_DLG_LABEL_ADJUSTMENT_SIZE").ToString());
                afterComment = string.Format(CultureInfo.CurrentCulture, this.m_dialogUtility.ResourceManager.FindResource("HEADER_POSITION_ADJUSTMENT_DLG_LABEL_CEHNTER_ONLY").ToString());

                // Updates label value
                this.CommentLabel.Text = preComment + afterComment;

                string labelPair1 = string.Empty;
                string labelPair2 = string.Empty;

                // The labels follow the same swap as the values: a header shows Top and Center
                // captions, while a footer shows a Center caption on the Top spin button and an
                // under caption on the Center spin button.
                if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                {
                    labelPair1 = string.Format(CultureInfo.CurrentCulture, this.m_dialogUtility.ResourceManager.FindResource("HEADER_POSITION_ADJUSTMENT_DLG_LABEL_TOP").ToString());
                    labelPair2 = string.Format(CultureInfo.CurrentCulture, this.m_dialogUtility.ResourceManager.FindResource("HEADER_POSITION_ADJUSTMENT_DLG_LABEL_CENTER").ToString());
                }
                else
                {
                    labelPair1 = string.Format(CultureInfo.CurrentCulture, this.m_dialogUtility.ResourceManager.FindResource("HEADER_POSITION_ADJUSTMENT_DLG_LABEL_CENTER").ToString());
                    labelPair2 = string.Format(CultureInfo.CurrentCulture, this.m_dialogUtility.ResourceManager.FindResource("FOOTER_POSITION_ADJUSTMENT_DLG_UNDER").ToString());
                }

                // TopSpinLabel and CenterSpinLabel name the physical controls; only their captions
                // change with header or footer.
                this.TopSpinLabel.Content = labelPair1;
                this.CenterSpinLabel.Content = labelPair2;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterPositionDialog.updateImage");
            }
        }

        /// <summary>
        /// It acquires preview image when the LEFT text field is focused.
        /// </summary>
        /// <param name="i_sender">event sender</param>
        /// <param name="i_e">event data</param>
        private void onLeftFocusdEvent(object i_sender, RoutedEventArgs i_e)
        {
            // Each of the four focus handlers repeats one row of the image selection in
            // updateImage, so if an image name changes, both places must change together.
            const string LOG_METHOD_NAME = "CDtHeaderFooterPositionDialog.onLeftFocusdEvent";

            try
            {
                // Logs the command of the UI events
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("onLeftFocusdEvent"));

                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterPositionDialog.onLeftFocusdEvent", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                string source = string.Empty;

                if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                {
                    source = "IMG_HEADER_LEFT";
                }
                else
                {
                    source = "IMG_FOOTER_LEFT";
                }

                // Same direct cast as in updateImage; a non-bitmap resource throws here and is
                // logged and rethrown.
                System.Windows.Media.Imaging.BitmapImage bitmap = (System.Windows.Media.Imaging.BitmapImage)this.m_dialogUtility.ResourceManager.FindResource(source);
                this.SettingsData.PreviewImage = bitmap;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_METHOD_NAME);
            }
        }

        /// <summary>
        /// It acquires preview image when the TOP text field is focused.
        /// </summary>
        /// <param name="i_sender">event sender</param>
        /// <param name="i_e">event data</param>
        private void onTopFocusdEvent(object i_sender, RoutedEventArgs i_e)
        {
            const string LOG_METHOD_NAME = "CDtHeaderFooterPositionDialog.onTopFocusdEvent";

            try
            {
                // Logs the command of the UI events
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("onTopFocusdEvent"));

                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterPositionDialog.onTopFocusdEvent", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                string source = string.Empty;

                // For a footer, the Top field edits the center X, so it shows the center image.
                if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                {
                    source = "IMG_HEADER_TOP";
                }
                else
                {
                    source = "IMG_FOOTER_CENTER";
                }

                System.Windows.Media.Imaging.BitmapImage bitmap = (System.Windows.Media.Imaging.BitmapImage)this.m_dialogUtility.ResourceManager.FindResource(source);
                this.SettingsData.PreviewImage = bitmap;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_METHOD_NAME);
            }
        }

        /// <summary>
        /// It acquires preview image when the RIGHT text field is focused.
        /// </summary>
        /// <param name="i_sender">event sender</param>
        /// <param name="i_e">event data</param>
        private void onRightFocusdEvent(object i_sender, RoutedEventArgs i_e)
        {
            const string LOG_METHOD_NAME = "CDtHeaderFooterPositionDialog.onRightFocusdEvent";

            try
            {
                // Logs the command of the UI events
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("onRightFocusdEvent"));

                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterPositionDialog.onRightFocusdEvent", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                string source = string.Empty;

                // Right keeps its own image in both modes because Right is not part of the swap.
                if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                {
                    source = "IMG_HEADER_RIGHT";
                }
                else
                {
                    source = "IMG_FOOTER_RIGHT";
                }

                System.Windows.Media.Imaging.BitmapImage bitmap = (System.Windows.Media.Imaging.BitmapImage)this.m_dialogUtility.ResourceManager.FindResource(source);
                this.SettingsData.PreviewImage = bitmap;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_METHOD_NAME);
            }
        }

        /// <summary>
        /// It acquires preview image when the CENTER text field is focused.
        /// </summary>
        /// <param name="i_sender">event sender</param>
        /// <param name="i_e">event data</param>
        private void onCenterFocusdEvent(object i_sender, RoutedEventArgs i_e)
        {
            const string LOG_METHOD_NAME = "CDtHeaderFooterPositionDialog.onCenterFocusdEvent";

            try
            {
                // Logs the command of the UI events
                CDtDefines.Logger.LogCommand(this.GetType().FullName + "." + CIwLogger.GetMethodName("onCenterFocusdEvent"));

                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterPositionDialog.onCenterFocusdEvent", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                string source = string.Empty;

                // For a footer, the Center field edits the vertical position, so it shows the
                // bottom image.
                if (this.m_commandParameter == DtHeaderFooterSettingPosition.LayoutedPageHeader || this.m_commandParameter == DtHeaderFooterSettingPosition.DocumentPageHeader)
                {
                    source = "IMG_HEADER_CENTER";
                }
                else
                {
                    source = "IMG_FOOTER_BOT";
                }

                System.Windows.Media.Imaging.BitmapImage bitmap = (System.Windows.Media.Imaging.BitmapImage)this.m_dialogUtility.ResourceManager.FindResource(source);
                this.SettingsData.PreviewImage = bitmap;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                throw;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_METHOD_NAME);
            }
        }

        /// <summary>
        /// It initializes locale settings
        /// </summary>
        private void initializeLocaleSettings()
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterPositionDialog.initializeLocaleSettings");

                // The length unit is read again from resource GL_UNT_0001_0001 on each ShowDialog
                // call, before any control is initialized.
                string localSetting = this.m_dialogUtility.ResourceManager.FindResource("GL_UNT_0001_0001").ToString();

                if (null != localSetting)
                {
                    // Only a case-insensitive match with "inch" selects inches: "Inch" or "INCH"
                    // gives Inch, while "mm", "in" or any other text gives Mm.
                    if (string.Compare(CDtHeaderFooterPositionDialog.POSITION_LENGTH_UNIT_INCH, localSetting, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        this.m_lengthUnit = DtLengthUnit.Inch;
                    }
                    else
                    {
                        this.m_lengthUnit = DtLengthUnit.Mm;
                    }
                }
                else
                {
                    // Mm is also the choice in this branch, so mm is the default whenever the text
                    // is not "inch".
                    this.m_lengthUnit = DtLengthUnit.Mm;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterPositionDialog.initializeLocaleSettings");
            }
        }

        /// <summary>
        /// It checks limit value of position, rounds value and sets the value as text.
        /// </summary>
        /// <param name="i_spinButton">target spin button</param>
        /// <returns>range check result</returns>
        private bool checkPositionLimitValue(elroVo.Editor.Integrate.CommonUI.Controls.Common.CDtDecimalNumericUpDownBox i_spinButton)
        {
            // False is the answer unless ValidateText accepts the text, and the finally block logs
            // whichever value is returned.
            bool result = false;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterPositionDialog.checkPositionLimitValue", "Argument1 = {0}", i_spinButton);

                // On failure the user sees warning MG_BND_0179, the text is rounded, and the field
                // is refocused with all of its text selected so it can be retyped; the method then
                // returns false.
                if (i_spinButton.ValidateText() == false)
                {
                    // Warning message
                    CDtMessageBox.ShowMessageBox(this, "MG_BND_0179", CDtMessageBox.FormatWarningCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.ParsetOverRangeWarning, CultureInfo.InvariantCulture)));

                    // Rounds the text
                    i_spinButton.RoundText();

                    // Resets the focus
                    i_spinButton.Focus();

                    // Sets the cursor to the new position by SelectAll
                    i_spinButton.SelectAll();
                }
                else
                {
                    // On success the text is rewritten from the control's current value before
                    // true is returned.
                    i_spinButton.SetTextByValue();

                    result = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterPositionDialog.checkPositionLimitValue", "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region Event Handler
        // LostKeyboardFocus event handler of each spin button
        private void leftSpinButtonLostFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterPositionDialog.leftSpinButtonLostFocusEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // Validation is skipped when focus moves to Cancel or Standard, so those buttons
                // work even when the text would fail the check. It is also skipped when focus
                // moves to the window itself, or when the event's old focus is the spin button
                // itself rather than an element inside it.
                if (io_e.NewFocus != this.HeaderFooterPositionCancelButton && io_e.NewFocus != this.HeaderFooterPositionStandardButton && io_e.NewFocus != this && io_e.OldFocus != this.LeftSpinButton)
                {
                    if (this.checkPositionLimitValue(this.LeftSpinButton) == false)
                    {
                        // Marking the preview event handled cancels the focus change, keeping the
                        // cursor in the field that checkPositionLimitValue just reselected.
                        io_e.Handled = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterPositionDialog.leftSpinButtonLostFocusEventHandler");
            }
        }

        // LostKeyboardFocus event handler of each spin button
        private void topSpinButtonLostFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterPositionDialog.topSpinButtonLostFocusEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // Same rule as the Left handler, except that focus moving to the window itself is
                // still validated here.
                if (io_e.NewFocus != this.HeaderFooterPositionCancelButton && io_e.NewFocus != this.HeaderFooterPositionStandardButton && io_e.OldFocus != this.TopSpinButton)
                {
                    if (this.checkPositionLimitValue(this.TopSpinButton) == false)
                    {
                        io_e.Handled = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterPositionDialog.topSpinButtonLostFocusEventHandler");
            }
        }
        

        // LostKeyboardFocus event handler of each spin button
        private void rightSpinButtonLostFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterPositionDialog.rightSpinButtonLostFocusEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // Same rule as the Top handler, applied to the Right spin button.
                if (io_e.NewFocus != this.HeaderFooterPositionCancelButton && io_e.NewFocus != this.HeaderFooterPositionStandardButton && io_e.OldFocus != this.RightSpinButton)
                {
                    if (this.checkPositionLimitValue(this.RightSpinButton) == false)
                    {
                        io_e.Handled = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterPositionDialog.rightSpinButtonLostFocusEventHandler");
            }
        }
        
        // LostKeyboardFocus event handler of each spin button
        private void centerSpinButtonLostFocusEventHandler(object i_sender, KeyboardFocusChangedEventArgs io_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterPositionDialog.centerSpinButtonLostFocusEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, io_e);

                // Same rule as the Top handler, applied to the Center spin button, which holds the
                // vertical position for a footer.
                if (io_e.NewFocus != this.HeaderFooterPositionCancelButton && io_e.NewFocus != this.HeaderFooterPositionStandardButton && io_e.OldFocus != this.CenterSpinButton)
                {
                    if (this.checkPositionLimitValue(this.CenterSpinButton) == false)
                    {
                        io_e.Handled = true;
                    }
                }
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterPositionDialog.centerSpinButtonLostFocusEventHandler", "Result1 = {0}", io_e);
            }
        }
        

        // Closing event handler
        private void closingEventHandler(object i_sender, CancelEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtHeaderFooterPositionDialog.closingEventHandler", "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);

                // Removes the four handlers added in the constructor, so no range check runs while
                // the window closes and focus leaves its fields.
                this.LeftSpinButton.PreviewLostKeyboardFocus -= this.leftSpinButtonLostFocusEventHandler;
                this.TopSpinButton.PreviewLostKeyboardFocus -= this.topSpinButtonLostFocusEventHandler;
                this.RightSpinButton.PreviewLostKeyboardFocus -= this.rightSpinButtonLostFocusEventHandler;
                this.CenterSpinButton.PreviewLostKeyboardFocus -= this.centerSpinButtonLostFocusEventHandler;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtHeaderFooterPositionDialog.closingEventHandler");
            }
        }
        #endregion

        #region Consts

        /// <summary>
        /// Class name for the log
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtHeaderFooterPositionDialog";

        /// <summary>
        /// 30MAX value
        /// </summary>
        private const double POSITION_MAX_FOR_MM = 30.0;

        /// <summary>
        /// 0 value
        /// </summary>
        private const double POSITION_MIN_FOR_MM = 0.0;

        /// <summary>
        /// CENTER 15MAX value
        /// </summary>
        private const double POSITION_CENTER_MAX_FOR_MM = 15.0;

        /// <summary>
        /// CENTER -15MAX value
        /// </summary>
        private const double POSITION_CENTER_MIN_FOR_MM = -15.0;

        /// <summary>
        /// 1.2MAX value
        /// </summary>
        private const double POSITION_MAX_FOR_INCH = 1.2;

        /// <summary>
        /// 0 value
        /// </summary>
        private const double POSITION_MIN_FOR_INCH = 0.0;

        /// <summary>
        /// CENTER 0.6 value
        /// </summary>
        private const double POSITION_CENTER_MAX_FOR_INCH = 0.6;

        /// <summary>
        /// CENTER -0.6 value
        /// </summary>
        private const double POSITION_CENTER_MIN_FOR_INCH = -0.6;
        
        /// <summary>
        /// Increment value 0.01
        /// </summary>
        private const double POSITION_INCREMENT_FOR_INCH = 0.01;

        /// <summary>
        /// DECIMAL 2
        /// </summary>
        private const uint POSITION_DECIMAL_PLACE_FOR_INCH = 2;

        /// <summary>
        /// Increment value 0.1
        /// </summary>
        private const double POSITION_INCREMENT_FOR_MM = 0.1;

        /// <summary>
        /// DECIMAL 1
        /// </summary>
        private const uint POSITION_DECIMAL_PLACE_FOR_MM = 1;
        
        /// <summary>
        /// "mm"
        /// </summary>
        private const string POSITION_LENGTH_UNIT_MM = "mm";

        /// <summary>
        /// "inch"
        /// </summary>
        private const string POSITION_LENGTH_UNIT_INCH = "inch";
        #endregion

        #region private member

        /// <summary>
        /// CommandParameter of Header Footer
        /// </summary>
        private elroVo.Binder.Common.DtHeaderFooterSettingPosition m_commandParameter;

        /// <summary>
        /// CDtHeaderFooter class
        /// </summary>
        private CDtHeaderFooter m_headerFooterAttribute;

        /// <summary>
        /// CDtHeaderFooterArea class
        /// </summary>
        private CDtHeaderFooterArea m_documentHeaderFooterAttribute;

        /// <summary>
        /// CDtHeaderFooterRange class
        /// </summary>
        private CDtHeaderFooterRange m_range;

        /// <summary>
        /// Size the Settingup of Header-Footer
        /// </summary>
        private DtHeaderFooterSettingType m_headerFooterSettingType;

        /// <summary>
        /// Length unit
        /// </summary>
        private elroVo.Editor.Integrate.CommonUI.DtLengthUnit m_lengthUnit;

        /// <summary>
        /// the reference of CDtDialogUtility
        /// </summary>
        private IDtDialogUtility m_dialogUtility;
        #endregion

    }
}
