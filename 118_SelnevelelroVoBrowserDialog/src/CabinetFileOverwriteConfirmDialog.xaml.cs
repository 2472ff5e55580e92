/*
 * Shows an overwrite confirmation that compares the existing file with the incoming one (icon,
 * size and last update) and records the user's choice in Result. The constructor reads a
 * thirteen-element object array. Each element that is present goes through a private property
 * setter, which stores the value and updates its UI field; sizes are formatted with binary units,
 * and dates as long date plus long time. A final flag decides whether the incoming file's size and
 * date are shown or replaced by "-". Button handlers set Result and close, and the closing handler
 * resolves a close with no result to Cancel, or to No when Cancel is disabled, and logs the
 * outcome.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// Selnevel.elroVo.Browser.Dialog格納ボックスファイル上書き確認ダイアログクラス
    /// </summary>
    public sealed partial class CDtCabinetFileOverwriteConfirmDialog : CDtDialogBase
    {
        #region 内部変数定義
        /// <summary>
        /// Backing fields for the properties below. Each is written only in its property's setter,
        /// which also pushes the value into its control.
        /// </summary>
        private string m_fileName;
        private ImageSource m_presentImageSource;
        private double m_presentFileSize;
        private DateTime m_presentUpdate;
        private ImageSource m_newImageSource;
        private double m_newFileSize;
        private DateTime m_newUpdate;
        #endregion

        #region プロパティ
        /// <summary>
        /// ファイル名
        /// </summary>
        public string FileName
        {
            get
            {
                return m_fileName;
            }
            private set 
            {
                m_fileName = value;
                // The resource string is formatted with the file name and shown as the
                // confirmation text.
                m_checkInConfirm.Text = CDtCabinetLocalizeData.GetPropertyFromResourceDictionary(this,"GL_FLV_0005_0001",m_fileName);
            }
        }

        /// <summary>
        /// 更新チェックイン者（現在のファイル）のファイルアイコン
        /// </summary>
        public ImageSource PresentImageSource
        {
            get
            {
                return m_presentImageSource;
            }
            private set
            {
                m_presentImageSource = value;
                // Assigning the property is what displays the icon; the constructor sets Stretch
                // beforehand when the image is too large.
                m_presentIcon.Source = m_presentImageSource;
            }
        }

        /// <summary>
        /// 更新チェックイン者（現在のファイル）のファイルサイズ
        /// </summary>
        public double PresentFileSize
        {
            get
            {
                return m_presentFileSize;
            }
            private set
            {
                m_presentFileSize = value;
                // Stored as a raw byte count and shown with a unit; for example, 1536 is shown as
                // 1.5 with the KB unit text.
                String tmpFileSizeString = getFileSizeAddUnit(m_presentFileSize);    // 引数ファイルサイズに適切な単位を付加する

                m_presentFileSizeField.Text = tmpFileSizeString;
            }
        }

        /// <summary>
        /// 更新チェックイン者（現在のファイル）の更新日時
        /// </summary>
        public DateTime PresentUpdate
        {
            get
            {
                return m_presentUpdate;
            }
            private set
            {
                m_presentUpdate = value;

                // The long date and long time are joined by two spaces, and both follow the
                // current culture's formats.
                String tmpPresentUpdateString = m_presentUpdate.ToLongDateString() + "  " + m_presentUpdate.ToLongTimeString();
                m_presentUpdateField.Text = tmpPresentUpdateString;
            }
        }

        /// <summary>
        /// 空きチェックイン者（上書き指示のあったファイル）のファイルアイコン
        /// </summary>
        public ImageSource NewImageSource
        {
            get
            {
                return m_newImageSource;
            }
            private set
            {
                m_newImageSource = value;
                m_newIcon.Source = m_newImageSource;
            }
        }

        /// <summary>
        /// 空きチェックイン者（上書き指示のあったファイル）のファイルサイズ
        /// </summary>
        public double NewFileSize
        {
            get
            {
                return m_newFileSize;
            }
            private set
            {
                m_newFileSize = value;

                String tmpFileSizeString = getFileSizeAddUnit(this.m_newFileSize);    // 引数ファイルサイズに適切な単位を付加する

                this.m_newFileSizeField.Text = tmpFileSizeString;
            }
        }

        /// <summary>
        /// 空きチェックイン者（上書き指示のあったファイル）の更新日時
        /// </summary>
        public DateTime NewUpdate
        {
            get
            {
                return m_newUpdate;
            }
            private set
            {
                m_newUpdate = value;

                String tmpNewUpdateString = m_newUpdate.ToLongDateString() + "  " + m_newUpdate.ToLongTimeString();
                
                this.m_newUpdateField.Text = tmpNewUpdateString;
            }
        }

        /// <summary>
        /// 全てはいボタン
        /// </summary>
        public System.Windows.Controls.Button AllYesButton
        {
            get
            {
                return m_allYesButton;
            }
        }

        /// <summary>
        /// キャンセルボタン
        /// </summary>
        public System.Windows.Controls.Button CancelButton
        {
            get
            {
                return m_cancelButton;
            }
        }

        /// <summary>
        /// NoボタンクリックでチェックインダイアログをもたないファイルはOverWrite属性に「False」を立てるチェックボックス
        /// </summary>
        public System.Windows.Controls.CheckBox NoOverwriteCheckBox { get { return this.m_noOverwriteCheckBox; } }

        #endregion

        #region 構築/消滅＆初期化
        /// <summary>
        /// コンストラクタ(Private:使用不可メソッド)
        /// </summary>        
        private CDtCabinetFileOverwriteConfirmDialog()
        {
            // This parameterless constructor takes no dialog data and only loads resources and
            // markup. Being private, it leaves outside code with only the constructor below.
            this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
            this.InitializeComponent();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dialogData">ダイアログ制御データ</param>
        public CDtCabinetFileOverwriteConfirmDialog( CDtDialogData i_dialogData )
            : base( i_dialogData )
        {
            // Resources are merged before InitializeComponent, as in the private constructor.
            this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
            this.InitializeComponent();

            // ファイル上書き確認ダイアログへフォーカスを設定する
            this.m_yesButton.Focus();

            object[] individualDatas = (i_dialogData != null) ? i_dialogData.IndividualData as object[] : null;
            // Expected layout: [0] file name, [1] all-yes enabled, [2] all-yes visibility, [3]
            // cancel enabled, [4] cancel visibility, [5]-[7] existing file icon, size and update
            // time, [8]-[10] incoming file icon, size and update time, [11] no-overwrite checked,
            // [12] flag that hides the incoming size and time. With any other length, every field
            // keeps its markup default.
            if ((individualDatas != null) && (individualDatas.Length == 13))
            {
                // 文字格納ボックスから再移動か？
                bool? isCabinet = individualDatas[12] as bool?;
                // 文字格納ボックスから文字格納ボックスか？
                bool isCabinetToCabinet = true;
                // Only an explicit true at [12] clears isCabinetToCabinet. Null or false keep it
                // true, so the incoming size and time are shown.
                if (isCabinet != null && (bool)isCabinet)
                {
                    isCabinetToCabinet = false;
                }

                // リソースIDGL_FLV_0005 {0}のファイルはすでに存在しています。どうますか？
                string file = individualDatas[0] as string;
                // An empty or non-string name leaves the confirmation text untouched.
                if (!string.IsNullOrEmpty(file))
                {
                    this.FileName = file;
                }

                bool? isAllOverwriteEnableFlag = individualDatas[1] as bool?;
                if (isAllOverwriteEnableFlag != null)
                {
                    this.AllYesButton.IsEnabled = (bool)isAllOverwriteEnableFlag;
                }

                Visibility? allYesButtonVisibility = individualDatas[2] as Visibility?;
                if (allYesButtonVisibility != null)
                {
                    // Visibility is set separately from the enabled flag, so a caller can hide a
                    // button outright instead of greying it out.
                    this.AllYesButton.Visibility = (Visibility)allYesButtonVisibility;
                }

                bool? isCancelEnableFlag = individualDatas[3] as bool?;
                if (isCancelEnableFlag != null)
                {
                    this.CancelButton.IsEnabled = (bool)isCancelEnableFlag;
                }

                Visibility? cancelButtonVisibility = individualDatas[4] as Visibility?;
                if (cancelButtonVisibility != null)
                {
                    this.CancelButton.Visibility = (Visibility)cancelButtonVisibility;
                }


                // （重ねられるファイル）よりアイコン取得
                ImageSource presentImageSource = individualDatas[5] as ImageSource;
                if (presentImageSource != null)
                {
                    // Uniform stretch is applied only when the image exceeds the control's maximum
                    // size in either direction, so the image is scaled to fit while keeping its
                    // aspect ratio. Smaller images keep the stretch from the markup. Example: a
                    // 48-wide image with MaxWidth 32 gets Uniform.
                    if ((this.m_presentIcon.MaxWidth < presentImageSource.Width) ||
                        (this.m_presentIcon.MaxHeight < presentImageSource.Height))
                    {
                        this.m_presentIcon.Stretch = Stretch.Uniform;
                    }
                    this.PresentImageSource = presentImageSource;
                }

                // （重ねられるファイル）よりファイルサイズ取得
                if (individualDatas[6] != null)
                {
                    // This is a direct unbox to long, so the element must be a boxed long; any
                    // other numeric type throws InvalidCastException. The value then widens to
                    // double for the property.
                    this.PresentFileSize = (long)individualDatas[6];
                }

                // （重ねられるファイル）より更新日時取得
                DateTime? presentUpdate = individualDatas[7] as DateTime?;
                if (presentUpdate != null)
                {
                    // A missing time leaves the field text as the markup has it.
                    this.PresentUpdate = (DateTime)presentUpdate;
                }

                
                // （重ねるファイル）よりアイコン取得
                ImageSource newImageSource = individualDatas[8] as ImageSource;
                if (newImageSource != null)
                {
                    if ((this.m_newIcon.MaxWidth < newImageSource.Width) ||
                        (this.m_newIcon.MaxHeight < newImageSource.Height))
                    {
                        this.m_newIcon.Stretch = Stretch.Uniform;
                    }
                    this.NewImageSource = newImageSource;
                }

                // 文字格納ボックスから文字格納ボックスの場合("-"を表示)
                if (individualDatas[9] != null && isCabinetToCabinet)
                {
                    // （重ねるファイル）よりファイルサイズ取得
                    this.NewFileSize = (long)individualDatas[9];
                }

                // 文字格納ボックスから文字格納ボックスの場合("-"を表示)
                DateTime? tmpNewUpdate = individualDatas[10] as DateTime?;
                // Skipped when the flag at [12] is true; the "-" text set at the end then fills
                // the field.
                if (tmpNewUpdate != null && isCabinetToCabinet)
                {
                    // （重ねるファイル）より更新日時取得
                    this.NewUpdate = (DateTime)tmpNewUpdate;
                }

                // NoボタンクリックでチェックインダイアログをもたないファイルはOverWrite属性に「False」を立てるチェックボックス
                // 設定値がなかったら無効にする
                bool? noOverWriteCheckBoxValue = individualDatas[11] as bool?;
                // A null value means the option does not apply. The checkbox is then disabled, and
                // its guidance text is drawn in the system grey text colour.
                if (noOverWriteCheckBoxValue != null)
                {
                    this.m_noOverwriteCheckBox.IsChecked = (bool?)noOverWriteCheckBoxValue;
                }
                else
                {
                    this.m_noOverwriteCheckBox.IsEnabled = false;
                    this.m_noOverwriteCheckBoxGuidance.Foreground = System.Windows.SystemColors.GrayTextBrush;
                }

                // 文字格納ボックスから文字格納ボックスの場合("-"を表示)
                if (isCabinetToCabinet == false)
                {
                    // Runs after the incoming size and time assignments, which were skipped in
                    // this case, so these fields show "-" whatever values [9] and [10] held.
                    this.m_newFileSizeField.Text = "-";
                    this.m_newUpdateField.Text = "-";
                }
            }
        }
        #endregion

        #region ユーザーイベントハンドラ

        /// <summary>
        /// Yesボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">ルーティングイベントデータ</param>
        private void yesButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Result is set before Close so the closing handler keeps it; the other buttons follow
            // the same order.
            this.Result = DtBrowserDialogResult.Yes;

            this.Close();
        }

        /// <summary>
        /// すべてYesボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">ルーティングイベントデータ</param>
        private void allYesButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            this.Result = DtBrowserDialogResult.AllYes;

            this.Close();
        }

        /// <summary>
        /// Noボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">ルーティングイベントデータ</param>
        private void noButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            this.Result = DtBrowserDialogResult.No;

            this.Close();
        }

        /// <summary>
        /// キャンセルボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">ルーティングイベントデータ</param>
        private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            this.Result = DtBrowserDialogResult.Cancel;

            this.Close();
        }

        /// <summary>
        /// ウィンドウ終了イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">イベントデータ(未使用)</param>
        private void windowClosingEventHandler( object sender, System.ComponentModel.CancelEventArgs e )
        {
            // The finally block logs the no-overwrite state and the final Result even if resolving
            // the result throws.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    null,
                    null);
                this.judgeCloseButtonClicked();
            }
            finally
            {
                // Logs true only when the box is checked; an unchecked or indeterminate box logs
                // false.
                CDtDefines.Logger.LogCommand(
                    false, // ユーザー操作ログは不要
                    this.ToString(),
                    "NoOverwrite[{0}]",
                    new object[]
                    {
                        this.NoOverwriteCheckBox.IsChecked == true
                    });

                CDtDefines.Logger.LogLocalFunctionEnd(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Result={0}", 
                    new object[] { this.Result });
            }
        }
        #endregion

        #region 内部関数
        /// <summary>
        /// ×ボタンがクリックされたか判断する
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            // None means no button set a result, as with the title-bar close. The result is Cancel
            // when the cancel button is enabled and No otherwise.
            if (this.Result == DtBrowserDialogResult.None)
            {
                // ×ボタンクリック
                if (this.m_cancelButton.IsEnabled)
                {
                    // 取消可能なら取消
                    this.Result = DtBrowserDialogResult.Cancel;
                }
                else
                {
                    // 取消不可なら「いいえ」扱い(※処理番号 038の場合×ボタン非表示なので、この処理はこないはず)
                    this.Result = DtBrowserDialogResult.No;
                }
            }
        }

        /// <summary>
        /// ファイルサイズ表示に適切な単位を付加する
        /// 一定数よりも小さかったら単位を変更する
        /// </summary>
        /// <param name="i_fileSize">ファイルサイズ(byte)</param>
        /// <returns>換算された型(double)+単位</returns>
        private static String getFileSizeAddUnit(double i_fileSize)
        {
            // The thresholds are strict greater-than comparisons on powers of two, so exactly 1024
            // bytes stays in the byte branch while 1025 moves to KB. Each branch rounds to one
            // decimal with midpoints away from zero; for example, 1280 bytes is 1.25 KB and rounds
            // to 1.3. The unit labels come from localized resources.
            String tmpStr;

            // GB表示
            if (i_fileSize > Math.Pow(2, 30))
            {
                // Example: 3,221,225,472 bytes divided by 2^30 gives exactly 3.
                i_fileSize = i_fileSize / Math.Pow(2, 30);

                // 小数点以下第２位を四捨五入し、小数点以下第１位まで表す
                tmpStr = Math.Round(Convert.ToDecimal(i_fileSize), 1, MidpointRounding.AwayFromZero) +
                    " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0005_0014");
            }
            // MB表示
            else if (i_fileSize > Math.Pow(2, 20))
            {
                // Example: 5,500,000 bytes is above 2^20 but not above 2^30; divided by 1,048,576
                // it is about 5.245, which rounds to 5.2.
                i_fileSize = i_fileSize / Math.Pow(2, 20);

                // 小数点以下第２位を四捨五入し、小数点以下第１位まで表す
                tmpStr = Math.Round(Convert.ToDecimal(i_fileSize), 1, MidpointRounding.AwayFromZero) +
                    " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0005_0013");
            }
            // KB表示
            else if (i_fileSize > Math.Pow(2, 10))
            {
                // Reached only for sizes above 1024 bytes and up to 1,048,576 bytes.
                i_fileSize = i_fileSize / Math.Pow(2, 10);

                // 小数点以下第２位を四捨五入し、小数点以下第１位まで表す
                tmpStr = Math.Round(Convert.ToDecimal(i_fileSize), 1, MidpointRounding.AwayFromZero) +
                    " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0005_0012");
            }
            // Bytes表示
            else
            {
                // 小数点以下第２位を四捨五入し、小数点以下第１位まで表す
                tmpStr = Math.Round(Convert.ToDecimal(i_fileSize), 1, MidpointRounding.AwayFromZero) +
                    " " + CDtBrowserLocalizeData.Instance.GetProperty("GL_FLV_0005_0011");
            }

            // Every branch returns the number, a space, and a unit label; whole byte counts in the
            // byte branch pass through the rounding unchanged.
            return tmpStr;
        }
        #endregion
    }
}
