using System;

namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.AnnotationSystemSettings.Common
{
    /// <summary>
    /// システム設定読み込みのサポートモード
    /// DesignerVersionに対してAnotation依存の設定を行わないようにするために、Editor側に隔離しました。
    /// </summary>
    [Flags]
    public enum DtAnnotationSettingsLoadMode
    {
        /// <summary>ロードなし。</summary>
        None = 0x0000,
        /// <summary>アノテーション編集画面読み込み。</summary>
        Annotation = 0x0001,
        /// <summary>文書ブラウザー読み込み。</summary>
        Browser = 0x0002,
        /// <summary>アドイン読み込み。</summary>
        Gadget = 0x0004,
        /// <summary>アノテーション編集画面,文書ブラウザー,アドイン すべてを読み込む</summary>
        All = Annotation | Browser | Gadget
    }
}
