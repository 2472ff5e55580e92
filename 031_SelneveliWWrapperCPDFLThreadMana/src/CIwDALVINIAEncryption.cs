using System;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>
    /// Thread-managed wrapper over one managed encryption object. Unlike the edit classes, it keeps
    /// its own thread and object fields and its own Attach, Detach and access check. Every worker
    /// call follows the same pattern: run on m_thread, log and store any exception, and rethrow it
    /// on the calling thread.
    /// </summary>
    public class CIwDALVINIAEncryption
    {
        /// <summary>
        /// Assigned only by the two-argument constructor. An instance built with the parameterless
        /// constructor has no thread, so every worker call throws InvalidOperationException from
        /// verifyAccessThreadManaged.
        /// </summary>
        private CIwSynchronousThread m_thread;
        /// <summary>
        /// Held by this wrapper between Attach and Detach; null before Attach and after Detach.
        /// </summary>
        private CPDFL.Managed.CIwDALVINIAEncryption m_managedEncryption;

        //************************************************************
        //  5 Aug 09  Create
        //*************************************************************
        /// <summary>
        /// Initializes a new instance of the CIwDALVINIAEncryption without any initial data.
        /// </summary>
        public CIwDALVINIAEncryption()
        {
        }

        //*********************************************************************************
        //    5 Aug 09  Create
        //*********************************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        public CIwDALVINIAEncryption(
            CPDFL.Managed.CIwDALVINIAEncryption i_attachEncryption,
            CIwSynchronousThread i_attachThread)
        {
            try
            {
                // Only the first null argument is reported: a null i_attachEncryption masks a null
                // i_attachThread.
                String errorString = null;
                if (i_attachEncryption == null)
                {
                    errorString = "i_attachEncryption";
                }

                if ((errorString == null) && (i_attachThread == null))
                {
                    errorString = "i_attachThread";
                }

                // Logged before throwing, and nothing is attached when either argument is null.
                if (errorString != null)
                {
                    ArgumentNullException ae = new ArgumentNullException(errorString);
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", ae.Message, ae.InnerException);
                    throw ae;
                }
                // Attach runs before the thread is stored. On a new instance m_managedEncryption
                // is still null, so Attach cannot fail with InvalidOperationException here.
                this.Attach(i_attachEncryption);
                this.m_thread = i_attachThread;

            }
            finally
            {

            }
        }

        /// <summary>  
        /// Return the name of class.  
        /// </summary>
        public override String ToString()
        {
            return this.GetType().FullName;
        }

        //*********************************************************************************
        //    5 Aug 09  Create
        //*********************************************************************************
        /// <summary>
        /// Transfers the specified managed object into this object.
        /// </summary>
        /// <param name="i_attachEncryption">the managed CIwDALVINIAEncryption object to transfer.</param>
        /// <exception cref="InvalidOperationException">Occurs when the encryption object is already attached.</exception>
        public void Attach(Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAEncryption i_attachEncryption)
        {
            // Only one object can be attached at a time. A second Attach without an intervening
            // Detach throws InvalidOperationException, and a null argument throws
            // ArgumentNullException. Both are logged first and leave the current attachment
            // unchanged.
            try
            {
                if (i_attachEncryption != null)
                {
                    if (this.m_managedEncryption == null)
                    {
                        this.m_managedEncryption = i_attachEncryption;
                    }
                    else
                    {
                        InvalidOperationException ioe = new InvalidOperationException();
                        CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", ioe.Message, ioe.InnerException);
                        throw ioe;
                    }
                }
                else
                {
                    ArgumentNullException ae = new ArgumentNullException("i_attachEncryption");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", ae.Message, ae.InnerException);
                    throw ae;
                }
            }
            finally
            {

            }
        }

        //*********************************************************************************
        //    5 Aug 09  Create
        //*********************************************************************************
        /// <summary>
        /// Returns the attached CIwDALVINIAEncryption object.
        /// </summary>
        /// <exception cref="InvalidOperationException">Occurs when the managed object is not attached.</exception>
        public CPDFL.Managed.CIwDALVINIAEncryption Detach()
        {
            // Hands the object back to the caller and clears the field, so a second Detach throws
            // InvalidOperationException. Later worker calls still pass verifyAccessThreadManaged,
            // which checks only the thread. They then fail inside the delegate on the null field,
            // and that exception is logged and passed back like any other.
            CPDFL.Managed.CIwDALVINIAEncryption returnManagedEncryption = null;
            try
            {
                if (this.m_managedEncryption != null)
                {
                    returnManagedEncryption = this.m_managedEncryption;
                    this.m_managedEncryption = null;
                }
                else
                {
                    //Throw Exception
                    InvalidOperationException ioe = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", ioe.Message, ioe.InnerException);
                    throw ioe;
                }
            }
            finally
            {

            }
            return returnManagedEncryption;
        }


        //*********************************************************************************
        //    5 Aug 09  Create
        //*********************************************************************************
        /// <summary>	
        /// Gets the document's permitted operation type.
        /// </summary>	
        /// <return>	
        /// Returns IwPermissionFlag. Other error code indicates an abnormality in acquiring 
        /// information,false if error.
        /// </return>
        public Common.IwPermissionFlag GetPermissionFlag()
        {
            Exception wrapperException = null;
            // IW_RIGHT_PRINTDOC is a real flag value, not an error marker. It is overwritten
            // whenever the managed call returns normally.
            IwPermissionFlag returnValue = IwPermissionFlag.Encryption128Print;
            try
            {
                verifyAccessThreadManaged();
                m_thread.Run(new ExecuteProcedureHandler(() =>
                {

                    try
                    {
                        returnValue = this.m_managedEncryption.GetPermissionFlag();
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));

                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {

            }
            return returnValue;
        }

        //*********************************************************************************
        //    5 Aug 09  Create
        //*********************************************************************************
        /// <summary>	
        /// Gets the encryption level. 
        /// </summary>	
        /// <return>	
        /// Returns the IwEncryptionLevel for the document. -1 if an error occurs.
        /// </return>
        public Common.IwEncryptionLevel GetEncryptionLevel()
        {
            Exception wrapperException = null;
            // C# allows casting -1 to the enum whether or not a member has that value. It is
            // overwritten whenever the managed call returns normally.
            IwEncryptionLevel returnLevel = (IwEncryptionLevel)(-1);
            try
            {
                verifyAccessThreadManaged();
                m_thread.Run(new ExecuteProcedureHandler(() =>
                {

                    try
                    {
                        returnLevel = m_managedEncryption.GetEncryptionLevel();
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));

                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {

            }
            return returnLevel;
        }

        //*********************************************************************************
        //    5 Aug 09  Create5 Aug 09  Create
        //*********************************************************************************
        /// <summary>	
        /// Gets the information that specifies whether to encrypt the text 
        /// or images on a page when the encryption level is IW_ENCRYPT_RC128.
        /// </summary>	
        /// <return>	
        /// Returns the information as IwEncryptionContentsFlag specifies whether to encrypt 
        /// the text or images on a page. -1 if an error occurs.
        /// </return>
        public Common.IwEncryptionContentsFlag GetEncryptionContentsFlag()
        {
            Exception wrapperException = null;
            // Same -1 starting value as in GetEncryptionLevel, overwritten by a normal return of
            // the managed call.
            IwEncryptionContentsFlag returnValue = (IwEncryptionContentsFlag)(-1);
            try
            {
                verifyAccessThreadManaged();
                m_thread.Run(new ExecuteProcedureHandler(() =>
                {

                    try
                    {
                        returnValue = this.m_managedEncryption.GetEncryptionContentsFlag();
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));

                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {

            }
            return returnValue;
        }

        //*********************************************************************************
        //    5 Aug 09  Create
        //*********************************************************************************
        /// <summary>	
        /// Instructs the encryption dictionary to record the permissions. However, certain 
        /// values can only be specified during certain public-key operations.
        /// </summary>
        /// <param name="i_encryptionLevel">specifies the encryption level</param>
        /// <param name="i_permissionValue">specifies the permitted operation type for the document.</param>
        /// <param name="i_encryptionContentsValue">specifies whether to encrypt the text or images 
        /// on a page when the encryption level is IW_ENCRYPT_RC128.</param>
        public void SetPermissions(
            Common.IwEncryptionLevel i_encryptionLevel,
            Common.IwPermissionFlag i_permissionValue,
            Common.IwEncryptionContentsFlag i_encryptionContentsValue)
        {
            Exception wrapperException = null;
            try
            {
                verifyAccessThreadManaged();
                m_thread.Run(new ExecuteProcedureHandler(() =>
                {

                    try
                    {
                        m_managedEncryption.SetPermissions(i_encryptionLevel, i_permissionValue, i_encryptionContentsValue);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));

                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {

            }
        }

        //*********************************************************************************
        //    5 Aug 09  Create5 Aug 09  Create
        //*********************************************************************************
        /// <summary>	
        /// Sets the user password.
        /// </summary>
        /// <param name="i_userPassword">
        ///  specifies the password that the user will use to open the PDF file.
        /// </param>
        /// <exception cref="OverflowException">Occurs if the length of the password exceeds 
        /// the legal digit value. For RC40, the length must be 12 or less, and for RC128, 
        /// the length must be 32 or less.</exception>
        /// <exception cref="InvalidOperationException">Occurs if the user password is specified for 
        /// a document that uses IW_ENCRYPT_PUBKEY-defined public-key encryption.</exception>
        /// <exception cref="ObjectDisposedException">Occurs if the CIwDALVINIAEncryption object has 
        /// been released (by Release).</exception>
        /// <exception cref="ArgumentNullException">Occurs if the PDDoc object has not been opened 
        /// (the Open method has not been executed).</exception>
        /// <exception cref="COMException">Occurs when a non-CLR exception occurs.</exception>
        public void SetUserPassword(String i_userPassword)
        {
            // The exceptions listed above come from the managed call. They are logged on the
            // worker thread and reach the caller through verifyWrapperException.
            Exception wrapperException = null;
            try
            {
                verifyAccessThreadManaged();
                m_thread.Run(new ExecuteProcedureHandler(() =>
                {

                    try
                    {
                        m_managedEncryption.SetUserPassword(i_userPassword);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));

                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {

            }
        }

        //*********************************************************************************
        //    5 Aug 09  Create5 Aug 09  Create
        //*********************************************************************************
        /// <summary>	
        /// Sets the owner password.
        /// </summary>
        /// <param name="i_ownerPassword">
        ///  specifies the password with which the document owner can open the document 
        ///  or set or change the permissions.
        /// </param>
        /// <exception cref="OverflowException">Occurs if the length of the password exceeds 
        /// the legal digit value. For RC40, the length must be 12 or less, and for RC128, 
        /// the length must be 32 or less.</exception>
        /// <exception cref="InvalidOperationException">Occurs if the owner password is specified for 
        /// a document that uses IW_ENCRYPT_PUBKEY-defined public-key encryption.</exception>
        /// <exception cref="ObjectDisposedException">Occurs if the CIwDALVINIAEncryption object has 
        /// been released (by Release).</exception>
        /// <exception cref="ArgumentNullException">Occurs if the PDDoc object has not been opened 
        /// (the Open method has not been executed).</exception>
        /// <exception cref="COMException">Occurs when a non-CLR exception occurs.</exception>
        public void SetOwnerPassword(String i_ownerPassword)
        {
            // As with SetUserPassword, failures surface only as exceptions, logged on the worker
            // thread and raised here.
            Exception wrapperException = null;
            try
            {
                verifyAccessThreadManaged();
                m_thread.Run(new ExecuteProcedureHandler(() =>
                {

                    try
                    {
                        m_managedEncryption.SetOwnerPassword(i_ownerPassword);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));

                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {

            }
        }

        //*********************************************************************************
        //    5 Aug 09  Create5 Aug 09  Create
        //*********************************************************************************
        /// <summary>	
        /// Verifies whether a user password (such as that specified in SetUserPassword) has 
        /// been set in the CIwDALVINIAEncryption object.
        /// </summary>	
        /// <returns>
        /// Returns true if a password is already set, or false otherwise.</returns>
        public bool IsUserPasswordSetUp()
        {
            Exception wrapperException = null;
            // false is only the starting value; a failed call is reported through
            // verifyWrapperException rather than as false.
            bool returnValue = false;
            try
            {
                verifyAccessThreadManaged();
                m_thread.Run(new ExecuteProcedureHandler(() =>
                {

                    try
                    {
                        returnValue = this.m_managedEncryption.IsUserPasswordSetUp();
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));

                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {

            }
            return returnValue;
        }

        //*********************************************************************************
        //    5 Aug 09  Create5 Aug 09  Create
        //*********************************************************************************
        /// <summary>	
        /// Verifies whether an owner password (such as that specified in the SetOwnerPassword) has 
        /// been set in the CIwDALVINIAEncryption object.
        /// </summary>	
        /// <returns>
        /// Returns true if a password is already set, or false otherwise.</returns>
        public bool IsOwnerPasswordSetUp()
        {
            Exception wrapperException = null;
            // false is only the starting value; a failed call is reported through
            // verifyWrapperException rather than as false.
            bool returnValue = false;
            try
            {
                verifyAccessThreadManaged();
                m_thread.Run(new ExecuteProcedureHandler(() =>
                {

                    try
                    {
                        returnValue = this.m_managedEncryption.IsOwnerPasswordSetUp();
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));

                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {

            }
            return returnValue;
        }

        //*********************************************************************************
        //    5 Aug 09  Create5 Aug 09  Create
        //*********************************************************************************
        /// <summary>	
        /// Gets the user's right for a document.
        /// </summary>	
        /// <returns>
        /// Returns the IwAuthority for the object. -1 if an error occurs.
        /// </returns>
        public Common.IwAuthority GetAuthority()
        {
            Exception wrapperException = null;
            // Same -1 starting value as in GetEncryptionLevel, overwritten by a normal return of
            // the managed call.
            IwAuthority returnAuthority = (IwAuthority)(-1);
            try
            {
                verifyAccessThreadManaged();
                m_thread.Run(new ExecuteProcedureHandler(() =>
                {

                    try
                    {
                        returnAuthority = this.m_managedEncryption.GetAuthority();
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));

                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {

            }
            return returnAuthority;
        }

        //*********************************************************************************
        //    5 Aug 09  Create  9 Jun 10  Modified
        //*********************************************************************************
        /// <summary>	
        /// Changes owner authority from user authority, in case of a document with public-key encryption.
        /// </summary>		
        /// <remarks>
        /// Cannot perform this action with a linearlized document (for example, when used within
        /// the Web browser).
        /// </remarks>
        /// <param name="i_ownerPassword">the new owner password.</param>
        public void ChangeOwnerAuthority(String i_ownerPassword)
        {

            // Nothing is returned, so a failure reaches the caller only as the exception raised by
            // verifyWrapperException.
            Exception wrapperException = null;
            try
            {
                verifyAccessThreadManaged();
                m_thread.Run(new ExecuteProcedureHandler(() =>
                {

                    try
                    {
                        m_managedEncryption.ChangeOwnerAuthority(i_ownerPassword);
                    }
                    catch (Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                }));

                //if thread catches  the exception and convert it to CAssertException, rethrow it.
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {

            }
        }

        //*********************************************************************************
        //    8Jun09  Create
        //*********************************************************************************
        /// <summary>
        /// Verifies if access to nonthread managed object is limited to the thread used to create the object.
        /// </summary>
        /// <remarks>Not be executed in other thread 
        /// than the one that has been used to create the CIwDALVINIAEncryption.</remarks>
        private void verifyAccessThreadManaged()
        {
            // Checks only that a worker thread is attached. It does not compare the calling thread
            // with any stored thread, and does not check that an encryption object is attached.
            if (this.m_thread == null)
            {
                InvalidOperationException ioe = new InvalidOperationException();
                CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", ioe.Message, ioe.InnerException);
                throw ioe;
            }
        }
    }
}
