using System;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon
{
    /// <summary>
    ///   操作可能な情報を管理するクラスです。
    /// </summary>
    public class CDtOperatableCursorInfo : ICloneable
    {
        /// <summary>
        ///   Ｘ座標を取得・設定します。
        /// </summary>
        /// <value>
        ///   Ｘ座標。
        /// </value>
        public double HitX { get; set; }

        /// <summary>
        ///   Ｙ座標を取得・設定します。
        /// </summary>
        /// <value>
        ///   Ｙ座標。
        /// </value>
        public double HitY { get; set; }

        /// <summary>
        ///   IDを取得・設定します。
        /// </summary>
        /// <value>
        ///   ID。
        /// </value>
        [CLSCompliant(false)]
        public uint ID { get; set; }

        /// <summary>
        ///   注釈種別を取得・設定します。
        /// </summary>
        /// <value>
        ///   注釈種別。
        /// </value>
        public AnnotationTypes AnnotationType { get; set; }

        /// <summary>
        ///   カーソルの状態を取得・設定します。
        /// </summary>
        /// <value>
        ///   カーソルの状態。
        /// </value>
        public DtCursorState CursorState { get; set; }

        /// <summary>
        ///   操作種別を取得・設定します。
        /// </summary>
        /// <value>
        ///   操作種別。
        /// </value>
        public AnnotationOperationType OperationType { get; set; }


        /// <summary>
        ///   操作可能な情報を初期化します。
        /// </summary>
        public CDtOperatableCursorInfo()
        {
            // Every member starts at zero or None, which stands for no hit.
            this.HitX = 0;
            this.HitY = 0;
            this.ID = 0;
            this.AnnotationType = AnnotationTypes.None;
            this.CursorState = DtCursorState.None;
            this.OperationType = AnnotationOperationType.None;
        }

        /// <summary>
        ///   操作可能な情報を初期化します。
        /// </summary>
        /// <param name="i_pointX">操作Ｘ座標。</param>
        /// <param name="i_pointY">操作Ｙ座標。</param>
        public CDtOperatableCursorInfo(double i_pointX, double i_pointY)
            : this()
        {
            // The parameterless constructor runs first, so ID, AnnotationType, CursorState and
            // OperationType keep its defaults. Only the hit point is set here.
            this.HitX = i_pointX;
            this.HitY = i_pointY;
        }

        /// <summary>
        ///   フォーマットした文字列を返します。
        /// </summary>
        /// <returns>フォーマットした文字列。</returns>
        public override string ToString()
        {
            // CurrentCulture decides the decimal separator of HitX and HitY, so the text differs
            // between locales.
            return string.Format(
                    CultureInfo.CurrentCulture,
                    "HitX: {0} HitY: {1} ID: {2} AnnotationType: {3} CursorState: {4} OperationType: {5}",
                    this.HitX,
                    this.HitY,
                    this.ID,
                    this.AnnotationType,
                    this.CursorState,
                    this.OperationType
                );
        }

        /// <summary>
        ///   オブジェクトのシャローコピーを作成します。
        /// </summary>
        /// <returns>オブジェクトのシャローコピー。</returns>
        public object Clone()
        {
            // Shallow copy. HitX, HitY and ID are value types, so the copy holds its own values.
            return this.MemberwiseClone() as CDtOperatableCursorInfo;
        }
    }
}
