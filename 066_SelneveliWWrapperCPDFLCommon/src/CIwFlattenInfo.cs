using System;
using System.Globalization;

using Selnevel.iW.Common.Library.Log;


namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// managed IW_FLATTEN_INFO formatted structure
    /// </summary>
    public partial class CIwFlattenInfo
    {
        /// <summary> tiling mode </summary>
        private IwFlattenTilingMode     _TilingMode;
        /// <summary> use Text outline option </summary>
       private bool                     _UseTextOutlines;
        /// <summary> allow shading output option </summary>
       private bool                     _AllowShadingOutput;
        /// <summary>
        /// allow level 3 shading output option.
        /// </summary>
       private bool                     _AllowLevel3ShadingOutput;      
        /// <summary> stroke to fill option </summary>
        private bool                    _StrokeToFill;
        /// <summary> clip complex regions option </summary>
        private bool                    _ClipComplexRegions;
        /// <summary> Internal DPI for the flattener.</summary>
        private IW_DALVINIA_FIXED           _InternalDPI;
        /// <summary> External DPI for the flattener.</summary>
        private IW_DALVINIA_FIXED           _ExternalDPI;
        /// <summary> Desired path DPI for the flattener.</summary>
        private IW_DALVINIA_FIXED           _PathDPI;
        /// <summary> Tile size in points </summary>
        private uint                    _TileSizePts;
        /// <summary> Maximum flattener image size </summary>
        private uint                    _MaxFltnrImageSize;
        /// <summary>
        /// Threshold to classify a page as adaptive rendering page.
        /// </summary>
        private uint                    _AdaptiveThreshold;
        
        /// <summary>
        /// preserve overprint option
        /// </summary>
       private bool                     _PreserveOverprint;

        /// <summary>
        /// Construct managed version from unmanaged structure
        /// </summary>
        /// <param name="i_unmanagedFlattenInfo">Unmanaged version</param>
        unsafe public CIwFlattenInfo( IW_FLATTEN_INFO * i_unmanagedFlattenInfo ) 
        {
            // The method name is used for both the start and end log entries, so the two trace
            // lines pair up.
            const string p_methodName = "CIwFlattenInfo";

            try
            {
                // A pointer cannot be boxed into an object array, so it is wrapped in an IntPtr.
                // Only the address is logged; the structure is not read for the log.
                object[]    args = new object[]{    new IntPtr( i_unmanagedFlattenInfo ) };
                // Entry is logged before the native structure is read, so a read that throws still
                // leaves a start entry in the log.
                s_logger.LogFunctionStart( "CIwFlattenInfo." + p_methodName, "Argument1 = {0}", args );

                // An exception from reading the structure reaches the caller, and the half-built
                // object is never handed out.
                FromUnmanaged( i_unmanagedFlattenInfo );
            }
            catch ( Exception e )
            {
                throw e;
            }
            finally
            {
                // This runs on success and on failure alike, so every start entry gets a matching
                // end entry.
                s_logger.LogFunctionEnd( "CIwFlattenInfo." + p_methodName );
            }       
        }

        /// <summary>
        /// ToString overriden method
        /// </summary>
        /// <returns> string of all variables </returns>
        public override string ToString()
        {
            // Formatted with the current culture, so the text can differ between machines; use it
            // for logging, not for parsing. TilingMode prints as a member name, or as a number
            // when the value has no named member.
            return string.Format( CultureInfo.CurrentCulture,
                "TilingMode: {0} UseTextOutlines: {1} AllowShadingOutput: {2} AllowLevel3ShadingOutput: {3} " +
                "StrokeToFill: {4} ClipComplexRegions: {5} InternalDPI: {6} ExternalDPI: {7} PathDPI: {8} " +
                "TileSizePts: {9} MaxFltnrImageSize: {10} AdaptiveThreshold: {11} " +
                "PreserveOverprint: {12}",
                 _TilingMode, _UseTextOutlines, _AllowShadingOutput, _AllowLevel3ShadingOutput, _StrokeToFill,
                 _ClipComplexRegions, _InternalDPI, _ExternalDPI, _PathDPI, _TileSizePts, _MaxFltnrImageSize, _AdaptiveThreshold, _PreserveOverprint  );
        }

        /// <summary>
        /// property for tiling mode
        /// </summary>
        public IwFlattenTilingMode TilingMode
        {
            get { return _TilingMode; }
            // No check is made here; any member or cast value is stored as given.
            set { _TilingMode = value; }
        }
        /// <summary>
        /// property for use text outline option
        /// </summary>
        public bool UseTextOutlines
        {
            get { return _UseTextOutlines; }
            set { _UseTextOutlines = value; }
        }
        /// <summary>
        /// property for allow shading output option
        /// </summary>
        public bool AllowShadingOutput
        {
            get { return _AllowShadingOutput; }
            set { _AllowShadingOutput = value; }
        }
        /// <summary>
        /// property for allow level 3 shading output option
        /// </summary>
        public bool AllowLevel3ShadingOutput
        {
            get { return _AllowLevel3ShadingOutput; }
            set { _AllowLevel3ShadingOutput = value; }
        }
        /// <summary>
        /// property for stroke to fill option
        /// </summary>
        public bool StrokeToFill
        {
            get { return _StrokeToFill; }
            set { _StrokeToFill = value; }
        }
        /// <summary>
        /// property for clip complex regions
        /// </summary>
        public bool ClipComplexRegions
        {
            get { return _ClipComplexRegions; }
            set { _ClipComplexRegions = value; }
        }
        /// <summary>
        /// property for internal dpi  
        /// </summary>
        public IW_DALVINIA_FIXED InternalDPI
        {
            get { return _InternalDPI; }
            set { _InternalDPI = value; }
        }
        /// <summary>
        /// property for external dpi
        /// </summary>
        public IW_DALVINIA_FIXED ExternalDPI
        {
            get { return _ExternalDPI; }
            set { _ExternalDPI = value; }
        }
        /// <summary>
        /// property for path dpi
        /// </summary>
        public IW_DALVINIA_FIXED PathDPI
        {
            get { return _PathDPI; }
            set { _PathDPI = value; }
        }
        /// <summary>
        /// property for tile size points
        /// </summary>
       public uint TileSizePts
        {
            get { return _TileSizePts; }
            // No range check: zero or any other uint is stored as given, and likewise for the
            // other sizes and the threshold.
            set {  _TileSizePts = value; }
        }
        /// <summary>
        /// property for maximum flattener image size
        /// </summary>
        public uint MaxFltnrImageSize
        {
            get { return _MaxFltnrImageSize; }
            set { _MaxFltnrImageSize = value; }
        }

        /// <summary>
        /// property for the AdaptiveThreshold
        /// </summary>
        public uint AdaptiveThreshold
        {
            get { return _AdaptiveThreshold; }
            set { _AdaptiveThreshold = value; }
        }
        /// <summary>
        /// property for preserve overprint 
        /// </summary>
        public bool PreserveOverprint
        {
            get { return _PreserveOverprint; }
            set { _PreserveOverprint = value; }
        }
            
        /// <summary>
        /// Static field initializers run before the first instance constructor, so the logger is
        /// ready even though it is declared last. Every class in this set logs through the same
        /// "PCM" logger.
        /// </summary>
        private static CIwLogger s_logger =
                        CIwLogManager.GetLogger( "PCM" );
    }
}
