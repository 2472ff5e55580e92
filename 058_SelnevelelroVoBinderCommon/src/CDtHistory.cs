/*
 * Keeps an unsigned 64-bit update counter that starts at zero, grows by one with each Increment
 * call and is reset by Clear. Equality, hashing and ordering all depend on the counter alone, so
 * two instances with the same count compare as equal and hash alike. Clone builds a fresh instance
 * through the constructor, which resets it to zero, and then copies the count across. The
 * constructor, Increment, Clear and Clone log any exception before rethrowing it to the caller.
 */
using System;
using System.Reflection;

using Selnevel.elroVo.Binder.Common;
using Selnevel.iW.Common.Exception;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// update history counter
    /// </summary>
    public class CDtHistory
    {
        #region field
        /// <summary>
        /// Counter value; only Increment raises it, and only Clear, or Clone on the new copy, sets
        /// it directly.
        /// </summary>
        private ulong m_historyCount = 0;
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        public CDtHistory()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Goes through Clear so that a new instance starts at zero by the same path as a
                // reset.
                Clear();
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Increment history number
        /// </summary>
        public void Increment()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // At UInt64.MaxValue (18446744073709551615), a further ++ would wrap to zero in an
                // unchecked context, so the counter is capped there and an OverflowException is
                // raised instead, leaving the value at the maximum.
                if (m_historyCount >= System.UInt64.MaxValue)
                {
                    OverflowException ue =
                        new OverflowException("更新履歴が上限を超えました。");
                    CDtDefines.LOGGER.LogError("{0}, InnerException : {1}", ue.Message, ue.InnerException);

                    // The exception is logged here and then again by the catch below before it
                    // reaches the caller.
                    throw ue;
                }
                else
                {
                    m_historyCount++;
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #region Methods

        /// <summary>
        /// initialize history number
        /// </summary>
        public void Clear()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // After this, the next Increment brings the count to 1.
                m_historyCount = 0;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// clone
        /// </summary>
        /// <returns>virtual copy</returns>
        public object Clone()
        {
            CDtHistory newClonedObject = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
                // The constructor leaves the copy at zero, so the count has to be copied
                // afterwards; for example, cloning an instance at 7 yields a separate instance at
                // 7 that then changes independently. The result is returned as object, so callers
                // must cast it.
                newClonedObject = new CDtHistory();
                newClonedObject.m_historyCount = m_historyCount;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", newClonedObject);
            }
            return newClonedObject;
        }

        /// <summary>
        /// equals
        /// </summary>
        /// <param name="obj">Target instance for Equals checking</param>
        /// <returns>Compare result. true is equal.</returns>
        public override bool Equals(object obj)
        {
            bool ret = false;

            CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}", obj);

            // The runtime types must match exactly, so an instance of a derived type is never
            // equal to a CDtHistory, even with the same count.
            if (obj == null || GetType() != obj.GetType())
            {
                ret = false;
            }
            else
            {
                CDtHistory target = obj as CDtHistory;
                ret = (m_historyCount.Equals(target.m_historyCount));
            }

            CDtDefines.LOGGER.LogFunctionEnd(
                GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Return = {0}", ret);

            return ret;
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns>hash value</returns>
        public override int GetHashCode()
        {
            int ret = 0;

            CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

            // Hashes only the counter, so it stays consistent with Equals.
            ret = m_historyCount.GetHashCode();

            CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}", ret);

            return ret;
        }

        /// <summary>
        /// CompareTo
        /// </summary>
        /// <returns>-1:less, 0:equal, 1:greater</returns>
        public int CompareTo(CDtHistory i_other)
        {
            int ret = -1;
            try
            {
                // A null argument ranks below every instance and gives 1; otherwise a count of 3
                // against 5 gives -1, and 5 against 3 gives 1.
                if (i_other != null)
                {
                    if (m_historyCount < i_other.m_historyCount)
                    {
                        ret = -1;
                    }
                    else if (m_historyCount > i_other.m_historyCount)
                    {
                        ret = 1;
                    }
                    else
                    {
                        ret = 0;
                    }
                }
                else
                {
                    ret = 1;
                }
            }
            finally
            {
            }
            return ret;
        }

        /// <summary>
        /// Object.ToString override
        /// </summary>
        /// <returns>The string representing current object</returns>
        public override string ToString()
        {
            // Returns the type's full name rather than the count, so logged instances, such as the
            // one in Clone's return log, show no counter value.
            return this.GetType().FullName;
        }

        #endregion
    }
}
