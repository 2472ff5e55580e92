/*
 * Holds one output icon's settings: ID, image files, names, user image path, colour, shortcut key
 * and open state. Clone asks the virtual CloneInstance for an empty object of the right type and
 * then fills it with the virtual CopyTo, so a subclass overrides both to carry its own fields.
 * Setting UserImagePath also resets IsDefaultImage. EqualsItem treats two icons as the same when
 * their IDs match.
 */
using System;
using System.Globalization;
using System.Windows.Input;

using Drawing = System.Drawing;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// OutputIcon情報クラス。
    /// </summary>
    public class CDtOutputIconInfo : ICloneable
    {
        /// <summary>
        /// 初期化処理を行う。
        /// </summary>
        public CDtOutputIconInfo()
        {
            // Id starts as an empty string rather than null, which lets EqualsItem call Equals on
            // it.
            Id = string.Empty;
            Color = CDtOutputBarCommon.GetDefaultIconColor();
        }
        
        #region プロパティ

        /// <summary>
        /// IDを取得または設定する。
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// デフォルトの小アイコン画像ファイル名を取得または設定する。
        /// </summary>
        public string DefaultSmallImageFile { get; set; }

        /// <summary>
        /// デフォルトの大アイコン画像ファイル名を取得または設定する。
        /// </summary>
        public string DefaultImageFile { get; set; }

        /// <summary>
        /// デフォルトのツールチップ用大アイコン画像ファイル名を取得または設定する。
        /// </summary>
        public string DefaultToolTipImageFile { get; set; }

        /// <summary>
        /// 機能名を取得または設定する。
        /// </summary>
        public string FunctionName { get; set; }

        /// <summary>
        /// 表示名を取得または設定する。
        /// </summary>
        public string DisplayName { get; set; }

        private string m_userImagePath;

        /// <summary>
        /// ユーザ画像ファイルパスを取得または設定する。
        /// </summary>
        public string UserImagePath
        {
            get
            {
                return m_userImagePath;
            }
            set
            {
                m_userImagePath = value;

                // A non-empty path turns the default image off, and null or empty turns it back
                // on. For example, assigning "a.png" makes IsDefaultImage false.
                m_isDefaultImage = string.IsNullOrEmpty(m_userImagePath);
            }
        }

        /// <summary>
        /// 背景色を取得または設定する。
        /// </summary>
        public Drawing.Color Color
        {
            get;
            set;
        }

        /// <summary>
        /// Starts true, which matches UserImagePath starting null.
        /// </summary>
        private bool m_isDefaultImage = true;

        /// <summary>
        /// デフォルトの画像を使用するか否かを取得または設定する。
        /// </summary>
        public bool IsDefaultImage
        {
            get
            {
                return m_isDefaultImage;
            }
            set
            {
                // Writing this directly can leave it out of step with UserImagePath. Whichever of
                // the two is written last decides the value.
                m_isDefaultImage = value;
            }
        }

        /// <summary>
        /// CopyTo does not copy this field, so a clone starts with IsOpen false.
        /// </summary>
        private bool m_isOpen;

        /// <summary>
        /// 機能が起動済みかどうかを取得設定する。
        /// </summary>
        public virtual bool IsOpen
        {
            get
            {
                return m_isOpen;
            }
            set
            {
                m_isOpen = value;
            }
        }

        /// <summary>
        /// タグ。つかみ線のDataContextに使用する。
        /// </summary>
        public object Tag
        {
            get;
            set;
        }
        
        /// <summary>
        /// キーを処理を実現するKeyGesture
        /// </summary>
        public KeyGesture ShortcutKey
        {
            get;
            set;
        }

        /// <summary>
        /// キーを処理を実現するKeyGestureのStringメンバのみを返すプロパティ
        /// </summary>
        public string ShortcutKeyText
        {
            get
            {
                if (null != ShortcutKey)
                {
                    // Only the key is returned, without modifiers, so Ctrl+P gives "P".
                    return ShortcutKey.Key.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// There is no setter. A subclass changes the result by overriding IsSetUnEmphasis.
        /// </summary>
        private bool m_isSetUnEmphasis = true;

        /// <summary>
        /// 使用可能になったか否かを取得する。
        /// デフォルトtrue。使っていない場合は背景色を落とす。
        /// falseの場合は背景色を落とさない。
        /// </summary>
        public virtual bool IsSetUnEmphasis
        {
            get
            {
                return m_isSetUnEmphasis;
            }
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// クローンを複製するためのインスタンスのコピーを作成する。
        /// </summary>
        /// <returns>コピーしたインスタンス。</returns>
        public virtual object Clone()
        {
            // CloneInstance supplies an empty object of the runtime type, so the copy is not
            // reduced to the base class.
            CDtOutputIconInfo clone = CloneInstance;

            CopyTo(clone);

            return clone;
        }

        #endregion

        #region 保護メソッド

        /// <summary>
        /// クローンを複製するためのインスタンスのコピーを作成する。
        /// </summary>
        protected virtual CDtOutputIconInfo CloneInstance
        {
            get
            {
                return new CDtOutputIconInfo();
            }
        }

        /// <summary>
        /// 引数で指定されたインスタンスにこのインスタンスのデータをコピーする。
        /// </summary>
        /// <param name="o_clone">データをコピーする先のインスタンス。</param>
        protected virtual void CopyTo(CDtOutputIconInfo o_clone)
        {
            if (o_clone == null)
            {
                o_clone = CDtBrowserUtility.ValidateArgument<CDtOutputIconInfo>(o_clone, "o_clone");
            }

            o_clone.Id = Id;
            o_clone.FunctionName = FunctionName;
            o_clone.DefaultImageFile = DefaultImageFile;
            o_clone.DefaultSmallImageFile = DefaultSmallImageFile;
            o_clone.DefaultToolTipImageFile = DefaultToolTipImageFile;
            o_clone.DisplayName = DisplayName;
            // UserImagePath is assigned before IsDefaultImage because its setter overwrites the
            // flag. Assigning the flag afterwards makes the clone keep the source's flag, even
            // when it differs from what the path alone would set.
            o_clone.UserImagePath = UserImagePath;
            o_clone.Color = Color;
            o_clone.IsDefaultImage = IsDefaultImage;
            // Tag and ShortcutKey are copied by reference, so the clone shares those objects with
            // the source.
            o_clone.Tag = Tag;
            o_clone.ShortcutKey = ShortcutKey;
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// このインスタンスの内容と引数で指定されたアイテムの情報が等しいかを比較する。
        /// </summary>
        /// <param name="i_info">IDを比較する情報。</param>
        /// <returns>このインスタンスと引数で指定された情報のIDが等しい場合はtrue
        ///          それ以外の場合はfalseを返す。</returns>
        public virtual bool EqualsItem(CDtOutputIconInfo i_info)
        {
            if (i_info == null)
            {
                return false;
            }

            // Only Id is compared, with ordinal, case-sensitive string equality. Names, images and
            // colour are ignored.
            return Id.Equals(i_info.Id);
        }

        /// <summary>
        /// 現在のオブジェクトを表す文字列を返す。
        /// </summary>
        /// <returns>このインスタンスを表す文字列。</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "IconInfo ID:{0} Function:{1} DisplayName:{2}",
                Id, FunctionName, DisplayName);
        }

        #endregion
    }
}
