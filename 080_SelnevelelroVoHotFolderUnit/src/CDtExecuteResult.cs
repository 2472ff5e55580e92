using System;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.HotFolder.Unit
{
    /// <summary>
    /// ExecuteResult Result class.
    /// </summary>
    public class CDtExecuteResult : CDtResult
    {
        private Collection<string> m_disposalFiles;
        private Collection<string> m_disposalDirectories;

        /// <summary>
        /// Constructor
        /// </summary>
        public CDtExecuteResult()
        {
            // Defaults to true, so a result that nobody updates still reports that processing may
            // continue.
            this.IsContinuous = true;
            // Both lists are created here and never replaced, so their getters never return null.
            this.m_disposalFiles = new Collection<string>();
            this.m_disposalDirectories = new Collection<string>();
        }

        /// <summary>
        /// Execute error type
        /// </summary>
        public DtErrorType ErrorType
        {
            get;
            set;
        }

        /// <summary>
        /// Does continue flag.
        /// </summary>
        public bool IsContinuous
        {
            get;
            set;
        }

        /// <summary>
        /// Disposal of the target list.
        /// </summary>
        public Collection<string> DisposalFiles
        {
            get
            {
                // Returns the live list rather than a copy, so changes made through it affect this
                // result.
                return this.m_disposalFiles;
            }
        }

        /// <summary>
        /// Disposal of the target directory list.
        /// </summary>
        public Collection<string> DisposalDirectories
        {
            get
            {
                return this.m_disposalDirectories;
            }
        }

        /// <summary>
        /// Action metadata to be processed currently
        /// </summary>
        public CDtExecuteMetaData ExecutingMetaData
        {
            get;
            set;
        }

        /// <summary>
        /// Add to the list of disposed.
        /// </summary>
        /// <param name="i_file"></param>
        public void AddToDisposalFiles(string i_file)
        {
            // Paths are stored as given, with no check for null or duplicates.
            this.m_disposalFiles.Add(i_file);
        }

        /// <summary>
        /// Empties the list of discarded.
        /// </summary>
        public void ClearDisposalFiles()
        {
            // Only empties the list; no file or directory on disk is touched here.
            this.m_disposalFiles.Clear();
        }

        /// <summary>
        /// Add to the list of disposal directory.
        /// </summary>
        /// <param name="i_directory"></param>
        public void AddToDisposalDirectories(string i_directory)
        {
            this.m_disposalDirectories.Add(i_directory);
        }

        /// <summary>
        ///  Empties the list of disposal directory.
        /// </summary>
        public void ClearDisposalDirectories()
        {
            this.m_disposalDirectories.Clear();
        }
    }
}
