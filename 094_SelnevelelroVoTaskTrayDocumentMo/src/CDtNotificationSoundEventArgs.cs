/*
 * Event arguments that carry a notification type, set through the property after the parameterless
 * constructor runs.
 */
using System;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    public class CDtNotificationSoundEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes the <c>CDtNotificationSoundEventArgs</c> class.
        /// </summary>
        public CDtNotificationSoundEventArgs() 
        { 

        } 

        public DtNotificationType NotificationType { get; set; }
    }
}
