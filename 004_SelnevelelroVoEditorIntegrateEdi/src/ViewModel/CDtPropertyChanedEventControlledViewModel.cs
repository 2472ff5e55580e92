using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// プロパティ変更通知をコントローラで抑止できるViewModelの基底クラス
    /// </summary>
    /// <remarks>
    /// OnNotifyPropertyChanged notifies at once while the controller allows it (or when there is no
    /// controller); otherwise the property name is kept, once, and notified when the controller allows
    /// notifications again. The owner registers the instance as listener of the controller's
    /// FirePropertyChangeFlag with PropertyChangedEventManager. NotifyPropertyChanged is never held back.
    /// </remarks>
    public abstract class CDtPropertyChanedEventControlledViewModel : CDtViewModelBase, IWeakEventListener
    {
        #region メンバ変数

        /// <summary>変更通知制御コントローラ</summary>
        private CDtPropertyChangedEventController m_controller;

        /// <summary>抑止中に変更されたプロパティ名 (変更順)</summary>
        private readonly List<string> m_heldPropertyNames = new List<string>();

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コントローラなしで生成する (Initialiize で後から設定する)
        /// </summary>
        protected CDtPropertyChanedEventControlledViewModel()
        {
        }

        /// <summary>
        /// コントローラを指定して生成する
        /// </summary>
        /// <param name="i_controller">変更通知制御コントローラ</param>
        protected CDtPropertyChanedEventControlledViewModel(CDtPropertyChangedEventController i_controller)
        {
            this.Initialiize(i_controller);
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 変更通知制御コントローラを設定する
        /// </summary>
        /// <param name="i_controller">変更通知制御コントローラ</param>
        protected void Initialiize(CDtPropertyChangedEventController i_controller)
        {
            m_controller = i_controller;
        }

        /// <summary>
        /// コントローラの制御に従ってプロパティ変更を通知する
        /// </summary>
        /// <param name="i_propertyName">プロパティ名</param>
        protected void OnNotifyPropertyChanged(string i_propertyName)
        {
            if (m_controller == null || m_controller.FirePropertyChangeFlag)
            {
                this.NotifyPropertyChanged(i_propertyName);
            }
            else if (!m_heldPropertyNames.Contains(i_propertyName))
            {
                m_heldPropertyNames.Add(i_propertyName);
            }
        }

        /// <summary>
        /// コントローラの通知可否の変更を受け取る
        /// </summary>
        /// <param name="managerType">中継者の型</param>
        /// <param name="sender">コントローラ</param>
        /// <param name="e">イベントの情報</param>
        /// <returns>処理した場合 true</returns>
        public Boolean ReceiveWeakEvent(Type managerType, Object sender, EventArgs e)
        {
            if (managerType != typeof(PropertyChangedEventManager))
            {
                return false;
            }
            if (m_controller != null && m_controller.FirePropertyChangeFlag && m_heldPropertyNames.Count > 0)
            {
                string[] heldPropertyNames = m_heldPropertyNames.ToArray();
                m_heldPropertyNames.Clear();
                foreach (string propertyName in heldPropertyNames)
                {
                    this.NotifyPropertyChanged(propertyName);
                }
            }
            return true;
        }

        #endregion
    }
}
