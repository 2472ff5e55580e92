/*
 * Thread-managed wrapper for a square annotation that adds no operations of its own. The
 * constructor checks its arguments, binds the managed object through the base class as a general
 * annotation, and stores the thread there; ToString prefixes the base description.
 */
using System;
using Cnt = Selnevel.iW.Wrapper.CPDFL.Common;
using Mdg = Selnevel.iW.Wrapper.CPDFL.Managed;
using Tdg = Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using System.Globalization;
namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
  public class CIwDALVINIASquareAnnotation : CIwDALVINIAAnnotation
  {
    internal CIwDALVINIASquareAnnotation()
    {
    }
    public CIwDALVINIASquareAnnotation(Mdg.CIwDALVINIASquareAnnotation i_attachSquareAnnotation, CIwSynchronousThread i_attachThread)
    {
      try
      {
        Mdg.CIwDALVINIAAnnotation i_attachAnnotation = null;
        if (i_attachSquareAnnotation == null)
        {
          ArgumentNullException exception = new ArgumentNullException("i_attachSquareAnnotation");
          CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
          throw exception;
        }

        if (i_attachThread == null)
        {
          ArgumentNullException exception = new ArgumentNullException("i_attachThread");
          CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
          throw exception;
        }

        // Bound as its base annotation type, so every later call goes through the inherited
        // members.
        i_attachAnnotation = i_attachSquareAnnotation;
        this.Attach(i_attachAnnotation);
        this.CIwThread = i_attachThread;
      }
      finally
      {
      }
    }

    public override string ToString()
    {
      return string.Format(
        CultureInfo.CurrentCulture,
        "Base : {0}",
        base.ToString()
      );
    }
  }
}
