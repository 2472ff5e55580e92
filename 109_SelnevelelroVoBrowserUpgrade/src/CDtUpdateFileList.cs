/*
 * Holds one record for an update file: its name, folder, function, whether it needs change, an
 * edit method name and an error bit. Values are set only by the six-argument constructor and read
 * back through getter-only properties.
 */
using System;

namespace Selnevel.elroVo.Browser.Upgrade
{
    public class CDtUpdateFileList
    {
        private String m_updateFileName;
        private String m_folder;
        private String m_function;
        private bool m_needChange;
        private String m_editMethodName;
        private int m_errorbit;

        public String UpdateFileName { get { return m_updateFileName; } }
        public String Folder { get { return m_folder; } }
        public String Function { get { return m_function; } }
        public bool NeedChange { get { return m_needChange; } }
        public String EditMethodName { get { return m_editMethodName; } }
        public int Errorbit { get { return m_errorbit; } }

        /// <summary>
        /// Leaves every string null, NeedChange false and Errorbit zero, and nothing in the class
        /// can set them later.
        /// </summary>
        public CDtUpdateFileList() { }

        public CDtUpdateFileList(String i_filename, String i_folder, String i_function, bool i_change, String i_methodName, int i_bit)
        {
            m_updateFileName = i_filename;
            m_folder = i_folder;
            m_function = i_function;
            m_needChange = i_change;
            m_editMethodName = i_methodName;
            m_errorbit = i_bit;
        }
    }
}
