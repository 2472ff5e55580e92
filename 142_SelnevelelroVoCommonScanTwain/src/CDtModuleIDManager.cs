/*
 * Singleton that maps a namespace string to a module ID through a CDtProperties store. The store
 * is created in the constructor, whose catch blocks log the listed exceptions instead of letting
 * construction fail. A lookup that finds nothing logs a warning and falls back to a fixed ID.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.Scan.Twain
{
    /// <summary>
    /// モジュールID管理クラス
    /// </summary>
    public sealed class CDtModuleIDManager
    {
        /// <summary>
        /// String store whose keys are namespace strings and whose values are module IDs.
        /// </summary>
        private CDtProperties m_scanModuleIDData;

        /// <summary> ロガーオブジェクト </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("MST");


        /// <summary>
        /// CDtModuleIDManager型のインスタンス
        /// </summary>
        private static readonly CDtModuleIDManager s_instance =
                        new CDtModuleIDManager();

        /// <summary>
        /// CDtModuleIDManager型のインスタンスを取得する
        /// </summary>
        public static CDtModuleIDManager Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        public CDtModuleIDManager()
        {
            try
            {
                m_scanModuleIDData = new CDtProperties();
            }
            catch (ArgumentException exception)
            {
                s_logger.LogErrorException(exception);
            }
            catch (IOException exception)
            {
                s_logger.LogErrorException(exception);
            }
            catch (NotSupportedException exception)
            {
                s_logger.LogErrorException(exception);
            }
            catch (System.Security.SecurityException exception)
            {
                s_logger.LogErrorException(exception);
            }
            catch (UnauthorizedAccessException exception)
            {
                s_logger.LogErrorException(exception);
            }
            catch (XmlException exception)
            {
                s_logger.LogErrorException(exception);
            }
        }

        /// <summary>
        /// Namespaceを指定して、Module IDを取得する
        /// </summary>
        /// <param name="nameSpace">プロパティ読込みキー(Namespace文字列)</param>
        public string GetProperty(string  nameSpace)
        {
            // CDtProperties.GetProperty returns null only for an absent key, and that null is what
            // triggers the fallback below.
            string moduleId = m_scanModuleIDData.GetProperty(nameSpace);
            if (moduleId == null)
            {
                s_logger.LogWarning("Module ID(NameSpace={0}) not found at {1}.", nameSpace, MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                // Callers therefore never receive null; an unknown namespace gets "MZZ".
                moduleId = @"MZZ";
            }
            return moduleId;
        }
    }
}
