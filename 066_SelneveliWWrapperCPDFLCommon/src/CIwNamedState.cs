/*
 * Wraps one named-action value that is read from or written to an unmanaged IW_NAMED_STATE. The
 * pointer constructor delegates to FromUnmanaged, which reads the structure's first int as an
 * IwNamedAction, and ToUnmanaged writes that value back as an int. The constructor, FromUnmanaged
 * and ToUnmanaged each log their start and end through the shared static logger. FromUnmanaged and
 * ToUnmanaged wrap any failure in CIwMarshalException.
 */
namespace Selnevel.iW.Wrapper.CPDFL.Common
{
    using System;
    using System.Globalization;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.iW.Wrapper.CPDFL.Common;

    /// <summary>
    /// CIwNamedState class to store named action. 
    /// </summary>
    public class CIwNamedState
    {
        #region Data Members 

        /// <summary>
        /// One logger under the "PCM" name, shared by every instance.
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PCM");
        private IwNamedAction _NamedAction;
        #endregion

        #region Property
        /// <summary>
        /// Named action type.
        /// </summary>
        public IwNamedAction NamedAction
        {
            get { return this._NamedAction; }
            set { this._NamedAction = value; }
        }
        #endregion

        /// <summary>
        /// Support constructor with unmanaged IW_NAMED_STATE.
        /// </summary>
        /// <param name="i_unmanagedNamedState">IW_NAMED_STATE.</param>
        public unsafe CIwNamedState(IW_NAMED_STATE* i_unmanagedNamedState)
        {

            String method = null;

            try
            {
                method = "CIwNamedState";
                object[] args = new object[1];
                // The pointer is cast to IntPtr because an unmanaged pointer cannot be boxed into
                // an object array for formatting.
                args[0] = (IntPtr)i_unmanagedNamedState;
                s_logger.LogFunctionStart("CIwNamedState." + method, "Argument1 = {0}", args);

                FromUnmanaged(i_unmanagedNamedState);
            }
            catch (CIwMarshalException)
            {
                // A CIwMarshalException from FromUnmanaged passes out unchanged, so it is not
                // wrapped a second time.
                throw;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                s_logger.LogFunctionEnd("CIwNamedState." + method);
            }
        }

        /// <summary>
        ///  Translate unmanaged structure to managed object.
        /// </summary> 
        /// <param name="i_unmanagedNamedState">Unmanaged named status.</param>
        public unsafe void FromUnmanaged(IW_NAMED_STATE* i_unmanagedNamedState)
        {
            String method = null;

            try
            {
                method = "FromUnmanaged";
                object[] args = new object[1];
                args[0] = (IntPtr)i_unmanagedNamedState;
                s_logger.LogFunctionStart("CIwNamedState." + method, "Argument1 = {0}", args);

                // Treats the first four bytes of the structure as the action code. The cast does
                // not validate, so a stored 2 becomes (IwNamedAction)2 even if no member has that
                // value.
                this._NamedAction = (IwNamedAction)(*(int*)i_unmanagedNamedState);
            }
            catch (Exception ex)
            {
                // Any exception raised while reading through the pointer reaches the caller as a
                // CIwMarshalException.
                throw new CIwMarshalException(ex);
            }
            finally
            {
                s_logger.LogFunctionEnd("CIwNamedState." + method);
            }
        }

        /// <summary>
        ///  Translate native structure.
        /// </summary> 
        /// <param name="o_unmanagedNamedState">Unmanaged named status.</param>
        public unsafe void ToUnmanaged(IW_NAMED_STATE* o_unmanagedNamedState)
        {
            String method = null;
            method = "ToUnmanaged";

            object[] args;
            try
            {
                args = new object[1];
                args[0] = (IntPtr)o_unmanagedNamedState;

                s_logger.LogFunctionStart("CIwNamedState." + method, "Argument1 = {0}", args);

                *(int*)o_unmanagedNamedState = 0;

                *(int*)o_unmanagedNamedState = (int)this._NamedAction;
            }
            catch (Exception ex)
            {
                throw new CIwMarshalException(ex);
            }
            finally
            {
                // The args array is rebuilt here so the end log can report the pointer even when
                // the try block failed. The logged "Result1" is that address, not the value that
                // was written.
                args = new object[1];
                args[0] = (IntPtr)o_unmanagedNamedState;
                s_logger.LogFunctionEnd("CIwNamedState." + method, "Result1 = {0}", args);
            }
        }

        /// <summary>
        /// Override the ToString Method.
        /// </summary>
        public override string ToString()
        {
            // A defined enum value prints as its member name, and an undefined one prints as its
            // number.
            string result = String.Format(CultureInfo.CurrentCulture, "eNamedAction: {0}", this._NamedAction);

            return result;
        }
    }
}
