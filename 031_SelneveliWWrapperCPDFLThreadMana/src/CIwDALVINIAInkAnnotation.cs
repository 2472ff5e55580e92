using System;
using System.Globalization;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>This class implements ink annotation.</summary>
    public class CIwDALVINIAInkAnnotation : CIwDALVINIAAnnotation
    {
		#region property
		/// <summary><c>ManagedInkAnnotation</c> converts the managed <c>CIwDALVINIAAnnotation</c> to a managed <c>CIwDALVINIAInkAnnotation</c>.</summary>
		private Managed.CIwDALVINIAInkAnnotation ManagedInkAnnotation
		{
			// The as cast yields null when the attached object is not a
			// Managed.CIwDALVINIAInkAnnotation. Every ink call then fails with a
			// NullReferenceException inside the worker delegate.
			get { return ManagedAnnotation as Managed.CIwDALVINIAInkAnnotation; }
		}
		#endregion
        #region constructor
        /// <summary><c>CIwDALVINIAInkAnnotation</c> initializes a new instance of the <c>CIwDALVINIAInkAnnotation</c> class.</summary>
        internal CIwDALVINIAInkAnnotation()
		{

		}
		/// <summary><c>CIwDALVINIAInkAnnotation</c> initializes a new instance of the <c>CIwDALVINIAInkAnnotation</c> class.</summary>
		/// <exception cref="System.ArgumentNullException">ArgumentNullException</exception>
		public CIwDALVINIAInkAnnotation(Managed.CIwDALVINIAInkAnnotation i_attachInkAnnotation, CIwSynchronousThread i_attachThread)
		{
			try
			{
				Managed.CIwDALVINIAAnnotation pManagedAnnotation = null;
				// Both arguments are checked before Attach, so a null thread never leaves an
				// annotation attached.
				if (i_attachInkAnnotation == null)
				{
					ArgumentNullException exception = new ArgumentNullException("i_attachInkAnnotation");
					CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[] { exception.Message, exception.InnerException });
					throw exception;
				}
				if (i_attachThread == null)
				{
					ArgumentNullException exception = new ArgumentNullException("i_attachThread");
					CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[] { exception.Message, exception.InnerException });
					throw exception;
				}
				pManagedAnnotation = i_attachInkAnnotation;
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
            FormattableString information = $"Base:{base.ToString()}";
            return information.ToString(CultureInfo.CurrentCulture);
        }
        /// <summary>This method adds points to ink annotation.</summary>
        public void AddInkPoints(Common.CIwDALVINIAFixedPoint[] i_fixedPoints, bool i_isUpdateAppearance)
        {
            // A failure inside the delegate is kept here and handed to verifyWrapperException
            // after Run returns.
            System.Exception wrapperException = null;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(() =>
                {
                    try
                    {
                        // i_fixedPoints is passed on as given. Null or empty arrays are not
                        // checked here and are left to the managed call.
                        ManagedInkAnnotation.AddInkPoints(i_fixedPoints, i_isUpdateAppearance);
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
        }

        /// <summary>This method gets the number of list of ink annotation.</summary>
        /// <returns>Return the number of list of ink annotation.</returns>
        public int GetNumInks()
        {
            System.Exception wrapperException = null;
            // -1 remains when the managed call throws. It is returned only if
            // verifyWrapperException does not throw.
            int numInks = -1;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(() =>
                {
                    try
                    {
                        numInks = ManagedInkAnnotation.GetNumInks();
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
            return numInks;
        }

        /// <summary>This method gets points of set index of list of ink annotation.</summary>
        /// <param name="i_inkIndex">Specify the index of list of ink annotation.</param>
        /// <param name="o_isBezierPoints">Specify False <c>Line</c>, True <c>Bezier</c>.</param>
        /// <returns>Return the <c>CIwDALVINIAFixedPoint</c> array.</returns>
        public CIwDALVINIAFixedPoint[] GetInkPoints(int i_inkIndex, ref bool o_isBezierPoints)
        {
            System.Exception wrapperException = null;
            CIwDALVINIAFixedPoint[] fixedPoints = null;
            // ref parameters cannot be captured by the lambda, so the flag goes through a local
            // copy seeded with the caller's value.
            bool isBezierPoints = o_isBezierPoints;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(() =>
                {
                    try
                    {
                        fixedPoints = ManagedInkAnnotation.GetInkPoints(i_inkIndex, ref isBezierPoints);
                    }
                    catch (System.Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });
                // Unlike the other getters, the flag is written back before
                // verifyWrapperException. The caller's variable is updated even when the managed
                // call failed.
                o_isBezierPoints = isBezierPoints;
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return fixedPoints;
        }

        /// <summary>This method clears all points of ink annotation.</summary>
        /// <param name="i_isUpdateAppearance">Specify to update the appearance <c>True</c>, <c>False</c>.</param>
        public void ClearInkPoints(bool i_isUpdateAppearance)
        {
            System.Exception wrapperException = null;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(() =>
                {
                    try
                    {
                        ManagedInkAnnotation.ClearInkPoints(i_isUpdateAppearance);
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
        }
        #endregion
    }
}
