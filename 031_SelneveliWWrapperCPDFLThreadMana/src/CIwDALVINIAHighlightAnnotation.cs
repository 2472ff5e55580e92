using System;
using System.Globalization;

using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
	/// <summary>This class implements highlight annotation.</summary>
	public class CIwDALVINIAHighlightAnnotation : CIwDALVINIAAnnotation
	{
		#region property
		/// <summary><c>ManagedHighlightAnnotation</c> converts the managed <c>CIwDALVINIAAnnotation</c> to a managed <c>CIwDALVINIAHighlightAnnotation</c>.</summary>
		private Managed.CIwDALVINIAHighlightAnnotation ManagedHighlightAnnotation
		{
			// The as cast yields null when the attached object is not a
			// Managed.CIwDALVINIAHighlightAnnotation. GetQuadPoints then fails with a
			// NullReferenceException inside the worker delegate, not at attach time.
			get { return ManagedAnnotation as Managed.CIwDALVINIAHighlightAnnotation; }
		}
		#endregion
		#region constructor
		/// <summary><c>CIwDALVINIAHighlightAnnotation</c> initializes a new instance of the <c>CIwDALVINIAHighlightAnnotation</c> class.</summary>
		internal CIwDALVINIAHighlightAnnotation()
		{

		}
        /// <summary><c>CIwDALVINIAHighlightAnnotation</c> initializes a new instance of the <c>CIwDALVINIAHighlightAnnotation</c> class.</summary> 
		/// <exception cref="System.ArgumentNullException">ArgumentNullException</exception>
		public CIwDALVINIAHighlightAnnotation(Managed.CIwDALVINIAHighlightAnnotation i_attachHighlightAnnotation, CIwSynchronousThread i_attachThread)
		{
            try
            {
                Managed.CIwDALVINIAAnnotation pManagedAnnotation = null;
                // Both arguments are checked before Attach, so a null thread never leaves an
                // annotation attached to this instance.
                if (i_attachHighlightAnnotation == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_attachHighlightAnnotation");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[] { exception.Message, exception.InnerException });
                    throw exception;
                }
                if (i_attachThread == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_attachThread");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[] { exception.Message, exception.InnerException });
                    throw exception;
                }
                pManagedAnnotation = i_attachHighlightAnnotation;
                Attach(pManagedAnnotation);
                // The thread is stored only after Attach succeeds, so a failed Attach leaves no
                // thread behind.
                CIwThread = i_attachThread;
            }
            finally
            {
            }
		}

		#endregion
		#region methods
		/// <summary>
		/// ToString method
		/// </summary>
		/// <returns>Information string of class</returns>
		public override string ToString()
		{
			return String.Format(CultureInfo.CurrentCulture, "Base : {0}", base.ToString());
		}

        /// <summary>This method gets the quad points array of the highlight annotation.</summary>
        /// <returns>Return the <c>CIwDQuad</c> array.</returns>
        /// <exception cref="System.InvalidOperationException">InvalidOperationException</exception>
        public CIwDQuad[] GetQuadPoints()
		{
            // Exceptions from the managed call are caught inside the delegate and kept here. They
            // reach verifyWrapperException on the caller's thread once Run returns.
            System.Exception wrapperException = null;
            CIwDQuad[] quadPoints = null;
            try
            {
                verifyAccessThreadManaged();
                // quadPoints is read after Run returns, so this relies on Run finishing the
                // delegate before it returns.
                CIwThread.Run(() =>
                {
                    try
                    {
                        quadPoints = ManagedHighlightAnnotation.GetQuadPoints();
                    }
                    catch (System.Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return quadPoints;
		}
		#endregion
	}
}
