using System;
using System.Globalization;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// iw_common_print_option formatted structure
    /// </summary>
    public partial class CIwCommonPrintOption
    {
        /// <summary> Control printing with these parameters </summary>
        private uint _ControlFlags;
        /// <summary> trans_quality </summary>
        private uint _TransQuality;
        /// <summary> Print job id of the call.</summary>
        private int _ResultJobID;
        /// <summary> Structure holding the crop boundaries </summary>
        private CIwDALVINIAFixedRect _CropBox;
        /// <summary> Flattener option </summary>
        private CIwFlattenInfo _FlattenInfo;

        /// <summary>
        /// Construct managed version from unmanaged structure
        /// </summary>
        /// <param name="i_unmanagedCommonPrintOption">Unmanaged version</param>
        unsafe public CIwCommonPrintOption( IW_COMMON_PRINT_OPTION * i_unmanagedCommonPrintOption ) 
        {
            const string p_methodName = "CIwCommonPrintOption";

            try
            {
                // The pointer is wrapped in an IntPtr only to log its address.
                object[]    args = new object[]{    new IntPtr( i_unmanagedCommonPrintOption ) };
                // Logged before the read, so a failing read still leaves a start entry.
                s_logger.LogFunctionStart( "CIwCommonPrintOption." + p_methodName, "Argument1 = {0}", args );

                FromUnmanaged( i_unmanagedCommonPrintOption );
            }
            catch ( CIwMarshalException e )
            {
                // This catch must stay before the general one; C# rejects a specific catch placed
                // after catch (Exception). Both catches rethrow, so the caller sees the failure
                // either way.
                throw e;
            }
            catch ( Exception e )
            {
                throw e;
            }
            finally
            {
                // Runs whether or not the read threw, keeping start and end entries paired.
                s_logger.LogFunctionEnd( "CIwCommonPrintOption." + p_methodName );
            }       
        }

        /// <summary>
        /// ToString overriden method
        /// </summary>
        /// <returns> string of all variables </returns>
        public override string ToString()
        {
            // CropBox and FlattenInfo are formatted through their own ToString; a null one prints
            // as empty text.
            return string.Format( CultureInfo.CurrentCulture,
                "ControlFlags: {0} TransQuality: {1} ResultJobID: {2} CropBox: {3} FlattenInfo: {4}",
                 _ControlFlags, _TransQuality, _ResultJobID, _CropBox, _FlattenInfo );
        }

        /// <summary>
        /// Take or set control flags
        /// </summary>
        public IwCommonPrintControlFlags ControlFlags
        {
            // The value is kept as a raw uint and cast on each access. Any value, including
            // combinations or values with no named member, round-trips unchanged: setting
            // (IwCommonPrintControlFlags)5 reads back as 5.
            get 
            { return (IwCommonPrintControlFlags)_ControlFlags; }
            set 
            { _ControlFlags = (uint)value; }
        }

        /// <summary>
        /// Take or set trans quality
        /// </summary>
        public uint TransQuality
        {
            get { return _TransQuality; }
            set { _TransQuality = value; }
        }
        /// <summary>
        /// Take or set result job id
        /// </summary>
        public int ResultJobID
        {
            get { return _ResultJobID; }
            set { _ResultJobID = value; }
        }
        /// <summary>
        /// Take or set structure holding the crop boundaries
        /// </summary>
        public CIwDALVINIAFixedRect CropBox
        {
            get { return _CropBox; }
            set { _CropBox = value; }
        }
        /// <summary>
        /// Take or set flattener option
        /// </summary>
        public CIwFlattenInfo FlattenInfo
        {
            get { return _FlattenInfo; }
            set { _FlattenInfo = value; }
        }
        /// <summary>
        /// Shared "PCM" logger, set up before the first constructor call.
        /// </summary>
        private static CIwLogger s_logger =
                        CIwLogManager.GetLogger( "PCM" );
    }
}
