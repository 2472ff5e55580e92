/*
 * Exposes a bindable IsLoaded value for the attached element. When the element raises Loaded, the
 * handler queues an update at DataBind priority that copies the element's IsLoaded into the
 * property. Only Loaded is subscribed, so the value starts at false and is written only after each
 * Loaded event.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Selnevel.elroVo.Editor.Binder.Editor.Behavior
{
    /// <summary>
    /// IsLoadedプロパティを追加するビヘイビア
    /// </summary>
    class CDtIsLoadedProperty : Behavior<FrameworkElement>
    {
        #region 定数
        #endregion

        #region メンバ変数

        /// <summary>IsLoadedプロパティの値を登録するプロパティ</summary>
        public static DependencyProperty LoadedProperty = DependencyProperty.RegisterAttached("IsLoaded", typeof(bool), typeof(CDtIsLoadedProperty), new FrameworkPropertyMetadata(false));

        #endregion

        #region プロパティ

        /// <summary>
        /// IsLoadedプロパティ
        /// </summary>
        public bool IsLoaded
        {
            get
            {
                // Holds the registered default of false until the first queued update runs.
                return (bool)GetValue(LoadedProperty);
            }
            set
            {
                SetValue(LoadedProperty, value);
            }
        }
        #endregion

        #region コンストラクタ
        #endregion

        #region メソッド

        /// <summary>
        /// IsLoadedを変更する
        /// </summary>
        /// <param name="i_sender">関連づいたコントロール</param>
        /// <param name="i_args">コントロールの情報を渡す</param>
        public void ChangedLoaded(object i_sender, RoutedEventArgs i_args)
        {
            // Reads the event's Source rather than the sender; when Source is not a
            // FrameworkElement nothing is queued.
            FrameworkElement element = i_args.Source as FrameworkElement;
            if (element != null)
            {
                // The update is deferred through the Dispatcher, so element.IsLoaded is read when
                // the queued action runs, not at the moment Loaded was raised.
                Dispatcher.BeginInvoke(new Action(() => IsLoaded = element.IsLoaded), System.Windows.Threading.DispatcherPriority.DataBind);
            }
        }

        /// <summary>
        /// オブジェクトの文字列表現を返す
        /// </summary>
        /// <returns>オブジェクトの文字列表現</returns>
        public override string ToString()
        {
            string ret = string.Empty;

            try
            {
                StringBuilder strBuilder = new StringBuilder();

                //親の情報を出力
                strBuilder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());

                strBuilder.AppendFormat(CultureInfo.CurrentCulture, " IsLoaded: {0}", IsLoaded);

                ret = strBuilder.ToString();
            }
            catch (Exception)
            {
                ret = string.Empty;
                throw;
            }

            return ret;
        }

        /// <summary>
        /// 関連づけ時に呼ばれる関数
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            // Paired with the removal in OnDetaching, so the handler is attached only for as long
            // as the behavior is.
            AssociatedObject.Loaded += ChangedLoaded;
        }

        /// <summary>
        /// 関連づけ解除時に呼ばれる関数
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.Loaded -= ChangedLoaded;
        }
        #endregion
    }
}
