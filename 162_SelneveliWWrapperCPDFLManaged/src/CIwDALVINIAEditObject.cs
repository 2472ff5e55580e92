using System;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    /// <summary>
    /// The base class of object classes for editing like drawing objects and link information.
    /// </summary>
    /// <remarks>
    /// <para>You cannot create a new object of this class. This class is inherited by the following seven classes:
    /// <list type="bullet">
    /// <item><see cref="CIwDALVINIAEditLine"/></item>
    /// <item><see cref="CIwDALVINIAEditRect"/></item>
    /// <item><see cref="CIwDALVINIAEditEllipse"/></item>
    /// <item><see cref="CIwDALVINIAEditImage"/></item>
    /// <item><see cref="CIwDALVINIAEditText"/></item>
    /// <item><see cref="CIwDALVINIAEditFragment"/></item>
    /// <item><see cref="CIwDALVINIAEditTextImage"/></item>
    /// </list>
    /// </para>
    /// <para>
    /// This class can be inherited by only the above-mentioned classes. 
    /// Therefore, do not define a new class that inherits this class. If you want to create, obtain, and delete an
    /// object, operate the <see cref="CIwDALVINIAEditObjectShelf"/> object tied in the PDF page as a document <see cref="CIwDALVINIADocument"/>
    /// object <see cref="CIwDALVINIAContentsEditor"/>.
    /// </para>
    /// </remarks>  
    public class CIwDALVINIAEditObject
    {
        #region internal member variable

        /// <summary>
        /// Internal, so derived classes in this assembly can read it. Zero means nothing is
        /// attached.
        /// </summary>
        internal IntPtr m_dalviniaEditObject;

        /// <summary>
        /// Derived classes declare their own s_logger, which hides this one inside their own code.
        /// </summary>
        internal static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        #endregion

        #region public constructor and destructor

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        /// <remarks>
        /// This constructor is internally used in the related classes of this product.
        /// You cannot use it from customer source code.
        /// </remarks>   
        public CIwDALVINIAEditObject(IntPtr i_dalviniaEditObject)
        {
            // Reset before Attach, which refuses a non-zero field.
            m_dalviniaEditObject = IntPtr.Zero;
            String funcName = null;
            Exception exception = null;
            ArgumentNullException nullException = null;
            try
            {
                funcName = "CIwDALVINIAEditObject.CIwDALVINIAEditObject";//(CIwDALVINIAEditObject of 'CIwDALVINIAEditObject')

                s_logger.LogFunctionStart(funcName, null, null);
                // Attach is not virtual, so this always runs the base version, even while
                // constructing a derived class.
                Attach(i_dalviniaEditObject);
            }
            catch (ArgumentNullException e)
            {
                nullException = e;
                throw nullException;
            }
            catch (Exception e)
            {
                exception = e;
                throw exception;
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Constructor</para>
        /// </summary>
        /// <remarks>
        /// This constructor is internally used in the related classes of this product.
        /// You cannot use it from customer source code.
        /// </remarks>   
        public CIwDALVINIAEditObject()
        {
            // Nothing is attached. Detach and verifyAccessUnmanagedInstance throw until Attach is
            // called.
            m_dalviniaEditObject = IntPtr.Zero;
            String funcName = null;

            funcName = "CIwDALVINIAEditObject.CIwDALVINIAEditObject";

            s_logger.LogFunctionStart(funcName, null, null);

            s_logger.LogFunctionEnd(funcName, null, null);
        }

        #endregion

        #region public method

        /// <summary>
        /// <para>Acquires an unmanaged instance of the ICNPLEditObject interface.</para>
        /// </summary>
        /// <remarks>
        /// This method is internally used in the related classes of this product, and is not supposed
        /// to be called from the customer source code.
        /// </remarks>
        /// <exception cref="InvalidOperationException">
        /// This exception occurs if an instance of ICNPLEditObject already exists in this object.
        /// </exception>
        public void Attach(IntPtr i_attachEditObject)
        {
            String funcName = null;
            Exception exception = null;
            ArgumentNullException nullException = null;
            InvalidOperationException invalidOperationException = null;
            try
            {
                funcName = "CIwDALVINIAEditObject.Attach";//('Attach' of 'CIwDALVINIAEditObject')
                s_logger.LogFunctionStart(funcName, null, null);

                // A zero argument throws ArgumentNullException. An occupied field throws
                // InvalidOperationException and keeps the existing pointer.
                if (IntPtr.Zero != i_attachEditObject)
                {
                    if (IntPtr.Zero == m_dalviniaEditObject)
                    {
                        m_dalviniaEditObject = i_attachEditObject;
                    }
                    else
                    {
                        invalidOperationException = new InvalidOperationException();
                        throw invalidOperationException;
                    }
                }
                else
                {
                    nullException = new ArgumentNullException("i_attachEditObject");
                    throw nullException;
                }
            }
            catch (Exception e)
            {
                exception = e;
                throw exception;
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
        }

        /// <summary>
        /// <para>Releases the unmanaged instance of the ICNPLEditObject interface.</para>
        /// </summary>
        /// <remarks>
        /// This method is internally used in the related classes of this product, and is not supposed
        /// to be called from the customer source code.
        /// </remarks>
        /// <returns>An unmanaged instance of the ICNPLEditObject interface.</returns>  
        public IntPtr Detach()
        {
            String funcName = null;
            IntPtr dalviniaEditObject = IntPtr.Zero;
            Exception exception = null;
            InvalidOperationException invalidOperationException = null;

            try
            {

                funcName = "CIwDALVINIAEditObject.Detach";

                s_logger.LogFunctionStart(funcName, null, null);
                // With nothing attached, Detach throws InvalidOperationException rather than
                // returning zero.
                if (IntPtr.Zero != m_dalviniaEditObject)
                {
                    dalviniaEditObject = m_dalviniaEditObject;
                    // Clearing the field passes ownership of the pointer to the caller.
                    m_dalviniaEditObject = IntPtr.Zero;
                }
                else
                {
                    invalidOperationException = new InvalidOperationException();
                    throw invalidOperationException;
                }
                
            }
            catch (Exception e)    
            {
                exception = e;
                throw exception;
            }
            finally
            {
                s_logger.LogFunctionEnd(funcName, null, null);
            }
            IntPtr _retValue = dalviniaEditObject;
            return _retValue;
        }


        #endregion

        #region private method

        /// <summary>
        /// Throws InvalidOperationException while no edit object pointer is attached.
        /// </summary>
        private void verifyAccessUnmanagedInstance()
        {
            Exception exception = null;
            InvalidOperationException invalidOperationException = null;

            try
            {
                if (IntPtr.Zero == m_dalviniaEditObject)
                {
                    invalidOperationException = new InvalidOperationException();
                    throw invalidOperationException;
                }
            }
            catch (Exception e)
            {
                exception = e;
                throw exception;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Always throws CIwAPIException. Both handlers only rethrow.
        /// </summary>
        private static void throwDalviniaError(UInt16 i_errorCode, UInt32 i_detailedErrorCode)
        {
            Exception exception = null;
            ArgumentNullException argumentException = null;
            try
            {
                IwErrorCode mwErrorCode = (IwErrorCode)i_errorCode;
                throw new CIwAPIException(mwErrorCode, i_detailedErrorCode);
            }
            catch (ArgumentNullException e)
            {
                argumentException = e;
                throw argumentException;
            }
            catch (Exception e)
            {
                exception = e;
                throw exception;
            }
            finally
            {
            }
        }


        #endregion
    }
}
