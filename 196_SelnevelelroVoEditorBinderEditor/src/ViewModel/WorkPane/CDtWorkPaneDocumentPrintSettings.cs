/*
 * Holds a work pane document's print style and its optional book opening. The constructor and
 * Update both reset these to OneSide and null through initialize. Update then reads the print
 * style and, only when TryGetBookOpening succeeds, the book opening. A null BookOpening is what
 * GetLayoutDirection treats as left to right.
 */
using System.Globalization;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.WorkPane
{
    /// <summary>
    ///   ワークペインのドキュメント印刷設定です。
    /// </summary>
    internal class CDtWorkPaneDocumentPrintSettings
    {
        #region Constructors

        /// <summary>
        ///   初期化を行います。
        /// </summary>
        internal CDtWorkPaneDocumentPrintSettings()
        {
            // Sets the same defaults that Update restores before reading new values.
            this.initialize();
        }
        #endregion

        #region Properties

        /// <summary>
        ///   印刷スタイルです。
        /// </summary>
        internal DtPrintStyle PrintStyle
        {
            get;
            private set;
        }

        /// <summary>
        ///   開き方向です。
        /// </summary>
        internal DtBookOpening? BookOpening
        {
            get;
            private set;
        }

        #endregion

        #region Methods

        /// <summary>
        ///   文字列を取得します。
        /// </summary>
        /// <returns>文字列です。</returns>
        public override string ToString()
        {
            // With no declared base class, base.ToString() is object's and gives the type name. A
            // null BookOpening formats as empty text.
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString())
                + string.Format(CultureInfo.CurrentCulture, " PrintStyle: {0}", this.PrintStyle)
                + string.Format(CultureInfo.CurrentCulture, " BookOpening: {0}", this.BookOpening);
        }

        /// <summary>
        ///   情報を更新します。
        /// </summary>
        /// <param name="i_information">ドキュメントのバインダー情報です。</param>
        internal void Update(IDtBinderDocumentInformation i_information)
        {
            // Resetting first means that a null argument, or a document without a book opening,
            // does not keep values from an earlier call.
            this.initialize();

            if (i_information != null)
            {
                this.PrintStyle = (DtPrintStyle)i_information.GetDocumentValue(DtAttribute.PrintStyle);

                DtBookOpening bookOpening;
                // When no book opening is available, the property keeps the null set by
                // initialize.
                if (i_information.TryGetBookOpening(out bookOpening))
                {
                    this.BookOpening = bookOpening;
                }
            }
        }

        /// <summary>
        ///   初期化を行います。
        /// </summary>
        private void initialize()
        {
            this.PrintStyle = DtPrintStyle.OneSide;
            this.BookOpening = null;
        }
        #endregion
    }
}
