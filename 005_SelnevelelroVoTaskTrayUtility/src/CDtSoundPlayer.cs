/*
 * Plays a WAV file through one lazily created shared instance, optionally cutting playback off
 * after PlayTime milliseconds with a one-shot timer. Each play creates a new SoundPlayer and timer
 * and disposes the previous timer. The timer gets the player it was made for as its state, so its
 * callback stops that player. Owner records who started the current sound, so Stop(owner) only
 * ends sound started under the same name. FilePath and PlayTime are read at play time, so set them
 * before calling Play.
 */
using System;
using System.Media;
using System.Threading;
using System.Diagnostics.CodeAnalysis;

namespace Selnevel.elroVo.TaskTray.Utility
{
    /// <summary>
    /// サウンドを再生するクラスです。
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "m_soundPlayer")]
    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "m_timer")]
    public class CDtSoundPlayer : IDisposable
    {
        /// <summary>
        /// インスタンス
        /// </summary>
        private static CDtSoundPlayer s_instance;

        /// <summary>
        /// Timer
        /// </summary>
        private System.Threading.Timer m_timer;

        /// <summary>
        /// 再生用サウンド
        /// </summary>
        private SoundPlayer m_soundPlayer;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtSoundPlayer()
        {
        }

        #region プロパティ

        /// <summary>
        /// インスタンス
        /// </summary>
        public static CDtSoundPlayer Instance
        {
            get
            {
                if (s_instance == null)
                {
                    // Created on first access and reused afterwards; the private constructor makes
                    // this the only way to get an instance.
                    s_instance = new CDtSoundPlayer();
                }

                return s_instance;
            }
        }

        /// <summary>
        /// WAVファイルのパス
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 再生時間（ミリ秒単位）。0または指定なしは、全体を再生します。
        /// </summary>
        public int PlayTime { get; set; }

        /// <summary>
        /// 音を鳴らしたジョブの名称（乱立を防止するためのもの）
        /// </summary>
        public string Owner { get; set; }

        #endregion

        /// <summary>
        /// デフォルトの音を鳴らす
        /// </summary>
        public static void PlayDefault()
        {
            // Uses the system Asterisk sound and touches none of the instance's state.
            SystemSounds.Asterisk.Play();
        }

        #region パブリック メソッド

        /// <summary>
        /// サウンドを再生します。
        /// </summary>
        public void Play()
        {
            // With Owner null, no Stop(owner) call can match; only Stop(), the timer or a new play
            // ends this sound.
            this.Owner = null;
            this.playSound();
        }

        /// <summary>
        /// サウンドを再生します。
        /// </summary>
        /// <param name="i_owner">音を鳴らしたジョブの名称</param>
        public void Play(string i_owner)
        {
            this.Owner = i_owner;
            this.playSound();
        }

        /// <summary>
        /// サウンドを停止します。
        /// </summary>
        public void Stop()
        {
            // Stops whatever is playing regardless of owner. The field keeps the disposed player
            // until the next play replaces it.
            if (this.m_soundPlayer != null)
            {
                this.Owner = null;
                this.m_soundPlayer.Stop();
                this.m_soundPlayer.Dispose();
            }
        }

        /// <summary>
        /// サウンドを停止します。
        /// </summary>
        /// <param name="i_owner">音を鳴らしたジョブの名称</param>
        public void Stop(string i_owner)
        {
            // Owner must be non-empty and equal ignoring case: after Play("JobA"), Stop("joba")
            // stops the sound and Stop("JobB") does nothing.
            if (!string.IsNullOrEmpty(i_owner) &&
                i_owner.Equals(this.Owner, StringComparison.OrdinalIgnoreCase) &&
                this.m_soundPlayer != null)
            {
                this.Owner = null;
                this.m_soundPlayer.Stop();
                this.m_soundPlayer.Dispose();
            }
        }

        /// <summary>
        /// 再生を行います。
        /// </summary>
        private void playSound()
        {
            if (this.m_timer != null)
            {
                // Disposing the old timer cancels its pending cutoff so it does not fire during
                // the new sound.
                this.m_timer.Dispose();
            }

            this.m_soundPlayer = new SoundPlayer(this.FilePath);
            TimerCallback timerCallback = new TimerCallback(this.stopSound);
            // A PlayTime of 3000 fires the callback after 3 seconds. A value of 0 or less gives
            // Timeout.Infinite, so the timer never fires and the whole file plays.
            int dueTime = this.PlayTime > 0 ? this.PlayTime : Timeout.Infinite;
            // Period 0 makes the timer fire at most once, and the player passed as state ties the
            // callback to this play.
            this.m_timer = new System.Threading.Timer(timerCallback, this.m_soundPlayer, dueTime, 0);

            // SoundPlayer.Play plays asynchronously and returns at once, so a cutoff has to come
            // from the timer.
            this.m_soundPlayer.Play();
        }

        /// <summary>
        /// 再生を停止します。
        /// </summary>
        /// <param name="i_state">再生中のサウンド</param>
        private void stopSound(object i_state)
        {
            // Runs on a thread-pool thread; a state that isn't a SoundPlayer is ignored.
            SoundPlayer soundPlayer = i_state as SoundPlayer;
            if (soundPlayer != null)
            {
                this.Owner = null;
                soundPlayer.Stop();
                soundPlayer.Dispose();
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">Disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            // With disposing true, only the player is disposed; the timer is disposed only on the
            // finalizer path.
            if (disposing)
            {
                // Releasing managed resources
                if (this.m_soundPlayer != null)
                {
                    this.m_soundPlayer.Dispose();
                }
            }
            else
            {
                // Releasing unmanaged resources
                if (this.m_timer != null)
                {
                    this.m_timer.Dispose();
                }
            }
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~CDtSoundPlayer()
        {
            // The finalizer passes false, which takes the timer branch.
            this.Dispose(false);
        }

        #endregion
    }
}
