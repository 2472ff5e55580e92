using System;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;


namespace Selnevel.iW.Wrapper.CPDFL.Managed
{

    /// <summary>
    /// Manages the ICNPLStrikeOutAnnotation functionality.
    /// Provides methods and properties to implement required StrikeOutAnnotation.
    ///<br></br>
    /// ICNPLStrikeOutAnnotation should not be specified at destructor.
    /// ICNPLStrikeOutAnnotation will be releazed by CIwDALVINIADocument method. 
    /// </summary>
	public class CIwDALVINIAStrikeOutAnnotation : CIwDALVINIAAnnotation
	{

        /*-----------*/
        /* Variables */
        /*-----------*/
        internal static CIwLogger s_logger = CIwLogManager.GetLogger( "PDM" );        // Logger object
        /*------------------------*/
        /* Function - Constructor */
        /*------------------------*/
        /// <summary>
        /// Constructor. Set the unmanaged instance to member variable.
        /// </summary>
        /// <param name="_poDALVINIAStrikeOutAnnotation"><see cref="DALVINIA.ICNPLStrikeOutAnnotation">DALVINIA.ICNPLStrikeOutAnnotation</see>  Argument not validated. ( Pointer )</param>
		public unsafe CIwDALVINIAStrikeOutAnnotation(DALVINIA.ICNPLStrikeOutAnnotation* _poDALVINIAStrikeOutAnnotation)
        {
            // The same name is used for the start and end entries so they can be paired in the
            // log.
            string FUNCTION_NAME = "CIwDALVINIAStrikeOutAnnotation.CIwDALVINIAStrikeOutAnnotation";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);

                // The inherited field starts null, so only a null argument makes this fail, with
                // ArgumentNullException.
                Attach( _poDALVINIAStrikeOutAnnotation );
            }
            catch (System.ArgumentNullException exception)
            {
                throw exception;
            }
            catch (System.Exception exception)
            {
                throw exception;
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Constructor. The unmanaged instance will be set using the method Attach.
        /// </summary>
        public CIwDALVINIAStrikeOutAnnotation()
        {
            // This leaves the inherited pointer null until Attach is called.
            string FUNCTION_NAME = "CIwDALVINIAStrikeOutAnnotation.CIwDALVINIAStrikeOutAnnotation";
            s_logger.LogFunctionStart(FUNCTION_NAME);

            s_logger.LogFunctionEnd(FUNCTION_NAME);
        }
        /// <summary>
        /// Overrides the Object.ToString() method.
        /// <para>Return the character string that indicates the class name.</para>
        /// </summary>
        /// <returns>string - Class name</returns>
        public override string ToString()
        {
            return typeof(CIwDALVINIAStrikeOutAnnotation).FullName;
        }

        /*---------*/
        /* Method  */
        /*---------*/
        /// <summary>
        /// Attach the unmanaged instance to member variable.
        /// </summary>
        /// <param name="_poDALVINIAStrikeOutAnnotation"> <see cref="DALVINIA.ICNPLStrikeOutAnnotation">DALVINIA.ICNPLStrikeOutAnnotation</see> Argument not validated. ( Pointer )  </param>
        /// <exception cref="System.InvalidOperationException">
        /// Ignore error.
        /// </exception>
		public unsafe void Attach(DALVINIA.ICNPLStrikeOutAnnotation* _poDALVINIAStrikeOutAnnotation)
        {
            string FUNCTION_NAME = "CIwDALVINIAStrikeOutAnnotation.Attach";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);

                if (_poDALVINIAStrikeOutAnnotation != null)
                {
                    // The check is on the field inherited from CIwDALVINIAAnnotation. A pointer set
                    // through the base class therefore also blocks this Attach with
                    // InvalidOperationException.
                    if (m_poDALVINIAAnnotation == null)
                    {
                        // The pointer is kept under the base pointer type so base class members
                        // see it; Detach casts it back.
                        m_poDALVINIAAnnotation = (DALVINIA.ICNPLAnnotation*)_poDALVINIAStrikeOutAnnotation;
                    }
                    else
                    {
                        // already attatched
                        throw new InvalidOperationException();
                    }
                }
                else
                {
                    throw new ArgumentNullException( "_poDALVINIAStrikeOutAnnotation" );
                }
            }
            catch (System.Exception exception)
            {
                throw exception;
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Release the unmanaged instance attached to member variable.
        /// </summary>
        /// <returns>
        /// <para> <see cref="DALVINIA.ICNPLStrikeOutAnnotation">DALVINIA.ICNPLStrikeOutAnnotation</see>.</para>
        /// <para>Returns released unmanaged instance as pointer.</para>
        /// </returns>
        /// <exception cref="System.InvalidOperationException">
        /// Ignore error.
        /// </exception>
		public unsafe DALVINIA.ICNPLStrikeOutAnnotation* Detach()
        {
            DALVINIA.ICNPLStrikeOutAnnotation* result = null;
            string FUNCTION_NAME = "CIwDALVINIAStrikeOutAnnotation.Detach";
            try
            {
                s_logger.LogFunctionStart(FUNCTION_NAME);

                // With nothing attached, Detach throws InvalidOperationException rather than
                // returning null.
                if (m_poDALVINIAAnnotation != null)
                {
                    // The cast back assumes the stored pointer came from this class's Attach.
                    // Clearing the field detaches it for the base class as well, and the native
                    // object is not released here.
                    result = (DALVINIA.ICNPLStrikeOutAnnotation*)m_poDALVINIAAnnotation;
                    m_poDALVINIAAnnotation = null;
                }
                else
                {
                    // not attatched
                    throw new InvalidOperationException();
                }
            }
            catch (System.Exception exception)
            {
                throw exception;
            }
            finally
            {
                s_logger.LogFunctionEnd(FUNCTION_NAME);
            }
            return result;
		}
        #region Markup

        /// <summary>
        /// Gets the quads the annotation marks.
        /// </summary>
        /// <returns>The quads.</returns>
        public unsafe CIwDQuad[] GetQuadPoints()
        {
            const string mname = "CIwDALVINIAStrikeOutAnnotation.GetQuadPoints";
            CIwDQuad[] result = null;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int[] quads;
                uint detailedErrorCode;
                ushort errorCode = ((DALVINIA.ICNPLStrikeOutAnnotation*)m_poDALVINIAAnnotation)->GetQuadPoints(out quads, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                result = CIwDALVINIAConvert.ToQuads(quads);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", (object)result);
            }
            return result;
        }

        #endregion Markup

	}
}
