/// <summary>
/// CDtStampBlockSetting.cs
/// </summary>
using System.Globalization;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings
{
    /// <summary>
    ///  スタンプブロック設定クラス
    /// </summary>
    [System.CLSCompliant(false)]
    public class CDtStampBlockSetting
    {
        /// <summary>
        /// テキストプロパティ
        /// </summary>
        public CDtTextPropertySettings TextProperty { get; set; }

        /// <summary>
        /// テキストの揃え
        /// </summary>
        public DtTextStampAlignment TextAlignment { get; set; }

        /// <summary>
        /// ブロックを使用するか
        /// </summary>
        public bool? IsUse { get; set; }

        /// <summary>
        /// ブロックタイプ
        /// </summary>
        public DtBlockType BlockType { get; set; }

        /// <summary>
        /// テキスト
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// 行間
        /// </summary>
        public double LineSpacing { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtStampBlockSetting()
        {
            // Every new block starts with a default text property object, so a block built here
            // never has a null TextProperty.
            TextProperty = new CDtTextPropertySettings();
        }

        /// <summary>
        /// 現在のインスタンスの複製
        /// </summary>
        /// <returns>現在のインスタンスの複製を返す</returns>
        public CDtStampBlockSetting Clone()
        {
            CDtStampBlockSetting data = new CDtStampBlockSetting();

            // If the source's TextProperty is null, the copy keeps the default from its
            // constructor instead of becoming null.
            if (this.TextProperty != null)
            {
                data.TextProperty = this.TextProperty.Clone();
            }

            data.TextAlignment = this.TextAlignment;
            data.IsUse = this.IsUse;
            data.BlockType = this.BlockType;
            // Strings are immutable, so sharing the reference is enough for an independent copy.
            data.Text = this.Text;
            data.LineSpacing = this.LineSpacing;

            return data;
        }

        /// <summary>
        /// 現在のインスタンスの複製
        /// </summary>
        /// <returns>現在のインスタンスの複製を返す</returns>
        public CDtStampBlockSetting MultiSelectableClone()
        {
            CDtStampBlockSetting data = new CDtStampBlockSetting();

            if (this.TextProperty != null)
            {
                // The source's IsEnabledFontName is read first and then put back on the copy,
                // replacing whatever value GetMultiSelectableClone gave it.
                bool tmp = this.TextProperty.IsEnabledFontName;

                data.TextProperty = this.TextProperty.GetMultiSelectableClone();
                data.TextProperty.IsEnabledFontName = tmp;
            }

            data.TextAlignment = this.TextAlignment;
            // IsUse is nullable, so the copy keeps null, true or false exactly as the source has
            // it.
            data.IsUse = this.IsUse;
            data.BlockType = this.BlockType;
            data.Text = this.Text;
            data.LineSpacing = this.LineSpacing;

            return data;
        }

        /// <summary>
        /// 文字列変換
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "TextProperty: {0} TextAlignment: {1} IsUse: {2} BlockType: {3} Text: {4} LineSpacing: {5}",
                this.TextProperty, this.TextAlignment, this.IsUse, this.BlockType, this.Text, this.LineSpacing);
        }
    }
}
