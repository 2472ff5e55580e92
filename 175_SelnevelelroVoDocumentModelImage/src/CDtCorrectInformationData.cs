/*
 * Carries the settings for one image correction: a key object, a DtCorrectMethod flags value
 * naming the corrections, despeckle sizes, whether rotation is detected automatically, whether
 * booklet pages are corrected, and OCR languages. The query methods read only TargetCorrect and
 * IsAutoRotateDetection. RemoveBlackWhiteImageCorrect clears just the Despeckle bits and keeps the
 * rest, so Skew | Despeckle becomes Skew. Clone gives a copy with its own language list, while
 * ImageKey is assigned as the same object.
 */
namespace Selnevel.elroVo.DocumentModel.ImageEdit
{
    using System.Collections.Generic;
    using System.Globalization;

    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.DocumentModel.Common.OutputSettings;

    /// <summary>
    ///     <para>修正情報クラス。</para>
    /// </summary>
    public class CDtCorrectInformationData
    {
        /**
         * <summary>
         *  <para>メンバ変数： OCR対象言語。</para>
         * </summary>
         */
        private IList<DtOCRLanguage> _ocrLanguageList;

        /// <summary>
        ///     <para>プロパティ ImageKey。</para>
        ///     <para>修正情報インスタンスのキー。</para>
        /// </summary>
        public object ImageKey
        {
            // Clone assigns this same object to the copy, so both instances refer to one key.
            get; set;
        }

        /// <summary>
        ///     <para>プロパティ TargetCorrect。</para>
        ///     <para>修正情報インスタンスの修正対象を指定するプロパティ。</para>
        /// </summary>
        public DtCorrectMethod TargetCorrect
        {
            get; set;
        }

        /// <summary>
        ///     <para>プロパティ IsAutoRotateDetection。</para>
        ///     <para>修正情報インスタンスの向き検知対象を指定するプロパティ。</para>
        /// </summary>
        public bool IsAutoRotateDetection
        {
            // Defaults to true in the constructor. NeedRotateDetection can return true only when
            // this is false.
            get; set;
        }

        /// <summary>
        ///     <para>プロパティ DespeckleMaxSize。</para>
        ///     <para>修正情報インスタンスの Despeckle MaxSize 指定するプロパティ。</para>
        /// </summary>
        public int DespeckleMaxSize
        {
            get; set;
        }

        /// <summary>
        ///     <para>プロパティ DespeckleDilate。</para>
        ///     <para>修正情報インスタンスの Despeckle Dilate 指定するプロパティ。</para>
        /// </summary>
        public int DespeckleDilate
        {
            get; set;
        }

        /// <summary>
        ///     <para>プロパティ IsCorrectable。</para>
        ///     <para>冊子画像から取り出す場合に、ページの画像に補正を入れるかどうか。</para>
        /// </summary>
        public bool IsCorrectable
        {
            get; set;
        }

        /**
         * <summary>
         *  <para>OCR対象言語プロパティ。</para>
         * </summary>
         */
        public IList<DtOCRLanguage> OCRLanguageList
        {
            get
            {
                // The list is created lazily, so the getter never returns null. It returns the
                // live list, which lets callers add languages directly. Reading it from ToString
                // or Clone also creates an empty list on the source instance.
                if (null == this._ocrLanguageList)
                {
                    this._ocrLanguageList = new List<DtOCRLanguage>();
                }

                return this._ocrLanguageList;
            }
        }

        /// <summary>
        ///     <para>デフォルトコンストラクタ。</para>
        /// </summary>
        public CDtCorrectInformationData()
        {
            // The other settings keep their type defaults: TargetCorrect holds the enum's zero
            // value, both despeckle sizes are 0, and ImageKey is null.
            this.IsAutoRotateDetection = true;
            this.IsCorrectable = true;
        }

        /// <summary>
        ///     <para>自身の文字列表現を返す。</para>
        /// </summary>
        /// <returns>
        ///     <para>自身の文字列表現を返す。</para>
        /// </returns>
        public override string ToString()
        {
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                nameof(this.ImageKey), this.ImageKey,
                nameof(this.TargetCorrect), this.TargetCorrect,
                nameof(this.IsAutoRotateDetection), this.IsAutoRotateDetection,
                nameof(this.DespeckleMaxSize), this.DespeckleMaxSize,
                nameof(this.DespeckleDilate), this.DespeckleDilate,
                nameof(this.IsCorrectable), this.IsCorrectable,
                nameof(this.OCRLanguageList), this.OCRLanguageList);
        }

        /// <summary>
        ///     <para>インスタンスを複製する。</para>
        /// </summary>
        /// <returns>
        ///     <para>複製した修正情報インスタンス。</para>
        /// </returns>
        public CDtCorrectInformationData Clone()
        {
            // The object initializer runs after the constructor, so the copied
            // IsAutoRotateDetection and IsCorrectable values overwrite its true defaults.
            CDtCorrectInformationData dtCorrectInfo = new CDtCorrectInformationData()
            {
                ImageKey = this.ImageKey,
                TargetCorrect = this.TargetCorrect,
                IsAutoRotateDetection = this.IsAutoRotateDetection,
                DespeckleMaxSize = this.DespeckleMaxSize,
                DespeckleDilate = this.DespeckleDilate,
                IsCorrectable = this.IsCorrectable,
            };

            // SetOCRLanguageList builds a new List from the source list, so adding or removing
            // languages on the clone leaves the original unchanged. The items themselves are
            // carried over as they are.
            dtCorrectInfo.SetOCRLanguageList(this.OCRLanguageList);

            return dtCorrectInfo;
        }

        /**
         * <summary>
         *  <para>OCR対象言語リストを設定する。</para>
         * </summary>
         * <param name="i_ocrLanguageList">OCR対象言語リスト</param>
         */
        public void SetOCRLanguageList(IEnumerable<DtOCRLanguage> i_ocrLanguageList)
        {
            // A null argument is ignored, so the existing list stays in place rather than being
            // cleared. Any non-null sequence replaces it with a new List of its items.
            if (null != i_ocrLanguageList)
            {
                this._ocrLanguageList = new List<DtOCRLanguage>(i_ocrLanguageList);
            }
        }

        /// <summary>
        ///     <para>修正対象の情報が白黒画像修正かを判定する。</para>
        /// </summary>
        /// <returns>
        ///     <para>修正対象に白黒画像修正が含まれている場合は true。</para>
        ///     <para>修正対象に白黒画像修正が含まれていない場合は false。</para>
        /// </returns>
        public bool HasBlackWhiteImageCorrect()
        {
            // True when every Despeckle bit is set in TargetCorrect, whatever other corrections
            // are also selected.
            if (this.TargetCorrect.HasFlag(DtCorrectMethod.Despeckle) == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        ///     <para>白黒画像修正が含まれているか確認し、白黒画像修正をの補正対象から削除する。</para>
        /// </summary>
        public void RemoveBlackWhiteImageCorrect()
        {
            // TARGET_CORRECT から DtCorrectMethod.Despeckle の部分のみを削除する。
            this.TargetCorrect &= ~DtCorrectMethod.Despeckle;
        }

        /// <summary>
        ///     <para>向き検知かを判定する。</para>
        /// </summary>
        /// <returns>
        ///     <para>向き検知の場合は、true。</para>
        ///     <para>向き検知ではない場合は、false。</para>
        /// </returns>
        public bool HasRotateDetection()
        {
            // Either Skew or Orientation is enough; for example, a TargetCorrect of Orientation |
            // Despeckle returns true.
            if (this.TargetCorrect.HasFlag(DtCorrectMethod.Skew) == true
                || this.TargetCorrect.HasFlag(DtCorrectMethod.Orientation) == true)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        ///     <para>自動回転しない設定で向き検知が必要かどうかを判断する。</para>
        /// </summary>
        /// <returns>
        ///     <para>以下の全てを満たす場合、true を返す。</para>
        ///     <list type="bullet">
        ///         <item>
        ///             <description>自動回転しない設定であること。</description>
        ///         </item>
        ///         <item>
        ///             <description>Skewもしくは、Orientationが選択されていること。</description>
        ///         </item>
        ///     </list>
        ///     <para>それ以外の場合は、false を返す。</para>
        /// </returns>
        public bool NeedRotateDetection()
        {
            // Automatic detection must be off and a rotation correction selected.
            // IsAutoRotateDetection false with Skew gives true, while true with Skew, or false
            // with only Despeckle, gives false.
            if (false == this.IsAutoRotateDetection && this.HasRotateDetection() == true)
            {
                return true;
            }

            return false;
        }
    }
}
