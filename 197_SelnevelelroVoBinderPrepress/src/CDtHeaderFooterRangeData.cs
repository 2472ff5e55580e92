using System.Globalization;
using System;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Prepress
{
    /**
     * @brief		Header/Footer range data
     **/
    internal class  CDtHeaderFooterRangeData
    {
        /**
         * @brief	Position
         */
        public CDtTreePosition      FirstDocumentPagePosition { get; set; }

        /**
         * @brief	Order the files in the book number
         */
        public CDtPrepressPosition  FirstLayoutedPagePosition { get; set; }
        
        /**
         * @brief	Header/Footer range
         */
        public CDtHeaderFooterRange Range { get; set; }
        
        /**
         * @brief	Total page number
         */
        public int                  TotalPage { get; set; }

        /** 
         * @brief	header/footer area
         */
        public CDtHeaderFooterArea  HeaderFooterArea { get; set; }

        /** 
         * @brief	set requirement
         */
        public DtPositionDataConditions Conditions { get; set; }
        
        /**
         * @brief	constructor
         */
        public  CDtHeaderFooterRangeData()
        {
            try
            {
                this.FirstDocumentPagePosition = null;
                this.FirstLayoutedPagePosition = null;
                this.Range      = null;
                this.TotalPage  = 0;
                this.HeaderFooterArea   = null;
                // With no other setting the range applies under DocumentOn, value 0.
                this.Conditions = DtPositionDataConditions.DocumentOn;
            }  

            finally
            {
            }
        }

        /**
         * @brief				compare
         * @param	obj			object
         * @return	bool		true if the ranges are equal
         */
        public override bool Equals(object obj)
        {
            bool rtn = default(bool);
            try
            {
                CDtHeaderFooterRangeData    right = obj as CDtHeaderFooterRangeData;
                if( right != null )
                {
                    // Equality rests on Range alone. TotalPage, both positions, the area and
                    // Conditions are ignored, so two entries with equal ranges match. The object
                    // casts compare references directly and bypass any == operator that
                    // CDtHeaderFooterRange may define.
                    if( (object)this.Range != null )
                    {
                        rtn = ( (object)this.Range ).Equals( right.Range );
                    }
                    else if( ( (object)this.Range == null ) && ( (object)right.Range == null ) )
                    {
                        // Two null ranges are equal; a null range never equals a set one.
                        rtn = true;
                    }
                }
            }  

            finally
            {
            }
            return rtn;
        }
        
        /**
         * @brief				Hash code is widened
         * @return	int			Hash code
         */
        public override int GetHashCode()
        {
            int rtn = default(int);
            try
            {
                rtn = ( (object)this.Range != null ) ? this.Range.GetHashCode() : 0;
            }  

            finally
            {
            }
            return rtn;
        }
        
        /**
         * @brief				Expand the string (for the purpose of confirmation)
         * @return	string		String
         */
        public  override string ToString()
        {
            return string.Format( CultureInfo.CurrentCulture, 
                                  "DocumentPagePosition: {0} LayoutedPagePosition: {1} Range: {2} TotalPage: {3} HeaderFooterArea: {4}　Conditions: {5}", 
                                  FirstDocumentPagePosition, FirstLayoutedPagePosition, Range, TotalPage, HeaderFooterArea, Conditions );
        }
    }
}
