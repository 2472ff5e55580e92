/*
 * Holds the settings of an action-folder output icon: the target folder, the action type, whether
 * files are renamed, the separator index, a preset text and an ordered list of selected name parts
 * given as DtItemListNumber values. GetFileNameFormat turns the selected parts into a rename
 * pattern with {0}/{1} placeholders. GetCustomizeFileName turns them into a readable preview built
 * from the localized part labels. IsChangeData compares every setting with another instance to
 * detect edits. CloneInstance and CopyTo let the base class duplicate the object, with CopyTo
 * adding the fields declared here.
 */
using Selnevel.elroVo.Browser.Common;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;

namespace Selnevel.elroVo.Browser.Output.ActionFolder
{
    /// <summary>
    /// 環境設定情報クラス
    /// </summary>
    public class CDtActionFolderIconInfo : CDtOutputIconInfo
    {
        /// <summary>
        /// 連結文字リスト
        /// </summary>
        private Collection<string> m_connectValueList;

        /// <summary>
        /// 選択状態リスト
        /// </summary>
        private int[] m_currentItemList;

        /// <summary>
        /// 格納内容リスト
        /// </summary>
        private Dictionary<int, string> m_availableItemList;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtActionFolderIconInfo()
        {
            // Fixed function identifier of this icon kind; IsChangeData compares it like any other
            // field.
            this.FunctionName = "ActionFolder";

            this.FolderPath = string.Empty;
            this.ActionType = DtActionType.CopyFile;
            this.IsNameChange = false;
            this.ConnectValueIndex = 0;
            this.PresetValue = string.Empty;
            // Default selection is a one-element array holding 0, so the list starts neither null
            // nor empty.
            this.m_currentItemList = new int[1];

            this.DefaultAnotherImageFile = string.Empty;
            this.DefaultSmallAnotherImageFile = string.Empty;
            this.DefaultToolTipAnotherImageFile = string.Empty;

            // Three separator labels; the format builders below only recognize ConnectValueIndex
            // 0, 1 and 2.
            this.m_connectValueList = new Collection<string>();
            this.m_connectValueList.Add(CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0042_0011"));
            this.m_connectValueList.Add(CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0042_0012"));
            this.m_connectValueList.Add(CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0042_0013"));

            // GetCustomizeFileName looks up BaseFileName and UserInput in this dictionary by key,
            // so those two entries must stay present or the lookup throws KeyNotFoundException.
            this.m_availableItemList = new Dictionary<int, string>();
            this.m_availableItemList.Add((int)DtItemListNumber.BaseFileName, CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0042_0014"));
            this.m_availableItemList.Add((int)DtItemListNumber.UserInput, CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0042_0015"));
            this.m_availableItemList.Add((int)DtItemListNumber.Preset, CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0042_0016"));
            this.m_availableItemList.Add((int)DtItemListNumber.UserName, CDtBrowserLocalizeData.Instance.GetProperty("GL_OTB_0042_0017"));
        }

        /// <summary>
        /// 格納フォルダプロパティ
        /// </summary>
        public string FolderPath { get; set; }

        /// <summary>
        /// 格納先処理種別プロパティ
        /// </summary>
        public DtActionType ActionType { get; set; }

        /// <summary>
        /// ファイル名変更有無プロパティ
        /// </summary>
        public bool IsNameChange { get; set; }

        /// <summary>
        /// 連結文字インデックスプロパティ
        /// </summary>
        public int ConnectValueIndex { get; set; }

        /// <summary>
        /// プリセットプロパティ
        /// </summary>
        public string PresetValue { get; set; }

        /// <summary>
        /// 元のファイル名使用可プロパティ
        /// </summary>
        public bool IsUseBaseFileName
        {
            // Linear scan of the selection; a null list yields false rather than an exception.
            get
            {
                if (this.m_currentItemList != null)
                {
                    foreach (int item in this.m_currentItemList)
                    {
                        if (item == (int)DtItemListNumber.BaseFileName)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// 入力内容利用可プロパティ
        /// </summary>
        public bool IsUseUserInput
        {
            // Same scan as IsUseBaseFileName, looking for the UserInput part.
            get
            {
                if (this.m_currentItemList != null)
                {
                    foreach (int item in this.m_currentItemList)
                    {
                        if (item == (int)DtItemListNumber.UserInput)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// 製品解析結果を非強調表示にするか
        /// </summary>
        public override bool IsSetUnEmphasis
        {
            get
            {
                // ショートカット処理の時は非強調にしない
                bool isSetUnEmphasis = true;
                // Every action type except RegisterShortcutKey reports true.
                if (DtActionType.RegisterShortcutKey.Equals(this.ActionType))
                {
                    isSetUnEmphasis = false;
                }

                return isSetUnEmphasis; 
            }
        }

        /// <summary>
        /// デフォルト状態で設定してある選択画像プロパティ(小)
        /// </summary>
        public string DefaultSmallAnotherImageFile { get; set; }

        /// <summary>
        /// デフォルト状態で設定してある選択画像プロパティ(標準)
        /// </summary>
        public string DefaultAnotherImageFile { get; set; }

        /// <summary>
        /// デフォルト状態で設定してある選択画像プロパティ(ツールチップ)
        /// </summary>
        public string DefaultToolTipAnotherImageFile { get; set; }

        #region 公開操作メソッド
        /// <summary>
        /// 設定済みリストの入力値取得
        /// </summary>
        /// <returns>入力値</returns>
        public string GetItemListValue()
        {
            // Joins the selected numbers with commas in list order, e.g. {0, 2} gives "0,2"; an
            // empty list returns null, and a null list makes the foreach throw.
            string val = null;
            bool first = false;
            foreach (int k in this.m_currentItemList)
            {
                if (first)
                {
                    val += ",";
                }

                val += Convert.ToString(k, CultureInfo.InvariantCulture);
                first = true;
            }

            return val;
        }

        /// <summary>
        /// 連結リストの取得
        /// </summary>
        /// <returns>連結リストの一覧</returns>
        public Collection<string> GetConnectValueList()
        {
            // Returns the internal collection itself, so callers that modify it change this
            // instance's list.
            return this.m_connectValueList;
        }

        /// <summary>
        /// 格納情報一覧取得
        /// </summary>
        /// <returns>格納情報一覧</returns>
        public Dictionary<int, string> GetAvailableItemList()
        {
            return this.m_availableItemList;
        }

        /// <summary>
        /// 設定済み情報一覧取得
        /// </summary>
        /// <returns>選択可能な情報一覧</returns>
        public int[] GetCurrentItemList()
        {
            // Returns the stored array reference, not a copy.
            return this.m_currentItemList;
        }

        /// <summary>
        /// 設定済み情報一覧セット
        /// </summary>
        /// <param name="i_list">選択可能な情報一覧</param>
        public void SetCurrentItemList(int[] i_list)
        {
            // Stores the given reference as is; null is accepted and makes the IsUse properties
            // report false.
            this.m_currentItemList = i_list;
        }

        /// <summary>
        /// ファイル名変更書式取得
        /// </summary>
        /// <returns>ファイル名変更書式</returns>
        public string GetFileNameFormat()
        {
            // ConnectValueIndex outside 0 to 2 leaves the separator null, and appending null adds
            // nothing, so the parts are then joined with no separator.
            bool first = false;
            string nameFormat = null;
            string connectStr = null;
            switch (this.ConnectValueIndex)
            {
                case 0:
                    connectStr = "-";
                    break;
                case 1:
                    connectStr = "_";
                    break;
                case 2:
                    connectStr = " ";
                    break;
                default:
                    break;
            }

            // The separator goes before every part except the first, so a single part has no
            // separator. Example: index 1 with BaseFileName then UserInput gives "{0}_{1}".
            foreach (int num in this.m_currentItemList)
            {
                if (first)
                {
                    nameFormat += connectStr;
                }

                switch (num)
                {
                    case (int)DtItemListNumber.BaseFileName:
                        nameFormat += "{0}";
                        break;

                    case (int)DtItemListNumber.UserInput:
                        // When the base file name is also selected it takes {0}, so the user input
                        // moves to {1}; used alone, the user input takes {0}.
                        if (this.IsUseBaseFileName)
                        {
                            nameFormat += "{1}";
                        }
                        else
                        {
                            nameFormat += "{0}";
                        }

                        break;

                    case (int)DtItemListNumber.Preset:
                        // Preset text and the user name are appended as literal text, not as
                        // placeholders.
                        nameFormat += this.PresetValue;
                        break;
                    case (int)DtItemListNumber.UserName:
                        nameFormat += Environment.UserName;
                        break;
                    default:
                        break;
                }

                first = true;
            }

            return nameFormat;
        }

        /// <summary>
        /// カスタマイズファイル名取得
        /// </summary>
        /// <returns>カスタマイズファイル名取得</returns>
        public string GetCustomizeFileName()
        {
            // Same joining rules as GetFileNameFormat, but placeholders are replaced by the
            // localized labels from m_availableItemList, giving a readable preview.
            bool first = false;
            string fName = null;
            string connectStr = null;
            switch (this.ConnectValueIndex)
            {
                case 0:
                    connectStr = "-";
                    break;
                case 1:
                    connectStr = "_";
                    break;
                case 2:
                    connectStr = " ";
                    break;
                default:
                    break;
            }

            foreach (int num in this.GetCurrentItemList())
            {
                if (first)
                {
                    fName += connectStr;
                }

                switch (num)
                {
                    case (int)DtItemListNumber.BaseFileName:
                    case (int)DtItemListNumber.UserInput:
                        // Only these two keys are looked up in the dictionary; Preset and UserName
                        // use live values instead.
                        fName += this.m_availableItemList[num];
                        break;

                    case (int)DtItemListNumber.Preset:
                        fName += this.PresetValue;
                        break;

                    case (int)DtItemListNumber.UserName:
                        fName += Environment.UserName;
                        break;

                    default:
                        break;
                }

                first = true;
            }

            return fName;
        }

        /// <summary>
        /// データの変更の有無
        /// </summary>
        /// <param name="i_buttonData">ボタンデータ</param>
        /// <returns>変更あり：真</returns>
        public bool IsChangeData(CDtActionFolderIconInfo i_buttonData)
        {
            // A null argument counts as unchanged.
            if (i_buttonData == null)
            {
                return false;
            }

            // A missing Id on either side is always treated as a change.
            if (string.IsNullOrEmpty(this.Id) || string.IsNullOrEmpty(i_buttonData.Id))
            {
                return true;
            }

            if (this.Id != i_buttonData.Id)
            {
                return true;
            }

            if (this.FunctionName != i_buttonData.FunctionName)
            {
                return true;
            }

            if (this.DisplayName != i_buttonData.DisplayName)
            {
                return true;
            }

            if (this.UserImagePath != i_buttonData.UserImagePath)
            {
                return true;
            }

            if (this.FolderPath != i_buttonData.FolderPath)
            {
                return true;
            }

            if (this.ActionType != i_buttonData.ActionType)
            {
                return true;
            }

            if (this.IsNameChange != i_buttonData.IsNameChange)
            {
                return true;
            }

            if (this.ConnectValueIndex != i_buttonData.ConnectValueIndex)
            {
                return true;
            }

            if (this.PresetValue != i_buttonData.PresetValue)
            {
                return true;
            }

            // The elementwise comparison only runs when both lists are non-null; if either is null
            // the check falls through to the format comparison below.
            if (this.m_currentItemList != null && i_buttonData.m_currentItemList != null)
            {
                if (this.m_currentItemList.Length != i_buttonData.m_currentItemList.Length)
                {
                    return true;
                }

                for (int i = 0; i < this.m_currentItemList.Length; i++)
                {
                    if (this.m_currentItemList[i] != i_buttonData.m_currentItemList[i])
                    {
                        return true;
                    }
                }
            }

            // Compares the built patterns, which include the preset text and the current user
            // name.
            if (this.GetFileNameFormat() != i_buttonData.GetFileNameFormat())
            {
                return true;
            }

            if (this.IsUseBaseFileName != i_buttonData.IsUseBaseFileName)
            {
                return true;
            }

            if (this.IsUseUserInput != i_buttonData.IsUseUserInput)
            {
                return true;
            }

            // Compares the shortcut key; the comparison itself is done by isChangeShortcutKey.
            if (this.isChangeShortcutKey(i_buttonData.ShortcutKey))
            {
                return true;
            }

            return false;
        }
        #endregion

        #region protectedオーバーライドメソッド
        /// <summary>
        /// インスタンス取得
        /// </summary>
        protected override CDtOutputIconInfo CloneInstance
        {
            get
            {
                // Supplies a fresh instance that the base class fills through CopyTo.
                return new CDtActionFolderIconInfo();
            }
        }

        /// <summary>
        /// コピー成功前処理
        /// </summary>
        /// <param name="o_clone">コピーしたインスタンス</param>
        protected override void CopyTo(CDtOutputIconInfo o_clone)
        {
            // Base fields are copied first, then the fields declared here if the target is of this
            // type.
            base.CopyTo(o_clone);
            CDtActionFolderIconInfo clone = o_clone as CDtActionFolderIconInfo;
            if (clone != null)
            {
                clone.FolderPath = this.FolderPath;
                clone.ActionType = this.ActionType;
                clone.IsNameChange = this.IsNameChange;
                clone.ConnectValueIndex = this.ConnectValueIndex;
                clone.PresetValue = this.PresetValue;
                // The clone gets the same array instance, so changing an element in one object
                // also changes it in the other.
                clone.SetCurrentItemList(this.m_currentItemList);

                clone.DefaultAnotherImageFile = this.DefaultAnotherImageFile;
                clone.DefaultSmallAnotherImageFile = this.DefaultSmallAnotherImageFile;
                clone.DefaultToolTipAnotherImageFile = this.DefaultToolTipAnotherImageFile;
            }
        }
        #endregion

        #region privateメソッド
        /// <summary>
        /// ショートカット設定変更チェック
        /// </summary>
        /// <param name="i_keyGesture">ショートカットキー</param>
        /// <returns>変更有の場合は真</returns>
        private bool isChangeShortcutKey(KeyGesture i_keyGesture)
        {
            // A key present on only one side counts as a change; both null counts as unchanged.
            if (this.ShortcutKey != null && i_keyGesture == null)
            {
                return true;
            }
            else if (this.ShortcutKey == null && i_keyGesture != null)
            {
                return true;
            }
            else if (this.ShortcutKey != null && i_keyGesture != null)
            {
                // Only Key and Modifiers are compared, so two gestures that differ in nothing else
                // are equal.
                if (this.ShortcutKey.Key != i_keyGesture.Key)
                {
                    return true;
                }

                if (this.ShortcutKey.Modifiers != i_keyGesture.Modifiers)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
