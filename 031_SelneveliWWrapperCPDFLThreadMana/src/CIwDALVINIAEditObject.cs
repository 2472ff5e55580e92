/*
 * Wraps one managed DALVINIA edit object and routes each query or edit on it through an attached
 * CIwSynchronousThread. The attach constructor checks both arguments, stores the object through
 * Attach and then keeps the thread. Attach and Detach later swap or release the object without
 * using the thread. Each API method checks that a thread is set, then passes Run a lambda that
 * calls the managed object and stores its result, its ref outputs and any caught exception in
 * locals. After Run returns, the method hands that exception to CIwCommon.verifyWrapperException
 * and only then copies results back to the caller. The shape classes below derive from this type.
 */
namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged {
    using System;
    using Selnevel.iW.Wrapper.CPDFL.Common;
    using Selnevel.iW.Wrapper.CPDFL.Managed;

    /// <summary>
    /// [ DALVINIA Edit Object ]
    /// I-SOLUTION API の CIwDALVINIAEditObject クラスは、スペックが不十分であるため、公開しないことにする
    /// 使用者は、候補に挙げられている拡張クラスを利用し、これ（基本クラス）を直接使用しない
    /// </summary>
    /// <remarks>
    /// I-SOLUTION API の CIwDALVINIAEditObject クラスは、スペックが不十分であるため、公開しないことにする
    /// 使用者は、候補に挙げられている拡張クラスを利用し、これ（基本クラス）を直接使用しない
    /// </remarks>
    public class CIwDALVINIAEditObject {
        /// <summary>
        /// CIwDALVINIAEditObject プロパティ
        /// </summary>
        /// <value></value>
        protected iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditObject ManagedEditObject { get; private set; }

        /// <summary>
        /// C++スレッド プロパティ
        /// </summary>
        /// <value></value>
        protected CIwSynchronousThread CIwThread { get; set; }

        /// <summary>
        /// Leaves both the managed object and the thread null. The shape subclasses reach this
        /// constructor implicitly, and until CIwThread is set every API method stops in
        /// verifyAccessThreadManaged with InvalidOperationException.
        /// </summary>
        internal CIwDALVINIAEditObject()
        {
        }
        /// <summary>
        /// アタッチコンストラクタ
        /// </summary>
        /// <param name="i_attachEditObject"></param>
        /// <param name="i_attachThread"></param>
        public CIwDALVINIAEditObject(iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditObject i_attachEditObject,
                                 CIwSynchronousThread i_attachThread)
        {
            try {
                // The edit object is checked before the thread, so when both are null the
                // exception names i_attachEditObject.
                if (i_attachEditObject == null) {
                    ArgumentNullException argumentNullException
                        = new ArgumentNullException("i_attachEditObject");
                    // The error is logged before it is thrown. A newly built exception has a null
                    // InnerException, so the second format argument comes out empty and the log
                    // carries only the message.
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}",
                                               argumentNullException.Message, argumentNullException.InnerException);
                    throw argumentNullException;
                }
                if (i_attachThread == null) {
                    ArgumentNullException argumentNullException
                        = new ArgumentNullException("i_attachThread");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}",
                                               argumentNullException.Message, argumentNullException.InnerException);
                    throw argumentNullException;
                }

                // Attach runs before the thread is stored. On a freshly built wrapper nothing is
                // attached yet, so Attach's already-attached check cannot fire here.
                this.Attach(i_attachEditObject);
                this.CIwThread = i_attachThread;
            }
            finally {
            }
            return;
        }

        /// <summary>
        /// ハネムーン防止用ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // GetType returns the runtime type, so a CIwDALVINIAEditRect prints as
            // Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDALVINIAEditRect rather than the base
            // class name.
            return this.GetType().FullName;
        }

        #region API提供
        /// <summary>
        /// [ Attach ]
        /// インスタンスのアタッチを行う
        /// </summary>
        /// <param name="i_attachEditObject"></param>
        public void Attach(iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditObject i_attachEditObject)
        {
            try {
                // Attach runs directly on the caller's thread and does not go through CIwThread or
                // verifyAccessThreadManaged, so it works even when no thread is set.
                if (i_attachEditObject == null) {
                    ArgumentNullException argumentNullException
                        = new ArgumentNullException("i_attachEditObject");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}",
                                               argumentNullException.Message, argumentNullException.InnerException);
                    throw argumentNullException;
                }
                // Only one managed object can be held at a time. Attaching a second one while the
                // first is still held throws, so replacing it takes Detach followed by Attach.
                if (this.ManagedEditObject != null) {
                    InvalidOperationException invalidOperationException
                        = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}",
                                               invalidOperationException.Message, invalidOperationException.InnerException);
                    throw invalidOperationException;
                }

                // The object is stored as given; no check ties its kind to the class of this
                // wrapper.
                this.ManagedEditObject = i_attachEditObject;
            }
            finally {
            }
            return;
        }

        /// <summary>
        /// [ Detach ]
        /// インスタンスのデタッチを行う
        /// </summary>
        /// <returns></returns>
        public iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditObject Detach()
        {
            iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditObject ret = null;
            try {
                // Detaching an empty wrapper throws, so Detach cannot be used to test whether
                // anything is attached.
                if (this.ManagedEditObject == null) {
                    InvalidOperationException invalidOperationException
                        = new InvalidOperationException();
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}",
                                               invalidOperationException.Message, invalidOperationException.InnerException);
                    throw invalidOperationException;
                }

                // The held object is handed back to the caller. Afterwards, API calls still pass
                // verifyAccessThreadManaged when a thread is set, but the call inside the delegate
                // meets a null ManagedEditObject. The resulting NullReferenceException is caught
                // and stored like any other failure.
                ret = this.ManagedEditObject;
                this.ManagedEditObject = null;
            }
            finally {
            }
            return ret;
        }

        /// <summary>
        /// [ IsHit ]
        /// 指定した座標にオブジェクトがヒットするか判定する
        /// </summary>
        /// <param name="i_xCoordinate">X座標</param>
        /// <param name="i_yCoordinate">Y座標</param>
        /// <param name="i_margin">マージン</param>
        /// <returns>判定結果</returns>
        public bool IsHit(IW_DALVINIA_FIXED i_xCoordinate, IW_DALVINIA_FIXED i_yCoordinate, IW_DALVINIA_FIXED i_margin)
        {
            // tmpWrapperException stays null unless the managed call throws. ret keeps false
            // whenever the delegate does not reach its assignment.
            Exception tmpWrapperException = null;
            var ret = false;
            try {
                // Only the thread is checked here; a missing ManagedEditObject surfaces later,
                // inside the delegate.
                this.verifyAccessThreadManaged();
                // The lambda captures ret and tmpWrapperException, and both are read only after
                // Run returns. The result therefore depends on Run having executed the delegate by
                // then.
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try {
                        // Coordinates and margin are passed through unchanged; how far the margin
                        // widens the hit area is decided by the managed object.
                        ret = this.ManagedEditObject.IsHit(i_xCoordinate, i_yCoordinate, i_margin);
                    }
                    catch (Exception wrapperException) {
                        // Catching inside the delegate keeps the exception from leaving on the
                        // thread side. It is logged there and stored so the calling side can act
                        // on it.
                        CIwDefines.LOGGER.LogErrorException(wrapperException);
                        tmpWrapperException = wrapperException;
                    }
                }));

                // Any stored exception is passed on before ret is returned. When the managed call
                // succeeded, the argument is null.
                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
            }
            finally {
            }
            return ret;
        }

        /// <summary>
        /// [ GetBBox ]
        /// オブジェクトの外接長方形を得る
        /// クリップパスを含まない
        /// </summary>
        /// <param name="o_bbox">外接長方形</param>
        public void GetBBox(ref CIwDQuad o_bbox)
        {
            // resultBBox starts as null and is the only value passed to the managed call. The
            // caller's incoming o_bbox is therefore never read, only replaced.
            Exception tmpWrapperException = null;
            CIwDQuad resultBBox = null;
            try {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try {
                        // A ref argument inside a lambda must be a captured local, because C#
                        // forbids using the method's own ref parameter o_bbox in an anonymous
                        // function.
                        this.ManagedEditObject.GetBBox(ref resultBBox);
                    }
                    catch (Exception wrapperException) {
                        CIwDefines.LOGGER.LogErrorException(wrapperException);
                        tmpWrapperException = wrapperException;
                    }
                }));

                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
                // o_bbox is written only after verifyWrapperException returns. It receives
                // whatever object the managed call left in resultBBox.
                o_bbox = resultBBox;
            }
            finally {
            }
            return;
        }

        /// <summary>
        /// [ GetBBox ]
        /// オブジェクトの外接長方形を得る
        /// クリップパスを含める設定が可能
        /// </summary>
        /// <param name="o_bbox">外接長方形</param>
        /// <param name="i_includeClip">クリップパスを含むか</param>
        public void GetBBox(ref CIwDQuad o_bbox, bool i_includeClip)
        {
            // Same flow as the overload without a clip flag; i_includeClip is captured by the
            // lambda and passed through unchanged.
            Exception tmpWrapperException = null;
            CIwDQuad resultBBox = null;
            try {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try {
                        // The flag is forwarded as given; which box comes back for true or false
                        // is decided by the managed object.
                        this.ManagedEditObject.GetBBox(ref resultBBox, i_includeClip);
                    }
                    catch (Exception wrapperException) {
                        CIwDefines.LOGGER.LogErrorException(wrapperException);
                        tmpWrapperException = wrapperException;
                    }
                }));

                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
                // As in the other overload, o_bbox receives resultBBox only after the exception
                // check.
                o_bbox = resultBBox;
            }
            finally {
            }
            return;
        }


        /// <summary>
        /// [ GetDBox ]
        /// オブジェクトのデバイス座標系での外接長方形を得る
        /// クリップを含めるか指定可能
        /// </summary>
        /// <param name="o_left">矩形左上のX座標</param>
        /// <param name="o_top">矩形左上のY座標</param>
        /// <param name="o_right">矩形右下のX座標</param>
        /// <param name="o_bottom">矩形右下のY座標</param>
        /// <returns>矩形が取得できたかどうか</returns>
        public bool GetDBox(ref IW_DALVINIA_FIXED o_left, ref IW_DALVINIA_FIXED o_top,
                            ref IW_DALVINIA_FIXED o_right, ref IW_DALVINIA_FIXED o_bottom)
        {
            Exception tmpWrapperException = null;
            var returnGetDBox = false;
            // The four ref parameters are copied into locals because a lambda cannot capture ref
            // parameters. The caller's incoming values travel into the managed call through these
            // copies.
            var left = o_left;
            var top = o_top;
            var right = o_right;
            var bottom = o_bottom;
            try {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try {
                        // The managed call may rewrite any of the four copies, and its boolean
                        // result says whether a box was obtained.
                        returnGetDBox = this.ManagedEditObject.GetDBox(ref left, ref top, ref right, ref bottom);
                    }
                    catch (Exception wrapperException) {
                        CIwDefines.LOGGER.LogErrorException(wrapperException);
                        tmpWrapperException = wrapperException;
                    }
                }));

                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
                // All four outputs are written back after the exception check, whatever
                // returnGetDBox holds.
                o_left = left;
                o_top = top;
                o_right = right;
                o_bottom = bottom;
            }
            finally {
            }
            return returnGetDBox;
        }

        /// <summary>
        /// [ MoveObject ]
        /// オブジェクトを指定の位置だけ移動させる
        /// 必ずレンダラのスレッド内から実行すること
        /// </summary>
        /// <param name="i_displacementX">移動させるX座標</param>
        /// <param name="i_displacementY">移動させるY座標</param>
        /// <returns>実行結果</returns>
        public bool MoveObject(IW_DALVINIA_FIXED i_displacementX, IW_DALVINIA_FIXED i_displacementY)
        {
            Exception tmpWrapperException = null;
            // Stays false if the managed call throws before returning.
            var returnMoveObject = false;
            try {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try {
                        // The displacements are forwarded as given in IW_DALVINIA_FIXED form, with
                        // no conversion in this wrapper.
                        returnMoveObject = this.ManagedEditObject.MoveObject(i_displacementX, i_displacementY);
                    }
                    catch (Exception wrapperException) {
                        CIwDefines.LOGGER.LogErrorException(wrapperException);
                        tmpWrapperException = wrapperException;
                    }
                }));

                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
            }
            finally {
            }
            return returnMoveObject;
        }

        /// <summary>
        /// [ ZoomObject ]
        /// 指定した位置から指定した倍率でオブジェクトのズーム処理を行う
        /// 必ずレンダラのスレッド内から実行すること
        /// </summary>
        /// <param name="i_positionX">ズームする中心X座標</param>
        /// <param name="i_positionY">ズームする中心Y座標</param>
        /// <param name="i_zoomRate">ズーム倍率（ズームを行わないなら1を指定する）</param>
        public void ZoomObject(IW_DALVINIA_FIXED i_positionX, IW_DALVINIA_FIXED i_positionY, IW_DALVINIA_FIXED i_zoomRate)
        {
            // ZoomObject returns nothing, so the only feedback the caller gets is from the verify
            // step.
            Exception tmpWrapperException = null;
            try {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try {
                        // Per the parameter docs, a rate of 1 leaves the size unchanged. The three
                        // values are forwarded without range checks, so zero or negative rates
                        // reach the managed object as they are.
                        this.ManagedEditObject.ZoomObject(i_positionX, i_positionY, i_zoomRate);
                    }
                    catch (Exception wrapperException) {
                        CIwDefines.LOGGER.LogErrorException(wrapperException);
                        tmpWrapperException = wrapperException;
                    }
                }));

                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
            }
            finally {
            }
            return;
        }

        /// <summary>
        /// [ SetRotate ]
        /// 指定した角度で回転処理を行う
        /// このAPIは、閉じた図形、もしくは、トランスフォームマトリックスを持つ図形に対して実行が可能
        /// </summary>
        /// <param name="i_rotateAngle">回転角度</param>
        /// <returns>実行結果</returns>
        public bool SetRotate(IW_DALVINIA_FIXED i_rotateAngle)
        {
            Exception tmpWrapperException = null;
            // The caller also sees false when the managed call threw and verifyWrapperException
            // returned normally.
            var returnSetRotate = false;
            try {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try {
                        // Per the method docs, rotation works only on closed shapes or ones with a
                        // transform matrix. The boolean from the managed call carries that outcome
                        // back unchanged.
                        returnSetRotate = this.ManagedEditObject.SetRotate(i_rotateAngle);
                    }
                    catch (Exception wrapperException) {
                        CIwDefines.LOGGER.LogErrorException(wrapperException);
                        tmpWrapperException = wrapperException;
                    }
                }));

                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
            }
            finally {
            }
            return returnSetRotate;
        }

        /// <summary>
        /// GetObjectType
        /// 編集オブジェクトの種類を取得する
        /// </summary>
        /// <returns>編集オブジェクトの種類</returns>
        public IwEditObjectType GetObjectType()
        {
            Exception tmpWrapperException = null;
            // Unknown is what comes back when the delegate does not reach its assignment.
            var editObjectType = IwEditObjectType.Unknown;
            try {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try {
                        editObjectType = this.ManagedEditObject.GetObjectType();
                    }
                    catch (Exception wrapperException) {
                        CIwDefines.LOGGER.LogErrorException(wrapperException);
                        tmpWrapperException = wrapperException;
                    }
                }));

                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
            }
            finally {
            }
            return editObjectType;
        }

        /// <summary>
        /// GetRotate
        /// 現在の回転角度を取得する
        /// </summary>
        /// <param name="o_rotateAngle">[OUT]currentAngle（座標系フォーマット）</param>
        /// <returns>true:成功、false:失敗（部品の座標変換マトリクスの回転成分が取れない場合など）</returns>
        public bool GetRotate(ref IW_DALVINIA_FIXED o_rotateAngle)
        {
            Exception tmpWrapperException = null;
            var resultGetRotate = false;
            // This is a copy of the ref parameter for the lambda. The caller's incoming angle is
            // passed to the managed call, which may overwrite it.
            var rotateAngle = o_rotateAngle;
            try {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try {
                        resultGetRotate = this.ManagedEditObject.GetRotate(ref rotateAngle);
                    }
                    catch (Exception wrapperException) {
                        CIwDefines.LOGGER.LogErrorException(wrapperException);
                        tmpWrapperException = wrapperException;
                    }
                }));

                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
                // Written back even when resultGetRotate is false. In that case the caller gets
                // whatever the managed call left in the copy, which may be the incoming value.
                o_rotateAngle = rotateAngle;
            }
            finally {
            }
            return resultGetRotate;
        }

        /// <summary>
        /// GetFillColor
        /// 塗り色を取得する
        /// </summary>
        /// <param name="o_fillColor">[OUT]塗り色</param>
        [CLSCompliant(false)]
        public void GetFillColor(ref uint o_fillColor)
        {
            // Same copy-in, copy-out flow as GetRotate. uint is not CLS compliant, which is why
            // the method carries CLSCompliant(false).
            Exception tmpWrapperException = null;
            var fillColor = o_fillColor;
            try {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try {
                        this.ManagedEditObject.GetFillColor(ref fillColor);
                    }
                    catch (Exception wrapperException) {
                        CIwDefines.LOGGER.LogErrorException(wrapperException);
                        tmpWrapperException = wrapperException;
                    }
                }));

                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
                // The colour is passed back as the raw uint the managed call produced; no packing
                // or conversion happens in this wrapper.
                o_fillColor = fillColor;
            }
            finally {
            }
            return;
        }

        /// <summary>
        /// [ GetLineColor ]
        /// 線の描画色を取得する
        /// </summary>
        /// <param name="o_lineColor">出力先</param>
        [CLSCompliant(false)]
        public void GetLineColor(ref uint o_lineColor)
        {
            Exception tmpWrapperException = null;
            // Same pattern as GetFillColor but for the line colour; the incoming value reaches the
            // managed call through the local copy.
            var lineColor = o_lineColor;
            try {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                                                               {
                                                                   try {
                                                                       this.ManagedEditObject.GetLineColor(ref lineColor);
                                                                   }
                                                                   catch (Exception wrapperException) {
                                                                       CIwDefines.LOGGER.LogErrorException(wrapperException);
                                                                       tmpWrapperException = wrapperException;
                                                                   }
                                                               }));

                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
                o_lineColor = lineColor;
            }
            finally {
            }
            return;
        }

        /// <summary>
        /// [ GetLineStyle ]
        /// 線のスタイルを取得する
        /// </summary>
        /// <param name="o_lineStyle">出力先</param>
        public void GetLineStyle(ref IwLineStyle o_lineStyle)
        {
            Exception tmpWrapperException = null;
            // The IwLineStyle value is copied in and out the same way. If the managed call leaves
            // it alone, the caller's value comes back unchanged.
            var lineStyle = o_lineStyle;
            try {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                                                               {
                                                                   try {
                                                                       this.ManagedEditObject.GetLineStyle(ref lineStyle);
                                                                   }
                                                                   catch (Exception wrapperException) {
                                                                       CIwDefines.LOGGER.LogErrorException(wrapperException);
                                                                       tmpWrapperException = wrapperException;
                                                                   }
                                                               }));

                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
                o_lineStyle = lineStyle;
            }
            finally {
            }
            return;
        }

        /// <summary>
        /// GetTransparency
        /// 透過度と不透過度、混合方法を取得する
        /// </summary>
        /// <param name="o_transFill">[OUT]塗り部の不透過度</param>
        /// <param name="o_transStroke">[OUT]線部の不透過度</param>
        /// <param name="o_blendMode">[OUT]オブジェクトと背景との混合方法</param>
        public void GetTransparency(ref IW_DALVINIA_FIXED o_transFill, ref IW_DALVINIA_FIXED o_transStroke, ref IwBlendMode o_blendMode)
        {
            Exception tmpWrapperException = null;
            // Three ref parameters need three local copies, and all of them are written back
            // together after the exception check.
            var transFill = o_transFill;
            var transStroke = o_transStroke;
            var blendMode = o_blendMode;
            try {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try {
                        // Per the parameter docs, transFill and transStroke hold opacities for
                        // fill and stroke, and blendMode says how the object mixes with the
                        // background.
                        this.ManagedEditObject.GetTransparency(ref transFill, ref transStroke, ref blendMode);
                    }
                    catch (Exception wrapperException) {
                        CIwDefines.LOGGER.LogErrorException(wrapperException);
                        tmpWrapperException = wrapperException;
                    }
                }));

                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
                o_transFill = transFill;
                o_transStroke = transStroke;
                o_blendMode = blendMode;
            }
            finally {
            }
            return;
        }

        /// <summary>
        /// GetLineWidth
        /// 線の太さを取得する
        /// </summary>
        /// <param name="o_lineWidth">[OUT]線の太さ</param>
        public void GetLineWidth(ref IW_DALVINIA_FIXED o_lineWidth)
        {
            Exception tmpWrapperException = null;
            // This is a copy of the width for the lambda, written back after the exception check.
            var lineWidth = o_lineWidth;
            try {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                                                               {
                                                                   try {
                                                                       this.ManagedEditObject.GetLineWidth(ref lineWidth);
                                                                   }
                                                                   catch (Exception wrapperException) {
                                                                       CIwDefines.LOGGER.LogErrorException(wrapperException);
                                                                       tmpWrapperException = wrapperException;
                                                                   }
                                                               }));

                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
                o_lineWidth = lineWidth;
            }
            finally {
            }
            return;
        }

        /// <summary>
        /// GetDrawingMode
        /// オブジェクトの描画モードを取得する
        /// </summary>
        /// <param name="o_drawingMode">[OUT]描画モード</param>
        public void GetDrawingMode(ref IwDrawingMode o_drawingMode)
        {
            Exception tmpWrapperException = null;
            // Same copy-in, copy-out pattern, here for the drawing mode enum.
            var drawingMode = o_drawingMode;
            try {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                                                               {
                                                                   try {
                                                                       this.ManagedEditObject.GetDrawingMode(ref drawingMode);
                                                                   }
                                                                   catch (Exception wrapperException) {
                                                                       CIwDefines.LOGGER.LogErrorException(wrapperException);
                                                                       tmpWrapperException = wrapperException;
                                                                   }
                                                               }));

                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
                o_drawingMode = drawingMode;
            }
            finally {
            }
            return;
        }

        /// <summary>
        /// SetFillColor
        /// 塗りの描画色を設定する
        /// </summary>
        /// <param name="i_fillColor">[IN]塗りの描画色情報</param>
        [CLSCompliant(false)]
        public void SetFillColor(uint i_fillColor)
        {
            // Setters return nothing, so success shows only as the absence of an exception from
            // the verify step.
            Exception tmpWrapperException = null;
            try {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try {
                        // The colour is forwarded in the same raw uint form that GetFillColor
                        // returns.
                        this.ManagedEditObject.SetFillColor(i_fillColor);
                    }
                    catch (Exception wrapperException) {
                        CIwDefines.LOGGER.LogErrorException(wrapperException);
                        tmpWrapperException = wrapperException;
                    }
                }));

                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
            }
            finally {
            }
            return;
        }

        /// <summary>
        /// [ SetLineColor ]
        /// 線の描画色を設定する
        /// </summary>
        /// <param name="i_lineColor">設定する値</param>
        [CLSCompliant(false)]
        public void SetLineColor(uint i_lineColor)
        {
            // Line colour counterpart of SetFillColor, with the same flow and the same way of
            // reporting results.
            Exception tmpWrapperException = null;
            try {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                                                               {
                                                                   try {
                                                                       this.ManagedEditObject.SetLineColor(i_lineColor);
                                                                   }
                                                                   catch (Exception wrapperException) {
                                                                       CIwDefines.LOGGER.LogErrorException(wrapperException);
                                                                       tmpWrapperException = wrapperException;
                                                                   }
                                                               }));

                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
            }
            finally {
            }
            return;
        }

        /// <summary>
        /// SetLineStyle
        /// 線のスタイルを設定する
        /// </summary>
        /// <param name="i_lineStyle">[IN]スタイル</param>
        public void SetLineStyle(IwLineStyle i_lineStyle)
        {
            // The style enum is forwarded unchecked; a value outside the defined members reaches
            // the managed call as is.
            Exception tmpWrapperException = null;
            try {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                                                               {
                                                                   try {
                                                                       this.ManagedEditObject.SetLineStyle(i_lineStyle);
                                                                   }
                                                                   catch (Exception wrapperException) {
                                                                       CIwDefines.LOGGER.LogErrorException(wrapperException);
                                                                       tmpWrapperException = wrapperException;
                                                                   }
                                                               }));

                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
            }
            finally {
            }
            return;
        }

        /// <summary>
        /// SetLineWidth
        /// 線の太さを設定する
        /// </summary>
        /// <param name="i_lineWidth">[IN]線の太さ</param>
        public void SetLineWidth(IW_DALVINIA_FIXED i_lineWidth)
        {
            // The width is forwarded as given, with no check for zero or negative values.
            Exception tmpWrapperException = null;
            try {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                                                               {
                                                                   try {
                                                                       this.ManagedEditObject.SetLineWidth(i_lineWidth);
                                                                   }
                                                                   catch (Exception wrapperException) {
                                                                       CIwDefines.LOGGER.LogErrorException(wrapperException);
                                                                       tmpWrapperException = wrapperException;
                                                                   }
                                                               }));

                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
            }
            finally {
            }
            return;
        }

        /// <summary>
        /// SetTransparency
        /// 透過度と不透過度を設定する
        /// </summary>
        /// <param name="i_transFill">[IN]塗り部の不透過度</param>
        /// <param name="i_transStroke">[IN]線部の不透過度</param>
        /// <param name="i_blendMode">[IN]背景との混合方法</param>
        public void SetTransparency(IW_DALVINIA_FIXED i_transFill, IW_DALVINIA_FIXED i_transStroke, IwBlendMode i_blendMode)
        {
            // All three values go to the managed object in one call, so fill opacity, stroke
            // opacity and blend mode are set together.
            Exception tmpWrapperException = null;
            try {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try {
                        this.ManagedEditObject.SetTransparency(i_transFill, i_transStroke, i_blendMode);
                    }
                    catch (Exception wrapperException) {
                        CIwDefines.LOGGER.LogErrorException(wrapperException);
                        tmpWrapperException = wrapperException;
                    }
                }));

                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
            }
            finally {
            }
            return;
        }

        /// <summary>
        /// SetClip
        /// クリップパスにそった矩形領域を設定する
        /// </summary>
        /// <param name="i_left">矩形左上のX座標</param>
        /// <param name="i_top">矩形左上のY座標</param>
        /// <param name="i_right">矩形右下のX座標</param>
        /// <param name="i_bottom">矩形右下のY座標</param>
        public void SetClip(IW_DALVINIA_FIXED i_left, IW_DALVINIA_FIXED i_top, IW_DALVINIA_FIXED i_right, IW_DALVINIA_FIXED i_bottom)
        {
            Exception tmpWrapperException = null;
            try {
                this.verifyAccessThreadManaged();
                this.CIwThread.Run(new ExecuteProcedureHandler(() =>
                {
                    try {
                        // The coordinates are forwarded in left, top, right, bottom order. Nothing
                        // checks that left is less than right or top less than bottom.
                        this.ManagedEditObject.SetClip(i_left, i_top, i_right, i_bottom);
                    }
                    catch (Exception wrapperException) {
                        CIwDefines.LOGGER.LogErrorException(wrapperException);
                        tmpWrapperException = wrapperException;
                    }
                }));
                CIwCommon.verifyWrapperException(tmpWrapperException); // 例外検証
            }
            finally {
            }
            return;
        }
        #endregion

        #region 内部専用Method
        /// <summary>
        /// スレッドアクセス確認メソッド
        /// </summary>
        protected void verifyAccessThreadManaged()
        {
            // Only the thread is checked; a wrapper that has a thread but no attached object
            // passes this test.
            if (this.CIwThread == null) {
                InvalidOperationException invalidOperationException
                    = new InvalidOperationException();
                CIwDefines.LOGGER.LogError("{0}, InnerException : {1}",
                                           invalidOperationException.Message, invalidOperationException.InnerException);
                throw invalidOperationException;
            }
        }
        #endregion
    }
}
