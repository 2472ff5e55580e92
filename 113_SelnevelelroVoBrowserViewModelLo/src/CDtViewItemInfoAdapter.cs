/*
 * Provides a minimal view item that carries just an address, a data path and a display path,
 * created only through the static factories because the constructor is private. Its file type is
 * fixed to None, its plug-in name is empty, its property dictionary is null, and its item
 * comparison always reports equality.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// 経路使用データアダプタクラス
    /// </summary>
    public class CDtViewItemInfoAdapter : CDtAbstractViewItemInfo
    {
        #region プロパティ

        /// <summary>
        /// ファイルの種類
        /// </summary>
        public override DtFileType ViewItemType
        {
            get
            {
                // The type is fixed, so code that branches on ViewItemType never sees this adapter
                // as a file.
                return DtFileType.None;
            }
        }

        /// <summary>
        /// 親プラグインの名称
        /// </summary>
        public override string PlugInName
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// アドレス
        /// </summary>
        public override string Address { get; protected set; }

        /// <summary>
        /// 実データ上でのパス
        /// </summary>
        public override string Location { get; protected set; }

        /// <summary>
        /// 表示用パス
        /// </summary>
        public override string IdLocation { get; protected set; }

        /// <summary>
        /// ビューデータ情報
        /// </summary>
        public override CDtExceptionlessDictionary<string, object> PropertiesDataDictionary
        {
            get
            {
                // No property data is kept, so callers reading this dictionary must handle null.
                return null;
            }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtViewItemInfoAdapter()
        {
        }

        #endregion

        #region インスタンス生成メソッド

        /// <summary>
        /// インスタンス生成メソッド
        /// </summary>
        /// <param name="i_address">アドレス</param>
        /// <returns>CDtViewItemInfoAdapter</returns>
        public static CDtViewItemInfoAdapter CreateInstance(string i_address)
        {
            // The single-string overload uses one value for all three paths, for example "A" gives
            // Address, Location and IdLocation all equal to "A".
            return CreateInstance(i_address, i_address, i_address);
        }

        /// <summary>
        /// インスタンス生成メソッド
        /// </summary>
        /// <param name="i_address">アドレス</param>
        /// <param name="i_location">実データ上でのパス</param>
        /// <param name="i_idLocation">表示用パス</param>
        /// <returns>CDtViewItemInfoAdapter</returns>
        public static CDtViewItemInfoAdapter CreateInstance(string i_address, string i_location, string i_idLocation)
        {
            CDtViewItemInfoAdapter instance = new CDtViewItemInfoAdapter();

            // The setters are protected, so this factory is the only place that assigns the three
            // paths.
            instance.Address = i_address;
            instance.Location = i_location;
            instance.IdLocation = i_idLocation;

            return instance;
        }

        #endregion

        #region OverRIDE

        /// <summary>
        /// 内部データの比較
        /// </summary>
        /// <param name="i_data">比較元の値</param>
        /// <returns>同じ場合はtrue</returns>
        public override bool EqualsItem(IDtViewItemInfo i_data)
        {
            // Returns true for any argument, including null, so any two items compared through
            // this adapter count as the same.
            return true;
        }

        /// <summary>
        /// クローンの生成
        /// </summary>
        /// <returns>実装クラス</returns>
        public override object Clone()
        {
            // Cloning goes through the factory, so the copy is a new adapter holding the same
            // three path strings.
            return CreateInstance(this.Address, this.Location, this.IdLocation);
        }

        #endregion

    }
}
