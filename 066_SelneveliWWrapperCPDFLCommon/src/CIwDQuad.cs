using System;
using System.Globalization;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    /// <summary>
    /// iw_dquad formatted structure
    /// </summary>
    public partial class CIwDQuad
    {
         /// <summary> top_left_x </summary>
        private IW_DALVINIA_FIXED m_topLeftX;
        /// <summary> top_left_y </summary>
        private IW_DALVINIA_FIXED m_topLeftY;
        /// <summary> top_right_x </summary>
        private IW_DALVINIA_FIXED m_topRightX;
        /// <summary> top_right_y </summary>
        private IW_DALVINIA_FIXED m_topRightY;
        /// <summary> bottom_left_x </summary>
        private IW_DALVINIA_FIXED m_bottomLeftX;
        /// <summary> bottom_left_y </summary>
        private IW_DALVINIA_FIXED m_bottomLeftY;
        /// <summary> bottom_right_x </summary>
        private IW_DALVINIA_FIXED m_bottomRightX;
        /// <summary> bottom_right_y </summary>
        private IW_DALVINIA_FIXED m_bottomRightY;
 
        /// <summary>
        /// Construct managed version from unmanaged structure
        /// </summary>
        /// <param name="i_unmanagedDQuad">Unmanaged version</param>
        unsafe public CIwDQuad( IW_DQUAD * i_unmanagedDQuad ) 
        {
            // The method name is used for both log entries so they pair up.
            const string p_methodName = "CIwDQuad";

            try
            {
                // The pointer is wrapped in an IntPtr only to log its address.
                object[]    args = new object[]{    new IntPtr( i_unmanagedDQuad ) };
                s_logger.LogFunctionStart( "CIwDQuad." + p_methodName, "Argument1 = {0}", args );

                // A read that throws reaches the caller after the end entry is logged.
                FromUnmanaged( i_unmanagedDQuad );
            }
            catch ( CIwMarshalException e )
            {
                // Must stay before catch (Exception), which C# requires of a more specific catch.
                throw e;
            }
            catch ( Exception e )
            {
                throw e;
            }
            finally
            {
                // Runs on success and failure, keeping start and end entries paired.
                s_logger.LogFunctionEnd( "CIwDQuad." + p_methodName );
            }       
        }
        /// <summary>
        /// CIwDQuad Constructor
        /// </summary>
        public CIwDQuad()
        {

            // This constructor only logs. All eight coordinates keep the default value of
            // IW_DALVINIA_FIXED until set.
            const string p_methodName = "CIwDQuad";

            s_logger.LogFunctionStart( "CIwDQuad." + p_methodName );
            s_logger.LogFunctionEnd( "CIwDQuad." + p_methodName );
        }

        /// <summary>
        /// ToString overriden method
        /// </summary>
        /// <returns> string of all variables </returns>
        public override string ToString()
        {
            // Corners print in the order top-left, top-right, bottom-left, bottom-right, with x
            // before y for each.
            return string.Format( CultureInfo.CurrentCulture,
                "TopLeftX: {0} TopLeftY: {1} TopRightX: {2} TopRightY: {3} BottomLeftX: {4} BottomLeftY: {5} BottomRightX: {6} BottomRightY: {7}",
                 m_topLeftX, m_topLeftY, m_topRightX, m_topRightY, m_bottomLeftX, m_bottomLeftY, m_bottomRightX, m_bottomRightY );
        }

        /// <summary>
        /// for top_left_x property
        /// </summary>
        public IW_DALVINIA_FIXED TopLeftX
        {
            get { return m_topLeftX; }
            // Each coordinate is set on its own. Nothing checks that the four corners form a
            // rectangle or keep their left/right or top/bottom order.
            set { m_topLeftX = value; }
        }
        /// <summary>
        /// for top_left_y property
        /// </summary>
        public IW_DALVINIA_FIXED TopLeftY
        {
            get { return m_topLeftY; }
            set { m_topLeftY = value; }
        }
        /// <summary>
        /// for top_right_x property
        /// </summary>
        public IW_DALVINIA_FIXED TopRightX
        {
            get { return m_topRightX; }
            set { m_topRightX = value; }
        }
        /// <summary>
        /// for top_right_y property
        /// </summary>
        public IW_DALVINIA_FIXED TopRightY
        {
            get { return m_topRightY; }
            set { m_topRightY = value; }
        }
        /// <summary>
        /// for bottom_left_x property
        /// </summary>
        public IW_DALVINIA_FIXED BottomLeftX
        {
            get { return m_bottomLeftX; }
            set { m_bottomLeftX = value; }
        }
        /// <summary>
        /// for bottom_left_y property
        /// </summary>
        public IW_DALVINIA_FIXED BottomLeftY
        {
            get { return m_bottomLeftY; }
            set { m_bottomLeftY = value; }
        }
        /// <summary>
        /// for bottom_right_x property
        /// </summary>
        public IW_DALVINIA_FIXED BottomRightX
        {
            get { return m_bottomRightX; }
            set { m_bottomRightX = value; }
        }
        /// <summary>
        /// for bottom_right_y property
        /// </summary>
        public IW_DALVINIA_FIXED BottomRightY
        {
            get { return m_bottomRightY; }
            set { m_bottomRightY = value; }
        }
        /// <summary>
        /// Shared "PCM" logger, set up before the first constructor call.
        /// </summary>
        private static CIwLogger s_logger =
                        CIwLogManager.GetLogger( "PCM" );
    }
}
