namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.iW.Wrapper.CPDFL.Common;

    /// <summary>
    /// CIwPrintingInfo class. 
    /// </summary>
    public partial class CIwPrintingInfo
    {
        #region Data Members 

        private static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");
        
        private string _printDocumentName;
        private string _deviceName;
        private string _driverName;
        private string _portName;
        /// <summary>
        /// The device context and DEVMODE are kept only as raw handle values.
        /// </summary>
        private IntPtr _targetDC;
        private IntPtr _devMode;
        /// <summary>
        /// The collections have getters and no setters. Callers change their contents through the
        /// returned instance, which stays null until it is assigned.
        /// </summary>
        private Collection<CIwPageRange> _pageRange;
        private IwControlFlags _controlFlags;
        private CIwColorConversionSettings _colorSettings;
        /// <summary>
        /// The cancel event is held as a string, not as a handle.
        /// </summary>
        private string _cancelEvent;
        /// <summary>
        /// Holding the delegates here keeps them reachable while this object lives, which native
        /// code needs if it calls them back later.
        /// </summary>
        private BeginPageCallBackHandler _beginPageCallBack;
        private EndPageCallBackHandler _endPageCallBack;
        private CIwPrintAreaInfo _printAreaDefault;
        private Collection<CIwPrintAreaInfo> _printAreaPage;
        /// <summary>
        /// The client data pointers are stored as given, for use with the matching page callback.
        /// </summary>
        private IntPtr _beginPageClientData;
        private IntPtr _endPageClientData;
        /// <summary>
        /// The nested option objects are references and may be null; ToString then prints them as
        /// empty text.
        /// </summary>
        private CIwCommonPrintOption _CommonOption;
        private CIwPostScriptOption _PSOption;
        private int _ImageResolution;
        #endregion

        #region Property
        /// <summary>
        /// Document name.
        /// </summary>
        public string PrintDocumentName
        {
            get { return this._printDocumentName; }
            set { this._printDocumentName = value; }
        }

        /// <summary>
        /// Printer Name.
        /// </summary>
        public string DeviceName
        {
            get { return this._deviceName; }
            set { this._deviceName = value; }
        }

        /// <summary>
        /// Device Driver Name.
        /// </summary>
        public string DriverName
        {
            get { return this._driverName; }
            set { this._driverName = value; }
        }

        /// <summary>
        /// Path name of print file.
        /// </summary>
        public string PortName
        {
            get { return this._portName; }
            set { this._portName = value; }
        }

        /// <summary>
        /// Handle of a device context.
        /// </summary>
        public IntPtr TargetDC
        {
            get { return this._targetDC; }
            set { this._targetDC = value; }
        }

        /// <summary>
        /// Indicates a device context (DC) and its associated output device, such as a printer.
        /// </summary>
        public IntPtr DEVMODE
        {
            get { return this._devMode; }
            set { this._devMode = value; }
        }

        /// <summary>
        /// Range of page.
        /// </summary>
        public Collection<CIwPageRange> PageRange
        {
            // This returns the stored instance itself, so changes made by the caller show up in
            // this object.
            get { return this._pageRange; }
        }

        /// <summary>
        /// Control flags.
        /// </summary>
        public IwControlFlags ControlFlags
        {
            get { return this._controlFlags; }
            set { this._controlFlags = value; }
        }

        /// <summary>
        /// Color Settings.
        /// </summary>
        public CIwColorConversionSettings ColorSettings
        {
            get { return this._colorSettings; }
            set { this._colorSettings = value; }
        }

        /// <summary>
        /// Cancel event.
        /// </summary>
        public string CancelEvent
        {
            get { return this._cancelEvent; }
            set { this._cancelEvent = value; }
        }

        /// <summary>
        /// Default printing area.
        /// </summary>
        public CIwPrintAreaInfo PrintAreaDefault
        {
            get { return this._printAreaDefault; }
            set { this._printAreaDefault = value; }
        }

        /// <summary>
        /// Printing area for each page.
        /// </summary>
        public Collection<CIwPrintAreaInfo> PrintAreaPage
        {
            // This returns the live collection of per-page areas, separate from PrintAreaDefault.
            get { return this._printAreaPage; }
        }

        /// <summary>
        /// Pointer of the function called when a page is printed.
        /// </summary>
        public BeginPageCallBackHandler BeginPageCallBack
        {
            get { return this._beginPageCallBack; }
            set { this._beginPageCallBack = value; }
        }

        /// <summary>
        /// Pointer of the function called when a page is printed.
        /// </summary>
        public EndPageCallBackHandler EndPageCallBack
        {
            get { return this._endPageCallBack; }
            set { this._endPageCallBack = value; }
        }

        /// <summary>
        /// A pointer to the parameters applicable to BeginPageCallBack.
        /// </summary>
        public IntPtr BeginPageClientData
        {
            get { return this._beginPageClientData; }
            set { this._beginPageClientData = value; }
        }

        /// <summary>
        /// A pointer to the parameters applicable to EndPageCallBack.
        /// </summary>
        public IntPtr EndPageClientData
        {
            get { return this._endPageClientData; }
            set { this._endPageClientData = value; }
        }

        /// <summary>
        /// Options regardless of the target printer or output destination.
        /// </summary>
        public CIwCommonPrintOption CommonOption
        {
            get { return this._CommonOption; }
            set { this._CommonOption = value; }
        }

        /// <summary>
        /// CIwPostScriptOption type variable.
        /// </summary>
        public CIwPostScriptOption PSOption
        {
            get { return this._PSOption; }
            set { this._PSOption = value; }
        }

        /// <summary>
        /// Resolution of image.
        /// </summary>
        public int ImageResolution
        {
            get { return this._ImageResolution; }
            set { this._ImageResolution = value; }
        }

        #endregion

        /// <summary>
        /// Support constructor with unmanaged IW_PRINTING_INFO.
        /// </summary>
        /// <param name="i_unmanagedPrintingInfo">IW_PRINTING_INFO.</param>
        public unsafe CIwPrintingInfo(IW_PRINTING_INFO* i_unmanagedPrintingInfo)
        {
            
            String method = null;

            try 
            {
                method = "CIwPrintingInfo";
                object[] args = new object[1];
                args[0] = (IntPtr)i_unmanagedPrintingInfo;
                s_logger.LogFunctionStart("CIwPrintingInfo." + method, "Argument1 = {0}", args);

                // All members, including the nested options and collections, are built from the
                // native structure that the pointer references.
                FromUnmanaged(i_unmanagedPrintingInfo);
            }
            catch (CIwMarshalException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Any other exception is rethrown from here; the finally block still logs the end
                // entry.
                throw e;
            }
            finally
            {
                s_logger.LogFunctionEnd("CIwPrintingInfo." + method);
            }
        }
        #region Override class

        /// <summary>
        /// Override the ToString Method.
        /// </summary>
        public override string ToString()
        {
            // Collection<T> has no ToString override, so PageRange and PrintAreaPage print their
            // type name and not their items. The callback delegates are not logged.
            string result = String.Format(CultureInfo.CurrentCulture, "PrintDocumentName: {0} DeviceName: {1} DriverName: {2} PortName: {3} TargetDC: {4} DEVMODE: {5} PageRange: {6} ControlFlags: {7} ColorSettings: {8} CancelEvent: {9} PrintAreaDefault: {10} PrintAreaPage: {11} BeginPageClientData: {12} EndPageClientData: {13} CommonOption: {14} PSOption: {15} ImageResolution: {16}", this._printDocumentName, this._deviceName, this._driverName, this._portName, this._targetDC, this._devMode, this._pageRange, this._controlFlags, this._colorSettings, this._cancelEvent, this._printAreaDefault, this._printAreaPage, this._beginPageClientData, this._endPageClientData, this._CommonOption, this._PSOption, this._ImageResolution);

            return result;
        }
        #endregion
    }
}
