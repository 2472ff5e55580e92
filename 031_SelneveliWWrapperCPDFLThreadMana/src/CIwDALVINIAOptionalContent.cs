using System;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
	/// <summary>
	/// CIwDALVINIAOptionalContent wrapper class for thread management.
	/// </summary>
	public class CIwDALVINIAOptionalContent
	{
		#region property
		/// <summary>
		/// <c>ManagedOptionalContent</c> gets optional content managed wrapper class.
		/// <c>Managed</c> Internal.
		/// </summary>
		internal Managed.CIwDALVINIAOptionalContent ManagedOptionalContent { get; private set; }
		/// <summary>
		/// <c>CIwThread</c> gets thread of thread managed wrapper class. 
		/// </summary>
		protected CIwSynchronousThread CIwThread { get; set; }
		#endregion

		#region constructor
		/// <summary>
		/// <c>CIwDALVINIAOptionalContent</c> initializes a new instance of the <c>CIwDALVINIAOptionalContent</c> class.
		/// </summary>
		internal CIwDALVINIAOptionalContent()
		{
		}
        /// <summary>
        /// <c>CIwDALVINIAOptionalContent</c> initializes a new instance of the <c>CIwDALVINIAOptionalContent</c> class.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">ArgumentNullException</exception>
        public CIwDALVINIAOptionalContent(Managed.CIwDALVINIAOptionalContent i_attachOptionalContent, CIwSynchronousThread i_attachThread)
        {
            try
            {
                // Both arguments are checked before Attach, so a null thread leaves nothing
                // attached. Attach repeats the null check for callers who use it directly.
                if (i_attachOptionalContent == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_attachOptionalContent");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[] { exception.Message, exception.InnerException });
                    throw exception;
                }
                if (i_attachThread == null) 
                {
                    ArgumentNullException exception = new ArgumentNullException("i_attachThread");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[] { exception.Message, exception.InnerException });
                    throw exception;
                }
                // On a new instance ManagedOptionalContent is still null, so Attach can only fail
                // on its own null check here.
                Attach(i_attachOptionalContent);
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
        /// This method attaches a managed optional content object.
        /// </summary>
        /// <param name="i_attachOptionalContent">
        ///	Specify the managed optional content object.
        /// </param>
        /// <exception cref="System.ArgumentNullException">ArgumentNullException</exception>
        /// <exception cref="System.InvalidOperationException">InvalidOperationException</exception>
        public void Attach(Managed.CIwDALVINIAOptionalContent i_attachOptionalContent)
        {
            try
            {
                if (i_attachOptionalContent == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_attachOptionalContent");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[] { exception.Message, exception.InnerException });
                    throw exception;
                }
                // Only one managed object may be attached at a time. Call Detach first to swap it,
                // or this throws InvalidOperationException.
                if (ManagedOptionalContent != null)
                {
                    InvalidOperationException exception = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[] { exception.Message, exception.InnerException });
                    throw exception;
                }
                ManagedOptionalContent = i_attachOptionalContent;
            }
            finally
            {
            }
        }

        /// <summary>
        /// This method detaches a managed CIwDALVINIAOptionalContent object.
        /// </summary>
        /// <returns>Returns an <c>CIwDALVINIAOptionalContent</c> managed object.</returns>
        /// <exception cref="System.InvalidOperationException">InvalidOperationException</exception>
        public Managed.CIwDALVINIAOptionalContent Detach()
        {
            Managed.CIwDALVINIAOptionalContent pManagedOptionalContent = null;
            try
            {
                // Detaching an empty instance throws instead of returning null, so a returned
                // value is never null.
                if (ManagedOptionalContent == null)
                {
                    InvalidOperationException exception = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", new object[] { exception.Message, exception.InnerException });
                    throw exception;
                }
                pManagedOptionalContent = ManagedOptionalContent;
                // Clearing the slot lets Attach accept a new object. CIwThread is left as it was.
                ManagedOptionalContent = null;
            }
            finally
            {
            }
            return pManagedOptionalContent;
        }

		#endregion

    }
}
