/*
 * Keeps shared UI state for the gadget in one lazily created instance: whether UI input is
 * allowed, the key being dragged and the print-only flag. Each setter stores the value and then
 * raises PropertyChanged with the property's name, so WPF bindings or other subscribers see every
 * change. The event fires on every assignment, including one that repeats the current value.
 */
using Selnevel.iW.Common.Library.Log;
using System.ComponentModel;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ガジェットのシステム状態値を格納するクラスです。
    /// </summary>
    public class CDtSystemCondition : INotifyPropertyChanged
    {
        /// <summary>
        /// Created on the first Instance get; the Instance setter can replace it, and assigning
        /// null makes the next get build a fresh instance.
        /// </summary>
        private static CDtSystemCondition s_instance = null;
        private bool m_isUIEnabled = true;

        // ドラッグ中のキー
        private string m_draggingKey;

        // 印刷専用フラグ
        private bool m_isPrintOnly = false;

        /// <summary>
        /// CDtSystemConditionの唯一の実体
        /// </summary>
        public static CDtSystemCondition Instance
        {
            get 
            {
                if (s_instance == null)
                {
                    s_instance = new CDtSystemCondition();
                }
                return s_instance;                
            }
            set { s_instance = value; }
        }

        /// <summary>
        /// UI操作を許可するかどうかを設定・取得するプロパティです。
        /// </summary>
        public bool IsUIEnabled
        {
            get { return m_isUIEnabled; }
            set 
            { 
                m_isUIEnabled = value;
                // The string has to match the property name exactly, or bindings listening for
                // IsUIEnabled never refresh.
                OnPropertyChanged("IsUIEnabled");
            }
        }

        /// <summary>
        /// ドラッグ中のキーを設定、取得します
        /// </summary>
        public string DraggingKey
        {
            get{ return m_draggingKey; }
            set
            {
                m_draggingKey = value;
                // Null is accepted and still raises the notification.
                OnPropertyChanged("DraggingKey");
            }
        }

        /// <summary>
        /// 印刷専用フラグを設定、取得します
        /// </summary>
        public bool IsPrintOnly
        {
            get { return m_isPrintOnly; }
            set
            {
                m_isPrintOnly = value;
                OnPropertyChanged("IsPrintOnly");
            }
        }

        /// <summary>
        /// プロパティ通知イベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティ通知
        /// </summary>
        /// <param name="i_propertyName">プロパティの名称</param>
        protected virtual void OnPropertyChanged(string i_propertyName)
        {
            // Copying the delegate to a local means a subscriber that detaches between the null
            // check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler l_handler = PropertyChanged;
            if (l_handler != null)
            {
                l_handler(this, new PropertyChangedEventArgs(i_propertyName));
            }
        }
    }
}
