/*
 * Answers, for one device address, whether an option parameter is supported, querying the device
 * through CDtCpcaUtility and caching each answer. IsSupportUnicode first asks whether attribute
 * 1097 is supported. Only if it is does it load the option-parameter support list and read the
 * flag stored under key 0x04.
 */
namespace Selnevel.elroVo.JobManager.Trace
{
    using System;
    using System.Collections.Generic;
    using System.Net;

    using Selnevel.elroVo.CPCA.Common;
    using Selnevel.elroVo.CPCA.Common.Attribute;
    using Selnevel.elroVo.CPCA.Common.Packet;


    /// <summary>
    /// パラメーター
    /// </summary>
    public class CDtOptionParameter
    {
        /// <summary>
        /// Device address passed to every query.
        /// </summary>
        private IPAddress m_ipAddress = null;

        /// <summary>
        /// Null until the first call; after that it holds the cached answer of the
        /// attribute-support query.
        /// </summary>
        private bool? m_isSupportAttribute = null;

        /// <summary>
        /// Guards both caches, so concurrent calls share one query result.
        /// </summary>
        private object m_lockParameterSupport = new object();

        /// <summary>
        /// Cached map from parameter number to support flag; it stays null while the attribute is
        /// unsupported.
        /// </summary>
        private IDictionary<byte, bool> m_parameterSupportList = null;

        /// <summary>
        /// Initializes a new instance of the CDtOptionParameter class.
        /// </summary>
        /// <param name="i_ipAddress"></param>
        public CDtOptionParameter(IPAddress i_ipAddress)
        {
            this.m_ipAddress = i_ipAddress;
        }

        public bool IsSupportUnicode()
        {
            bool isSupport = false;
            lock (this.m_lockParameterSupport)
            {
                if (!this.m_isSupportAttribute.HasValue)
                {
                    this.m_isSupportAttribute =
                    CDtCpcaUtility.IsSupportAttribute(
                    1097,
                    null,
                    false,
                    this.m_ipAddress);
                }

                // If the query left no value, an InvalidOperationException is thrown and nothing
                // is cached, so the next call queries again.
                if (!this.m_isSupportAttribute.HasValue)
                {
                    throw new InvalidOperationException("m_isSupportAttribute is null.");
                }

                // When the attribute is unsupported, the list is never loaded and the result is
                // false.
                if (this.m_isSupportAttribute.Value)
                {
                    if (this.m_parameterSupportList == null)
                    {
                        this.m_parameterSupportList = CDtCpcaUtility.GetOptionParameterSupportList(this.m_ipAddress);
                    }

                    // A null or empty list throws. A null list is fetched again on the next call,
                    // while an empty one stays cached and throws every time.
                    if (this.m_parameterSupportList == null || this.m_parameterSupportList.Count == 0)
                    {
                        throw new InvalidOperationException("m_parameterSupportList is null  or empty.");
                    }

                    // A missing key 0x04 leaves the result false.
                    foreach (byte i in this.m_parameterSupportList.Keys)
                    {
                        if ((byte)0x04 == i)
                        {                          
                            isSupport = this.m_parameterSupportList[i];
                            break;
                        }
                    }
                }
            }
            // Logged after the lock is released, reading the cached fields directly.
            CDtTracerConstants.Logger.LogComment(
                2,
                "IsSupportUnicode: m_isSupportAttribute=[{0}], m_parameterSupportList=[{1}], result=[{2}]",
                this.m_isSupportAttribute,
                CDtTracerConstants.ToStringDictionary<byte, bool>(this.m_parameterSupportList),
                isSupport.ToString()
                );
            return isSupport;
        }
    }
}
