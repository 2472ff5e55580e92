using System;
using System.ComponentModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common
{
    /// <summary>
    /// プロパティ変更通知の発行可否を制御するコントローラ
    /// </summary>
    /// <remarks>
    /// While FirePropertyChangeFlag is false, the view models and collections that listen to this controller
    /// (through PropertyChangedEventManager) hold their notifications back; setting it to true again makes
    /// them send what they held.
    /// </remarks>
    public class CDtPropertyChangedEventController : INotifyPropertyChanged
    {
        /// <summary>プロパティ変更通知を発行するかどうか</summary>
        private Boolean m_firePropertyChangeFlag = true;

        /// <summary>
        /// プロパティ変更イベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティ変更通知を発行するかどうか (初期値 true)
        /// </summary>
        public Boolean FirePropertyChangeFlag
        {
            get
            {
                return m_firePropertyChangeFlag;
            }
            set
            {
                if (m_firePropertyChangeFlag != value)
                {
                    m_firePropertyChangeFlag = value;
                    PropertyChangedEventHandler handler = this.PropertyChanged;
                    if (handler != null)
                    {
                        handler(this, new PropertyChangedEventArgs("FirePropertyChangeFlag"));
                    }
                }
            }
        }
    }
}
