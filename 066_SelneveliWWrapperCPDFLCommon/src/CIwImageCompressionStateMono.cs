namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Compression state for mono images (IW_IMAGE_COMPRESSION_STATE_MONO).
    /// </summary>
    /// <remarks>
    /// Native layout (24 bytes): resolutionX, resolutionY, minResolution (IW_DALVINIA_FIXED) at 0, 4, 8;
    /// filterType (int) at 12; imageQuality (uint) at 16; imageSamplingStateFlag (int) at 20.
    /// </remarks>
    public class CIwImageCompressionStateMono : CIwImageCompressionState
    {
        /// <summary>
        /// Creates a state with every value zero.
        /// </summary>
        public CIwImageCompressionStateMono()
        {
        }

        /// <summary>
        /// Creates a state from the unmanaged IW_IMAGE_COMPRESSION_STATE_MONO.
        /// </summary>
        /// <param name="i_unmanagedState">Unmanaged state to copy.</param>
        public unsafe CIwImageCompressionStateMono(IW_IMAGE_COMPRESSION_STATE_MONO* i_unmanagedState)
        {
            const string THIS_FUNCTION_NAME = "CIwImageCompressionStateMono.CIwImageCompressionStateMono";
            try
            {
                s_logger.LogFunctionStart(THIS_FUNCTION_NAME, "Argument1 = {0}", new IntPtr(i_unmanagedState));
                this.FromUnmanaged(i_unmanagedState);
            }
            finally
            {
                s_logger.LogFunctionEnd(THIS_FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Copies the unmanaged IW_IMAGE_COMPRESSION_STATE_MONO into this object.
        /// </summary>
        /// <param name="i_unmanagedState">Unmanaged state to copy.</param>
        public unsafe void FromUnmanaged(IW_IMAGE_COMPRESSION_STATE_MONO* i_unmanagedState)
        {
            const string THIS_FUNCTION_NAME = "CIwImageCompressionStateMono.FromUnmanaged";
            try
            {
                s_logger.LogFunctionStart(THIS_FUNCTION_NAME, "Argument1 = {0}", new IntPtr(i_unmanagedState));
                if (i_unmanagedState == null)
                {
                    throw new ArgumentNullException("i_unmanagedState");
                }
                byte* native = (byte*)i_unmanagedState;
                this.ResolutionX = *(int*)(native + 0);
                this.ResolutionY = *(int*)(native + 4);
                this.MinResolution = *(int*)(native + 8);
                this.FilterType = (IwFilterType)(*(int*)(native + 12));
                this.ImageQuality = *(uint*)(native + 16);
                this.ImageSamplingStateFlag = (IwImageSamplingStateFlag)(*(int*)(native + 20));
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
            finally
            {
                s_logger.LogFunctionEnd(THIS_FUNCTION_NAME);
            }
        }

        /// <summary>
        /// Writes this object into an unmanaged IW_IMAGE_COMPRESSION_STATE_MONO.
        /// </summary>
        /// <param name="o_unmanagedState">Unmanaged state to fill.</param>
        public unsafe void ToUnmanaged(IW_IMAGE_COMPRESSION_STATE_MONO* o_unmanagedState)
        {
            const string THIS_FUNCTION_NAME = "CIwImageCompressionStateMono.ToUnmanaged";
            try
            {
                s_logger.LogFunctionStart(THIS_FUNCTION_NAME, "Argument1 = {0}", new IntPtr(o_unmanagedState));
                if (o_unmanagedState == null)
                {
                    throw new ArgumentNullException("o_unmanagedState");
                }
                byte* native = (byte*)o_unmanagedState;
                *(int*)(native + 0) = this.ResolutionX;
                *(int*)(native + 4) = this.ResolutionY;
                *(int*)(native + 8) = this.MinResolution;
                *(int*)(native + 12) = (int)this.FilterType;
                *(uint*)(native + 16) = this.ImageQuality;
                *(int*)(native + 20) = (int)this.ImageSamplingStateFlag;
            }
            catch (Exception e)
            {
                throw new CIwMarshalException(e);
            }
            finally
            {
                s_logger.LogFunctionEnd(THIS_FUNCTION_NAME);
            }
        }
    }
}
