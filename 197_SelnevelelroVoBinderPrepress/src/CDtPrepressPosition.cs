using System;
using System.Globalization;
using System.Security;
using Selnevel.iW.Common.Exception;
#pragma warning disable CA1062
#pragma warning disable CA2229

namespace Selnevel.elroVo.Binder.Prepress
{
    /** 
     * @brief		Position class of the layout pages of the DT.
     * Instances become a key of Dictionary collection.
     **/
    public class CDtPrepressPosition
    {
        /** 
         * @brief	Class Name used in LOG 
         */
#pragma warning disable IDE1006
        private const string LOG_CLASS_NAME = "CDtPrepressPosition";
#pragma warning restore IDE1006

        /// Initial value which does not exist
        public const int INVALID_INDEX = -1;
        ///  static constant of a position object that value is invalid
        private static readonly CDtPrepressPosition s_invalidPosition = new CDtPrepressPosition( -1 , -1 );

        /** 
         * @brief	Whether did not undergo an initial value by the document manuscript number and imposition position
         */
        public bool IsInvalid
        {
            get
            {
                // Invalid only when both indexes equal -1, the values of s_invalidPosition. A
                // position with just one index at -1 does not count as invalid.
                return ( ( PrepressIndex == s_invalidPosition.PrepressIndex ) && ( LayoutedPageIndex == s_invalidPosition.LayoutedPageIndex ) );
            }
        }
        
        /** 
         * @brief	Document manuscript number
         */
        public int PrepressIndex { get; set; }
        
        /** 
         * @brief	imposition position
         */
        public int LayoutedPageIndex { get; set; }
        
        /** 
         * @brief	Constructor
         */
        public CDtPrepressPosition()   
        {
            try
            {
                // The parameterless constructor gives the invalid position, so IsInvalid stays
                // true until both indexes are set.
                this.PrepressIndex = INVALID_INDEX;
                this.LayoutedPageIndex = INVALID_INDEX;
            }  

            finally
            {
            }
        }
        
        /** 
         * @brief	Constructors
         * @param	i_prepressIndex				Document planned number
         * @param	i_layoutedPageIndex			Order the files in the book number
         */
        public CDtPrepressPosition( int i_prepressIndex, int i_layoutedPageIndex )    
        {
            try
            {
                this.PrepressIndex = i_prepressIndex;
                this.LayoutedPageIndex = i_layoutedPageIndex;
            }  

            finally
            {
            }
        }
        /** 
         * @brief	String Gets the implementation
         * @return	String implementation
         */
        public override string ToString()
        {
            return string.Format( CultureInfo.CurrentCulture, "Base: {0} PrepressIndex: {1} LayoutedPageIndex: {2} IsInvalid: {3}" , base.ToString() , this.PrepressIndex , this.LayoutedPageIndex , this.IsInvalid );
        }
        
        /** 
         * @brief				Hash code is widened
         * @return	int		Hash code
         */
        public override int GetHashCode()
        {
            int rtn = default(int);
            try
            {
                // An int's hash code is its own value, so (1,2) and (2,1) both hash to 3 and any
                // (n,n) hashes to 0; Equals still tells them apart. Instances serve as dictionary
                // keys and both indexes are settable, so changing either index of a stored key
                // leaves it unreachable.
                rtn = ( this.PrepressIndex.GetHashCode() ^ this.LayoutedPageIndex.GetHashCode() );
            }  

            finally
            {
            }

            return rtn;
        }
        
        /** 
         * @brief				Object object widened
         * @return	bool		true if the positions are equal
         */
        public override bool Equals( object obj )
        {
            bool rtn = default(bool);
            try
            {
                CDtPrepressPosition position;
                position = obj as CDtPrepressPosition;
                // A null argument, or an object of another type, becomes null here and so compares
                // unequal.
                rtn = Equals( position );
            }  

            finally
            {
            }

            return rtn;
        }
        
        /** 
         * @brief					Class object widened
         * @return	bool			true if the positions are equal
         */
        public bool Equals( CDtPrepressPosition i_position )
        {
            bool rtn = default(bool);
            try
            {
                // A null position stays unequal; otherwise both indexes must match.
                if ( i_position != null ) 
                {
                    rtn  = true;
                }
                
                if ( rtn == true ) 
                {
                    rtn  = this.PrepressIndex.Equals( i_position.PrepressIndex );
                }

                if ( rtn == true ) 
                {
                    rtn  = this.LayoutedPageIndex.Equals( i_position.LayoutedPageIndex );
                }
            }  

            finally
            {
            }

            return rtn;
        }
       
        /** 
         * @brief					Compare two objects
         * @param	i_x				Class object
         * @param	i_y				Class object
         * @return	int				Group comparison result
         */
        public static int Compare( object i_x, object i_y )
        {
            int rtn = default(int);
            try
            {
                CDtPrepressPosition one = i_x as CDtPrepressPosition;
                CDtPrepressPosition two = i_y as CDtPrepressPosition;
            
                // Orders by PrepressIndex first and LayoutedPageIndex second, so (1,9) sorts
                // before (2,0).
                if ((one != null) && (two != null))
                {
                    if (one.PrepressIndex < two.PrepressIndex)
                    {
                        rtn = -1;
                    }
                    else if (one.PrepressIndex > two.PrepressIndex)
                    {
                        rtn = 1;
                    }
                    else
                    {
                        if ( one.LayoutedPageIndex < two.LayoutedPageIndex )
                        {
                            rtn = -1;
                        }
                        else if ( one.LayoutedPageIndex > two.LayoutedPageIndex )
                        {
                            rtn = 1;
                        }
                        else
                        {
                            rtn = 0;
                        }
                    }
                }
                else
                {
                    // Arguments that are null or not positions count as null. Two of them compare
                    // equal, and any position sorts before them.
                    if (one == null && two == null)
                    {
                        rtn = 0;
                    }
                    else
                    {
                        if (one != null)
                        {
                            rtn = -1;
                        }

                        if (two != null)
                        {
                            rtn = 1;
                        }
                    }
                }
            }  

            finally
            {
            }

            return rtn;
        }
        
        /** 
         * @brief					Compare with another position
         * @param	other			Item to be compared
         * @return	int				Group comparison result
         */
        public int  CompareTo( CDtPrepressPosition other )
        {
            int rtn = default(int);

            try
            {
                CDtDefines.LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".CompareTo" , "Argument1 = {0}" , other );
                
                rtn = CDtPrepressPosition.Compare( this , other );
            }
            catch(System.OutOfMemoryException e)
            {
                CDtDefines.LOGGER.LogErrorException( e );
                
                // Out-of-memory is rethrown unchanged. Every other failure is logged and wrapped
                // in a CIwException that carries this method's name.
                throw  ;
            }
            catch(System.Exception e)
            {
                CDtDefines.LOGGER.LogErrorException( e );
                
                throw new CIwException( LOG_CLASS_NAME + ".CompareTo" , e );
            }

            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".CompareTo" , "Return = {0}" , rtn );
            }

            return rtn;
        }

        /** 
         * @brief				Create and return a copy of an object structure
         * @return	Copy of this object
         */
        public CDtPrepressPosition   Clone()
        {
            CDtPrepressPosition rtn = null;
            try
            {

                // The copy shares no state with this instance, so it can be changed without
                // altering a position held as a key.
                rtn = new CDtPrepressPosition( this.PrepressIndex , this.LayoutedPageIndex );
            }  

            finally
            {
            }

            return rtn ;
        }
    }
}
