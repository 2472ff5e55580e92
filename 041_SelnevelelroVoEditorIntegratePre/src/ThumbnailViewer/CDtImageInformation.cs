using System;
using System.Globalization;
using System.Windows;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer {
    /// <summary>Image information class</summary>
    public class CDtImageInformation {
        #region constructor

        /// <summary>constructor</summary>
        public CDtImageInformation() {
        }
        #endregion

        #region Property

        /// <summary> Gets or sets the number of images. </summary>
        public Int32 ImageNo { get; set; }

        /// <summary>Gets or sets the size of the image. </summary>
        public Size ImageSize { get; set; }
        #endregion

        #region Property for internal

        /// <summary>Gets or sets a value indicating whether the value is internal. </summary>
        internal Double Scale { get; set; }

        /// <summary>Gets or sets the original image size (without frame). </summary>
        internal Size OriginalImageSizeWithoutFrame { get; set; }
        #endregion

        #region public method

        /// <summary>Create a new CDtImageInformation with the specified magnification with respect to the copy source information.</summary>
        /// <param name="i_information">Copy source information</param>
        /// <param name="i_scale">Magnification</param>
        /// <returns>CDtImageInformation</returns>
        /// <remarks>Execution with copy source information magnification or a magnification    1    If the same as, copy source information is returned.</remarks>
        public static CDtImageInformation ChangeScale( CDtImageInformation i_information, Double i_scale ) {
            CDtImageInformation result = null;
            try {
                CDtDefines.Logger.LogFunctionStart( typeof( CDtImageInformation ).Name + "." + CIwLogger.GetMethodName( "ChangeScale" ), "Argument1 = {0} : Argument2 = {1}", i_information, i_scale );

                if( null == i_information ) {
                    var exception = new ArgumentNullException( "i_information" );
                    CDtDefines.Logger.LogError( "{0}", exception.Message );
                    throw exception;
                }
                if( i_scale <= 0 ) {
                    var exception = new ArgumentOutOfRangeException( "i_scale" );
                    CDtDefines.Logger.LogError( "{0}", exception.Message );
                    throw exception;
                }

                // Always returns a new instance, even when the scale is unchanged, and the source
                // object is left untouched.
                result = i_information.Clone();
                result.ChangeScale( i_scale );
            } finally {
                CDtDefines.Logger.LogFunctionEnd( typeof( CDtImageInformation ).Name + "." + CIwLogger.GetMethodName( "ChangeScale" ), "Return = {0}", result );
            }
            return result;
        }

        /// <summary>Copy with the same value as yourself.</summary>
        /// <returns>The copied CDtImageInformation instance</returns>
        public CDtImageInformation Clone() {
            CDtImageInformation result = null;
            try {
                // All four properties are copied. Size is a struct, so the copy shares no size
                // state with the source.
                result = new CDtImageInformation();
                result.ImageNo = ImageNo;
                result.ImageSize = ImageSize;
                result.OriginalImageSizeWithoutFrame = OriginalImageSizeWithoutFrame;
                result.Scale = Scale;
            } catch( Exception exception ) {
                CDtDefines.Logger.LogErrorException( exception );
                throw;
            }
            return result;
        }

        /// <summary>Change the magnification.</summary>
        /// <param name="i_scale">Magnification</param>
        /// <returns>If the magnification changed trueVal false.</returns>
        /// <remarks>If the original image size is set as a member variable and the magnification is changed, the size of the arrangement destination image is recalculated.    </remarks>
        internal bool ChangeScale( Double i_scale ) {
            // Returns true only when the scale really changes. An equal scale leaves ImageSize as
            // it is, even if it was set directly.
            Boolean result = false;
            try {
                CDtDefines.Logger.LogFunctionStart( GetType().Name + "." + CIwLogger.GetMethodName( "ChangeScale" ), "Argument1 = {0}", i_scale );

                if( i_scale <= 0 ) {
                    var exception = new ArgumentOutOfRangeException( "i_scale" );
                    CDtDefines.Logger.LogError( "{0}", exception.Message );
                    throw exception;
                }

                // The comparison is exact, so even a tiny floating-point difference triggers a
                // recalculation. The default Scale of 0 means the first positive scale always
                // recalculates.
                if( !Scale.Equals( i_scale ) ) {
                    result = true;
                }

                if( result ) {
                    // The size is derived from the frameless base size and rounded up to whole
                    // units. Example: 210 x 297 at 0.5 gives 105 x 148.5, which rounds to 105 x
                    // 149. An unset base size yields 0 x 0.
                    Double width = Math.Ceiling( OriginalImageSizeWithoutFrame.Width * i_scale );
                    Double height = Math.Ceiling( OriginalImageSizeWithoutFrame.Height * i_scale );
                    this.ImageSize = new Size( width, height );
                    this.Scale = i_scale;
                }
            } finally {
                CDtDefines.Logger.LogFunctionEnd( GetType().Name + "." + CIwLogger.GetMethodName( "ChangeScale" ), "Return = {0}", result );
            }
            return result;
        }

        /// <summary>Gets the original image size (without frame).</summary>
        /// <returns>OriginalImageSizeWithoutFrame</returns>
        public Size GetOriginalImageSize() {
            Size result = Size.Empty;
            try {
                CDtDefines.Logger.LogFunctionStart( GetType().Name + "." + CIwLogger.GetMethodName( "GetOriginalImageSize" ) );

                // Returns the unscaled base that ChangeScale multiplies, not the scaled ImageSize.
                Size originalImage = this.OriginalImageSizeWithoutFrame;
                result = originalImage;
            } finally {
                CDtDefines.Logger.LogFunctionEnd( GetType().Name + "." + CIwLogger.GetMethodName( "GetOriginalImageSize" ) );
            }
            return result;
        }

        /// <summary>Determine if CDtImageInformation is the same.</summary>
        /// <param name="i_information">CDtImageInformation</param>
        /// <returns>true: Same</returns>
        public bool Equals( CDtImageInformation i_information ) {
            // Null compares unequal. All four properties must match exactly, and the checks stop
            // at the first mismatch.
            bool result = true;
            try {
                CDtDefines.Logger.LogFunctionStart( GetType().Name + "." + CIwLogger.GetMethodName( "Equals" ) );

                if( null == i_information ) {
                    result = false;
                } else {
                    if( result ) {
                        result = this.ImageNo.Equals( i_information.ImageNo );
                    }
                    if( result ) {
                        result = this.ImageSize.Equals( i_information.ImageSize );
                    }
                    if( result ) {
                        result = this.Scale.Equals( i_information.Scale );
                    }
                    if( result ) {
                        result = this.OriginalImageSizeWithoutFrame.Equals( i_information.OriginalImageSizeWithoutFrame );
                    }
                }
                return result;
            } catch( Exception exception ) {
                CDtDefines.Logger.LogErrorException( exception );
                throw;
            } finally {
                CDtDefines.Logger.LogFunctionEnd( GetType().Name + "." + CIwLogger.GetMethodName( "Equals" ) );
            }
        }

        /// <summary>Determine if it matches the specified object CDtImageInformation.</summary>
        /// <param name="obj">object</param>
        /// <returns>true: Match</returns>
        public override bool Equals( object obj ) {
            Boolean result = false;
            try {
                CDtDefines.Logger.LogFunctionStart( GetType().Name + "." + CIwLogger.GetMethodName( "Equals" ) );
                CDtImageInformation information = obj as CDtImageInformation;
                // An object of another type becomes null here and so compares unequal.
                result = this.Equals( information );
            } catch( Exception exception ) {
                CDtDefines.Logger.LogErrorException( exception );
                throw;
            } finally {
                CDtDefines.Logger.LogFunctionEnd( GetType().Name + "." + CIwLogger.GetMethodName( "Equals" ) );
            }
            return result;
        }

        /// <summary>Gets the hash of the CDtImageInformation class.</summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>toString</summary>
        /// <returns>String</returns>
        public override string ToString() {
            // Only ImageSize and ImageNo are shown. Scale and the base size are left out.
            return String.Format( CultureInfo.CurrentCulture, "ImageSize : {0} ImageNo : {1}", this.ImageSize, this.ImageNo );
        }
        #endregion
    }
}
