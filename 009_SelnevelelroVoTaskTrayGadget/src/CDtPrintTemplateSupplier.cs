using System;
using System.Collections.ObjectModel;
using System.Linq;
using Selnevel.elroVo.Binder.PrintTemplate;

namespace Selnevel.elroVo.TaskTray.Gadget
{
    /// <summary>
    /// ガジェットの「テンプレート印刷」に使う印刷テンプレートを提供するクラス
    /// </summary>
    /// <remarks>
    /// The gadget offers the favourite print templates, up to the gadget item count the print template
    /// configuration sets (CDtPrintTemplateConfiguration.MaxGadgetItem), in the favourite order.
    /// </remarks>
    public class CDtPrintTemplateSupplier
    {
        /// <summary>唯一のインスタンス</summary>
        private static readonly CDtPrintTemplateSupplier s_instance = new CDtPrintTemplateSupplier();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtPrintTemplateSupplier()
        {
        }

        /// <summary>
        /// インスタンスを取得する
        /// </summary>
        /// <returns>インスタンス</returns>
        public static CDtPrintTemplateSupplier GetInstance()
        {
            return s_instance;
        }

        /// <summary>
        /// ガジェットで選べる印刷テンプレート（お気に入りの順）
        /// </summary>
        /// <returns>印刷テンプレートの一覧</returns>
        public ReadOnlyCollection<CDtPrintTemplate> GetTemplateItems()
        {
            string history;
            ReadOnlyCollection<CDtPrintTemplate> items = CDtPrintTemplateManager.GetFavoriteList(CDtPrintTemplateConfiguration.MaxGadgetItem, out history);
            return items ?? new ReadOnlyCollection<CDtPrintTemplate>(new CDtPrintTemplate[0]);
        }

        /// <summary>
        /// 印刷テンプレートを取得する
        /// </summary>
        /// <param name="i_fileName">テンプレートのファイル名（null は先頭のテンプレート）</param>
        /// <returns>印刷テンプレート（ない場合は null）</returns>
        public CDtPrintTemplate GetTemplate(string i_fileName)
        {
            ReadOnlyCollection<CDtPrintTemplate> items = GetTemplateItems();
            if (i_fileName == null)
            {
                return items.FirstOrDefault();
            }
            return items.FirstOrDefault(x => x != null && string.Equals(x.GetFileName(), i_fileName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
