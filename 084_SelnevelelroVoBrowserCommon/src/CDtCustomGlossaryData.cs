/*
 * Holds the two label strings of one glossary entry. They are set once in the constructor and
 * exposed read-only, and each getter turns a null, empty or whitespace-only value into null.
 */
namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// カスタム用語情報
    /// </summary>
    public class CDtCustomGlossaryData
    {
        #region メンバ変数

        /// <summary>
        /// ダイアログのラベル
        /// </summary>
        private string m_dialogLabel;

        /// <summary>
        /// 入力名のラベル
        /// </summary>
        private string m_inputNameLabel;

        #endregion //メンバ変数

        #region プロパティ

        /// <summary>
        /// ダイアログのラベルの値を取得します。
        /// </summary>
        /// <value>ダイアログのラベルの値</value>
        public string DialogLabel
        {
            get
            {
                // Example: a label of "   " or "" reads back as null, while " OK " is returned
                // unchanged with its spaces.
                if (string.IsNullOrWhiteSpace(m_dialogLabel))
                {
                    return null;
                }
                return m_dialogLabel;
            }
        }

        /// <summary>
        /// 入力名のラベルの値を取得します。
        /// </summary>
        /// <value>入力名のラベルの値</value>
        public string InputNamaLabel
        {
            get
            {
                if (string.IsNullOrWhiteSpace(m_inputNameLabel))
                {
                    return null;
                }
                return m_inputNameLabel;
            }
        }

        #endregion //プロパティ

        #region Constructor
        /// <summary>
        /// CDtCustomGlossaryDataクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="i_dialogLabel">ダイアログのラベル</param>
        /// <param name="i_inputNameLabel">入力名のラベル</param>
        public CDtCustomGlossaryData(string i_dialogLabel, string i_inputNameLabel)
        {
            // Values are stored exactly as given. The blank-to-null step happens only when a
            // property is read.
            m_dialogLabel = i_dialogLabel;
            m_inputNameLabel = i_inputNameLabel;
        }

        #endregion Constructor
    }
}
