using System.Windows;
using System.Windows.Media.Imaging;

#region iWDT参照

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.CustomControl;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade.Utility;

#endregion iWDT参照
namespace Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items
{
    /// <summary>
    /// プロパティペインコンボボックス選択肢アイテムの情報を格納するインターフェース
    /// </summary>
    public interface IDtAlternativeItem
    {
        #region コンボボックスパーツ間共通処理に関する情報

        /// <summary>ID</summary>
        int ID { get; set; }

        #endregion

        #region コンボボックスパーツ間で変更の可能性がある情報

        /// <summary>アイテム名称</summary>
        string Name { get; set; }

        /// <summary>短縮アイテム名称</summary>
        string ShortName { get; set; }

        /// <summary>詳細アイテム名称</summary>
        string LongName { get; set; }

        /// <summary>装置/プリセットから取得したアイテム名称を利用しているかどうか</summary>
        bool IsNameFromDevice { get; set; }

        /// <summary>アイコン画像</summary>
        BitmapImage IconSource { get; set; }
        /// <summary>アイコン画像(32x32)</summary>
        BitmapImage IconSource32 { get; set; }
        /// <summary>アイコン画像(16x16)</summary>
        BitmapImage IconSource16 { get; set; }

        #endregion
    }

    /// <summary>
    /// ヘッダ/フッタ固定印刷文字設定値
    /// </summary>
    public enum DtHeaderFooterCustomSettingsKind
    {
        /// <summary>なし</summary>
        None,
        /// <summary>ユーザ設定（OFF）</summary>
        AllOff,
        /// <summary>ユーザ設定（文字列）</summary>
        UserSettings,
        /// <summary>ユーザ設定（カスタム設定）</summary>
        CustomSettings,
    }
}
