/*
 * Keeps the last position and size of the notification window in one shared instance. Values are
 * copied in through SetLocation and copied out through GetLocation.
 */
namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// CDtNotificationWindowLocationクラスです。
    /// </summary>
    internal class CDtNotificationWindowLocation
    {
        /// <summary>
        /// Created on the first GetInstance call and reused after that.
        /// </summary>
        private static CDtNotificationWindowLocation notifyWIndowLocation;

        private double m_windowTop;
        private double m_windoeLeft;
        private double m_windowHeight;
        private double m_windowWidth;

        /// <summary>
        /// double.MinValue marks that no location has been set yet. Calling GetLocation before any
        /// SetLocation returns MinValue for all four values.
        /// </summary>
        private CDtNotificationWindowLocation()
        {
            // 検知ノーティフィケーションを初期化
            m_windowTop = double.MinValue;
            m_windoeLeft = double.MinValue;
            m_windowHeight = double.MinValue;
            m_windowWidth = double.MinValue;
        }

        public static CDtNotificationWindowLocation GetInstance()
        {
            if (notifyWIndowLocation == null)
            {
                notifyWIndowLocation = new CDtNotificationWindowLocation();
            }

            return notifyWIndowLocation;
        }

        public void SetLocation(Selnevel.elroVo.TaskTray.DocumentMonitor.CDtWindowLocation location)
        {
            // The values are copied, so later changes to the passed object do not change the
            // stored location. A null argument throws.
            m_windowTop = location.Top;
            m_windoeLeft = location.Left;
            m_windowHeight = location.Height;
            m_windowWidth = location.Width;
        }


        public Selnevel.elroVo.TaskTray.DocumentMonitor.CDtWindowLocation GetLocation()
        {
            // A new object is returned on each call, so changing it does not alter the stored
            // values.
            CDtWindowLocation location = new CDtWindowLocation();
            location.Top = m_windowTop;
            location.Left = m_windoeLeft;
            location.Height = m_windowHeight;
            location.Width = m_windowWidth;

            return location;
        }

       

    }

}
