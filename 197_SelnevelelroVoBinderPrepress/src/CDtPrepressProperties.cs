/*
 * Holds the ten paper and print settings a CDtPrepress is built from, with defaults set in the
 * constructor. ToString lists the settings and Clone copies them into a new instance.
 * CDtPrepress's parameterless constructor and CloneWithoutPages create one only to read these
 * defaults.
 */
using System.Drawing;
using System.Text;
using Selnevel.elroVo.Binder.Common;
using System.Globalization;

namespace Selnevel.elroVo.Binder.Prepress
{
    /// <summary>
    /// プリプレスの属性を保持するクラス。
    /// </summary>
    internal class CDtPrepressProperties
    {
        /// <summary>
        /// Every property here is a plain auto-property with a public getter and setter. Nothing in
        /// this class checks the values, so their ranges depend on the code that fills them.
        /// </summary>
        public int PaperSize
        {
            get;
            set;
        }

        public int PaperWidth
        {
            get;
            set;
        }

        public int PaperHeight
        {
            get;
            set;
        }

        public DtPaperOrient PaperOrient
        {
            get;
            set;
        }

        public Rectangle PrintableArea
        {
            get;
            set;
        }

        public DtPrintStyle PrintStyle
        {
            get;
            set;
        }

        public DtPrintedPaperType PrintedPaperType
        {
            get;
            set;
        }

        public int PaperSource
        {
            get;
            set;
        }

        public DtColorMode ColorMode
        {
            get;
            set;
        }

        public DtSubsetStapleState SubsetStapleState
        {
            get;
            set;
        }

        /// <summary>
        /// These defaults are what a CDtPrepress receives from its parameterless constructor, and
        /// what CloneWithoutPages starts from before overwriting each value.
        /// </summary>
        public CDtPrepressProperties()
        {
            this.PaperSize = 0;
            this.PaperWidth = 0;
            this.PaperHeight = 0;
            this.PaperOrient = DtPaperOrient.Landscape;
            // Rectangle.Empty has zero location and zero size.
            this.PrintableArea = Rectangle.Empty;
            this.PrintStyle = DtPrintStyle.OneSide;
            this.PrintedPaperType = DtPrintedPaperType.Normal;
            this.PaperSource = 0;
            this.ColorMode = DtColorMode.Monochrome;
            this.SubsetStapleState = DtSubsetStapleState.None;
        }

        /// <summary>
        /// CDtPrepressPropertiesの内容を文字列として取得する
        /// </summary>
        /// <returns>内容</returns>
        public override string ToString()
        {
            // Uses the same format as CDtPrepress.ToString but without the page list:
            // comma-separated "Name: value" pairs formatted with the current culture.
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            "Base: {0}",
                            base.ToString()
                           );

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            ", PaperSize: {0}",
                            this.PaperSize
                           );

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            ", PaperWidth: {0}",
                            this.PaperWidth
                           );

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            ", PaperHeight: {0}",
                            this.PaperHeight
                           );

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            ", PaperOrient: {0}",
                            this.PaperOrient
                           );

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            ", PrintableArea: {0}",
                            this.PrintableArea
                           );

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            ", PrintStyle: {0}",
                            this.PrintStyle
                           );

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            ", PrintedPaperType: {0}",
                            this.PrintedPaperType
                           );

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            ", PaperSource: {0}",
                            this.PaperSource
                           );

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            ", ColorMode: {0}",
                            this.ColorMode
                           );

            sb.AppendFormat(
                            CultureInfo.CurrentCulture,
                            ", SubsetStapleState: {0}",
                            this.SubsetStapleState
                           );

            return sb.ToString();
        }

        /// <summary>
        /// オブジェクトを複製して新しいインスタンスを作成する
        /// </summary>
        /// <returns>新しいインスタンス</returns>
        public CDtPrepressProperties Clone()
        {
            CDtPrepressProperties newInstance = null;

            // The new instance first receives the constructor defaults, and the ten assignments
            // below overwrite all of them, so no default survives into the copy.
            newInstance = new CDtPrepressProperties();

            newInstance.PaperSize        = this.PaperSize;
            newInstance.PaperWidth       = this.PaperWidth;
            newInstance.PaperHeight      = this.PaperHeight;
            newInstance.PaperOrient      = this.PaperOrient;
            // Rectangle is a struct, so the printable area is copied by value and the two
            // instances do not share it.
            newInstance.PrintableArea    = this.PrintableArea;
            newInstance.PrintStyle       = this.PrintStyle;
            newInstance.PrintedPaperType = this.PrintedPaperType;
            newInstance.PaperSource      = this.PaperSource;
            newInstance.ColorMode        = this.ColorMode;
            newInstance.SubsetStapleState = this.SubsetStapleState;

            return newInstance;
        }

    }
}
