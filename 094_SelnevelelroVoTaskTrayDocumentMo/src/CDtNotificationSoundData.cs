/*
 * Settings for playing a notification sound: notification type, default-sound flag, sound file
 * path and play time.
 */
namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    public class CDtNotificationSoundData
    {
        public DtNotificationType NotificationType { get; set; }
        public bool PlayDefault { get; set; }
        public string SoundFilePath { get; set; }
        public int PlayTime { get; set; }
    }
}
