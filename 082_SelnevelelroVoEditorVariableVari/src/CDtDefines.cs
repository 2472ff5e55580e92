/*
 * Central logging hooks for the variable library: the logger is looked up by MODULE_ID on every
 * access, both comment helpers write at the same fixed level, and the two ID constants tag
 * exceptions and name the component's temp folder.
 */
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Variable.VariableLib
{
    /// <summary>
    /// CVariableLibのデフォルト値を設定する一時定数定義クラス
    /// NOTE:これらはCVariableLibのみで使われることを前提に設計しているため、
    /// 他でも使われる場合は定数化クラスを新規作成して定義すること
    /// </summary>
    internal static class CDtDefines
    {
        /// <summary>
        /// Not cached: each get asks the log manager again for the MODULE_ID logger.
        /// </summary>
        internal static CIwLogger Logger
        {
            get
            {
                return CIwLogManager.GetLogger(MODULE_ID);
            }
        }

        internal static void LogCommentPersonalInfo(string i_format, params object[] i_args)
        {
            Logger.LogComment(LogLevel, i_format, i_args);
        }

        internal static void LogComment(string i_format , params object[] i_args)
        {
            Logger.LogComment(LogLevel, i_format, i_args);
        }

        private const uint LogLevel = 4369u;

        public const string MODULE_ID = "VRL";
        public const string COMPONENT_ID = "VariableLib";
    };
}
