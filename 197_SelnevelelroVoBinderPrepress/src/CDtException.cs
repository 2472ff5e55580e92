using System;
using System.Globalization;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Binder.Prepress
{
    /**
     * @brief		Exception class for the DtPrepress
     **/
    [Serializable]
    /**
     * @brief		Error in setting the document plan
     */
    [System.CLSCompliant(false)]
    public class CDtPrepressCreationException : CIwException
    {
        /**
         * @brief	consructor
         */
        public CDtPrepressCreationException() : base( string.Empty , "BPP" , 1 )
        {
        }
        
        /**
         * @brief	consructor
         * @param	i_message			messgae
         */ 
        public CDtPrepressCreationException( string i_message ) : base( i_message , "BPP" , 1 )
        {
        }
        
        /**
         * @brief	consructor
         * @param	i_message			messgae
         * @param	i_innerException	exception
         */ 
        public CDtPrepressCreationException( string i_messgae , Exception i_innerException ) : base( i_messgae , i_innerException , "BPP" , 1 )
        {
        }
        
        /**
         * @brief	String Gets the implementation
         * @return	String implementation
         */
        public override string ToString()
        {
            // Every constructor passes category "BPP" with code 1, which separates this error from
            // CDtLayoutCreationException with code 4. The text here only adds a prefix to the base
            // string.
            return string.Format( CultureInfo.CurrentCulture, "Base : {0}", base.ToString() );
        }
    }
    
    /**
     * @brief		Exception class for the DtPrepress
     **/
    [Serializable]
    
    
    /**
     * @brief		Error at layout creation
     */
    [System.CLSCompliant(false)]
    public class CDtLayoutCreationException : CIwException
    {
        /**
         * @brief	consructor
         */
        public CDtLayoutCreationException() : base( string.Empty, "BPP", 4 )
        {
        }

        /**
         * @brief	constructor
         * @param	i_message			message
         */ 
        public CDtLayoutCreationException( string i_message ) : base( i_message , "BPP", 4 )
        {
        }
        
        /**
         * @brief	constructor
         * @param	i_message			message
         * @param	i_innerException	exception
         */ 
        public CDtLayoutCreationException( string i_messgae , Exception i_innerException ) : base( i_messgae, i_innerException , "BPP" , 4 )
        {
        }
        
        /**
         * @brief	String Gets the implementation
         * @return	String implementation
         */
        public  override string  ToString()
        {
            // Built like CDtPrepressCreationException, but every constructor passes code 4 instead
            // of 1.
            return string.Format( CultureInfo.CurrentCulture , "Base : {0}" , base.ToString() );
        }
    }
}
