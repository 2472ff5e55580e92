/*
 * Base class for view models that raise PropertyChanged. UpdatePropertyNotify lets outside code
 * trigger a notification for any property name and logs its start and end.
 */
using System;
using System.Reflection;
using Selnevel.elroVo.Common.SystemSettings.Common;

namespace Selnevel.elroVo.Common.SystemSettings.Common
{
    /// <summary>
    /// ViewmodelのBaseです。
    /// </summary>
    public class ViewModelBase : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// プロパティが変更された際に通知します。
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 指定したプロパティが変更された旨を通知する
        /// </summary>
        /// <param name="propertyName">プロパティ名を渡す</param>
        protected void NotifyPropertyChanged(String propertyName)
        {
            // A local copy is taken so that a handler removed on another thread between the null
            // check and the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// UIへプロパティ情報を更新する通知
        /// ※現在の使用用途は、WPF画面上のコントロールが有効・無効の切り替え判定に利用用途に限定
        /// ※本関数は任意のタイミングで判定利用する際に呼び出して利用する想定
        /// </summary>
        public void UpdatePropertyNotify(string i_propertyName)
        {
            // The finally makes sure the end is logged even if a PropertyChanged subscriber
            // throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    CDtLogFormat.FUNCSTART_ARGUMENT_1, i_propertyName);

                // The name is passed through unchecked. A null or empty name is forwarded as
                // given.
                NotifyPropertyChanged(i_propertyName);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

            }
        }
    }
}
