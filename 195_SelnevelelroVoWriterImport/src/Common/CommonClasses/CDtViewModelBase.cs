using System.ComponentModel;
using Selnevel.elroVo.Writer.Import.Common.Utilities;

namespace Selnevel.elroVo.Writer.Import.Common.CommonClasses
{
    /// <summary>
    /// ViewModelの基底クラス
    /// </summary>
    /// <remarks>
    /// Raises PropertyChanged for the view's bindings and runs a view model's life cycle: the
    /// view that shows it calls Initialize before showing and Uninitialize after closing, which
    /// call the OnInitialize and OnUninitialize overrides.
    /// </remarks>
    public class CDtViewModelBase : INotifyPropertyChanged
    {
        #region Event

        /// <summary>
        /// プロパティ変更イベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Method

        /// <summary>
        /// 初期化する
        /// </summary>
        public void Initialize()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                this.OnInitialize();
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 終了処理を行う
        /// </summary>
        public void Uninitialize()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                this.OnUninitialize();
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 初期化時に呼ばれる動作を実装するメソッド
        /// </summary>
        protected virtual void OnInitialize()
        {
        }

        /// <summary>
        /// 終了時に呼ばれる動作を実装するメソッド
        /// </summary>
        protected virtual void OnUninitialize()
        {
        }

        /// <summary>
        /// 例外的な終了時(ViewModelからのキャンセル)に呼ばれる動作を実装するメソッド
        /// </summary>
        protected virtual void OnExceptionalUnitinialize()
        {
        }

        /// <summary>
        /// プロパティ変更を通知する
        /// </summary>
        /// <param name="i_propertyName">変更プロパティ名</param>
        protected void OnPropertyChanged(string i_propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(i_propertyName));
            }
        }

        #endregion
    }
}
