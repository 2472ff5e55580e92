/*
 * Holds the print dialog's settings as a bindable model: copy count with its minimum and maximum,
 * page range text, the chosen range type, printer details, annotation and fit options, and the
 * variable record selection. Most setters store the value and raise PropertyChanged with a name
 * from the public constants, so listeners can compare event names against those constants.
 * Choosing an entry in SelectedPrintRange also converts the entry's ID into PrintRangeMode, which
 * raises its own notification afterwards. The four printer detail properties are auto-properties
 * and raise no event, and no setter here keeps Copies within CopiesMin and CopiesMax.
 */
using Selnevel.elroVo.Editor.Integrate.CommonUI.Data;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Text;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog
{
    using CDtItemControlData = Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer.CDtItemControlData;
    /// <summary>
    /// 印刷のデータクラス
    /// </summary>
    public class CDtPrintData : INotifyPropertyChanged
    {
        /// <summary>
        /// 印刷範囲プロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_PRINT_RANGE = "PrintRange";

        /// <summary>
        /// 最大部数変更通知プロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_COPIES_MAX = "CopiesMax";

        /// <summary>
        /// 最小部数変更通知プロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_COPIES_MIN = "CopiesMin";

        /// <summary>
        /// 印刷部数
        /// </summary>
        public static readonly string PROPERTY_NAME_COPIES = "Copies";

        /// <summary>
        /// Event name raised by SelectedPrintRange; the mode change it triggers is reported
        /// separately as PrintRangeMode, which has no constant here.
        /// </summary>
        public static readonly string PROPERTY_NAME_SELECTED_PRINT_RANGE = "SelectedPrintRange";

        /// <summary>
        /// プリンター状態プロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_PRINTER_STATUS = "PrinterStatus";

        /// <summary>
        /// プリンターモデルプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_PRINTER_MODEL_NAME = "PrinterModelName";

        /// <summary>
        /// プリンター場所プロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_PRINTER_LOCATION = "PrinterLocation";

        /// <summary>
        /// プリンターコメントプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_PRINTER_COMMENT = "PrinterComment";

        /// <summary>
        /// 可変コンテンツの印刷の対象プロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_RADIOBUTTON_DATA = "RadioButtonData";

        /// <summary>
        /// 注釈プロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_OUTPUT_ANNOTATION = "OutputAnnotation";

        /// <summary>
        /// ページ外の注釈プロパティ
        /// </summary>
        public static readonly string PROPERTY_NAME_IS_PRINT_OUTSIDE_PAGE_ANNOATION = "IsPrintOutsidePageAnnotation";

        /// <summary>
        /// 印刷可能領域にフィットに印刷する時に使用
        /// </summary>
        public static readonly string PROPERTY_NAME_FIT_PRINTABLE_AREA = "FitPrintableArea";

        /// <summary>
        /// 最大印刷部数
        /// </summary>
        private int _copiesMax = 1;

        /// <summary>
        /// 最小印刷部数
        /// </summary>
        private int _copiesMin = 1;

        /// <summary>
        /// 印刷範囲
        /// </summary>
        private string _printRange;

        /// <summary>
        /// 印刷部数
        /// </summary>
        private decimal _copies = 1;

        /// <summary>
        /// 可変データ以外の印刷のタイフを保持する
        /// </summary>
        private ObservableCollection<CDtItemControlData> _printRangeList = new ObservableCollection<CDtItemControlData>();

        /// <summary>
        /// 可変データ以外の印刷のタイフ
        /// </summary>
        private CDtItemControlData _selectedPrintRange = new CDtItemControlData();

        /// <summary>
        /// 可変画面から取ったRadiaoButtonObjectData
        /// </summary>
        private CDtVriableRecordSelectedRadioButtonData _variablePrintRecordSelected;

        /// <summary>
        /// 注釈印刷するかどうか
        /// </summary>
        private bool _outputAnnotation;

        /// <summary>
        /// 印刷範囲外の注釈印刷するかどうか
        /// </summary>
        private bool _isPrintOutsidePageAnnotation;

        /// <summary>
        /// 印刷可能領域にフィットにが有効か
        /// </summary>
        private bool _fitPrintableArea;

        /// <summary>
        /// 印刷範囲
        /// </summary>
        private DtPrintRange _printRangeMode;

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtPrintData"/> class.
        /// </summary>
        public CDtPrintData()
        {
            // Assigned through the property rather than the field, so the RadioButtonData
            // notification fires here, though no handler can be attached yet during construction.
            this.VariablePrintRecordSelected = new CDtVriableRecordSelectedRadioButtonData();
        }

        /// <summary>
        /// プロパティー更新通知のイベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 印刷範囲モードを設定、取得する
        /// </summary>
        public DtPrintRange PrintRangeMode
        {
            get
            {
                return this._printRangeMode;
            }

            set
            {
                // Until SelectedPrintRange is assigned, this holds the default value of
                // DtPrintRange, because the initial _selectedPrintRange object is set on the field
                // and never passes through the setter that derives the mode.
                if (this._printRangeMode != value)
                {
                    this._printRangeMode = value;
                    // Raised with a literal name because no PROPERTY_NAME constant exists for this
                    // property, so listeners have to match the string PrintRangeMode.
                    this.OnPropertyChanged("PrintRangeMode");
                }
            }
        }

        /// <summary>
        /// 印刷範囲を取得します
        /// </summary>
        public string PrintRange
        {
            get
            {
                return this._printRange;
            }

            set
            {
                // Static string.Equals is null-safe and ordinal, so going from null to empty
                // counts as a change and notifies, while re-assigning equal text does not.
                if (!string.Equals(this._printRange, value))
                {
                    this._printRange = value;
                    this.OnPropertyChanged(PROPERTY_NAME_PRINT_RANGE);
                }
            }
        }

        /// <summary>
        /// 印刷部数を取得します
        /// </summary>
        public decimal Copies
        {
            get
            {
                return this._copies;
            }

            set
            {
                // object.Equals boxes both decimals and compares their values, so 2 and 2.0 are
                // equal and raise nothing; the value is not checked against CopiesMin or CopiesMax
                // here, so the caller or binding keeps it in range.
                if (!object.Equals(this._copies, value))
                {
                    this._copies = value;
                    this.OnPropertyChanged(PROPERTY_NAME_COPIES);
                }
            }
        }

        /// <summary>
        /// 最大印刷部数を取得します
        /// </summary>
        public int CopiesMax
        {
            get
            {
                return this._copiesMax;
            }

            set
            {
                // Uses the same boxed value comparison as Copies; changing this bound does not
                // adjust Copies or CopiesMin.
                if (!object.Equals(this._copiesMax, value))
                {
                    this._copiesMax = value;
                    this.OnPropertyChanged(PROPERTY_NAME_COPIES_MAX);
                }
            }
        }

        /// <summary>
        /// 最小印刷部数を取得します
        /// </summary>
        public int CopiesMin
        {
            get
            {
                return this._copiesMin;
            }

            set
            {
                if (!object.Equals(this._copiesMin, value))
                {
                    this._copiesMin = value;
                    this.OnPropertyChanged(PROPERTY_NAME_COPIES_MIN);
                }
            }
        }

        /// <summary>
        /// 印刷の範囲種類を取得します
        /// </summary>
        public ObservableCollection<CDtItemControlData> PrintRangeList
        {
            // Get-only: the list object is created with the instance, callers add the range
            // choices to it, and its own collection events tell bindings about those additions.
            get
            {
                return this._printRangeList;
            }
        }

        /// <summary>
        /// 選択中の印刷の範囲種類を取得または設定します。
        /// </summary>
        public CDtItemControlData SelectedPrintRange
        {
            get
            {
                return this._selectedPrintRange;
            }

            set
            {
                // object.Equals uses the item's Equals override if it has one and otherwise
                // compares references, so re-selecting the same entry changes nothing.
                if (!object.Equals(this._selectedPrintRange, value))
                {
                    this._selectedPrintRange = value;
                    this.OnPropertyChanged(CDtPrintData.PROPERTY_NAME_SELECTED_PRINT_RANGE);

                    // A null selection is stored and announced but leaves PrintRangeMode at its
                    // previous value.
                    if (this._selectedPrintRange != null)
                    {
                        // The numeric ID is cast to the enum with no range check, so the IDs of
                        // the PrintRangeList entries must match DtPrintRange values; for example,
                        // an entry with ID 2 sets the mode to the member whose value is 2, and
                        // PrintRangeMode then raises its own event after the SelectedPrintRange
                        // one.
                        this.PrintRangeMode = (DtPrintRange)this._selectedPrintRange.ID;
                    }
                }
            }
        }

        /// <summary>
        /// プリンター状態を取得または、設定を行います。
        /// </summary>
        public string PrinterStatus { get; set; }

        /// <summary>
        /// ドライバー名を取得または、設定を行います。
        /// </summary>
        public string PrinterModelName { get; set; }

        /// <summary>
        /// 場所を取得または、設定を行います。
        /// </summary>
        public string PrinterLocation { get; set; }

        /// <summary>
        /// コメントを取得または、設定を行います。
        /// </summary>
        public string PrinterComment { get; set; }

        /// <summary>
        /// 可変コンテンツの印刷の対象を取得します。
        /// </summary>
        public CDtVriableRecordSelectedRadioButtonData VariablePrintRecordSelected
        {
            get
            {
                return this._variablePrintRecordSelected;
            }

            set
            {
                // There is no equality check here: every assignment, even of the same object,
                // raises the RadioButtonData event, and a null value is stored as is.
                this._variablePrintRecordSelected = value;
                this.OnPropertyChanged(PROPERTY_NAME_RADIOBUTTON_DATA);
            }
        }

        /// <summary>
        /// 注釈印刷するかどうか
        /// </summary>
        public bool OutputAnnotation
        {
            get
            {
                return this._outputAnnotation;
            }

            set
            {
                // Raised on every assignment, even when the flag already holds that value, unlike
                // the copy and range setters.
                this._outputAnnotation = value;
                this.OnPropertyChanged(PROPERTY_NAME_OUTPUT_ANNOTATION);
            }
        }

        /// <summary>
        /// 印刷範囲外の注釈印刷するかどうか
        /// </summary>
        public bool IsPrintOutsidePageAnnotation
        {
            get
            {
                return this._isPrintOutsidePageAnnotation;
            }

            set
            {
                // Also notifies unconditionally, and the setter does not look at OutputAnnotation,
                // so any link between the two flags is left to the dialog.
                this._isPrintOutsidePageAnnotation = value;
                this.OnPropertyChanged(PROPERTY_NAME_IS_PRINT_OUTSIDE_PAGE_ANNOATION);
            }
        }

        /// <summary>
        /// 印刷可能領域にフィットにが有効か
        /// </summary>
        public bool FitPrintableArea
        {
            get
            {
                return this._fitPrintableArea;
            }

            set
            {
                // Like the other two flags, this notifies unconditionally, so a binding that
                // writes back the same value still triggers listeners.
                this._fitPrintableArea = value;
                this.OnPropertyChanged(PROPERTY_NAME_FIT_PRINTABLE_AREA);
            }
        }

        /// <summary>
        /// 文字列オブジェクト変換関数
        /// </summary>
        /// <returns>文字列オブジェクト</returns>
        public override string ToString()
        {
            // Builds a comma-separated "name: value" list formatted with the current culture;
            // PrintRangeMode is not included, and the ObservableCollection prints its type name
            // rather than its items.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
            sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", PrintRange: {0}", this.PrintRange);
            // Copies is formatted with the current culture, so any decimal separator follows the
            // user's locale.
            sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", Copies: {0}", this.Copies);
            sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", CopiesMax: {0}", this.CopiesMax);
            sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", CopiesMin: {0}", this.CopiesMin);
            sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", PrintRangeList: {0}", this.PrintRangeList);
            sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", SelectedPrintRange: {0}", this.SelectedPrintRange);
            sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", PrinterStatus: {0}", this.PrinterStatus);
            sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", PrinterModelName: {0}", this.PrinterModelName);
            sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", PrinterLocation: {0}", this.PrinterLocation);
            sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", PrinterComment: {0}", this.PrinterComment);
            sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", VariablePrintRecordSelected: {0}", this.VariablePrintRecordSelected);
            sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", OutputAnnotation: {0}", this.OutputAnnotation);
            sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", FitPrintableArea: {0}", this.FitPrintableArea);
            sb.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", IsPrintOutsidePageAnnotation: {0}", this.IsPrintOutsidePageAnnotation);
            return sb.ToString();
        }

        /// <summary>
        /// プロパティ変更通知を行います。
        /// </summary>
        /// <param name="i_information">プロパティ名</param>
        private void OnPropertyChanged(string i_information)
        {
            // Checks for subscribers first because invoking a null event would throw
            // NullReferenceException; with no handlers attached, every change is silent.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(i_information));
            }
        }
    }
}
