/*
 * Holds the page changes and signature-invalidation flag that a change request carries. It is
 * built either empty or from a CDtChangeEventArgs, whose page entries it copies into new objects.
 */
using System;
using System.Collections.Generic;


namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// 変更を対象機能にリクエストするためのクラス
    /// </summary>
    public class CDtChangeResultSet
    {
        /// <summary>
        /// 変更ページ群の情報。実装者は、リストを辿って変更ページ情報を元に処理を行うことになる。
        /// </summary>
        public IList<CDtPageChangeSettings> PageSettingsList { get; set; }

        /// <summary>
        /// 署名が破棄されたか
        /// </summary>
        public Boolean HasInvalidatedSignatures { get; set; }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CDtChangeResultSet()
        {
            PageSettingsList = new List<CDtPageChangeSettings>();
            HasInvalidatedSignatures = false;
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="i_arguments"></param>
        public CDtChangeResultSet(CDtChangeEventArgs i_arguments)
        {
            // The list is always created, so consumers can iterate it even when the source is null
            // or has no page list.
            PageSettingsList = new List<CDtPageChangeSettings>();
            if (i_arguments != null && i_arguments.PageSettingsList != null)
            {
                foreach (var settings in i_arguments.PageSettingsList)
                {
                    // Each entry is a new object with only Kind, OldPageIndex and NewPageIndex
                    // copied, so edits to the result set's entries do not reach the event
                    // arguments.
                    CDtPageChangeSettings pageSettings = new CDtPageChangeSettings();
                    pageSettings.Kind = settings.Kind;
                    pageSettings.OldPageIndex = settings.OldPageIndex;
                    pageSettings.NewPageIndex = settings.NewPageIndex;
                    PageSettingsList.Add(pageSettings);
                }

                // The signature flag is taken only when the source and its page list are both
                // non-null; otherwise it keeps its default false.
                HasInvalidatedSignatures = i_arguments.HasInvalidatedSignatures;
            }
        }

        /// <summary>
        /// 文字列変換
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string retVal = String.Empty;

            try
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();

                builder.AppendFormat("Base: {0}", base.ToString());
                // The list is formatted with its own ToString, so its entries are not listed.
                builder.AppendFormat(", PageSettingsList: {0}", PageSettingsList);
                builder.AppendFormat(", HasInvalidatedSignatures: {0}", HasInvalidatedSignatures);

                retVal = builder.ToString();
            }
            catch
            {
                retVal = String.Empty;
                throw;
            }

            return retVal;
        }
    }
}
