/*
 * Holds the annotation system settings as typed properties over one dictionary keyed by
 * DtAnnotationSettingsKind with boxed values. Each getter falls back to a default when its key is
 * absent. Each setter writes the dictionary and raises a change notification, and only when the
 * new value differs from what the getter currently returns. SetSettingsDictionary replaces the
 * contents without raising any notification. Update then raises all four notifications so that
 * listeners reread every value.
 */
namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Model
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common;
    using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common;

    /// <summary>
    /// Annotation
    /// Model 機能クラス
    /// </summary>
    public class CDtAnnotationSystemSettingsModel : CDtEditorSystemSettingsModelBase
    {
        #region Member variable

        /// <summary>設定辞書</summary>
        public const string ANNOTATION_SYSTEM_SETTINGS_SETTINGS_DICTIONARY = "SettingsDictionary";

        /// <summary>変換解像度</summary>
        public const string PROPERTY_NAME_RESOLUTION_OF_SNIPPED_IMAGE = "ResolutionOfSnippedImage";

        /// <summary>著作者モード</summary>
        public const string PROPERTY_NAME_AUTHOR_MODE = "AuthorMode";

        /// <summary>著作者</summary>
        public const string PROPERTY_NAME_AUTHOR_NAME = "AuthorName";

        /// <summary>印影サイズ固定</summary>
        public const string PROPERTY_NAME_FIXED_SEAL_SIZE = "FixedSealSize";

        /// <summary>設定辞書</summary>
        private IDictionary<DtAnnotationSettingsKind, object> m_settingsDictionary;
        #endregion

        #region Constructor／Destructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_settingsDictionary">dictionary</param>
        public CDtAnnotationSystemSettingsModel(
            IDictionary<DtAnnotationSettingsKind, object> i_settingsDictionary)
            : base()
        {
            // The dictionary is stored by reference, not copied, so setters write straight into
            // the caller's dictionary. Getters call TryGetValue on it, so a null dictionary must
            // be replaced through SetSettingsDictionary before any property is read.
            this.m_settingsDictionary = i_settingsDictionary;
        }
        #endregion

        #region Property

        /// <summary>
        /// 設定辞書を取得する
        /// </summary>
        public IDictionary<DtAnnotationSettingsKind, object> SettingsDictionary
        {
            get
            {
                return this.m_settingsDictionary;
            }
        }

        /// <summary>
        /// 変換解像度を取得し、変更通知する
        /// </summary>
        public int ResolutionOfSnippedImage
        {
            get
            {
                // Without a stored entry, the resolution reads as 96. A stored entry must be a
                // boxed int, otherwise the unboxing cast throws InvalidCastException.
                int resolutionOfSnippedImage = 96;

                object storedValue = null;

                if (this.m_settingsDictionary.TryGetValue(DtAnnotationSettingsKind.ResolutionOfSnippedPageImage, out storedValue))
                {
                    resolutionOfSnippedImage = (int)storedValue;
                }

                return resolutionOfSnippedImage;
            }

            set
            {
                // The comparison is made against the effective value, including the default. With
                // no entry stored, setting 96 writes nothing and raises no notification. Setting
                // 300 stores the value and notifies under "ResolutionOfSnippedImage".
                if (!this.ResolutionOfSnippedImage.Equals(value))
                {
                    this.m_settingsDictionary[DtAnnotationSettingsKind.ResolutionOfSnippedPageImage] = value;
                    this.NotifyPropertyChanged(PROPERTY_NAME_RESOLUTION_OF_SNIPPED_IMAGE);
                }
            }
        }

        /// <summary>
        /// 著作者モードを取得し、変更通知する
        /// </summary>
        public DtAuthorMode AuthorMode
        {
            get
            {
                // Without a stored entry, the mode reads as LogonName. A stored value must be a
                // boxed DtAuthorMode for the cast to succeed.
                DtAuthorMode authorMode = DtAuthorMode.LogonName;

                object storedValue = null;

                if (this.m_settingsDictionary.TryGetValue(DtAnnotationSettingsKind.AuthorMode, out storedValue))
                {
                    authorMode = (DtAuthorMode)storedValue;
                }

                return authorMode;
            }

            set
            {
                if (!this.AuthorMode.Equals(value))
                {
                    this.m_settingsDictionary[DtAnnotationSettingsKind.AuthorMode] = value;
                    this.NotifyPropertyChanged(PROPERTY_NAME_AUTHOR_MODE);
                }
            }
        }

        /// <summary>
        /// 著作者を取得し、変更通知する
        /// </summary>
        public string AuthorName
        {
            get
            {
                // Without a stored entry, the name reads as an empty string. A stored null reads
                // back as null.
                string authorName = string.Empty;

                object storedValue = null;

                if (this.m_settingsDictionary.TryGetValue(DtAnnotationSettingsKind.AuthorName, out storedValue))
                {
                    authorName = (string)storedValue;
                }

                return authorName;
            }

            set
            {
                // When the current name is null, the setter always stores and notifies, even for
                // null. Otherwise it stores only when string.Equals reports a difference, so a
                // change in letter case counts as a change.
                if (this.AuthorName == null || !this.AuthorName.Equals(value))
                {
                    this.m_settingsDictionary[DtAnnotationSettingsKind.AuthorName] = value;
                    this.NotifyPropertyChanged(PROPERTY_NAME_AUTHOR_NAME);
                }
            }
        }

        /// <summary>
        /// 印影サイズ固定を取得し、変更通知する
        /// </summary>
        public bool FixedSealSize
        {
            get
            {
                // Without a stored entry, the flag reads as false. A stored value must be a boxed
                // bool.
                bool fixedSealSize = false;

                object storedValue = null;

                if (this.m_settingsDictionary.TryGetValue(DtAnnotationSettingsKind.FixedSealSize, out storedValue))
                {
                    fixedSealSize = (bool)storedValue;
                }

                return fixedSealSize;
            }

            set
            {
                if (!this.FixedSealSize.Equals(value))
                {
                    this.m_settingsDictionary[DtAnnotationSettingsKind.FixedSealSize] = value;
                    this.NotifyPropertyChanged(PROPERTY_NAME_FIXED_SEAL_SIZE);
                }
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Set Settings Dictionary
        /// </summary>
        /// <param name="i_settingsDictionary">Dictionary オブジェクト Handle</param>     
        public void SetSettingsDictionary(IDictionary<DtAnnotationSettingsKind, object> i_settingsDictionary)
        {
            // Copies the entries of the given dictionary into the model's own dictionary and
            // creates that dictionary when none is held. No property notifications are raised, so
            // listeners see the new values only after Update or a later setter call.
            if (i_settingsDictionary == null)
            {
                string paramName = "i_settingsDictionary";
                throw new ArgumentNullException(paramName);
            }

            // The same dictionary already holds these contents.
            if (object.ReferenceEquals(this.m_settingsDictionary, i_settingsDictionary))
            {
                // Without this return, the Clear below would empty the source dictionary itself
                // before the copy loop ran, and every setting would be lost.
                return;
            }

            if (this.m_settingsDictionary == null)
            {
                this.m_settingsDictionary = new Dictionary<DtAnnotationSettingsKind, object>();
            }
            else
            {
                // Clear empties the dictionary object the model holds. When that object came from
                // the constructor, it is the caller's own dictionary that is emptied and refilled.
                this.m_settingsDictionary.Clear();
            }

            foreach (var settings in i_settingsDictionary)
            {
                this.m_settingsDictionary.Add(settings.Key, settings.Value);
            }
        }

        /// <summary>
        /// デバッグに使用する文字列取得関数です。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0}," +
                " SettingsDictionary: {1}," +
                " ResolutionOfSnippedImage: {2}," +
                " AuthorMode: {3}," +
                " FixedSealSize: {4}",
                base.ToString(),
                this.SettingsDictionary,
                this.ResolutionOfSnippedImage,
                this.AuthorMode,
                this.FixedSealSize);
        }

        /// <summary>
        /// Annotation システム設定モデルの更新
        /// </summary>
        public void Update()
        {
            // 変換解像度
            this.NotifyPropertyChanged(PROPERTY_NAME_RESOLUTION_OF_SNIPPED_IMAGE);

            // 著作者モード
            this.NotifyPropertyChanged(PROPERTY_NAME_AUTHOR_MODE);

            // 著作者モードがユーザー設定の場合の著作者
            this.NotifyPropertyChanged(PROPERTY_NAME_AUTHOR_NAME);

            // 印影サイズ固定
            this.NotifyPropertyChanged(PROPERTY_NAME_FIXED_SEAL_SIZE);
        }
        #endregion
    }
}
