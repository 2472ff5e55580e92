/*
 * Wraps a managed search manager so that each search call is handed as a delegate to a shared
 * CIwSynchronousThread, and its result and any exception are carried back to the caller. A managed
 * object is bound with Attach and released with Detach. The public constructor calls Attach after
 * checking both arguments, and only one object can be attached at a time. Every operation first
 * checks that a thread is set and then runs the managed call inside the delegate. It stores the
 * result in a captured local and any exception in wrapperException, which goes to
 * CIwCommon.verifyWrapperException after Run returns.
 */
using System;
using Cnt = Selnevel.iW.Wrapper.CPDFL.Common;
using Mgd = Selnevel.iW.Wrapper.CPDFL.Managed;
namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
  public class CIwDALVINIASearchManager
  {
    /// <summary>
    /// The attached managed object, null before Attach and after Detach. A call made while it is
    /// null fails inside the delegate with a NullReferenceException, which is captured like any
    /// other exception.
    /// </summary>
    private Mgd.CIwDALVINIASearchManager m_managedSearchManager;
    private CIwSynchronousThread m_thread;
    /// <summary>
    /// Leaves the thread null, so every search call on an instance built this way throws
    /// InvalidOperationException from verifyAccessThreadManaged.
    /// </summary>
    internal CIwDALVINIASearchManager()
    {
    }

    public CIwDALVINIASearchManager(Mgd.CIwDALVINIASearchManager i_attachSearchManager, CIwSynchronousThread i_attachThread)
    {
      try
      {
        // Both arguments are checked before anything is stored, so a failed construction binds
        // nothing; each failure is logged before it is thrown.
        if (i_attachSearchManager == null)
        {
          ArgumentNullException exception = new ArgumentNullException("i_attachSearchManager");
          CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
          throw exception;
        }

        if (i_attachThread == null)
        {
          ArgumentNullException exception = new ArgumentNullException("i_attachThread");
          CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
          throw exception;
        }

        this.Attach(i_attachSearchManager);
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

    public void Attach(Mgd.CIwDALVINIASearchManager i_attachSearchManager)
    {
      try
      {
        if (i_attachSearchManager != null)
        {
          // An attached object is never replaced; Detach must be called first, otherwise this
          // throws.
          if (m_managedSearchManager != null)
          {
            InvalidOperationException serr = new InvalidOperationException();
            CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", serr.Message, serr.InnerException);
            throw serr;
          }

          m_managedSearchManager = i_attachSearchManager;
        }
        else
        {
          ArgumentNullException exception = new ArgumentNullException("i_attachSearchManager");
          CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
          throw exception;
        }
      }
      finally
      {
      }
    }

    /// <summary>
    /// Hands the attached object back and clears the field, so a second Detach without a new Attach
    /// throws InvalidOperationException.
    /// </summary>
    public Mgd.CIwDALVINIASearchManager Detach()
    {
      Mgd.CIwDALVINIASearchManager retVal = null;
      try
      {
        if (m_managedSearchManager != null)
        {
          retVal = m_managedSearchManager;
          m_managedSearchManager = null;
        }
        else
        {
          InvalidOperationException serr = new InvalidOperationException();
          CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", serr.Message, serr.InnerException);
          throw serr;
        }
      }
      finally
      {
      }
      return retVal;
    }

    [CLSCompliant(false)]
    public void SearchWord(uint i_pageIndex, string[] i_words, Cnt.IwSearchMode i_mode, Cnt.IwSearchOption i_option)
    {
      Exception wrapperException = null;
      try
      {
        verifyAccessThreadManaged();
        // The captured locals are read right after Run returns, so this code relies on Run having
        // executed the delegate by then.
        m_thread.Run(
          delegate()
          {
            try
            {
              m_managedSearchManager.SearchWord(i_pageIndex, i_words, i_mode, i_option);
            }
            catch (Exception exe)
            {
              // The exception is logged and stored instead of escaping the delegate, and it is
              // examined on the calling side after Run.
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

    [CLSCompliant(false)]
    public uint GetNumWords()
    {
      uint i_returnVar = 0;
      Exception wrapperException = null;
      try
      {
        verifyAccessThreadManaged();
        m_thread.Run(
          delegate()
          {
            try
            {
              i_returnVar = m_managedSearchManager.GetNumWords();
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
      return i_returnVar;
    }

    [CLSCompliant(false)]
    public Cnt.CIwQuadInfo[] GetQuad(uint i_wordIndex, ref uint o_relatedIndex)
    {
      Cnt.CIwQuadInfo[] quadInfoArray = null;
      Exception wrapperException = null;
      // A ref parameter cannot be used inside an anonymous method, so its value is copied into a
      // local that the delegate can capture and pass by ref.
      uint relatedIndex = o_relatedIndex;
      try
      {
        this.verifyAccessThreadManaged();
        m_thread.Run(
          delegate()
          {
            try
            {
              quadInfoArray = m_managedSearchManager.GetQuad(i_wordIndex, ref relatedIndex);
            }
            catch (Exception exe)
            {
              CIwDefines.LOGGER.LogErrorException(exe);
              wrapperException = exe;
            }
          }
        );
        CIwCommon.verifyWrapperException(wrapperException);
        // Written back only after the exception check, so if that check throws, the caller's value
        // stays as it was.
        o_relatedIndex = relatedIndex;
      }
      finally
      {
      }
      return quadInfoArray;
    }

    [CLSCompliant(false)]
    public Cnt.CIwQuadInfo[] GetQuad(uint i_wordIndex)
    {
      Cnt.CIwQuadInfo[] quadInfoArray = null;
      Exception wrapperException = null;
      try
      {
        verifyAccessThreadManaged();
        m_thread.Run(
          delegate()
          {
            try
            {
              quadInfoArray = m_managedSearchManager.GetQuad(i_wordIndex);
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
      return quadInfoArray;
    }

    /// <summary>
    /// Only the thread is checked here; a missing managed object shows up later as an exception
    /// captured inside the delegate.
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
