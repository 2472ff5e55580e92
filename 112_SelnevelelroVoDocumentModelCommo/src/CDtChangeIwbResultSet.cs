/*
 * Holds the result counterpart of CDtChangeIwbEventArgs, adding a list of chapter changes to the
 * CDtChangeResultSet base. The parameterless constructor starts with an empty list. The other
 * constructor passes an event pack to the base and copies each of its chapter changes into a new
 * CDtChapterChangeSettings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// 同期イベント引数.
    /// </summary>
    public class CDtChangeIwbResultSet : CDtChangeResultSet
    {
        #region プロパティ変数
        /// <summary> IWBからDTアプリへ送る章の情報リスト.</summary>
        public IList<CDtChapterChangeSettings> ChapterSettingsList { set; get; }
        #endregion


        #region コンストラクタ
        /// <summary>
        /// 新規コンストラクタ.
        /// 新規でプロパティ変数を作成.
        /// </summary>
        public CDtChangeIwbResultSet()
        {
            // Starts empty, not null, unlike the chapter list of the event pack.
            this.ChapterSettingsList = new List<CDtChapterChangeSettings>();
        }

        /// <summary>
        /// コピーコンストラクタ.
        /// 他インスタンスのプロパティ変数コピー.
        /// </summary> 
        /// <param name="i_arguments">CDtChangeEventArgsのインスタンス.</param>
        public CDtChangeIwbResultSet(CDtChangeIwbEventArgs i_arguments) : 
            base(i_arguments)
        {
            // 章の印刷変更情報
            this.ChapterSettingsList = new List<CDtChapterChangeSettings>();
            // A null argument or a null chapter list leaves this list empty.
            if (i_arguments != null)
            {
                if (i_arguments.ChapterSettingsList != null) 
                {
                    foreach (var l_value in i_arguments.ChapterSettingsList)
                    {
                        // All three properties are copied into a new object, so later edits to the
                        // event pack's entries do not reach this list.
                        CDtChapterChangeSettings chapter_change = new CDtChapterChangeSettings();
                        chapter_change.Kind = l_value.Kind;
                        chapter_change.OldChapterIndex = l_value.OldChapterIndex;
                        chapter_change.NewChapterIndex = l_value.NewChapterIndex;
                        this.ChapterSettingsList.Add(chapter_change);
                    }
                }
            }
        }
        #endregion


        #region インターフェース
        /// <summary>
        /// 文字列表現.
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            var str = string.Empty;

            try
            {
                StringBuilder builder = new StringBuilder();
                builder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                // The list is written through List.ToString, which gives its type name rather than
                // its items.
                builder.AppendFormat(CultureInfo.CurrentCulture, ", ChapterSettingsList: {0}", ChapterSettingsList);

                str = builder.ToString();
            }
            catch (Exception)
            {
                str = string.Empty;
                throw;
            }

            return str;
        }
        #endregion
    }
}
