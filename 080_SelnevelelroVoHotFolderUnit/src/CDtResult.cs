/*
 * Holds the outcome of an action run: a status, a result file path, and a list of error entries
 * that callers append to and clear; CDtExecuteResult builds on it. The error list is created once
 * and exposed only by reference, so items added through the property and through
 * AddToErrorInfoCollection land in the same collection.
 */
using System;
using System.Collections.ObjectModel;
using Selnevel.elroVo.Browser.Common;

namespace Selnevel.elroVo.HotFolder.Unit
{
    /// <summary>
    /// Action execute result class.
    /// </summary>
    [CLSCompliant(true)]
    public class CDtResult
    {
        private Collection<CDtErrorInfo> m_errorInfoCollection;

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtResult()
        {
            // Created here so the list starts empty rather than null, which the getter and the add
            // and clear methods rely on.
            this.m_errorInfoCollection = new Collection<CDtErrorInfo>();
        }

        /// <summary>
        /// Result status
        /// </summary>
        public ResultKinds Result
        {
            get;
            set;
        }

        /// <summary>
        /// Execution result file path
        /// </summary>
        public string ResultPath
        {
            get;
            set;
        }

        /// <summary>
        /// ErrorInfoCollection
        /// </summary>
        [CLSCompliant(false)]
        public Collection<CDtErrorInfo> ErrorInfoCollection
        {
            get
            {
                return this.m_errorInfoCollection;
            }
        }

        /// <summary>
        /// AddToErrorInfoCollection
        /// </summary>
        [CLSCompliant(false)]
        public void AddToErrorInfoCollection(CDtErrorInfo i_errorInfo)
        {
            this.m_errorInfoCollection.Add(i_errorInfo);
        }

        /// <summary>
        /// ClearErrorInfoCollection
        /// </summary>
        public void ClearErrorInfoCollection()
        {
            // Clears in place, so any caller holding the reference from ErrorInfoCollection also
            // sees the empty list.
            this.m_errorInfoCollection.Clear();
        }
    }
}
