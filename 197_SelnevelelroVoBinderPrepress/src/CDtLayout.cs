using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Security;
using System.Text;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common;
#pragma warning disable CA1062
#pragma warning disable CA2229

namespace Selnevel.elroVo.Binder.Prepress
{
    /**
     * @brief		Order the files in the book to use in DtPrepress class
     **/
     public class CDtLayout
    {
        /**
         * @brief	Class Name used in LOG
         */
#pragma warning disable IDE1006
        private const string LOG_CLASS_NAME = "CDtLayout";
#pragma warning restore IDE1006

        /**
		 * @brief	constructor
		 */
        internal CDtLayout()
        {
            // PageNumber starts at -1 here; the other constructor takes it from the caller.
            // TreePosition stays null, and Clone builds its tree position from this value, so it
            // must be set before cloning.
            this.Width = 0;
            this.Height = 0;
            this.X = 0;
            this.Y = 0;
            this.Zoom = 0;
            this.Angle = default(DtAngle);
            this.PageNumber = -1;
            this.StructurePageID = 0;
            this.DocumentPageSize = Size.Empty;
            this.ClipAreaX = 0;
            this.ClipAreaY = 0;
            this.ClipAreaWidth = 0;
            this.ClipAreaHeight = 0;
            this.DivisionArea = Rectangle.Empty;
            this.TreePosition = null;
            // The list starts empty rather than null. Clone still accepts a null list, since the
            // internal setter allows one.
            this.VariableFieldIdList = new List<string>();
        }

        /**
		 * @brief	constructor
		 * @param	i_pageNumber			Page Number
		 * @param	i_structurePageID		Page ID
		 */
        internal CDtLayout( int i_pageNumber, uint i_structurePageID )
        {
            this.Width = 0;
            this.Height = 0;
            this.X = 0;
            this.Y = 0;
            this.Zoom = 0;
            this.Angle = default(DtAngle);
            this.PageNumber = i_pageNumber;
            this.StructurePageID = i_structurePageID;
            this.DocumentPageSize = Size.Empty;
            this.ClipAreaX = 0;
            this.ClipAreaY = 0;
            this.ClipAreaWidth = 0;
            this.ClipAreaHeight = 0;
            this.DivisionArea = Rectangle.Empty;
            this.TreePosition = null;
            this.VariableFieldIdList = new List<string>();
        }

        /**
		 * @brief	String Gets the implementation
		 * @return	String implementation
		 */
        public override string ToString()
        {
            string rtn = string.Empty;
            try
            {
                StringBuilder field = new StringBuilder();
                field.AppendFormat( CultureInfo.CurrentCulture, ", Base: {0}", base.ToString() );
                field.AppendFormat( CultureInfo.CurrentCulture, ", PageNumber: {0}", this.PageNumber );
                field.AppendFormat( CultureInfo.CurrentCulture, ", StructurePageID: {0}", this.StructurePageID );
                field.AppendFormat( CultureInfo.CurrentCulture, ", X: {0}", this.X );
                field.AppendFormat( CultureInfo.CurrentCulture, ", Y: {0}", this.Y );
                field.AppendFormat( CultureInfo.CurrentCulture, ", Width: {0}", this.Width );
                field.AppendFormat( CultureInfo.CurrentCulture, ", Height: {0}", this.Height );
                // Top and Right are checked sums, so a Y+Height or X+Width beyond int.MaxValue
                // throws OverflowException and ToString fails.
                field.AppendFormat( CultureInfo.CurrentCulture, ", Left: {0}", this.Left );
                // Top is Y+Height and Bottom is Y, so Y grows upward: Y=100 and Height=50 give Top
                // 150 and Bottom 100.
                field.AppendFormat( CultureInfo.CurrentCulture, ", Top: {0}", this.Top );
                field.AppendFormat( CultureInfo.CurrentCulture, ", Right: {0}", this.Right );
                field.AppendFormat( CultureInfo.CurrentCulture, ", Bottom: {0}", this.Bottom );
                field.AppendFormat( CultureInfo.CurrentCulture, ", Zoom: {0}", this.Zoom );
                field.AppendFormat( CultureInfo.CurrentCulture, ", Angle: {0}", this.Angle );
                field.AppendFormat( CultureInfo.CurrentCulture, ", ClipAreaX: {0}", this.ClipAreaX );
                field.AppendFormat( CultureInfo.CurrentCulture, ", ClipAreaY: {0}", this.ClipAreaY );
                field.AppendFormat( CultureInfo.CurrentCulture, ", ClipAreaWidth: {0}", this.ClipAreaWidth );
                field.AppendFormat( CultureInfo.CurrentCulture, ", ClipAreaHeight: {0}", this.ClipAreaHeight );
                // List<string>.ToString yields the type name, so the IDs themselves do not appear
                // in this text.
                field.AppendFormat( CultureInfo.CurrentCulture, ", VariableFieldIdList: {0}", this.VariableFieldIdList );
                field.AppendFormat( CultureInfo.CurrentCulture, ", DivisionArea: {0}", this.DivisionArea );
                // Neither constructor sets DivisionPosition, so it reads (0,0) until assigned.
                field.AppendFormat( CultureInfo.CurrentCulture, ", DivisionPosition: {0}", this.DivisionPosition );

                rtn = field.ToString();
            }
            catch (Exception)
            {
                rtn = string.Empty;
                // The exception reaches the caller, and rtn is not returned in that case.
                throw;
            }

            return rtn;
        }

        /**
		 * @brief	Upper
		 * @return	upper
		 */
        public int Top { get { return checked( this.Y + this.Height ); } }

        /**
		 * @brief	Under
		 * @return	under
		 */
        public int Bottom { get { return this.Y; } }

        /**
		 * @brief	Left
		 * @return	Left
		 */
        public int Left { get { return this.X; } }

        /**
		 * @brief	Right
		 * @return	Right
		 */
        public int Right { get { return checked( this.X + this.Width ); } }

        /**
		 * @brief	Get the width of the area of the page documents
		 */
        public int Width { get; internal set; }

        /**
		 * @brief	Get the height of the area of the page documents
		 */
        public int Height { get; internal set; }

        /**
		 * @brief	Get the horizontal position of the area of the page documents
		 */
        public int X { get; internal set; }

        /**
		 * @brief	Get the vertical position of the area of the page documents
		 */
        public int Y { get; internal set; }

        /**
		 * @brief	Get the zoom ratio of the page documents
		 */
        public int Zoom { get; internal set; }

        /**
		 * @brief	Get the angle of the page documents
		 */
        public DtAngle Angle { get; internal set; }

        /**
		 * @brief	Get the page number
		 */
        public int PageNumber { get; internal set; }

        /**
		 * @brief	Get the page ID
		 */
        [System.CLSCompliant(false)]
        public uint StructurePageID { get; internal set; }

        /**
		 * @brief	Get the horizontal position of the margin area available on page documents
		 */
        public int ClipAreaX { get; internal set; }

        /**
		 * @brief	Get the vertical position margin area available on page documents
		 */
        public int ClipAreaY { get; internal set; }

        /**
		 * @brief	Get the width of the margin area available on page documents
		 */
        public int ClipAreaWidth { get; internal set; }

        /**
		 * @brief	Get the height of the margin area available on page documents
		 */
        public int ClipAreaHeight { get; internal set; }

        /**
		 * @brief	Gets the area of the page breaks in page documents
		 */
        public Rectangle DivisionArea { get; internal set; }

        /**
		 * @brief	Acquire the location of the page separately in the page documents
		 */
        public Point DivisionPosition { get; internal set; }

        /**
		 * @brief	Gets the variable IDs of obtaining page documents
		 */
        public IList<string> VariableFieldIdList { get; internal set; }

        /**
		 * @brief	Gets the size of the page documents
		 */
        internal Size DocumentPageSize { get; set; }

        /**
		 * @brief	Gets the tree position
		 */
        internal CDtTreePosition TreePosition { get; set; }

        /**
		 * @brief	Create and return a copy of an object structure
		 * @return	An object that came as a result of the object implementation
		 */
        internal CDtLayout Clone()
        {
            CDtLayout dtLayout = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".Clone", null );
                // Every field is copied over these defaults, so the -1 page number from this
                // constructor does not survive.
                dtLayout = new CDtLayout();
                dtLayout.Width = this.Width;
                dtLayout.Height = this.Height;
                dtLayout.X = this.X;
                dtLayout.Y = this.Y;
                dtLayout.Zoom = this.Zoom;
                dtLayout.Angle = this.Angle;
                dtLayout.PageNumber = this.PageNumber;
                dtLayout.StructurePageID = this.StructurePageID;
                dtLayout.ClipAreaX = this.ClipAreaX;
                dtLayout.ClipAreaY = this.ClipAreaY;
                dtLayout.ClipAreaWidth = this.ClipAreaWidth;
                dtLayout.ClipAreaHeight = this.ClipAreaHeight;
                dtLayout.DocumentPageSize = this.DocumentPageSize;
                dtLayout.DivisionArea = this.DivisionArea;
                dtLayout.DivisionPosition = this.DivisionPosition;
                // A new tree position is built from the chapter and page indexes, so the copy does
                // not share the source's instance.
                dtLayout.TreePosition = new CDtTreePosition( ( (CDtCompositionPlace)this.TreePosition ).ChapterIndex, ( (CDtCompositionPlace)this.TreePosition ).PageIndex );
                // A null source list stays null in the copy. Otherwise a new list holds the same
                // IDs, and adding to one list leaves the other unchanged.
                dtLayout.VariableFieldIdList = null;

                if ( this.VariableFieldIdList != null )
                {
                    dtLayout.VariableFieldIdList = new List<string>();

                    foreach( string Id in this.VariableFieldIdList )
                    {
                        dtLayout.VariableFieldIdList.Add( Id );
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException( e );

                // Rethrown unwrapped after logging, keeping the original type and stack trace.
                throw;
            }
            finally
            {
                // Also runs on failure, and then logs null as the result.
                CDtDefines.LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".Clone", "Return = {0}", dtLayout );
            }

            return dtLayout;
        }
    }
}
