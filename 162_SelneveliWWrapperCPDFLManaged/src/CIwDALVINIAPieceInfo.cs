/*
 * Wraps a raw pointer to an unmanaged piece info object, a store of byte data under string keys
 * that also carries bates number settings. The pointer sits in a private field that Attach fills
 * once and Detach empties and returns. Each data method checks that a pointer is attached, calls
 * the unmanaged method and turns a nonzero status into a CIwAPIException. Keys and byte arrays
 * pass through unchanged. Yes-or-no answers come back as integers, where any nonzero value means
 * true. Bates settings cross the boundary as an IW_BATES_NUMBER_DATA struct converted by
 * CIwBatesNumberData. Every public method logs its entry and exit.
 */
using System;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Wrapper.CPDFL.Common;
namespace Selnevel.iW.Wrapper.CPDFL.Managed
{
    public class CIwDALVINIAPieceInfo
    {
        #region Member variables

        /// <summary>
        /// handle for the class logger
        /// </summary>
        ///
        private static CIwLogger s_logger = CIwLogManager.GetLogger("PDM");

        /// <summary>
        /// pointer to wrapped unmanaged instance
        /// </summary>
        ///
        private unsafe DALVINIA.ICNPLPieceInfo* m_dalviniaPieceInfo;

        #endregion

        #region Constructors and Finalizers

        /// <summary>
        /// Attaches the pointer during construction, so a null argument throws the
        /// ArgumentNullException from Attach. The catch blocks rethrow unchanged, and the finally
        /// block still logs the end.
        /// </summary>
        public unsafe CIwDALVINIAPieceInfo(DALVINIA.ICNPLPieceInfo* i_cnpPieceInfo)
        {
            string methodName = null;

            methodName = "CIwDALVINIAPieceInfo.CIwDALVINIAPieceInfo";
            try
            {
                object[] array = new object[1];
                IntPtr value = (IntPtr)i_cnpPieceInfo;
                array[0] = value;
                s_logger.LogFunctionStart(methodName, "Argument1 = {0}", array);
                Attach(i_cnpPieceInfo);
            }
            catch (ArgumentNullException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(methodName, null, null);
            }
        }

        /// <summary>
        /// Starts with no pointer, so the data methods and Detach throw InvalidOperationException
        /// until Attach is called.
        /// </summary>
        public unsafe CIwDALVINIAPieceInfo()
        {
            m_dalviniaPieceInfo = null;

            string methodName = null;

            methodName = "CIwDALVINIAPieceInfo.CIwDALVINIAPieceInfo";
            s_logger.LogFunctionStart(methodName, null, null);
            s_logger.LogFunctionEnd(methodName, null, null);
        }

        #endregion

        #region Public methods

        public override string ToString()
        {
            // Uses GetType rather than typeof, so an instance of a derived class reports its own
            // type name.
            return GetType().FullName;
        }

        public unsafe void Attach(DALVINIA.ICNPLPieceInfo* i_attachPieceInfo)
        {
            string methodName = null;

            methodName = "CIwDALVINIAPieceInfo.Attach";
            try
            {
                object[] array = new object[1];
                IntPtr value = (IntPtr)i_attachPieceInfo;
                array[0] = value;
                s_logger.LogFunctionStart(methodName, "Argument1 = {0}", array);
                // A null pointer throws ArgumentNullException. An occupied field throws
                // InvalidOperationException instead of being overwritten.
                if (i_attachPieceInfo != null)
                {
                    if (m_dalviniaPieceInfo == null)
                    {
                        m_dalviniaPieceInfo = i_attachPieceInfo;
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }
                }
                else
                {
                    throw new ArgumentNullException("i_attachPieceInfo");
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                s_logger.LogFunctionEnd(methodName, null, null);
            }
        }

        public unsafe DALVINIA.ICNPLPieceInfo* Detach()
        {
            var result = (DALVINIA.ICNPLPieceInfo*)0;
            string methodName = null;

            methodName = "CIwDALVINIAPieceInfo.Detach";
            object[] array;
            try
            {
                s_logger.LogFunctionStart(methodName, null, null);
                // An empty field throws InvalidOperationException. Otherwise the pointer is
                // returned and the field cleared, so Attach can be used again.
                if (m_dalviniaPieceInfo != null)
                {
                    result = m_dalviniaPieceInfo;
                    m_dalviniaPieceInfo = null;
                }
                else
                {
                    throw new InvalidOperationException();
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Built in finally so the return is logged even on failure, when it is still zero.
                array = new object[1];
                array[0] = (IntPtr)result;
                s_logger.LogFunctionEnd(methodName, "Return = {0}", array);
            }
            return result;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Called first by every data method, so a detached wrapper throws
        /// InvalidOperationException before any dereference.
        /// </summary>
        private unsafe void verifyAccessUnmanagedInstance()
        {
            Exception ex = null;
            try
            {
                if (m_dalviniaPieceInfo == null)
                {
                    throw new InvalidOperationException();
                }
            }
            catch (Exception ex3)
            {
                ex = ex3;
                throw ex;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Always throws a CIwAPIException from the status, cast to IwErrorCode without a range
        /// check, and the detailed code.
        /// </summary>
        private static void throwDalviniaError(ushort i_errorCode, uint i_detailedErrorCode)
        {
            Exception ex = null;
            CIwAPIException ex2 = null;
            try
            {
                var iwErrorCode = (IwErrorCode)i_errorCode;
                ex2 = new CIwAPIException(iwErrorCode, i_detailedErrorCode);
                throw ex2;
            }
            catch (Exception ex3)
            {
                ex = ex3;
                throw ex;
            }
            finally
            {
            }
        }

        #endregion
        #region Piece info

        /// <summary>
        /// Gets the data of a key.
        /// </summary>
        /// <param name="i_key">The key.</param>
        /// <param name="o_outputData">Set to the data.</param>
        public unsafe void GetData(String i_key, ref Byte[] o_outputData)
        {
            const string mname = "CIwDALVINIAPieceInfo.GetData";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                byte[] data;
                uint detailedErrorCode;
                // The key goes to the unmanaged side without any check here.
                ushort errorCode = m_dalviniaPieceInfo->GetData(i_key, out data, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // Assigned only after a zero status, so on failure the caller's array is left as
                // it was.
                o_outputData = data;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Gets the bates number settings kept in the piece info.
        /// </summary>
        /// <param name="o_batesNumberData">Filled with the settings.</param>
        public unsafe void GetData(ref CIwBatesNumberData o_batesNumberData)
        {
            const string mname = "CIwDALVINIAPieceInfo.GetData";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                IW_BATES_NUMBER_DATA data;
                uint detailedErrorCode;
                // The unmanaged call writes the settings into a local struct through its address.
                ushort errorCode = m_dalviniaPieceInfo->GetBatesNumberData(&data, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // A null reference gets a new object. Otherwise FromUnmanaged fills the caller's
                // object in place.
                if (o_batesNumberData == null)
                {
                    o_batesNumberData = new CIwBatesNumberData();
                }
                o_batesNumberData.FromUnmanaged(&data);
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Sets the data of a key.
        /// </summary>
        /// <param name="i_key">The key.</param>
        /// <param name="i_inputData">The data.</param>
        public unsafe void SetData(String i_key, Byte[] i_inputData)
        {
            const string mname = "CIwDALVINIAPieceInfo.SetData";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                uint detailedErrorCode;
                // Key and data are passed through unchecked.
                ushort errorCode = m_dalviniaPieceInfo->SetData(i_key, i_inputData, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Keeps bates number settings in the piece info.
        /// </summary>
        /// <param name="i_batesNumberData">The settings.</param>
        public unsafe void SetData(CIwBatesNumberData i_batesNumberData)
        {
            const string mname = "CIwDALVINIAPieceInfo.SetData";
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                // Checked before ToUnmanaged, so a null argument throws before any unmanaged
                // struct is filled and nothing needs releasing.
                if (i_batesNumberData == null)
                {
                    throw new ArgumentNullException("i_batesNumberData");
                }
                IW_BATES_NUMBER_DATA data;
                i_batesNumberData.ToUnmanaged(&data);
                // The inner finally calls ReleaseUnmanaged on the filled struct whether
                // SetBatesNumberData succeeds or throws.
                try
                {
                    uint detailedErrorCode;
                    ushort errorCode = m_dalviniaPieceInfo->SetBatesNumberData(&data, out detailedErrorCode);
                    if (errorCode != 0)
                    {
                        throwDalviniaError(errorCode, detailedErrorCode);
                    }
                }
                finally
                {
                    CIwBatesNumberData.ReleaseUnmanaged(&data);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(mname);
            }
        }

        /// <summary>
        /// Removes the data of a key.
        /// </summary>
        /// <param name="i_key">The key.</param>
        /// <returns>True when the key was there.</returns>
        public unsafe Boolean RemoveData(String i_key)
        {
            const string mname = "CIwDALVINIAPieceInfo.RemoveData";
            Boolean result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int removed;
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaPieceInfo->RemoveData(i_key, out removed, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // Any nonzero value counts as removed. False means the call succeeded but reported
                // zero.
                result = removed != 0;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Tells whether a key has data.
        /// </summary>
        /// <param name="i_key">The key.</param>
        /// <returns>True when it has.</returns>
        public unsafe Boolean IsKeyExist(String i_key)
        {
            const string mname = "CIwDALVINIAPieceInfo.IsKeyExist";
            Boolean result = false;
            try
            {
                s_logger.LogFunctionStart(mname);
                verifyAccessUnmanagedInstance();
                int exists;
                uint detailedErrorCode;
                ushort errorCode = m_dalviniaPieceInfo->IsKeyExist(i_key, out exists, out detailedErrorCode);
                if (errorCode != 0)
                {
                    throwDalviniaError(errorCode, detailedErrorCode);
                }
                // Any nonzero value means the key exists. A failed call throws rather than
                // returning false.
                result = exists != 0;
            }
            finally
            {
                s_logger.LogFunctionEnd(mname, "Return = {0}", result);
            }
            return result;
        }

        #endregion Piece info

    }
}
