/*
 * Base class for system-settings models that marks the model as needing a save whenever a property
 * change is announced through its NotifyPropertyChanged.
 */
using Selnevel.elroVo.Common.SystemSettings.Common;

namespace Selnevel.elroVo.Common.BrowserSystemSettingsPlugin
{
    /// <summary>
    /// システム設定プラグインデータセットのモデルベースクラス
    /// </summary>
    public class CDtSystemSettingsModelBase : ViewModelBase
    {
        #region フィールド

        /// <summary>変更内容の有無であるか</summary>
        private bool _needSave;

        #endregion フィールド

        #region プロパティ

        /// <summary>変更内容の有無</summary>
        public bool NeedSave
        {
            get
            {
                return _needSave;
            }
            set
            {
                _needSave = value;
            }
        }

        #endregion プロパティ

        #region メソッド
        /// <summary>
        /// 指定プロパティの変更をNotifyする
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        protected new void NotifyPropertyChanged(string propertyName)
        {
            //// 設定値が変更されたことをViewModelに知らせる(CheckBoxやTextBox等がチェックされた際に呼び出す)
            this.NeedSave = true;
            // The flag is set before the notification goes out, so handlers reacting to the change
            // already see NeedSave as true; nothing in this class clears it, so that is left to
            // the code that saves.
            base.NotifyPropertyChanged(propertyName);
        }
        #endregion メソッド
    }
}
