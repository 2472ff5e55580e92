/*
 * A plain holder for a window's top, left, height and width as doubles, with no checks on the
 * values. A new instance has all four set to zero. CDtNotificationWindowLocation fills one with
 * double.MinValue when no location has been stored, so readers may see that value instead of a
 * real coordinate.
 */
namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// CDtWindowLocationクラスです。
    /// </summary>
    public class CDtWindowLocation
    {
        #region ローカル プロパティ定義(Selnevel.elroVo.TaskTray.DocumentMonitor.CDtWindowLocation)
        /// <summary>
        /// "Top"のプロパティです。
        /// </summary>
        public double Top
        {
            get
            {
                return m_top;
            }
            set
            {
                m_top = value;
            }
        }
        private double m_top;
        /// <summary>
        /// "Left"のプロパティです。
        /// </summary>
        public double Left
        {
            get
            {
                return m_left;
            }
            set
            {
                m_left = value;
            }
        }
        private double m_left;
        /// <summary>
        /// "Height"のプロパティです。
        /// </summary>
        public double Height
        {
            get
            {
                return m_height;
            }
            set
            {
                m_height = value;
            }
        }
        private double m_height;
        /// <summary>
        /// "Width"のプロパティです。
        /// </summary>
        public double Width
        {
            get
            {
                return m_width;
            }
            set
            {
                m_width = value;
            }
        }
        private double m_width;
        #endregion
    }

}
