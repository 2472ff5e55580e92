/*
 * Thread-managed wrapper for a stamp annotation, built on the general annotation wrapper, which
 * holds the managed object and thread. It adds stamp-specific operations: image access, a contents
 * editor, appearance updates and the stamp name. Each operation calls the inherited
 * verifyAccessThreadManaged, then runs the managed call as a delegate on CIwThread. The result and
 * any exception are captured in locals that are checked after Run returns. The managed stamp
 * object is recovered on every access by downcasting the base class's ManagedAnnotation.
 */
using System;
using Cnt = Selnevel.iW.Wrapper.CPDFL.Common;
using Mdg = Selnevel.iW.Wrapper.CPDFL.Managed;
using Tdg = Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
  public class CIwDALVINIAStampAnnotation : CIwDALVINIAAnnotation
  {
    private Mdg.CIwDALVINIAStampAnnotation ManagedStampAnnotation
    {
      get
      {
        // Uses 'as', so this yields null when the attached annotation is not a stamp annotation or
        // nothing is attached. A call through it then fails inside the delegate with a
        // NullReferenceException that is captured.
        return this.ManagedAnnotation as Mdg.CIwDALVINIAStampAnnotation;
      }
    }

    internal CIwDALVINIAStampAnnotation()
    {
    }
    public CIwDALVINIAStampAnnotation(Mdg.CIwDALVINIAStampAnnotation i_attachStampAnnotation, CIwSynchronousThread i_attachThread)
    {
      try
      {
        Mdg.CIwDALVINIAAnnotation i_attachAnnotation = null;
        if (i_attachStampAnnotation == null)
        {
          ArgumentNullException exception = new ArgumentNullException("i_attachStampAnnotation");
          CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
          throw exception;
        }

        if (i_attachThread == null)
        {
          ArgumentNullException exception = new ArgumentNullException("i_attachThread");
          CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
          throw exception;
        }

        // Stored in the base class under its general annotation type; ManagedStampAnnotation casts
        // it back when needed.
        i_attachAnnotation = i_attachStampAnnotation;
        this.Attach(i_attachAnnotation);
        this.CIwThread = i_attachThread;
      }
      finally
      {
      }
    }

    public string GetImageResource(string i_destinationFolderPath, string i_prefix)
    {
      Exception wrapperException = null;
      string returnGetImageResource = null;
      try
      {
        verifyAccessThreadManaged();
        this.CIwThread.Run(
          delegate()
          {
            try
            {
              returnGetImageResource = ManagedStampAnnotation.GetImageResource(i_destinationFolderPath, i_prefix);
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
      return returnGetImageResource;
    }

    public bool SetImage(string i_imagePath)
    {
      Exception wrapperException = null;
      bool returnSetImage = false;
      try
      {
        verifyAccessThreadManaged();
        this.CIwThread.Run(
          delegate()
          {
            try
            {
              returnSetImage = ManagedStampAnnotation.SetImage(i_imagePath);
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
      return returnSetImage;
    }

    public CIwDALVINIAContentsEditor GetContentsEditor(ref Cnt.IwPatternMatchingOption io_patternMatchingOption)
    {
      Exception wrapperException = null;
      CIwDALVINIAContentsEditor returnContentsEditor = null;
      // Copied into a local because anonymous methods cannot capture ref parameters; it is written
      // back to the caller only after the exception check.
      Cnt.IwPatternMatchingOption patternMatchingOption = io_patternMatchingOption;
      try
      {
        this.verifyAccessThreadManaged();
        this.CIwThread.Run(
          delegate()
          {
            try
            {
              Mdg.CIwDALVINIAContentsEditor managedContentsEditor = null;
              managedContentsEditor = ManagedStampAnnotation.GetContentsEditor(ref patternMatchingOption);
              // The returned editor is wrapped with this annotation's thread, so calls on it run
              // through the same CIwThread.
              returnContentsEditor = new CIwDALVINIAContentsEditor(managedContentsEditor, this.CIwThread);
            }
            catch (Exception exe)
            {
              CIwDefines.LOGGER.LogErrorException(exe);
              wrapperException = exe;
            }
          }
        );
        CIwCommon.verifyWrapperException(wrapperException);
        io_patternMatchingOption = patternMatchingOption;
      }
      finally
      {
      }
      return returnContentsEditor;
    }

    public bool UpdateAppearance()
    {
      Exception wrapperException = null;
      bool returnUpdateAppearance = false;
      try
      {
        verifyAccessThreadManaged();
        this.CIwThread.Run(
          delegate()
          {
            try
            {
              returnUpdateAppearance = ManagedStampAnnotation.UpdateAppearance();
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
      return returnUpdateAppearance;
    }

    /// <summary>
    /// Forwards a single managed call. This wrapper keeps no state of its own between
    /// UpdateAppearance, CancelUpdateAppearance and WillUpdateAppearance.
    /// </summary>
    public void CancelUpdateAppearance()
    {
      Exception wrapperException = null;
      try
      {
        verifyAccessThreadManaged();
        this.CIwThread.Run(
          delegate()
          {
            try
            {
              ManagedStampAnnotation.CancelUpdateAppearance();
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
    }

    public void WillUpdateAppearance()
    {
      Exception wrapperException = null;
      try
      {
        verifyAccessThreadManaged();
        this.CIwThread.Run(
          delegate()
          {
            try
            {
              ManagedStampAnnotation.WillUpdateAppearance();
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
    }

    public string GetName(ref bool o_hasName)
    {
      Exception wrapperException = null;
      // Starts as string.Empty rather than null, unlike the string getters elsewhere; the managed
      // call's result replaces it when the call succeeds.
      string stampName = string.Empty;
      bool hasName = o_hasName;
      try
      {
        this.verifyAccessThreadManaged();
        this.CIwThread.Run(
          delegate()
          {
            try
            {
              stampName = ManagedStampAnnotation.GetName(ref hasName);
            }
            catch (Exception exe)
            {
              CIwDefines.LOGGER.LogErrorException(exe);
              wrapperException = exe;
            }
          }
        );
        CIwCommon.verifyWrapperException(wrapperException);
        // Both the name and the hasName flag come from the managed call; the flag is copied back
        // only after the exception check.
        o_hasName = hasName;
      }
      finally
      {
      }
      return stampName;
    }
  }
}
