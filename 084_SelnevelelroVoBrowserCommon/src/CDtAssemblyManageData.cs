/*
 * Holds the five values that describe a class to load from an assembly: a relative folder path, an
 * assembly name, a class name, an argument array and a name. The four strings are read and written
 * through public properties. The argument array has no property and is read only through the
 * internal GetArgument, so only code in the same assembly can read it.
 */
namespace Selnevel.elroVo.Browser.Common
{
    public class CDtAssemblyManageData
    {
        private string m_assemblyFolderRelativePath;
        private string m_assemblyName;
        private string m_className;
        /// <summary>
        /// Set once by the constructor and never replaced, since no setter exists for it.
        /// </summary>
        private object[] m_argument;
        private string m_name;

        /// <summary>
        /// アセンブリフォルダ相対パス
        /// </summary>
        public string AssemblyFolderRelativePath
        {
            get
            {
                return m_assemblyFolderRelativePath;
            }
            set
            {
                m_assemblyFolderRelativePath = value;
            }
        }

        /// <summary>
        /// アセンブリ名
        /// </summary>
        public string AssemblyName
        {
            get
            {
                return m_assemblyName;
            }
            set
            {
                m_assemblyName = value;
            }
        }

        /// <summary>
        /// クラス名
        /// </summary>
        public string ClassName
        {
            get
            {
                return m_className;
            }
            set
            {
                m_className = value;
            }
        }

        /// <summary>
        /// 名前
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }
            set
            {
                m_name = value;
            }
        }

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        private CDtAssemblyManageData()
        {
            // Reachable only from inside the class because this constructor is private; strings
            // start empty and the argument array starts null, so GetArgument returns null for an
            // instance built here.
            m_assemblyFolderRelativePath = string.Empty;
            m_assemblyName = string.Empty;	
            m_className = string.Empty;
            m_argument = null;
            m_name = string.Empty;
        }

        /// <summary>
        /// 渡されたパラメータを各メンバに保持するコンストラクタ
        /// </summary>
        /// <param name="i_folderRelativePath">
        /// アセンブリフォルダ相対パス
        /// </param>
        /// <param name="i_assemblyName">
        /// アセンブリ名
        /// </param>
        /// <param name="i_className">
        /// クラス名
        /// </param>
        /// <param name="i_argument">
        /// アセンブリのロード時に渡すパラメータ
        /// </param>
        /// <param name="i_name">
        /// 名前
        /// </param>
        public CDtAssemblyManageData(string i_folderRelativePath, string i_assemblyName, string i_className, object[] i_argument, string i_name)
        {
            // Values are stored as given, with no null or empty checks, and the array is kept by
            // reference, so later changes the caller makes to its elements show through
            // GetArgument.
            m_assemblyFolderRelativePath = i_folderRelativePath;
            m_assemblyName = i_assemblyName;
            m_className = i_className;
            m_argument = i_argument;
            m_name = i_name;
        }

        /// <summary>
        /// アセンブリのロード時に渡すパラメータを取得する
        /// </summary>
        /// <returns>アセンブリのロード時に渡すパラメータ</returns>
        internal object[] GetArgument()
        {
            // Returns the same array instance held since construction, or null if none was passed.
            return m_argument;
        }
    }
}
