namespace Selnevel.elroVo.Editor.Layout.UI
{
    #region Usings
    using Selnevel.iW.Common.Library.Log;
    #endregion [Usings]

    /// <summary>
    /// Defines
    /// </summary>
    public static class LE_Defines
    {
        #region Constants

        /// <summary>
        /// Defines the modulename
        /// </summary>
        public const string MODULE_ID = "OLE";

        /// <summary>
        /// Initial Int value
        /// </summary>
        public const int INITIAL_INTVALUE = 0;

        /// <summary>        
        /// Initial Double value        
        /// </summary>
        public const double INITIAL_DOUBLE_VALUE = 0;

        /// <summary>
        /// Color Palette used in external editor is having 16 colors
        /// </summary>
        public const int CUSTOM_COLOR_COUNT = 16;

        /// <summary>
        /// Default value for custom color
        /// </summary>
        public const int CUSTOM_COLOR_DEFAULT_VALUE = 255;

        /// <summary>        
        /// Normal Mode Move Offset        
        /// </summary>        
        public const int NORMAL_MOVE_OFFSET = 5;

        /// <summary>        
        /// Ctrl Key Mode Move Offset
        /// </summary>        
        public const int CTRL_MOVE_OFFSET = 1;

        /// <summary>
        /// Allow 3 times undo operation for fontsize change.
        /// OLE requirement is 100 undo operation allowed. Hence, incrementing 100 times 3.
        /// </summary>
        public const int FONTSIZE_TEXTBOX_UNDO_LIMIT = 3;

        /// <summary>
        /// Invalid Value
        /// </summary>
        public const int INVALID_VALUE = -1;

        /// <summary>
        /// Component ID used for Tag ID generation
        /// </summary>
        internal const string COMPONENT_ID = "Layout";

        /// <summary>
        /// XML file Extension
        /// </summary>
        internal const string XML_EXT = ".xml";

        /// <summary>
        /// Default font size for Normal text and Tspan
        /// </summary>
        internal const double DEFAULT_FONT_SIZE = 10;

        /// <summary>
        /// Default font name for Normal text and Tspan
        /// </summary>
        internal const string DEFAULT_FONT_NAME = "Arial";

        /// <summary>        
        /// Color count used by Bom module
        /// </summary>        
        public const int BOMCOLOR_COUNT = 16;

        /// <summary>        
        /// Color dimensions used by Bom module
        /// </summary>        
        public const int BOMCOLOR_DIM = 30;

        /// <summary>
        /// This constant is used to create XmlReader for editing FO(Without
        /// Loading PDFLib library).
        /// </summary>
        internal const string XMLSCHEMA = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>
        /// Font UID
        /// </summary>
        internal const string FONT_UID = "GL_DON_2001_0029";

        /// <summary>
        /// Selected object UID
        /// </summary>
        internal const string SELECTED_OBJ_UID = "GL_DON_2001_0030";

        /// <summary>
        /// Selected Text UID
        /// </summary>
        internal const string SELECTED_TEXT_UID = "GL_DON_2001_0031";

        /// <summary>
        /// Ole Edit Mode Key
        /// </summary>
        internal const string OLE_EDIT_MODE_KEY = "OLEMode";

        /// <summary>
        /// Header footer Edit mode key name
        /// </summary>
        internal const string HF_EDIT_MODE_KEY = "HFSettings";

        /// <summary>
        /// Header footer Ribbon tab Key name
        /// </summary>
        internal const string HF_RIBBONTAB_KEY = "HFSettingsRibbonTab";

        /// <summary>
        /// Detail Edit Mode key
        /// </summary>
        internal const string DETAIL_EDIT_MODE_KEY = "Detail";

        /// <summary>
        /// Blackout Edit Mode Key
        /// </summary>
        internal const string BLACKOUT_EDIT_MODE_KEY = "BlackOut";

        /// <summary>
        /// Detail Edit mode ribbon tab Key
        /// </summary>
        internal const string DETAIL_RIBBONTAB_KEY = "DetailRibbonTab";

        /// <summary>
        /// Blackout Edit Mode Ribbontab Key
        /// </summary>
        internal const string BLACKOUT_RIBBONTAB_KEY = "BlackoutRibbonTab";

        #endregion

        #region Private Variables

        /// <summary>
        /// Logger Instance
        /// </summary>
        private static CIwLogger LOGGER = CIwLogManager.GetLogger(LE_Defines.MODULE_ID);

        #endregion

        #region Log Function

        /// <summary>
        /// Function to log the function-start logs.
        /// </summary>
        /// <param name="i_methodName">Method Name</param>
        /// <param name="i_args">Parameter List</param>
        public static void LogFunctionStart(string i_methodName, params object[] i_args)
        {
            // Check that there are arguements to be logged
            if (null == i_args)
            {
                // A call with no extra arguments gives an empty array, not null, so only an
                // explicit null array reaches this branch. The cast gives the null format the
                // string type.
                LOGGER.LogFunctionStart(i_methodName, (string)null, i_args);
            }
            else
            {
                // The format is chosen by argument count. An empty array, or one with more than
                // nine items, gets a null format, just as the null-array branch does.
                LOGGER.LogFunctionStart(i_methodName, GetStartLogFormat(i_args), i_args);
            }
        }

        /// <summary>
        /// Function to log the local function-start logs.
        /// </summary>
        /// <param name="i_methodName">Method Name</param>
        /// <param name="i_args">Parameter List</param>
        public static void LogLocalFunctionStart(string i_methodName, params object[] i_args)
        {
            // Check that there are arguements to be logged
            if (null == i_args)
            {
                // Same null handling as LogFunctionStart, sent to the logger's local-function
                // entry.
                LOGGER.LogLocalFunctionStart(i_methodName, (string)null, i_args);
            }
            else
            {
                LOGGER.LogLocalFunctionStart(i_methodName, GetStartLogFormat(i_args), i_args);
            }
        }

        /// <summary>
        /// Function to log the function-end logs.
        /// </summary>
        /// <param name="i_methodName">Method Name</param>
        /// <param name="i_args">Parameter List</param>
        public static void LogFunctionEnd(string i_methodName, params object[] i_args)
        {
            // Check whether arguments available to log or not - start
            if (null == i_args)
            {
                // Null arguments log the end entry with no format. The return keeps
                // GetEndLogFormat from reading Length on a null array, which would throw.
                LOGGER.LogFunctionEnd(i_methodName, (string)null, i_args);
                return;
            }

            // The first argument is labelled as the return value, so callers pass it before any
            // further results.
            LOGGER.LogFunctionEnd(i_methodName, GetEndLogFormat(i_args), i_args);
        }

        /// <summary>
        /// Function to log the local function-end logs.
        /// </summary>
        /// <param name="i_methodName">Method Name</param>
        /// <param name="i_args">Parameter List</param>
        public static void LogLocalFunctionEnd(string i_methodName, params object[] i_args)
        {
            // Check whether arguments available to log or not - start
            if (null == i_args)
            {
                // As in LogFunctionEnd, returning here keeps the null array away from
                // GetEndLogFormat.
                LOGGER.LogLocalFunctionEnd(i_methodName, (string)null, i_args);
                return;
            }

            LOGGER.LogLocalFunctionEnd(i_methodName, GetEndLogFormat(i_args), i_args);
        }

        /// <summary>
        /// Function to log the error exceptions.
        /// </summary>
        /// <param name="ex">Exception</param>
        public static void LogErrorException(System.Exception ex)
        {
            LOGGER.LogErrorException(ex);
        }

        /// <summary>
        /// Function to log the commands.
        /// </summary>
        /// <param name="i_commandID">Command ID</param>
        /// <param name="i_format">Format for the parameters</param>
        /// <param name="i_args">Arguments to be logged</param>
        public static void LogCommand(string i_commandID, string i_format, params object[] i_args)
        {
            // Unlike the function logs, the caller's format is passed through unchanged rather
            // than built from the argument count.
            LOGGER.LogCommand(i_commandID, i_format, i_args);
        }

        /// <summary>
        /// Function to log the commands.
        /// </summary>
        /// <param name="i_toHashCode">Flag to check whether to log message or not</param>
        /// <param name="i_commandID">Command ID</param>
        /// <param name="i_format">Format for the parameters</param>
        /// <param name="i_args">Arguments to be logged</param>
        public static void LogCommand(bool i_toHashCode, string i_commandID, string i_format, params object[] i_args)
        {
            LOGGER.LogCommand(i_toHashCode, i_commandID, i_format, i_args);
        }

        #endregion

        #region Private Functions
        /// <summary>
        /// This function returns the log format for function start.
        /// </summary>
        /// <param name="i_args">Parameters List</param>
        /// <returns>formatted string</returns> 
        private static string GetStartLogFormat(object[] i_args)
        {
            // Each case writes placeholders {0} to {n-1}, one per array slot, so the format always
            // matches the count it was chosen for. Example: three arguments give "Argument1 = {0}
            // : Argument2 = {1} : Argument3 = {2}".
            switch (i_args.Length)
            {
                case 1:
                    return "Argument1 = {0}";

                case 2:
                    return "Argument1 = {0} : Argument2 = {1}";

                case 3:
                    return "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}";

                case 4:
                    return "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}";

                case 5:
                    return "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}";

                case 6:
                    return "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}";

                case 7:
                    return "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}";

                case 8:
                    return "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7}";

                case 9:
                    return "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7} : Argument9 = {8}";

                // Zero arguments, or ten and more, fall through to a null format, so those values
                // reach the logger with no format.
                default:
                    return null;
            }
        }

        /// <summary>
        /// This function returns the log format for function end
        /// </summary>
        /// <param name="i_args">Parameters List</param>
        /// <returns>formatted string</returns> 
        private static string GetEndLogFormat(object[] i_args)
        {
            // End formats cover at most six slots. Slot 0 is the return value and slots 1 to 5 are
            // Result1 to Result5. Example: two arguments give "Return = {0} : Result1 = {1}".
            switch (i_args.Length)
            {
                case 1:
                    return "Return = {0}";

                case 2:
                    return "Return = {0} : Result1 = {1}";

                case 3:
                    return "Return = {0} : Result1 = {1} : Result2 = {2}";

                case 4:
                    return "Return = {0} : Result1 = {1} : Result2 = {2} : Result3 = {3}";

                case 5:
                    return "Return = {0} : Result1 = {1} : Result2 = {2} : Result3 = {3} : Result4 = {4}";

                case 6:
                    return "Return = {0} : Result1 = {1} : Result2 = {2} : Result3 = {3} : Result4 = {4} : Result5 = {5}";

                // Zero arguments, or seven and more, get a null format.
                default:
                    return null;
            }
        }

        #endregion
    }
}
