using System;

using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
	/// <summary>
	/// CIwDALVINIAImageInfo wrapper class for thread management.
	/// </summary>
	public class CIwDALVINIAImageInfo
	{
		#region property
		/// <summary>
		/// <c>Attach</c>  is called interior.
		/// <c>Detach</c>  is called interior.
		/// <c>Managed</c> If the object of the class is attached,<c>Manged</c> is set.
		/// </summary>
		protected Managed.CIwDALVINIAImageInfo ManageImageInfo { get; private set; }

		/// <summary>Gets or sets thread of Image Info class.</summary>
		protected CIwSynchronousThread CIwThread { get; set; }
		#endregion

		#region constructor
		/// <summary>
		/// <c>CIwDALVINIAImageInfo</c> initializes a new instance of the <c>CIwDALVINIAImageInfo</c> class.
		/// </summary>
		internal CIwDALVINIAImageInfo()
		{

		}
        /// <summary>
        /// <c>CIwDALVINIAImageInfo</c> initializes a new instance of the <c>CIwDALVINIAImageInfo</c> class.
        /// </summary>
        /// <param name="i_attachThread">CIwSynchronousThread i_attachThread set.</param>
        /// <exception cref="System.ArgumentNullException">ArgumentNullException</exception>
        public CIwDALVINIAImageInfo(Managed.CIwDALVINIAImageInfo i_attachImageInfo, CIwSynchronousThread i_attachThread)
        {
            try
            {
                Managed.CIwDALVINIAImageInfo imageInfo = null;
                // Both arguments are checked before Attach, so a null thread leaves nothing
                // attached. Attach repeats the null check for callers who use it directly.
                if (i_attachImageInfo == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_attachImageInfo");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[] { exception.Message, exception.InnerException });
                    throw exception;
                }
                if (i_attachThread == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_attachThread");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[] { exception.Message, exception.InnerException });
                    throw exception;
                }
                imageInfo = i_attachImageInfo;
                // On a new instance ManageImageInfo is still null, so Attach can only fail on its
                // own null check here.
                Attach(imageInfo);
                // The thread is stored after Attach, so if Attach throws, no thread is kept.
                CIwThread = i_attachThread;
            }
            finally
            {
            }
        }

		#endregion

		#region access method
		/// <summary>
		/// ToString method
		/// </summary>
		/// <returns>Information string of class</returns>
		public override string ToString()
		{
			return GetType().FullName;
		}
        /// <summary>
        /// This method attaches a managed image info object.
        /// </summary>
        /// <param name="i_attachimageInfo">
        ///	Specify the managed image info object.
        /// </param>
        /// <exception cref="System.ArgumentNullException">ArgumentNullException</exception>
        /// <exception cref="System.InvalidOperationException">InvalidOperationException</exception>
        public void Attach(Managed.CIwDALVINIAImageInfo i_attachimageInfo)
        {
            try
            {
                if (i_attachimageInfo == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_attachimageInfo");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[] { exception.Message, exception.InnerException });
                    throw exception;
                }
                // Only one managed object may be attached at a time. Call Detach first to swap it,
                // or this throws InvalidOperationException.
                if (ManageImageInfo != null)
                {
                    InvalidOperationException exception = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[] { exception.Message, exception.InnerException });
                    throw exception;
                }
                ManageImageInfo = i_attachimageInfo;
            }
            finally
            {
            }
        }
        /// <summary>
        /// This method detaches a managed image info object.
        /// </summary>
        /// <returns>Returns an <c>CIwDALVINIAImageInfo</c> managed object.</returns>
        /// <exception cref="System.InvalidOperationException">InvalidOperationException</exception>
        public Managed.CIwDALVINIAImageInfo Detach()
        {
            Managed.CIwDALVINIAImageInfo pManageImageInfo = null;
            try
            {
                // Detaching an empty instance throws instead of returning null, so a returned
                // value is never null.
                if (ManageImageInfo == null)
                {
                    InvalidOperationException exception = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[] { exception.Message, exception.InnerException });
                    throw exception;
                }
                pManageImageInfo = ManageImageInfo;
                // Clearing the slot lets Attach accept another object. The accessors still pass
                // verifyAccessThreadManaged afterwards, because it checks only the thread. They
                // then fail inside the delegate with a NullReferenceException, which is logged and
                // captured.
                ManageImageInfo = null;
            }
            finally
            {
            }
            return pManageImageInfo;
        }

        /// <summary>
        /// This method gets the resource name.
        /// </summary>
        /// <returns>Returns the resource name.</returns>
		public string GetResouceName()
		{
            // Exceptions from the managed call are caught inside the delegate and kept here. They
            // reach verifyWrapperException after Run returns instead of escaping on the worker
            // thread.
            System.Exception wrapperException = null;
            string returnResouceName = null;
            try
            {
                verifyAccessThreadManaged();
                // The result is read after Run returns, so this relies on Run completing the
                // delegate first.
                CIwThread.Run(() =>
                {
                    try
                    {
                        returnResouceName = ManageImageInfo.GetResourceName();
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
            return returnResouceName;
        }
        /// <summary>
        /// This method gets the page number.
        /// </summary>
        /// <returns>Returns the number of the page number.</returns>
		public int GetPageNumber()
		{
			System.Exception wrapperException = null;
			// -1 stays as the result if the managed call never writes the ref value.
			int returnPageNumber = -1;
			try
			{
				verifyAccessThreadManaged();
				CIwThread.Run(() => {
				try
				{
					ManageImageInfo.GetPageNumber(ref returnPageNumber);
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
			return returnPageNumber;
		}
        /// <summary>
        /// This method gets the image format.
        /// </summary>
        /// <returns>Returns the image format.</returns>
        public IwImageFormat GetImageFormat()
        {
            System.Exception wrapperException = null;
            // JPEG is only the starting value. The caller gets it if the managed call leaves the
            // ref value untouched.
            IwImageFormat returnImageFormat = IwImageFormat.ImageJpeg;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(() =>
                {
                    try
                    {
                        ManageImageInfo.GetImageFormat(ref returnImageFormat);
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
            return returnImageFormat;
        }

        /// <summary>
        /// This method gets the scale size.
        /// </summary>
        /// <param name="o_scaleWidth">
        ///	Specify the width.
        /// </param>
        /// <param name="o_scaleHeight">
        ///	Specify the height.
        /// </param>
        public void GetScaleSize(ref IW_DALVINIA_FIXED o_scaleWidth, ref IW_DALVINIA_FIXED o_scaleHeight)
        {
            System.Exception wrapperException = null;
            // Lambdas cannot capture ref parameters, so the caller's values are copied in, passed
            // to the managed call as starting values, and copied back.
            IW_DALVINIA_FIXED scaleWidth = o_scaleWidth;
            IW_DALVINIA_FIXED scaleHeight = o_scaleHeight;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(() =>
                {
                    try
                    {
                        ManageImageInfo.GetScaleSize(ref scaleWidth, ref scaleHeight);
                    }
                    catch (System.Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
                // These are written back only after verifyWrapperException returns. If it throws,
                // the caller's variables keep the values they came in with.
                o_scaleWidth = scaleWidth;
                o_scaleHeight = scaleHeight;
            }
            finally
            {
            }
        }

        /// <summary>
        /// This method gets the pixel size.
        /// </summary>
        /// <param name="o_pixelWidth">
        ///	Specify the width.
        /// </param>
        /// <param name="o_pixelHeight">
        ///	Specify the height.
        /// </param>
        public void GetPixelSize(ref int o_pixelWidth, ref int o_pixelHeight)
        {
            System.Exception wrapperException = null;
            // Same copy-in, copy-back pattern as GetScaleSize, because ref parameters cannot be
            // captured by the lambda.
            int pixelWidth = o_pixelWidth;
            int pixelHeight = o_pixelHeight;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(() =>
                {
                    try
                    {
                        ManageImageInfo.GetPixelSize(ref pixelWidth, ref pixelHeight);
                    }
                    catch (System.Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
                o_pixelWidth = pixelWidth;
                o_pixelHeight = pixelHeight;
            }
            finally
            {
            }
        }
        /// <summary>
        /// This method gets the number of bits per component for the color values within an image.
        /// </summary>
        /// <param name="o_bitPerComponent">
        ///	Specify the number of bits per component for the color values within an image.
        /// </param>
        public void GetBitsPerComponent(ref int o_bitPerComponent)
        {
            System.Exception wrapperException = null;
            // Copied locally for the same ref-capture reason. The value is written back only after
            // the exception check.
            int bitPerComponent = o_bitPerComponent;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(() =>
                {
                    try
                    {
                        ManageImageInfo.GetBitsPerComponent(ref bitPerComponent);
                    }
                    catch (System.Exception ex)
                    {
                        CIwDefines.LOGGER.LogErrorException(ex);
                        wrapperException = ex;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
                o_bitPerComponent = bitPerComponent;
            }
            finally
            {
            }
        }

        /// <summary>
        /// This method gets the color space.
        /// </summary>
        /// <returns>Returns the image info color space.</returns>
        public string GetColorSpace()
        {
            System.Exception wrapperException = null;
            // Starts empty, but any result of the managed call replaces it, null included.
            string colorSpace = System.String.Empty;
            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(() =>
                {
                    try
                    {
                        colorSpace = ManageImageInfo.GetColorSpace();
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
            return colorSpace;
        }

        /// <summary>
        /// This method to measure that the calling thread invoking property and methods is the same thread that is managing the CIwThreadManaged.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        ///	Occur InvalidOperationExceptio
        /// </exception>
        protected void verifyAccessThreadManaged()
        {
            // Checks only that a thread is attached; the calling thread itself is never compared
            // with it. This must run before CIwThread.Run, which would otherwise be called on
            // null.
            if (CIwThread == null)
            {
                InvalidOperationException exception = new InvalidOperationException();
                CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[] { exception.Message, exception.InnerException });
                throw exception;
            }
        }
        #endregion
    }
}
