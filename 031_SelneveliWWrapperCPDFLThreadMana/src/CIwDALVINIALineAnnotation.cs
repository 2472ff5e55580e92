using System;
using System.Globalization;

using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
	/// <summary>This class implements line annotation.</summary>
	public class CIwDALVINIALineAnnotation : CIwDALVINIAAnnotation
	{
		#region property
		/// <summary><c>ManagedLineAnnotation</c> converts the managed <c>CIwDALVINIAAnnotation</c> to a managed <c>CIwDALVINIALineAnnotation</c>.</summary>
		private Managed.CIwDALVINIALineAnnotation ManagedLineAnnotation
		{
			// The as cast yields null when the attached object is not a
			// Managed.CIwDALVINIALineAnnotation. Every line call then fails with a
			// NullReferenceException inside the worker delegate.
			get { return ManagedAnnotation as Managed.CIwDALVINIALineAnnotation; }
		}
		#endregion

		#region constructor
		/// <summary><c>CIwDALVINIALineAnnotation</c> initializes a new instance of the <c>CIwDALVINIALineAnnotation</c> class.</summary> 
		internal CIwDALVINIALineAnnotation()
		{

		}

        /// <summary><c>CIwDALVINIALineAnnotation</c> initializes a new instance of the <c>CIwDALVINIALineAnnotation</c> class.</summary> 
		/// <exception cref="System.ArgumentNullException">ArgumentNullException</exception>
		public CIwDALVINIALineAnnotation(Managed.CIwDALVINIALineAnnotation i_attachLineAnnotation, CIwSynchronousThread i_attachThread)
		{
            try
            {
                Managed.CIwDALVINIAAnnotation pManagedAnnotation = null;
                // Both arguments are checked before Attach, so a null thread never leaves an
                // annotation attached.
                if (i_attachLineAnnotation == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_attachLineAnnotation");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[] { exception.Message, exception.InnerException });
                    throw exception;
                }
                if (i_attachThread == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_attachThread");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[] { exception.Message, exception.InnerException });
                    throw exception;
                }
                pManagedAnnotation = i_attachLineAnnotation;
                Attach(pManagedAnnotation);
                // The thread is stored after Attach, so a failed Attach leaves no thread.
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
        /// <summary>This method gets a start position of line annotation.</summary>
        /// <param name="o_startPoint">Specify the start point of line annotation.</param>
        /// <returns>If the function succeeds, returns true otherwise, returns false.</returns>
		public bool GetStartPosition(ref CIwDALVINIAFixedPoint o_startPoint)
		{
            // Exceptions from the managed call are caught inside the delegate and kept here. They
            // reach verifyWrapperException on the caller's thread once Run returns.
            System.Exception wrapperException = null;
            // Stays false if the managed call throws before returning a result.
            bool resultGetStartPosition = false;
            // ref parameters cannot be captured by the lambda, so the point goes through a local
            // copy seeded with the caller's value.
            CIwDALVINIAFixedPoint startPoint = o_startPoint;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(() =>
                {
                    try
                    {
                        resultGetStartPosition = ManagedLineAnnotation.GetStartPosition(ref startPoint);
                    }
                    catch (System.Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
                // This is written back only after verifyWrapperException returns. If it throws,
                // o_startPoint keeps its incoming value.
                o_startPoint = startPoint;
            }
            finally
            {
            }
            return resultGetStartPosition;
		}

        /// <summary>This method sets a start position of line annotation.</summary>
        /// <param name="i_startPoint">Specify the start point of line annotation.</param>
        /// <returns>If the function succeeds, returns true otherwise, returns false.</returns>
		public bool SetStartPosition(CIwDALVINIAFixedPoint i_startPoint)
		{
            System.Exception wrapperException = null;
            bool resultSetStartPosition = false;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(() =>
                {
                    try
                    {
                        // i_startPoint is captured by the lambda and read on the worker thread
                        // during Run.
                        resultSetStartPosition = ManagedLineAnnotation.SetStartPosition(i_startPoint);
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
            return resultSetStartPosition;
        }

        /// <summary>This method gets end position of line annotation.</summary>
        /// <param name="o_endPoint">Specify the end point of line annotation.</param>
        /// <returns>If the function succeeds, returns true otherwise, returns false.</returns>
		public bool GetEndPosition(ref CIwDALVINIAFixedPoint o_endPoint)
		{
            System.Exception wrapperException = null;
            bool resultGetEndPosition = false;
            // Local copy for the same ref-capture reason as GetStartPosition.
            CIwDALVINIAFixedPoint endPoint = o_endPoint;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(() =>
                {
                    try
                    {
                        resultGetEndPosition = ManagedLineAnnotation.GetEndPosition(ref endPoint);
                    }
                    catch (System.Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
                // This is written back only after the exception check. If it throws, o_endPoint
                // keeps its incoming value.
                o_endPoint = endPoint;
            }
            finally
            {
            }
            return resultGetEndPosition;
		}

        /// <summary>This method sets end position of line annotation.</summary>
        /// <param name="i_endPoint">Specify the end point of line annotation.</param>
        /// <returns>If the function succeeds, returns true otherwise, returns false.</returns>
		public bool SetEndPosition(CIwDALVINIAFixedPoint i_endPoint)
		{
            System.Exception wrapperException = null;
            bool resultSetEndPosition = false;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(() =>
                {
                    try
                    {
                        resultSetEndPosition = ManagedLineAnnotation.SetEndPosition(i_endPoint);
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
            return resultSetEndPosition;
		}

        /// <summary>This method gets end point style.</summary>
        /// <param name="o_startPointStyle">Specify the start point style.</param>
        /// <param name="o_endPointStyle">Specify the end point style.</param>
        /// <returns>If the function succeeds, returns true otherwise, returns false.</returns>
		public bool GetEndPointStyle(ref IwEndPointStyle o_startPointStyle, ref IwEndPointStyle o_endPointStyle)
		{
            System.Exception wrapperException = null;
            bool resultGetEndPointStyle = false;
            // Both styles are copied because the lambda cannot capture ref parameters. The managed
            // call receives the caller's values as starting values.
            IwEndPointStyle startPointStyle = o_startPointStyle;
            IwEndPointStyle endPointStyle = o_endPointStyle;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(() =>
                {
                    try
                    {
                        resultGetEndPointStyle = ManagedLineAnnotation.GetEndPointStyle(ref startPointStyle, ref endPointStyle);
                    }
                    catch (System.Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
                // Both styles are written back together only after verifyWrapperException returns.
                // If it throws, neither caller variable changes.
                o_startPointStyle = startPointStyle;
                o_endPointStyle = endPointStyle;
            }
            finally
            {
            }
            return resultGetEndPointStyle;
		}

        /// <summary>This method sets end point style.</summary>
        /// <param name="i_startPointStyle">Specify the start point style.</param>
        /// <param name="i_endPointStyle">Specify the end point style.</param>
        /// <returns>If the function succeeds, returns true otherwise, returns false.</returns>
		public bool SetEndPointStyle(IwEndPointStyle i_startPointStyle, IwEndPointStyle i_endPointStyle)
		{
            System.Exception wrapperException = null;
            bool resultSetEndPointStyle = false;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(() =>
                {
                    try
                    {
                        resultSetEndPointStyle = ManagedLineAnnotation.SetEndPointStyle(i_startPointStyle, i_endPointStyle);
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
            return resultSetEndPointStyle;
		}

        /// <summary>This method sets default end point.</summary>
        /// <param name="i_defaultEndPointSetting">Specify the default end point setting structure of line annotation.</param>
        /// <returns>If the function succeeds, returns true otherwise, returns false.</returns>
		public bool SetDefaultEndPoint(CIwEndPointSetting i_defaultEndPointSetting)
		{
            System.Exception wrapperException = null;
            bool resultSetDefaultEndPoint = false;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(() =>
                {
                    try
                    {
                        // i_defaultEndPointSetting is passed on as given, with no checks at this
                        // level.
                        resultSetDefaultEndPoint = ManagedLineAnnotation.SetDefaultEndPoint(i_defaultEndPointSetting);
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
            return resultSetDefaultEndPoint;
		}
		#endregion
	}
}
