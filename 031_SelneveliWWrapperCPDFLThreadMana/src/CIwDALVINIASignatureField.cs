/*
 * Wraps a managed signature field so that each query or signing call runs as a delegate through a
 * shared CIwSynchronousThread, with results and exceptions carried back to the caller. The field
 * is bound through the constructor or Attach and released by Detach, one field at a time. Each
 * operation checks that a thread is set and calls the managed field inside the delegate. It stores
 * the return value and any exception in captured locals and checks the exception after Run
 * returns. Only after that check does it copy ref values back to the caller.
 */
using System;
using Cnt = Selnevel.iW.Wrapper.CPDFL.Common;
using CMgd = Selnevel.iW.Wrapper.CPDFL.Managed;
namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
  public class CIwDALVINIASignatureField
  {
    /// <summary>
    /// The attached managed field, null before Attach and after Detach. A call made while it is
    /// null fails inside the delegate with a NullReferenceException, which is logged and captured.
    /// </summary>
    private CMgd.CIwDALVINIASignatureField m_managedSignatureField;
    private CIwSynchronousThread m_thread;
    /// <summary>
    /// Leaves the thread null, so every operation on such an instance throws
    /// InvalidOperationException from verifyAccessThreadManaged.
    /// </summary>
    internal CIwDALVINIASignatureField()
    {
    }

    public CIwDALVINIASignatureField(CMgd.CIwDALVINIASignatureField i_attachSignatureField, CIwSynchronousThread i_attachThread)
    {
      try
      {
        // Arguments are validated before Attach runs, so a failed call stores nothing. On a new
        // instance, Attach cannot reach its already-attached check.
        if (i_attachSignatureField == null)
        {
          ArgumentNullException exception = new ArgumentNullException("i_attachSignatureField");
          CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
          throw exception;
        }

        if (i_attachThread == null)
        {
          ArgumentNullException exception = new ArgumentNullException("i_attachThread");
          CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
          throw exception;
        }

        Attach(i_attachSignatureField);
        m_thread = i_attachThread;
      }
      finally
      {
      }
    }

    public override string ToString()
    {
      return this.GetType().FullName;
    }

    public void Attach(CMgd.CIwDALVINIASignatureField i_attachSignatureField)
    {
      try
      {
        if (i_attachSignatureField == null)
        {
          ArgumentNullException exception = new ArgumentNullException("i_attachSignatureField");
          CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
          throw exception;
        }

        // A bound field is never replaced; Detach it first, otherwise this throws.
        if (m_managedSignatureField != null)
        {
          InvalidOperationException serr = new InvalidOperationException();
          CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", serr.Message, serr.InnerException);
          throw serr;
        }

        m_managedSignatureField = i_attachSignatureField;
      }
      finally
      {
      }
    }

    /// <summary>
    /// Returns the bound field and clears it, handing ownership back to the caller. Calling it
    /// again without a new Attach throws InvalidOperationException.
    /// </summary>
    public CMgd.CIwDALVINIASignatureField Detach()
    {
      CMgd.CIwDALVINIASignatureField retVal = null;
      try
      {
        if (m_managedSignatureField == null)
        {
          InvalidOperationException serr = new InvalidOperationException();
          CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", serr.Message, serr.InnerException);
          throw serr;
        }

        retVal = m_managedSignatureField;
        m_managedSignatureField = null;
      }
      finally
      {
      }
      return retVal;
    }

    public void Verify(ref Cnt.IwValidState o_validState)
    {
      Exception wrapperException = null;
      // Ref parameters cannot be captured by an anonymous method. The incoming value is therefore
      // copied to a local, passed by ref to the managed call inside the delegate, and copied out
      // afterwards.
      Cnt.IwValidState validState = o_validState;
      try
      {
        this.verifyAccessThreadManaged();
        // The captured locals are read right after Run returns, so the code relies on the delegate
        // having completed by then.
        m_thread.Run(
          delegate()
          {
            try
            {
              m_managedSignatureField.Verify(ref validState);
            }
            catch (Exception exe)
            {
              // The exception is logged and stored rather than rethrown inside the delegate; it is
              // examined on the calling side after Run.
              CIwDefines.LOGGER.LogErrorException(exe);
              wrapperException = exe;
            }
          }
        );
        CIwCommon.verifyWrapperException(wrapperException);
        // Copied back only after the exception check, so if that check throws, the caller keeps
        // its original value.
        o_validState = validState;
      }
      finally
      {
      }
    }

    public bool Sign(Cnt.CIwSignatureInfo i_signatureInfo, string i_filePath)
    {
      Exception wrapperException = null;
      // Defaults to false. If the managed Sign throws, the flag stays false and the captured
      // exception is checked before anything is returned.
      bool returnSign = false;
      try
      {
        verifyAccessThreadManaged();
        m_thread.Run(
          delegate()
          {
            try
            {
              // The signature info and file path are passed through unchanged; no checks on them
              // are made at this level.
              returnSign = m_managedSignatureField.Sign(i_signatureInfo, i_filePath);
            }
            catch (Exception exe)
            {
              CIwDefines.LOGGER.LogErrorException(exe);
              wrapperException = exe;
            }
          }
        );
        CIwCommon.verifyWrapperException(wrapperException);
      }
      finally
      {
      }
      return returnSign;
    }

    /// <summary>
    /// Two results come back: the managed call's bool return value and the visibility written
    /// through the ref argument. Each is captured in its own local.
    /// </summary>
    public bool IsVisible(ref bool o_isVisible)
    {
      Exception wrapperException = null;
      bool returnIsVisible = false;
      bool isVisible = o_isVisible;
      try
      {
        this.verifyAccessThreadManaged();
        m_thread.Run(
          delegate()
          {
            try
            {
              returnIsVisible = m_managedSignatureField.IsVisible(ref isVisible);
            }
            catch (Exception exe)
            {
              CIwDefines.LOGGER.LogErrorException(exe);
              wrapperException = exe;
            }
          }
        );
        CIwCommon.verifyWrapperException(wrapperException);
        o_isVisible = isVisible;
      }
      finally
      {
      }
      return returnIsVisible;
    }

    public bool GetValidState(ref Cnt.IwValidState o_validState)
    {
      Exception wrapperException = null;
      bool returnGetValidState = false;
      // Uses the same copy-in, copy-out handling as Verify, and also returns the managed call's
      // bool result.
      Cnt.IwValidState validState = o_validState;
      try
      {
        this.verifyAccessThreadManaged();
        m_thread.Run(
          delegate()
          {
            try
            {
              returnGetValidState = m_managedSignatureField.GetValidState(ref validState);
            }
            catch (Exception exe)
            {
              CIwDefines.LOGGER.LogErrorException(exe);
              wrapperException = exe;
            }
          }
        );
        CIwCommon.verifyWrapperException(wrapperException);
        o_validState = validState;
      }
      finally
      {
      }
      return returnGetValidState;
    }

    public string GetSigningMethod()
    {
      Exception wrapperException = null;
      // The string getters below follow this same pattern: each starts from null and returns
      // whatever the managed call produced.
      string returnGetSigningMethod = null;
      try
      {
        verifyAccessThreadManaged();
        m_thread.Run(
          delegate()
          {
            try
            {
              returnGetSigningMethod = m_managedSignatureField.GetSigningMethod();
            }
            catch (Exception exe)
            {
              CIwDefines.LOGGER.LogErrorException(exe);
              wrapperException = exe;
            }
          }
        );
        CIwCommon.verifyWrapperException(wrapperException);
      }
      finally
      {
      }
      return returnGetSigningMethod;
    }

    public void GetCertificate(string i_certificateFile, ref Cnt.IwCertificateType o_certificateType)
    {
      Exception wrapperException = null;
      // The certificate type is copied in and out around the delegate like the other ref
      // arguments; the certificate file path is only passed through.
      Cnt.IwCertificateType certificationType = o_certificateType;
      try
      {
        this.verifyAccessThreadManaged();
        m_thread.Run(
          delegate()
          {
            try
            {
              m_managedSignatureField.GetCertificate(i_certificateFile, ref certificationType);
            }
            catch (Exception exe)
            {
              CIwDefines.LOGGER.LogErrorException(exe);
              wrapperException = exe;
            }
          }
        );
        CIwCommon.verifyWrapperException(wrapperException);
        o_certificateType = certificationType;
      }
      finally
      {
      }
    }

    public string GetName()
    {
      Exception wrapperException = null;
      string returnGetName = null;
      try
      {
        verifyAccessThreadManaged();
        m_thread.Run(
          delegate()
          {
            try
            {
              returnGetName = m_managedSignatureField.GetName();
            }
            catch (Exception exe)
            {
              CIwDefines.LOGGER.LogErrorException(exe);
              wrapperException = exe;
            }
          }
        );
        CIwCommon.verifyWrapperException(wrapperException);
      }
      finally
      {
      }
      return returnGetName;
    }

    public string GetReason()
    {
      Exception wrapperException = null;
      string returnGetReason = null;
      try
      {
        verifyAccessThreadManaged();
        m_thread.Run(
          delegate()
          {
            try
            {
              returnGetReason = m_managedSignatureField.GetReason();
            }
            catch (Exception exe)
            {
              CIwDefines.LOGGER.LogErrorException(exe);
              wrapperException = exe;
            }
          }
        );
        CIwCommon.verifyWrapperException(wrapperException);
      }
      finally
      {
      }
      return returnGetReason;
    }

    public string GetLocation()
    {
      Exception wrapperException = null;
      string returnGetLocation = null;
      try
      {
        verifyAccessThreadManaged();
        m_thread.Run(
          delegate()
          {
            try
            {
              returnGetLocation = m_managedSignatureField.GetLocation();
            }
            catch (Exception exe)
            {
              CIwDefines.LOGGER.LogErrorException(exe);
              wrapperException = exe;
            }
          }
        );
        CIwCommon.verifyWrapperException(wrapperException);
      }
      finally
      {
      }
      return returnGetLocation;
    }

    public string GetContactInfo()
    {
      Exception wrapperException = null;
      string returnGetContactInfo = null;
      try
      {
        verifyAccessThreadManaged();
        m_thread.Run(
          delegate()
          {
            try
            {
              returnGetContactInfo = m_managedSignatureField.GetContactInfo();
            }
            catch (Exception exe)
            {
              CIwDefines.LOGGER.LogErrorException(exe);
              wrapperException = exe;
            }
          }
        );
        CIwCommon.verifyWrapperException(wrapperException);
      }
      finally
      {
      }
      return returnGetContactInfo;
    }

    public bool GetDate(ref Cnt.CIwDate o_date)
    {
      Exception wrapperException = null;
      bool returnGetDate = false;
      // The date reference is copied into a local and back, so the caller receives whatever
      // reference the managed GetDate leaves in it.
      Cnt.CIwDate date = o_date;
      try
      {
        this.verifyAccessThreadManaged();
        m_thread.Run(
          delegate()
          {
            try
            {
              returnGetDate = m_managedSignatureField.GetDate(ref date);
            }
            catch (Exception exe)
            {
              CIwDefines.LOGGER.LogErrorException(exe);
              wrapperException = exe;
            }
          }
        );
        CIwCommon.verifyWrapperException(wrapperException);
        o_date = date;
      }
      finally
      {
      }
      return returnGetDate;
    }

    public string GetLogo(string i_destinationFolderPath, string i_prefix)
    {
      Exception wrapperException = null;
      string returnGetLogo = null;
      try
      {
        verifyAccessThreadManaged();
        m_thread.Run(
          delegate()
          {
            try
            {
              // The destination folder and prefix go straight to the managed field, and its
              // returned string is handed back unchanged.
              returnGetLogo = m_managedSignatureField.GetLogo(i_destinationFolderPath, i_prefix);
            }
            catch (Exception exe)
            {
              CIwDefines.LOGGER.LogErrorException(exe);
              wrapperException = exe;
            }
          }
        );
        CIwCommon.verifyWrapperException(wrapperException);
      }
      finally
      {
      }
      return returnGetLogo;
    }

    /// <summary>
    /// Only the thread is checked here; whether a managed field is attached is not.
    /// </summary>
    private void verifyAccessThreadManaged()
    {
      if (this.m_thread == null)
      {
        InvalidOperationException serr = new InvalidOperationException();
        CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", serr.Message, serr.InnerException);
        throw serr;
      }
    }
  }
}
