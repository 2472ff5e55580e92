/*
 * Holds one entry the monitor may show: a target name, its kind, a flag saying whether it is
 * shown, and a display name whose source depends on the kind. Printer entries report their target
 * name as the display name. Other kinds report whatever was assigned through DisplayName.
 */
namespace Selnevel.elroVo.TaskTray.PrinterMonitor
{
    /// <summary>
    /// プリンタ情報格納用クラス
    /// </summary>
    public class CDtDisplayTarget
    {
        /// <summary>
        /// ターゲット種別
        /// </summary>
        private DisplayTargetType m_displayType;

        /// <summary>
        /// ターゲット名
        /// </summary>
        private string m_targetName;

        /// <summary>
        /// 表示名
        /// </summary>
        private string m_DisplayName;

        /// <summary>
        /// 表示対象フラグ
        /// </summary>
        private bool m_isDisplayTarget = false;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtDisplayTarget()
        { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_targetName">ターゲット名</param>
        /// <param name="i_displayType">ターゲット種別</param>
        public CDtDisplayTarget(string i_targetName, DisplayTargetType i_displayType)
        {
            // The display flag is not set here, so it keeps its field default of false.
            m_targetName = i_targetName;
            m_displayType = i_displayType;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_targetName">ターゲット名</param>
        /// <param name="i_displayType">ターゲット種別</param>
        /// <param name="i_isDisplayTarget">表示対象フラグ</param>
        public CDtDisplayTarget(string i_targetName, DisplayTargetType i_displayType, bool i_isDisplayTarget)
        {
            m_targetName = i_targetName;
            m_displayType = i_displayType;
            m_isDisplayTarget = i_isDisplayTarget;
        }

        /// <summary>
        /// ターゲット種別
        /// </summary>
        public DisplayTargetType DisplayType
        {
            // The parameterless constructor leaves this at the enum's default value and both names
            // null.
            get { return m_displayType; }
            set { m_displayType = value; }
        }

        /// <summary>
        /// ターゲット名
        /// </summary>
        public string TargetName
        {
            get { return m_targetName; }
            set { m_targetName = value; }
        }

        /// <summary>
        /// 表示名
        /// ターゲット種別がプリンタの場合はプリンタ名、ファクス種別の場合はファクス受信管理で管理されたファクス名
        /// </summary>
        public string DisplayName
        {
            get
            {
                // For a printer the target name doubles as the display name, so a value assigned
                // through the setter is stored but never returned. For any other kind the stored
                // value is returned, and it stays null until set.
                if (DisplayTargetType.Printer == m_displayType)
                {
                    return m_targetName;
                }
                else
                {
                    return m_DisplayName;
                }
            }
            set { m_DisplayName = value; }
        }

        /// <summary>
        /// 表示対象フラグ
        /// </summary>
        public bool IsDisplayTarget
        {
            get { return m_isDisplayTarget; }
            set { m_isDisplayTarget = value; }
        }
    }
}
