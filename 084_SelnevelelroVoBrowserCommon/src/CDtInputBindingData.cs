using System.Reflection;
using System.Windows.Input;
namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// スクリーン操作設定情報保持クラス
    /// </summary>
    public class CDtInputBindingData
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtInputBindingData()
        {
        }

        /// <summary>
        /// コマンドID
        /// </summary>
        public string CommandId { get; set; }

        /// <summary>
        /// 操作キー
        /// </summary>
        public Key MainKey { get; set; }

        /// <summary>
        /// 使用修飾キー
        /// </summary>
        public ModifierKeys ModifierKeys { get; set; }

        /// <summary>
        /// ウィンドウの種類
        /// </summary>
        public string WindowType { get; set; }

        /// <summary>
        /// ApplicationCommandsのプロパティ
        /// </summary>
        public PropertyInfo ApplicationCommandsProperty { get; set; }

        /// <summary>
        /// Application
        /// </summary>
        public string Application { get; set; }

        /// <summary>
        /// リソース
        /// </summary>
        public string Resource { get; set; }
    }
}
