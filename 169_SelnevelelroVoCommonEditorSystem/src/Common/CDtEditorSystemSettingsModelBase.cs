/*
 * Gives settings-plugin models a NeedSave flag that is raised whenever a derived model reports a
 * property change through the hiding NotifyPropertyChanged below. The flag is only set here.
 * Clearing it is left to the code that saves or cancels.
 */
using Selnevel.elroVo.Common.SystemSettings.Common;

namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common
{
    /// <summary>
    /// エディタ系システム設定プラグインのモデルベースクラス
    /// </summary>
    public class CDtEditorSystemSettingsModelBase : ViewModelBase
    {
        #region フィールド

        /// <summary>変更内容の有無</summary>
        private bool m_needSave;

        #endregion フィールド

        #region プロパティ

        /// <summary>
        /// 変更内容の有無 (プラグインの保存処理が読み、保存・キャンセル後に戻す)
        /// </summary>
        public bool NeedSave
        {
            get
            {
                return m_needSave;
            }
            set
            {
                m_needSave = value;
            }
        }

        #endregion プロパティ

        #region メソッド

        /// <summary>
        /// 設定値の変更を記録し、指定プロパティの変更を通知する
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        protected new void NotifyPropertyChanged(string propertyName)
        {
            // The flag is set before the change is announced, so change handlers already see
            // NeedSave true. Because the method hides the base method with new, calls made through
            // a ViewModelBase reference or from the base class do not set the flag.
            this.NeedSave = true;
            base.NotifyPropertyChanged(propertyName);
        }

        #endregion メソッド
    }
}
