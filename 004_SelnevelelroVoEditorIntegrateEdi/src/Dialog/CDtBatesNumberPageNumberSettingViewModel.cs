/*
 * View model for the page number setting dialog. It holds a list of format choices with the
 * current selection, plus a start page and a start page number, each paired with an on/off flag.
 * The caller fills the choices through SetFormat, which selects the entry whose key matches a
 * given key, or else the first entry. ChangeSettingCommand only sets EndSetting to true and checks
 * none of the values. Setters raise change notifications only on real changes, and the collection
 * and range objects are created on first access.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Data;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog {

    /// <summary>
    /// ページ番号設定ダイアログのViewModelクラス
    /// </summary>
    internal class CDtBatesNumberPageNumberSettingViewModel : CDtViewModelBase {
        /// <summary>ログクラス名</summary>
        private const string LOG_CLASS_NAME = "CDtBatesNumberPageNumberSettingViewModel.";

        #region "バインディング変数"

        /// <summary>
        /// 設定が終了したかどうか
        /// </summary>
        private bool _endSetting;

        /// <summary>
        /// フォーマット選択肢
        /// </summary>
        private ObservableCollection<CDtListItemData> _format;

        /// <summary>
        /// 選択されたフォーマット
        /// </summary>
        private CDtListItemData _selectedFormat;

        /// <summary>
        /// 開始ページを使用するかどうか
        /// </summary>
        private bool _useStartPage;

        /// <summary>
        /// 開始ページ
        /// </summary>
        private CDtIntRangeData _startPage;

        /// <summary>
        /// 開始ページ番号を使用するかどうか
        /// </summary>
        private bool _useStartPageNumber;

        /// <summary>
        /// 開始ページ番号
        /// </summary>
        private CDtIntRangeData _startPageNumber;

        /// <summary>
        /// 設定終了して処理を進めるコマンド
        /// </summary>
        private ICommand _changeSettingCommand;

        #endregion
        #region "プロパティ"

        /// <summary>
        /// 設定が終了したかどうかを取得する。
        /// </summary>
        public bool EndSetting {
            get {
                return _endSetting;
            }

            set {
                // Only executeChangeSetting sets this, and only to true. Nothing in this class
                // sets it back to false.
                if (_endSetting != value) {
                    _endSetting = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// フォーマット選択肢を取得する。
        /// </summary>
        public ObservableCollection<CDtListItemData> Format {
            get {
                // Created lazily so that SetFormat and bindings always find a collection. ToString
                // logs the field, which stays null until the property is first read.
                if (_format == null) {
                    _format = new ObservableCollection<CDtListItemData>();
                }
                return _format;
            }
        }

        /// <summary>
        /// 選択されたフォーマットを取得または格納する。
        /// </summary>
        public CDtListItemData SelectedFormat {
            get {
                return _selectedFormat;
            }

            set {
                // Compares references, so a different item with equal contents still counts as a
                // change and raises a notification.
                if (!ReferenceEquals(_selectedFormat, value)) {
                    _selectedFormat = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 開始ページを使用するかどうかを取得または格納する。
        /// </summary>
        public bool UseStartPage {
            get {
                return _useStartPage;
            }

            set {
                if (_useStartPage != value) {
                    _useStartPage = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 開始ページを取得する。
        /// </summary>
        public CDtIntRangeData StartPage {
            get {
                // StartPage and StartPageNumber are independent objects. The Use flags neither
                // enable nor reset them in this class.
                if (_startPage == null) {
                    _startPage = new CDtIntRangeData();
                }
                return _startPage;
            }
        }

        /// <summary>
        /// 開始ページ番号を使用するかどうかを取得または格納する。
        /// </summary>
        public bool UseStartPageNumber {
            get {
                return _useStartPageNumber;
            }

            set {
                if (_useStartPageNumber != value) {
                    _useStartPageNumber = value;
                    notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 開始ページ番号を取得する。
        /// </summary>
        public CDtIntRangeData StartPageNumber {
            get {
                if (_startPageNumber == null) {
                    _startPageNumber = new CDtIntRangeData();
                }
                return _startPageNumber;
            }
        }

        /// <summary>
        /// 設定終了して処理を進めるコマンドを取得する。
        /// </summary>
        public ICommand ChangeSettingCommand {
            get {
                // Built once and cached, so all bindings share one command instance.
                if (_changeSettingCommand == null) {
                    _changeSettingCommand = new CDtIntegrateRelayCommand(executeChangeSetting);
                }
                return _changeSettingCommand;
            }
        }

        #endregion
        #region "コンストラクタ"

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtBatesNumberPageNumberSettingViewModel() {
            // The constructor only logs. Every field stays unset until first access or until
            // SetFormat.
            string localFunctionName = LOG_CLASS_NAME + CIwLogger.GetMethodName(".ctor");

            try {
                CDtDefines.Logger.LogFunctionStart(localFunctionName);
            }
            finally {
                CDtDefines.Logger.LogFunctionEnd(localFunctionName);
            }
        }

        #endregion
        #region "publicメソッド"

        /// <summary>
        /// クラスの表示文字列を返す
        /// </summary>
        /// <returns>クラスの表示文字列</returns>
        public override string ToString() {
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "EndSetting", EndSetting,
                "Format", _format,
                "SelectedFormat", SelectedFormat,
                "UseStartPage", UseStartPage,
                "StartPage", _startPage,
                "UseStartPageNumber", UseStartPageNumber,
                "StartPageNumber", _startPageNumber
            );
        }

        /// <summary>
        /// フォーマット表示項目を設定する
        /// </summary>
        /// <param name="i_selectKey">選択状態のキー</param>
        /// <param name="i_list">表示項目</param>
        public void SetFormat(object i_selectKey, IList<CDtListItemData> i_list) {
            // A null list is ignored, leaving Format and SelectedFormat as they were.
            if (i_list != null) {
                // Items are appended rather than replacing earlier ones, so calling SetFormat
                // twice lists each entry twice.
                foreach (var item in i_list) {
                    Format.Add(item);
                    // Equals is called on each item's Key, so an item with a null Key throws
                    // NullReferenceException. If several keys match, the last match stays
                    // selected. Example: with keys A, B, C and select key B, B is selected.
                    if (item.Key.Equals(i_selectKey)) {
                        SelectedFormat = item;
                    }
                }
                // This tests the current selection, so a selection from an earlier call is kept
                // when nothing matches this time.
                if (SelectedFormat == null) {
                    // First() throws InvalidOperationException if Format is still empty, as when
                    // an empty list arrives and nothing was added before.
                    var first = Format.First();
                    SelectedFormat = first;
                }
            }
        }

        #endregion
        #region "privateメソッド"

        /// <summary>
        /// プロパティ変更処理
        /// </summary>
        /// <param name="i_propertyName">プロパティ名</param>
        private void notifyPropertyChanged([CallerMemberName] string i_propertyName = "") {
            // CallerMemberName fills in the calling property's name, so setters need not pass a
            // string.
            NotifyPropertyChanged(i_propertyName);
        }

        /// <summary>
        /// 設定変更コマンド実行処理
        /// </summary>
        /// <param name="i_parameter">コマンド実行パラメータ</param>
        private void executeChangeSetting(object i_parameter) {
            string localFunctionName = LOG_CLASS_NAME + CIwLogger.GetMethodName("executeChangeSetting");

            try {
                CDtDefines.Logger.LogLocalFunctionStart(localFunctionName, "Argument1 = {0}", i_parameter);

                // No values are checked here, so invoking the command always ends the setting.
                EndSetting = true;
            }
            finally {
                CDtDefines.Logger.LogLocalFunctionEnd(localFunctionName);
            }
        }

        #endregion
    }
}
