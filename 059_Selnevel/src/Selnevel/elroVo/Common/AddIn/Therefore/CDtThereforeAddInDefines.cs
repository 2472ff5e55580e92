/*
 * Holds the add-in's shared identifiers: the module ID used as the prefix of error codes, the ini
 * section names parsed by CDtResource, resource and icon file names, and a lazily created logger.
 * Logger initializes the common library on first use and then returns the same CIwLogger for
 * module "MAT". CIwLibShutDown is the matching shutdown call.
 */
using Selnevel.iW.Common.Library.Control;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Common.AddIn.Therefore
{
    /// <summary>
    /// AddInの固有定義のクラス
    /// </summary>
    static class CDtThereforeAddInDefines
    {
        #region 静的フィールド

        /// <summary>ロガーオブジェクト</summary>
        private static CIwLogger s_logger;

        #endregion 静的フィールド

        #region 定数定義

        /// <summary>
        /// モジュールIDを定義
        /// </summary>
        public const string MODULE_ID = "MAT";

        /// <summary>
        /// コンポーネント名を定義
        /// </summary>
        public const string COMPONENT_ID = "ThereforeAddIn";

        /// <summary>
        /// リソースの項目名「glossary」を定義
        /// </summary>
        public const string GLOSSARY = "glossary";

        /// <summary>
        /// リソースの項目名「message」を定義
        /// </summary>
        public const string MESSAGE = "message";

        /// <summary>
        /// リソースの項目名「word」を定義
        /// </summary>
        public const string WORD = "word";

        /// <summary>
        /// アドイン用リソースファイルを定義
        /// </summary>
        public const string RESOURCE_ADDIN_THEREFORE_INI = "iwdtt4addin.ini";

        /// <summary>
        /// アドイン起動用アイコンのファイルを定義
        /// </summary>
        public const string ADDIN_ICON_IMAGE = "dt_editor.bmp";

        #endregion 定数定義
        public static CIwLogger Logger
        {
            get
            {
                // The first access calls CIwLib.Initialize before requesting the logger, so any
                // class that logs also starts the library. Later accesses reuse the cached
                // instance.
                if (s_logger == null)
                {
                    CIwLib.Initialize();
                    s_logger = CIwLogManager.GetLogger(MODULE_ID);
                }
                return s_logger;
            }
        }

        /// ライブラリのシャットダウン
        public static void CIwLibShutDown()
        {
            // Nothing here clears s_logger, so Logger keeps returning the cached logger after this
            // call and does not initialize the library again.
            CIwLib.Shutdown();
        }
    }
}
