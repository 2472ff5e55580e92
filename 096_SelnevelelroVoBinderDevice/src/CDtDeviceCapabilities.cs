/*
 * Holds one printer driver's capability data (available SDK items, output paper info, finishing,
 * punch, fold, bin, inserter and color alternatives and limits) in collections that start empty,
 * null or NOT_CACHED and fill as they are queried. A device capabilities object is built empty by
 * the default constructor or restored by the serialization constructor, then given a printer by
 * Initialize. Initialize stores a CDtReadWriteAccess and, under its write access, prepares working
 * devmode handles, builds the CCD SDK wrapper, fills any cache that is still empty, resets the
 * devmode and takes a snapshot of it. CacheAvailableItemList asks the SDK for the available item
 * IDs, keeps one entry per ID and then drops the IDs listed for this driver, and for "*", in a
 * shared XML mask table. PropertyAccess and CacheAvailableItemList reach the accessor, which only
 * Initialize sets, so Initialize must run first.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing.Printing;
using System.Text;
using System.Drawing;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml;
using Selnevel.iW.Wrapper.CCDSDK.Common;
using Selnevel.iW.Wrapper.CCDSDK.Managed;
using Selnevel.elroVo.Binder.Common;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.Common.PrinterCacheManager;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.iW.Common.Library.Data;
namespace Selnevel.elroVo.Binder.Device
{
    [Serializable()]
    internal partial class CDtDeviceCapabilities :IDisposable,ISerializable
    {
        #region const

        public const int DMBIN_PAPERTYPE = 500;

        /// <summary>
        /// Sentinel put into both the width and height of _maxPaperWidthHeight and
        /// _minPaperWidthHeight by the constructor, so a Size of (-100, -100) means the limit has
        /// not been read yet.
        /// </summary>
        public const int NOT_CACHED = -100;
        private const string STRING_CLASSNAME = "CDtDeviceCapabilities";
        private const int MAX_BOOKLET_MATHOD_DIVIDE_COUNT = 15;
        private const Int32 MAX_PRINT_OUT_LENGTH = 6048;

        #endregion

        #region Member Variables

        /// <summary>
        /// ????? SortedList
        /// </summary>
        private SortedList<IwItemID, CIwCCDSt_AVAILABLEITEMINFO> _availableItemList;
        /// <summary>
        /// ???????????
        /// </summary>
        private SortedList<int, DT_OUTPUT_PAPER_INFO> _outputPaperInfo;
        /// <summary>
        /// ?????????????????????????
        /// </summary>
        private SortedList<int, DT_OUTPUT_PAPER_INFO> _outputPaperInfoToSearch;
        /// <summary>
        /// ????????SortedList
        /// </summary>
        private SortedList<short, List<UInt32>> _bindingLocationAlternative;
        /// <summary>
        /// Booklet binding location choices; the constructor creates it empty and the serialization
        /// constructor restores it from "BookletBindingLocationAlternative".
        /// </summary>
        private List<uint> _bookletBindingLocationAlternative = null;
        /// <summary>
        /// ??????SortedList
        /// </summary>
        private SortedList<CDtStaplePositionCondition, List<UInt32>> _staplePositionAlternative;
        /// <summary>
        /// ???????List
        /// </summary>
        private List<UInt32> _foldingAlternative;
        /// <summary>
        /// ????????List
        /// </summary>
        private SortedList<int, List<UInt32>> _foldingAlternativeForPaperSize;
        /// <summary>
        /// ???????????????
        /// </summary>
        private SortedList<UInt32, string> _foldingString;
        /// <summary>
        /// ????????SortedList
        /// </summary>
        private SortedList<CDtFoldPatternCondition, List<UInt32>> _foldPatternAlternative;
        /// <summary>
        /// ????????SortedList
        /// </summary>
        private SortedList<CDtFoldingHolePunchCondition, Boolean> _foldingHolePunchConditionAlternative;
        /// <summary>
        /// ???????SortedList
        /// </summary>
        private SortedList<CDtFoldingStaplePosCondition, Boolean> _foldingStaplePosConditionAlternative;
        /// <summary>
        /// ZFold?Mixed Paper???????SortedList
        /// </summary>
        private SortedList<CDtZFoldMixedPaperCondition, Boolean> _zFoldMixedPaperConditionAlternative;
        /// <summary>
        /// ?????SortedList
        /// </summary>
        private SortedList<CDtHolePunchCondition, List<UInt32>> _holePunchAlternative;
        /// <summary>
        /// ????????????????
        /// </summary>
        private SortedList<UInt32, string> _holePunchString;
        /// <summary>
        /// ??????List
        /// </summary>
        private List<UInt32> _colorModeAlternative;
        /// <summary>
        /// ???????List
        /// </summary>
        private List<UInt32> _twoToneColorCombinationsAlternative;
        /// <summary>
        /// ???????? Size
        /// </summary>
        private Size _maxPaperWidthHeight;
        /// <summary>
        /// ???????? Size
        /// </summary>
        private Size _minPaperWidthHeight;
        /// <summary>
        /// ?????????SortedList
        /// </summary>
        private SortedList<CDtHolePunchCondition, UInt32> _holePunchNumber;
        /// <summary>
        /// ?????????????SortedList
        /// </summary>
        private SortedList<CDtPrintableAreaCondition, RectangleF> _printableArea;
        /// <summary>
        /// ???????????Nullable<UInt32>
        /// </summary>
        private Nullable<UInt32> _minBookletMargin;
        /// <summary>
        /// These limits are null until a value is stored; the default constructor sets each to null
        /// and the serialization constructor restores them by name, so null means "not read" rather
        /// than zero.
        /// </summary>
        private Nullable<UInt32> _maxMultiBinder;
        private Nullable<UInt32> _maxSaddleFoldNumber;
        private Nullable<UInt32> _maxSaddleStechNumber;
        private Nullable<UInt32> _maxEcoStaple;
        /// <summary>
        /// ???BIN???List
        /// </summary>
        private List<DT_PAPERBININFO> _paperBinInfoList;
        /// <summary>
        /// ??????BIN???List
        /// </summary>
        private List<DT_PAPERBININFO> _indexTabPaperBinInfoList;
        /// <summary>
        /// ?????????????SortedList
        /// </summary>
        private SortedList<UInt32, String> _indexTabTypeAlternative;
        /// <summary>
        /// ?????????List
        /// </summary>
        private List<Selnevel.iW.Wrapper.CCDSDK.Common.CIwCCDSt_INSERTERINFO> _inserterInfoList;
        /// <summary>
        /// ??????????Nullable<UInt32>
        /// </summary>
        private Nullable<UInt32> _inserterRestrictions;
        /// <summary>
        /// ?????????????Nullable<UInt32>
        /// </summary>
        private Nullable<UInt32> _finishingRestrictMediaInfo;
        /// <summary>
        /// ??????????SortedList
        /// </summary>
        private SortedList<UInt32, Selnevel.iW.Wrapper.CCDSDK.Common.CIwCCDSt_INSERTERPAPERINFO> _inserterPaperInfo;

        /// <summary>
        /// Null until known; restored from "IsAvailableInsertingDriver" when deserialized.
        /// </summary>
        private Nullable<bool> m_isAvailableInsertingDriver;

        /// <summary>
        /// ??????????List
        /// </summary>
        private List<UInt32> _outputMethodAlternative;

        /// <summary>
        /// ??????????Nullable<UInt32>
        /// </summary>
        private Nullable<UInt32> _maxNumberOfCopiesForOffset;

        /// <summary>
        /// ?????????SortedList
        /// </summary>
        private Dictionary<CDtOutputBinConditionBase, Dictionary<UInt32, String>> _outputBinAlternative;
        /// <summary>
        /// ????????????????
        /// </summary>
        private Dictionary<UInt32, String> m_outputBinInfoList;

        /// <summary>
        /// ???????????????
        /// </summary>
        private Dictionary<CDtOutputOffsetCondition, Boolean> _outputOffsetList;

        /// <summary>
        /// Null until known; restored from "IsAvailableTrustPrint" when deserialized.
        /// </summary>
        private Nullable<bool> m_isAvailableTrustPrint;

        /// <summary>
        /// ????
        /// </summary>
        private Dictionary<CDtOutputRotateCondition, Boolean> _outputRotateList;

        /// <summary>
        /// ???????INFO`
        /// </summary>
        private Nullable<UInt32> _sheetInsertDeviceInfo;
        

        /// <summary>
        /// Static, so one mask table is shared by every instance and is never part of an instance's
        /// serialized data. CacheAvailableItemList loads it once from MaskSdkItems.xml. Keys are
        /// driver names or "*", and each value lists item IDs to drop from _availableItemList.
        /// </summary>
        private static Dictionary<string, List<IwItemID>> s_maskSdkItems;
        /// <summary>
        /// Output Destination Setting
        /// </summary>    
        private UInt32 _outputDestinationSetting;
        /// <summary>
        /// ???????????????
        /// </summary>
        private Nullable<bool> m_isAvailableTwoToneColor;
        /// <summary>
        /// Null at construction and restored from the "MaxCopies" key when deserialized.
        /// </summary>
        private Nullable<Int32> m_maximumCpoies;

        #endregion

        /// <summary>
        /// Set only by Initialize. Every cache fill runs through its WriteAccess and PropertyAccess
        /// runs through its ReadAccess, so it must be set before those are called. Neither
        /// constructor assigns it.
        /// </summary>
        private CDtReadWriteAccess m_dataAccessor = null;
        private PrinterSettings _printerSettings = null;
        /// <summary>
        /// Built in Initialize from the printer name and the working devmode handle; while it is
        /// null CacheAvailableItemList leaves the item list empty instead of querying the SDK.
        /// </summary>
        [NonSerialized]
        private CDtCcdSdkWrapper _ccdSdkWrapper = null;
        private bool m_disposed = false;
        /// <summary>
        /// Working devmode handle used for SDK queries and passed to ResetDevMode; _devMode holds
        /// the pointer it returns from GetDevMode.
        /// </summary>
        private CDtDevModeHandle _devModeHandle = null;
        /// <summary>
        /// Handle produced by CopyDevMode from the working handle after ResetDevMode has run;
        /// _copyDevMode holds its GetDevMode pointer.
        /// </summary>
        private CDtDevModeHandle _copyDevModeHandle = null;
        /// <summary>
        /// Handle Initialize starts from: the caller's handle when one is given, otherwise one
        /// fetched for the printer, in either case passed through CopyDevMode.
        /// </summary>
        private CDtDevModeHandle _initialDevmodeHandle = null;
        private IntPtr _devMode = IntPtr.Zero;
        private IntPtr _copyDevMode = IntPtr.Zero;

        /// <summary>
        /// Starts empty and is restored from "DeviceSettingsList" when deserialized.
        /// </summary>
        private Dictionary<IwItemID, UInt32> m_deviceSettingsList;

        /// <summary>
        /// Brings every field to its "nothing cached" state: collections empty, nullable limits and
        /// flags null, paper size limits NOT_CACHED, DriverName empty. Initialize and the cache
        /// methods test these states, for example Count == 0, to decide whether to query the
        /// device. Any exception is logged and rethrown, so no half-built object is returned.
        /// </summary>
        public CDtDeviceCapabilities()
        {
            try
            {
                _printerSettings = new PrinterSettings();
                _ccdSdkWrapper = null;
                _devMode = IntPtr.Zero;
                _copyDevMode = IntPtr.Zero;
                _availableItemList = new SortedList<IwItemID, CIwCCDSt_AVAILABLEITEMINFO>();
                _outputPaperInfo = new SortedList<int, DT_OUTPUT_PAPER_INFO>();
                _outputPaperInfoToSearch = new SortedList<int, DT_OUTPUT_PAPER_INFO>();
                _bindingLocationAlternative = new SortedList<short, List<UInt32>>();
                _bookletBindingLocationAlternative = new List<uint>();
                _staplePositionAlternative = new SortedList<CDtStaplePositionCondition, List<UInt32>>();
                _foldingAlternative = new List<UInt32>();
                _foldingAlternativeForPaperSize = new SortedList<int, List<uint>>();
                _foldingString = new SortedList<UInt32, string>();
                _foldPatternAlternative = new SortedList<CDtFoldPatternCondition, List<UInt32>>();
                _foldingHolePunchConditionAlternative = new SortedList<CDtFoldingHolePunchCondition, Boolean>();
                _foldingStaplePosConditionAlternative = new SortedList<CDtFoldingStaplePosCondition, Boolean>();
                _zFoldMixedPaperConditionAlternative = new SortedList<CDtZFoldMixedPaperCondition, Boolean>();
                _holePunchAlternative = new SortedList<CDtHolePunchCondition, List<uint>>();
                _holePunchString = new SortedList<UInt32, string>();
                _colorModeAlternative = new List<uint>();
                _twoToneColorCombinationsAlternative = new List<uint>();
                _maxPaperWidthHeight = new Size(NOT_CACHED, NOT_CACHED);
                _minPaperWidthHeight = new Size(NOT_CACHED, NOT_CACHED);
                _holePunchNumber = new SortedList<CDtHolePunchCondition, UInt32>();
                _printableArea = new SortedList<CDtPrintableAreaCondition, RectangleF>();
                _paperBinInfoList = new List<DT_PAPERBININFO>();
                _indexTabPaperBinInfoList = new List<DT_PAPERBININFO>();
                _indexTabTypeAlternative = new SortedList<UInt32, String>();
                _inserterInfoList = new List<CIwCCDSt_INSERTERINFO>();
                _inserterRestrictions = null;
                _finishingRestrictMediaInfo = null;
                _inserterPaperInfo = new SortedList<UInt32, CIwCCDSt_INSERTERPAPERINFO>();
                OutputPaperSizes = new ArrayList();
                PhysicalPaperSizeList = new SortedList<int, Size>();
                IsAvailableCustomPaper = false;
                MixedPaperList = new List<DtPaperSize>();
                _minBookletMargin = null;
                _maxMultiBinder = null;
                _maxSaddleFoldNumber = null;
                _maxSaddleStechNumber = null;
                _maxEcoStaple = null;
                _outputMethodAlternative = new List<uint>();
                _outputBinAlternative = new Dictionary<CDtOutputBinConditionBase, Dictionary<uint, String>>();
                _maxNumberOfCopiesForOffset = null;
                m_outputBinInfoList = new Dictionary<uint, string>();
                _outputOffsetList = new Dictionary<CDtOutputOffsetCondition, Boolean>();
                m_isAvailableTrustPrint = null;
                DriverName = string.Empty;
                _outputRotateList = new Dictionary<CDtOutputRotateCondition, Boolean>();
                _sheetInsertDeviceInfo = null;
                m_isAvailableInsertingDriver = null;
                m_isAvailableTwoToneColor = null;
                // Starts at uint.MaxValue; Initialize later calls updateOutputDestinationSetting
                // once the devmode and wrapper exist.
                _outputDestinationSetting = uint.MaxValue;
                m_maximumCpoies = null;
                m_deviceSettingsList = new Dictionary<IwItemID, uint>();
                this.IsDeletionCache = false;
            }
            catch (Exception exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                // A bare throw rethrows the same exception with its original stack trace after
                // logging.
                throw;
            }
        }
        /// <summary>
        /// Chains to the default constructor first, so every field starts in its empty state before
        /// the stored values are read by key. GetValue throws when a key is absent. The catch below
        /// logs and does not rethrow, so a failure partway through leaves the fields read so far
        /// restored and the rest at their empty defaults. The driver handle, wrapper and accessor
        /// are not read here, so Initialize is still needed before the object can query or reach
        /// the device.
        /// </summary>
        public CDtDeviceCapabilities(SerializationInfo i_serializationInfo, StreamingContext i_streamingContext)
            : this()
        {
            try
            {
                DriverName = i_serializationInfo.GetString("DriverName");
                _availableItemList = (SortedList<IwItemID, CIwCCDSt_AVAILABLEITEMINFO>)i_serializationInfo.GetValue("AvailableItemList", typeof(SortedList<IwItemID, CIwCCDSt_AVAILABLEITEMINFO>));
                _outputPaperInfo = (SortedList<int, DT_OUTPUT_PAPER_INFO>)i_serializationInfo.GetValue("OutputPaperInfo", typeof(SortedList<int, DT_OUTPUT_PAPER_INFO>));
                _outputPaperInfoToSearch = (SortedList<int, DT_OUTPUT_PAPER_INFO>)i_serializationInfo.GetValue("OutputPaperInfoToSearch", typeof(SortedList<int, DT_OUTPUT_PAPER_INFO>));
                _bindingLocationAlternative = (SortedList<short, List<uint>>)i_serializationInfo.GetValue("BindingLocationAlternative", typeof(SortedList<short, List<uint>>));
                _staplePositionAlternative = (SortedList<CDtStaplePositionCondition, List<uint>>)i_serializationInfo.GetValue("StaplePositionAlternative", typeof(SortedList<CDtStaplePositionCondition, List<uint>>));
                _foldingAlternative = (List<uint>)i_serializationInfo.GetValue("FoldingAlternative", typeof(List<uint>));
                _foldingAlternativeForPaperSize = (SortedList<int, List<uint>>)i_serializationInfo.GetValue("FoldingAlternativeForPaperSize", typeof(SortedList<int, List<uint>>));
                _foldingString = (SortedList<uint, string>)i_serializationInfo.GetValue("FoldingString", typeof(SortedList<uint, string>));
                _foldPatternAlternative = (SortedList<CDtFoldPatternCondition, List<uint>>)i_serializationInfo.GetValue("FoldPatternAlternative", typeof(SortedList<CDtFoldPatternCondition, List<uint>>));
                _foldingHolePunchConditionAlternative = (SortedList<CDtFoldingHolePunchCondition, bool>)i_serializationInfo.GetValue("FoldingHolePunchConditionAlternative", typeof(SortedList<CDtFoldingHolePunchCondition, bool>));
                _foldingStaplePosConditionAlternative = (SortedList<CDtFoldingStaplePosCondition, bool>)i_serializationInfo.GetValue("FoldingStaplePosConditionAlternative", typeof(SortedList<CDtFoldingStaplePosCondition, bool>));
                _zFoldMixedPaperConditionAlternative = (SortedList<CDtZFoldMixedPaperCondition, bool>)i_serializationInfo.GetValue("ZFoldMixedPaperConditionAlternative", typeof(SortedList<CDtZFoldMixedPaperCondition, bool>));
                _holePunchAlternative = (SortedList<CDtHolePunchCondition, List<uint>>)i_serializationInfo.GetValue("HolePunchAlternative", typeof(SortedList<CDtHolePunchCondition, List<uint>>));
                _holePunchString = (SortedList<uint, string>)i_serializationInfo.GetValue("HolePunchString", typeof(SortedList<uint, string>));
                _colorModeAlternative = (List<uint>)i_serializationInfo.GetValue("ColorModeAlternative", typeof(List<uint>));
                _twoToneColorCombinationsAlternative = (List<uint>)i_serializationInfo.GetValue("TwoToneColorCombinationsAlternative", typeof(List<uint>));
                _maxPaperWidthHeight = (Size)i_serializationInfo.GetValue("MaxPaperWidthHeight", typeof(Size));
                _minPaperWidthHeight = (Size)i_serializationInfo.GetValue("MinPaperWidthHeight", typeof(Size));
                _holePunchNumber = (SortedList<CDtHolePunchCondition, uint>)i_serializationInfo.GetValue("HolePunchNumber", typeof(SortedList<CDtHolePunchCondition, uint>));
                _printableArea = (SortedList<CDtPrintableAreaCondition, RectangleF>)i_serializationInfo.GetValue("PrintableArea", typeof(SortedList<CDtPrintableAreaCondition, RectangleF>));
                _minBookletMargin = (Nullable<UInt32>)i_serializationInfo.GetValue("MinBookletMargin", typeof(Nullable<UInt32>));
                _maxMultiBinder = (Nullable<UInt32>)i_serializationInfo.GetValue("MaxMultiBinder", typeof(Nullable<UInt32>));
                _maxSaddleFoldNumber = (Nullable<UInt32>)i_serializationInfo.GetValue("MaxSaddleFoldNumber", typeof(Nullable<UInt32>));
                _maxSaddleStechNumber = (Nullable<UInt32>)i_serializationInfo.GetValue("MaxSaddleStechNumber", typeof(Nullable<UInt32>));
                _maxEcoStaple = (Nullable<UInt32>)i_serializationInfo.GetValue("MaxEcoStaple", typeof(Nullable<UInt32>));
                _paperBinInfoList = (List<DT_PAPERBININFO>)i_serializationInfo.GetValue("PaperBinInfoList", typeof(List<DT_PAPERBININFO>));
                _indexTabPaperBinInfoList = (List<DT_PAPERBININFO>)i_serializationInfo.GetValue("IndexTabPaperBinInfoList", typeof(List<DT_PAPERBININFO>));
                _indexTabTypeAlternative = (SortedList<uint, string>)i_serializationInfo.GetValue("IndexTabTypeAlternative", typeof(SortedList<uint, string>));
                _inserterInfoList = (List<CIwCCDSt_INSERTERINFO>)i_serializationInfo.GetValue("InserterInfoList", typeof(List<CIwCCDSt_INSERTERINFO>));
                // The key string for _inserterRestrictions is "IinserterRestrictions"; reading
                // only succeeds when data was written under that exact name.
                _inserterRestrictions = (Nullable<UInt32>)i_serializationInfo.GetValue("IinserterRestrictions", typeof(Nullable<UInt32>));
                _finishingRestrictMediaInfo = (Nullable<UInt32>)i_serializationInfo.GetValue("FinishingRestrictMediaInfo", typeof(Nullable<UInt32>));
                _inserterPaperInfo = (SortedList<uint, CIwCCDSt_INSERTERPAPERINFO>)i_serializationInfo.GetValue("InserterPaperInfo", typeof(SortedList<uint, CIwCCDSt_INSERTERPAPERINFO>));
                m_isAvailableInsertingDriver = (Nullable<bool>)i_serializationInfo.GetValue("IsAvailableInsertingDriver", typeof(Nullable<bool>));
                _outputMethodAlternative = (List<uint>)i_serializationInfo.GetValue("OutputMethodAlternative", typeof(List<uint>));
                _maxNumberOfCopiesForOffset = (Nullable<UInt32>)i_serializationInfo.GetValue("MaxNumberOfCopiesForOffset", typeof(Nullable<UInt32>));
                _outputBinAlternative = (Dictionary<CDtOutputBinConditionBase, Dictionary<uint, String>>)i_serializationInfo.GetValue("OutputBinAlternative", typeof(Dictionary<CDtOutputBinConditionBase, Dictionary<uint, String>>));
                m_outputBinInfoList = (Dictionary<uint, String>)i_serializationInfo.GetValue("OutputBinInfoList", typeof(Dictionary<uint, String>));
                _outputOffsetList = (Dictionary<CDtOutputOffsetCondition, bool>)i_serializationInfo.GetValue("OutputOffsetList", typeof(Dictionary<CDtOutputOffsetCondition, bool>));
                m_isAvailableTrustPrint = (Nullable<bool>)i_serializationInfo.GetValue("IsAvailableTrustPrint", typeof(Nullable<bool>));
                _outputRotateList = (Dictionary<CDtOutputRotateCondition, bool>)i_serializationInfo.GetValue("OutputRotateList", typeof(Dictionary<CDtOutputRotateCondition, bool>));
                _sheetInsertDeviceInfo = (Nullable<UInt32>)i_serializationInfo.GetValue("SheetInsertDeviceInfo", typeof(Nullable<UInt32>));
                m_isAvailableTwoToneColor = (Nullable<bool>)i_serializationInfo.GetValue("IsAvailableTwoToneColor", typeof(Nullable<bool>));
                OutputPaperSizes = (ArrayList)i_serializationInfo.GetValue("OutputPaperSizes", typeof(ArrayList));
                _bookletBindingLocationAlternative = (List<UInt32>)i_serializationInfo.GetValue("BookletBindingLocationAlternative", typeof(List<UInt32>));
                PhysicalPaperSizeList = (SortedList<int, Size>)i_serializationInfo.GetValue("PhysicalPaperSizeList", typeof(SortedList<int, Size>));
                IsAvailableCustomPaper = i_serializationInfo.GetBoolean("IsAvailableCustomPaper");
                MixedPaperList = (List<DtPaperSize>)i_serializationInfo.GetValue("MixedPaperList", typeof(List<DtPaperSize>));
                m_maximumCpoies = (Nullable<Int32>)i_serializationInfo.GetValue("MaxCopies", typeof(Nullable<Int32>));
                m_deviceSettingsList = (Dictionary<IwItemID, uint>)i_serializationInfo.GetValue("DeviceSettingsList", typeof(Dictionary<IwItemID, uint>));
            }
            catch (Exception exception)
            {
                // The exception is swallowed here, unlike in the default constructor, so
                // deserialization completes with whatever was restored.
                CDtDefines.LOGGER.LogErrorException(exception);
            }
        }

        /// <summary>
        /// Everything after storing the accessor runs as one write-access action. With a null or
        /// empty printer name only PrinterSettings is rebuilt, and no devmode handle or SDK wrapper
        /// is created. The order matters: the working devmode must exist before the wrapper is
        /// built on it, the available item list must be filled before ResetDevMode receives it, and
        /// the snapshot copy is taken only after the reset.
        /// </summary>
        public void Initialize(string i_printerName, string i_driverName, CDtDevModeHandle i_devmodeHandle, CDtReadWriteAccess i_dataAccessor)
        {
            m_dataAccessor = i_dataAccessor;
            Action dataInit = delegate()
            {
                _printerSettings = new PrinterSettings();
                _printerSettings.PrinterName = i_printerName;

                if (!string.IsNullOrEmpty(i_printerName))
                {
                    if (i_devmodeHandle != null)
                    {
                        // The caller's handle is not used directly; _initialDevmodeHandle and then
                        // _devModeHandle are both produced through CopyDevMode.
                        _initialDevmodeHandle = CopyDevMode(i_devmodeHandle);
                    }
                    else
                    {
                        _initialDevmodeHandle = CDtDevModeManager.GetDevmodeHandle(i_printerName);
                    }

                    _devModeHandle = CopyDevMode(_initialDevmodeHandle);
                    _devMode = _devModeHandle.GetDevMode();
              

                    // CCDSDKWrapper????
                _ccdSdkWrapper = CDtCcdSdkWrapper.MakeCCDSdkWrapper(i_printerName, _devModeHandle);
                

                    // ????????????
                    try
                    {
                        // DriverName is only taken from i_driverName when it is still empty, so a
                        // name restored by deserialization is kept. It must be set before
                        // CacheAvailableItemList, which looks up masks by DriverName.
                        if (string.IsNullOrEmpty(DriverName))
                        {
                            DriverName = i_driverName;
                        }
                        // Only an empty list is re-queried, so a list restored by deserialization
                        // or filled earlier is reused.
                        if (AvailableItemList.Count == 0)
                        {
                            CacheAvailableItemList();
                        }
                    }
                    catch (CIwAPIException)
                    {
                        // A CIwAPIException while caching leaves the item list empty and
                        // initialization continues; any other exception leaves the action.
                        AvailableItemList.Clear();
                    }

                    // Output paper info is fetched only when nothing is cached yet.
                    if (OutputPaperInfo.Count == 0)
                    {
                        CacheOutputPaperInfo();
                    }
                    if (OutputPaperInfoToSearch.Count == 0)
                    {
                        // Fetched only when empty; an empty list of ints is passed as the
                        // argument.
                        CacheOutputPaperInfoToSearch(new List<int>());
                    }


                    CDtDefines.LOGGER.LogPerformanceStart("ResetDevMode");
                    // The reset works on the working handle and uses the item list just cached and
                    // the wrapper built above; the performance log brackets only this call.
                    CDtDevModeManager.ResetDevMode(_devModeHandle, i_printerName, _availableItemList, _ccdSdkWrapper);
                    CDtDefines.LOGGER.LogPerformanceEnd("ResetDevMode");

                    // Snapshot of the devmode as it stands after the reset, held separately from
                    // the working handle.
                    _copyDevModeHandle = CopyDevMode(_devModeHandle);
                    _copyDevMode = _copyDevModeHandle.GetDevMode();

                    // Runs last, after the devmode handles and wrapper have been prepared.
                    updateOutputDestinationSetting();
                }
            };
            // The whole setup runs under the accessor's write access, so a PropertyAccess reader
            // does not run during it.
            m_dataAccessor.WriteAccess(dataInit);
        }


        #region IDisposable Members

        public void Dispose()
        {
            // Follows the dispose pattern: Dispose(true) does the release work, and
            // SuppressFinalize then stops the finalizer from running for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        public void PropertyAccess(Action i_action)
        {
            // Runs the caller's action under read access; m_dataAccessor is set by Initialize,
            // which must have run first.
            m_dataAccessor.ReadAccess(i_action);
        }
        
       

        #endregion


        #region private method

        /// <summary>
        /// ??????????
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public void CacheAvailableItemList()
        {
            // Rebuilds _availableItemList under write access. It first reads the item count for
            // IWCA_AVAILABLE_ITEMID from the working devmode, then requests that many item
            // records. With no wrapper or a count of zero the list is left empty, and the mask
            // table is not consulted. When called from Initialize this write access is requested
            // from inside Initialize's own write-access action.
            try
            {
                Action dataAccess = delegate()
                {
                        // Cleared before anything else so stale items never survive, including
                        // when the wrapper is null or the SDK reports no items.
                        _availableItemList.Clear();
						
                        if (_ccdSdkWrapper != null)
                        {
                                // ???? Item?????
                                UInt32 count = 0;
                                CIwCCDSt_AVAILABLEITEMINFO[] array = null;
                                List<IwItemID> tempList;

                                // The count is passed by reference and is read back into the local
                                // variable.
                                _ccdSdkWrapper.SelnevelDeviceModeExGetCount(IwItemID.IWCA_AVAILABLE_ITEMID, _devMode, ref count);

                                if (count != 0)
                                {
                                    // Every slot gets an instance before the SDK call, so no
                                    // element of the array passed in is null.
                                    array = new CIwCCDSt_AVAILABLEITEMINFO[(int)count];

                                    for (int i = 0; i < array.Length; i++)
                                    {
                                        array[i] = new CIwCCDSt_AVAILABLEITEMINFO();
                                    }

                                    // ??? Item?????
                                    _ccdSdkWrapper.SelnevelDeviceModeExItemInfo(IwItemID.IWCA_AVAILABLE_ITEMID, _devMode, array);

                                    // ????????????????
                                    for (int i = 0; i < array.Length; i++)
                                    {
                                        // Duplicate IDs keep the first record. For example,
                                        // records with IDs 5, 7 and 5 produce two keys: 5 maps to
                                        // array[0] and 7 to array[1], and array[2] is ignored.
                                        if (!_availableItemList.ContainsKey((IwItemID)array[i].ItemID))
                                        {
                                            _availableItemList.Add((IwItemID)array[i].ItemID, array[i]);
                                        }
                                    }


                                    // The mask table loads only while the static field is null, so
                                    // once it is set, later instances and calls reuse it.
                                    if (s_maskSdkItems == null)
                                    {
                                        string strMaskSdkItemPath = CIwAppEnvironment.GetCommonAppDataPath("BinderLib",LocaleType.Neutral);
                                        // The path is the common app data folder for "BinderLib"
                                        // joined with "MaskSdkItems.xml" by a backslash; the
                                        // invariant culture keeps the formatting independent of
                                        // the current locale.
                                        string pathConfigure = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}\\{1}", strMaskSdkItemPath, "MaskSdkItems.xml");

                                        if (System.IO.File.Exists(pathConfigure))
                                        {
                                            XmlNode parentNode = CDtXmlSerializer.Open(pathConfigure);
                                            // If the file does not deserialize to this dictionary
                                            // type, an empty table is cached and nothing is masked.
                                            s_maskSdkItems = CDtXmlSerializer.ToObject(parentNode, "MaskSdkItems") as Dictionary<string, List<IwItemID>> ?? new Dictionary<string, List<IwItemID>>();
                                        }
                                        else
                                        {
                                            // A missing file caches an empty table, so nothing is
                                            // masked, and the file is not checked again while the
                                            // table is held.
                                            s_maskSdkItems = new Dictionary<string, List<IwItemID>>();
                                        }
                                    }

                                    // Masks listed under this exact DriverName are applied first.
                                    // For example, a list of [A, B] for this driver removes A and
                                    // B where present and leaves the other items in place.
                                    if (s_maskSdkItems.TryGetValue(DriverName, out tempList))
                                    {
                                        foreach (IwItemID itemId in tempList)
                                        {
                                            if (_availableItemList.ContainsKey(itemId))
                                            {
                                                _availableItemList.Remove(itemId);
                                            }
                                        }
                                    }
                                    if (tempList != null)
                                    {
                                        tempList = null;
                                    }

                                    // The "*" entry applies to every driver after the
                                    // driver-specific list. Removal only happens for IDs still
                                    // present, so an ID listed under both keys is simply removed
                                    // once.
                                    if (s_maskSdkItems.TryGetValue("*", out tempList))
                                    {
                                        foreach (IwItemID itemId in tempList)
                                        {
                                            if (_availableItemList.ContainsKey(itemId))
                                            {
                                                _availableItemList.Remove(itemId);
                                            }
                                        }
                                    }

                                }
                        }
                };
                // The action above runs under the accessor's write access.
                m_dataAccessor.WriteAccess(dataAccess);
            }
            finally
            {
            }
        }

        #endregion
    }

}
