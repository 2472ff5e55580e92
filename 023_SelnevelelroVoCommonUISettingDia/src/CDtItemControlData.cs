/*
 * Holds one selectable entry (a name, a selection flag and an integer ID) for data binding. Each
 * setter raises PropertyChanged through OnPropertyChanged only when the new value differs from the
 * stored one, so bound views refresh without redundant notifications. The constructor only writes
 * start and end log entries.
 */
namespace Selnevel.elroVo.CommonUI.SettingDialog {
    using System.ComponentModel;
    using System.Reflection;

    /// <summary>コンボボックスに表示するデータを定義するクラス</summary>
    public class CDtItemControlData : INotifyPropertyChanged {
        private const string PROPERTY_NAME_NAME = "Name";
        private const string PROPERTY_NAME_SELECTED = "Selected";
        private const string PROPERTY_NAME_ID = "ID";
        private string m_name = string.Empty;
        private bool m_selected = false;
        private int m_ID;



        /// <summary>PropertyChanged event.</summary>
        public event PropertyChangedEventHandler PropertyChanged;



        /// <summary>名前へのプロパティ</summary>
        public string Name {
            get { return m_name; }
            set {
                // string.Equals compares ordinally and treats two nulls as equal, so assigning the
                // same text, or null over null, raises no event.
                if (false == string.Equals(m_name, value)) {
                    m_name = value;
                    OnPropertyChanged(PROPERTY_NAME_NAME);
                }
            }
        }

        /// <summary>選択、未選択へのプロパティ</summary>
        public bool Selected {
            get { return m_selected; }
            set {
                // The bools are compared boxed; an unchanged value leaves the setter without
                // notifying.
                if (false == object.Equals(m_selected, value)) {
                    m_selected = value;
                    OnPropertyChanged(PROPERTY_NAME_SELECTED);
                }
            }
        }

        /// <summary>ID（ItemsSource内で一意）へのプロパティ</summary>
        public int ID {
            get { return m_ID; }
            set {
                // ID is described as unique within the items source, but nothing here enforces it;
                // the setter only suppresses no-op notifications.
                if (false == object.Equals(m_ID, value)) {
                    m_ID = value;
                    OnPropertyChanged(PROPERTY_NAME_ID);
                }
            }
        }

        /// <summary>構築子</summary>
        public CDtItemControlData() {
            try {
                // The try/finally makes the end entry pair with the start entry even if start
                // logging throws.
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>PropertyChangedEventHandler.</summary>
        protected void OnPropertyChanged(string i_info) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().Name);

                //イベントが登録されている場合
                if(null != this.PropertyChanged) {
                    //値をバインドしているプロパティのイベントを発生
                    this.PropertyChanged(this, new PropertyChangedEventArgs(i_info));
                }
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
