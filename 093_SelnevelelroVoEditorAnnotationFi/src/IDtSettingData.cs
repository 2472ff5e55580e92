using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// 注釈の設定ファイル (Annotation.xml) の読み書き。<br/>
    /// Reads and writes the user's annotation settings file (implemented by CDtSettingData).
    /// </summary>
    [System.CLSCompliant(false)]
    public interface IDtSettingData
    {
        /// <summary>変更があれば設定ファイルを保存する。</summary>
        void SaveFile();

        /// <summary>要素の値を読む (無ければ null)。</summary>
        /// <param name="tagInquiry">要素</param>
        /// <returns>値</returns>
        string Read(SettingDatas tagInquiry);

        /// <summary>要素の値を書く。</summary>
        /// <param name="tagInquiry">要素</param>
        /// <param name="writeData">値</param>
        void Write(SettingDatas tagInquiry, string writeData);

        /// <summary>注釈種別の既定値を注釈パレットに書く。</summary>
        /// <param name="i_type">注釈種別</param>
        /// <param name="i_annotationData">既定値</param>
        void WriteAnnotationData(AnnotationTypes i_type, CDtAbstractAnnotationSettings i_annotationData);

        /// <summary>編集モードごとのUI状態を書く。</summary>
        /// <param name="i_paneData">UI状態</param>
        void WriteUIStatusData(IEnumerable<CDtAnnotationPaneData> i_paneData);

        /// <summary>注釈パレットから注釈種別の既定値を読む。</summary>
        /// <param name="i_type">注釈種別</param>
        /// <param name="i_baseData">読み込み先の既定値</param>
        /// <returns>既定値 (保存されていなければ null)</returns>
        CDtAbstractAnnotationSettings ReadAnnotationData(AnnotationTypes i_type, CDtAbstractAnnotationSettings i_baseData);

        /// <summary>編集モードごとのUI状態を読む。</summary>
        /// <returns>UI状態</returns>
        IList<CDtAnnotationPaneData> ReadUIStatusData();
    }
}
