using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Selnevel.elroVo.CommonUI.MVVMToolKit
{
    /// <summary>
    /// ViewModel基底クラス
    /// </summary>
    /// <remarks>
    /// Raises PropertyChanged for the bindings of the view. A caller that passes no name gets its own
    /// member name (CallerMemberName).
    /// </remarks>
    public class CDtViewModelBase : INotifyPropertyChanged
    {
        #region イベント

        /// <summary>
        /// プロパティ値変更イベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region メソッド

        /// <summary>
        /// プロパティ値の変更を通知する
        /// </summary>
        /// <param name="i_propertyName">プロパティ名。省略時は呼び出し元のメンバ名</param>
        protected void NotifyPropertyChanged([CallerMemberName] string i_propertyName = "")
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(i_propertyName));
            }
        }

        /// <summary>
        /// 指定したプロパティの値の変更を外部から通知する
        /// </summary>
        /// <param name="i_propertyName">プロパティ名</param>
        public void UpdatePropertyNotify(string i_propertyName)
        {
            NotifyPropertyChanged(i_propertyName);
        }

        #endregion
    }
}
