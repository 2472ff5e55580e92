/*
 * Bundles the sound choice for one notification: NotificationControl plays the default sound when
 * IsUseDefaultSound is true, otherwise SoundFilePath, and passes Owner to the player's Play and
 * Stop calls.
 */
using System;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    public class CDtSoundPlayData
    {
        #region Properties
        public bool IsUseDefaultSound
        {
            get;
            set;
        }

        public String SoundFilePath
        {
            get;
            set;
        }

        public String Owner
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        public CDtSoundPlayData(bool i_isUseDefaultSound, String i_soundFilePath, String i_owner)
        {
            IsUseDefaultSound = i_isUseDefaultSound;
            SoundFilePath = i_soundFilePath;
            Owner = i_owner;
        }
        #endregion
    }
}
