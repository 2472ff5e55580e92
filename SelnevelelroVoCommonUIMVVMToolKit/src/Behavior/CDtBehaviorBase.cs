using System.Windows;

namespace Selnevel.elroVo.CommonUI.MVVMToolKit.Behavior
{
    /// <summary>
    /// ビヘイビアの基底クラス
    /// </summary>
    /// <remarks>
    /// On attach, AttachedOverride gets the element the behaviour is attached to; on detach, DetachingOverride
    /// gets it before it is released. A derived AttachedOverride (DetachingOverride) may call base.OnAttached()
    /// (base.OnDetaching()); that call does not run the override a second time.
    /// </remarks>
    /// <typeparam name="T">関連付け先の型</typeparam>
    public abstract class CDtBehaviorBase<T> : System.Windows.Interactivity.Behavior<T> where T : DependencyObject
    {
        #region メンバ変数

        /// <summary>AttachedOverride 実行中</summary>
        private bool m_isInAttachedOverride;

        /// <summary>DetachingOverride 実行中</summary>
        private bool m_isInDetachingOverride;

        #endregion

        #region メソッド

        /// <summary>
        /// 関連付け時の処理
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            if (m_isInAttachedOverride)
            {
                return;
            }
            m_isInAttachedOverride = true;
            try
            {
                AttachedOverride(AssociatedObject);
            }
            finally
            {
                m_isInAttachedOverride = false;
            }
        }

        /// <summary>
        /// 関連付け解除時の処理
        /// </summary>
        protected override void OnDetaching()
        {
            if (!m_isInDetachingOverride)
            {
                m_isInDetachingOverride = true;
                try
                {
                    DetachingOverride(AssociatedObject);
                }
                finally
                {
                    m_isInDetachingOverride = false;
                }
            }
            base.OnDetaching();
        }

        /// <summary>
        /// 関連付け時の派生クラスの処理
        /// </summary>
        /// <param name="i_element">関連付け先</param>
        protected abstract void AttachedOverride(T i_element);

        /// <summary>
        /// 関連付け解除時の派生クラスの処理
        /// </summary>
        /// <param name="i_element">関連付け先</param>
        protected abstract void DetachingOverride(T i_element);

        #endregion
    }
}
