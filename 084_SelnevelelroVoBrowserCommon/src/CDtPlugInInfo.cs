using System;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// PlugIn Information of PlugIn Manager
    /// </summary>
    public class CDtPlugInInfo : ICloneable
    {
        #region define

        /// <summary>
        /// AssemblyManageData
        /// </summary>
        private CDtAssemblyManageData m_assemblyData;

        /// <summary>
        /// Is Loaded
        /// </summary>
        private bool m_isLoaded;

        /// <summary>
        /// View Type
        /// </summary>
        private Type m_hostViewType;
        #endregion

        #region public

        /// <summary>
        /// PlugIn Name
        /// </summary>
        public string PlugInName
        {
            // The name comes from the assembly data, so this only has a value after the
            // three-argument constructor; the parameterless constructor leaves m_assemblyData
            // unset.
            get { return m_assemblyData.Name; }
        }

        /// <summary>
        /// IsLoaded
        /// </summary>
        public bool IsLoaded
        {
            get { return m_isLoaded; }
            // IsLoaded is the only member that can change after construction; the assembly data
            // and the view type are fixed by the constructor.
            set { m_isLoaded = value; }
        }

        /// <summary>
        /// AssemblyManageData
        /// </summary>
        public CDtAssemblyManageData AssemblyManageData
        {
            get { return m_assemblyData; }
        }

        /// <summary>
        /// View Type
        /// </summary>
        public Type HostViewType
        {
            get
            {
                return m_hostViewType;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// constructor
        /// </summary>
        public CDtPlugInInfo()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="i_assemblyData">AssemblyManageData</param>
        /// <param name="i_isLoaded">IsLoaded</param>
        /// <param name="i_type">View Type</param>
        public CDtPlugInInfo(CDtAssemblyManageData i_assemblyData, bool i_isLoaded, Type i_type)
            : this()
        {
            // Clone passes these same three values back through this constructor, so a clone
            // starts equal, and setting IsLoaded on one afterwards does not change the other.
            m_assemblyData = i_assemblyData;
            m_isLoaded = i_isLoaded;
            m_hostViewType = i_type;
        }
        #endregion

        #region ICloneable メンバ

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>object</returns>
        public object Clone()
        {
            // Memberwise Clone
            return new CDtPlugInInfo(m_assemblyData, m_isLoaded, m_hostViewType);
        }
        #endregion
    }
}
