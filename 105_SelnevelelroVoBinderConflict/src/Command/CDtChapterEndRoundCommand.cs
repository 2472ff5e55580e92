/*
 * Keeps the document-level ChapterEnd setting within the choices the document alternatives offer
 * for the current print mode, and resets it to DtChapterEnd.No when it falls outside them. The
 * device-independent path leaves a numerically zero value untouched and tests membership with the
 * base helper HasAlternativeItem. The other-attribute path also forces No in CompleteManuscript
 * mode, and otherwise tests membership with a LINQ match on each item's ID.
 */
using System.Collections.Generic;
using System.Linq;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 章単位印刷をラウンド処理するためのコマンド
    /// </summary>
    internal class CDtChapterEndRoundCommand : CDtRoundCommand
    {
        #region クラスプロパティ
        /// <summary>
        /// ラウンド対象の属性
        /// </summary>
        protected override DtAttribute AttributeID
        {
            get
            {
                return DtAttribute.ChapterEnd;
            }
        }
        #endregion
        #region クラス初期化

        /// <summary>
        /// クラスを初期化する
        /// </summary>
        /// <param name="i_parameter">ラウンドに必要なパラメータ</param>
        public CDtChapterEndRoundCommand(CDtRoundCommandParameter i_parameter)
            : base(i_parameter)
        {
        }
        #endregion

        #region publicメソッド
        /// <summary>
        /// デバイス非依存の設定を行った場合における書類属性値のラウンド
        /// </summary>
        /// <param name="i_documentAlternative">書類属性の選択肢</param>
        /// <param name="io_documentPrintSettings">書類印刷属性</param>
        public override void RoundDocumentValueByNonDeviceCapability(CDtAttributeAlternativeDocument i_documentAlternative, ref IDtPrintSettings io_documentPrintSettings)
        {
            DtChapterEnd chapterEnd = (DtChapterEnd)io_documentPrintSettings.GetValue(DtAttribute.ChapterEnd);

            // A numerically zero value is never checked, so it is kept even if the alternative
            // list does not contain it.
            if ((uint)chapterEnd != 0)
            {
                //指定した章単位を格納する
                IList<CDtAlternativeItem> listChapterEndAlternativeItem = i_documentAlternative.GetChapterEndAlternative(this.PrintMode, io_documentPrintSettings);

                // The value is passed as an int to the shared helper; when the helper reports no
                // match, the setting is replaced.
                if (!CDtRoundCommand.HasAlternativeItem((int)chapterEnd, listChapterEndAlternativeItem))
                {
                    io_documentPrintSettings.SetValue(DtAttribute.ChapterEnd, DtChapterEnd.No);
                }
            }
        }

        /// <summary>
        /// 他属性によって書類属性が変更された場合における書類属性値のラウンド
        /// </summary>
        /// <param name="i_documentAlternative">書類属性の選択肢</param>
        /// <param name="i_changedAttribute">変更された属性の情報</param>
        /// <param name="io_documentPrintSettings">書類印刷属性</param>
        public override void RoundDocumentValueByOtherAttributeModification(CDtAttributeAlternativeDocument i_documentAlternative, CDtAttributeData i_changedAttribute, ref IDtPrintSettings io_documentPrintSettings)
        {
            // Starts false, so the setting stays as it is unless one of the branches below finds
            // it cannot stay.
            bool isUseDefaultChapterEnd = false;

            //コンプリート原稿出力は、章単位印刷に設定できない
            if (this.PrintMode == DtPrintMode.CompleteManuscript)
            {
                isUseDefaultChapterEnd = true;
            }
            else
            {
                // Unlike the device-independent path, there is no zero check here, so every value
                // goes through the match.
                DtChapterEnd chapterEnd = (DtChapterEnd)io_documentPrintSettings.GetValue(DtAttribute.ChapterEnd);

                //指定した章単位を格納する
                IList<CDtAlternativeItem> listChapterEndAlternativeItem = i_documentAlternative.GetChapterEndAlternative(this.PrintMode, io_documentPrintSettings);

                // Any returns false for an empty list, so when no alternatives are offered every
                // value, zero included, is reset to No.
                bool result = listChapterEndAlternativeItem.Any(element => (DtChapterEnd)element.ID == chapterEnd);

                if (result == false)
                {
                    isUseDefaultChapterEnd = true;
                }
            }

            if (isUseDefaultChapterEnd)
            {
                io_documentPrintSettings.SetValue(DtAttribute.ChapterEnd, DtChapterEnd.No);
            }
        }
        #endregion
    }
}
