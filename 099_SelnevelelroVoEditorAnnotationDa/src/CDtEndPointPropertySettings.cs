using System;
using System.Collections.Specialized;
using System.Text;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    /// <summary>
    /// Represents the property settings for the end point of a Line.
    /// </summary>
    public class CDtEndPointPropertySettings
    {
        /// <summary>
        /// Gets a value indicating whether the end is drawn using the line style or a solid line.
        /// </summary>
        public bool ReflectsLineStyle { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether the drawing applies to the internal or external area.
        /// </summary>
        public bool DrawsInnerLine { get; internal set; }
		
        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>The length.</value>
        public double Length { get; internal set; }
		
        /// <summary>
        /// The default settings list that apply to each <see cref="LineEndTypes"/>.
        /// </summary>
        private static readonly ListDictionary s_defaultSettingsDictionary = new ListDictionary 
        {
            {
                LineEndTypes.Allow, new CDtEndPointPropertySettings() { 
                    ReflectsLineStyle = false, 
                    DrawsInnerLine = false, 
                    Length = 9.0,
                }
            },
            {
                LineEndTypes.Triangle, new CDtEndPointPropertySettings() { 
                    ReflectsLineStyle = false, 
                    DrawsInnerLine = true, 
                    Length = 9.0,
                }
            },
            {
                LineEndTypes.ReverseArrow, new CDtEndPointPropertySettings() { 
                    ReflectsLineStyle = false, 
                    DrawsInnerLine = false, 
                    Length = 9.0,
                }
            },
            {
                LineEndTypes.ReverseTriangle, new CDtEndPointPropertySettings() { 
                    ReflectsLineStyle = false, 
                    DrawsInnerLine = false, 
                    Length = 9.0,
                }
            },
            {
                LineEndTypes.Circle, new CDtEndPointPropertySettings() { 
                    ReflectsLineStyle = false, 
                    DrawsInnerLine = false, 
                    Length = 3.0,
                }
            },
            {
                LineEndTypes.Butt, new CDtEndPointPropertySettings() { 
                    ReflectsLineStyle = false, 
                    DrawsInnerLine = false, 
                    Length = 3.0,
                }
            },
            {
                LineEndTypes.Square, new CDtEndPointPropertySettings() { 
                    ReflectsLineStyle = false, 
                    DrawsInnerLine = false, 
                    Length = 6.0,
                }
            },
            {
                LineEndTypes.Slash, new CDtEndPointPropertySettings() { 
                    ReflectsLineStyle = false, 
                    DrawsInnerLine = false, 
                    Length = 6.0,
                }
            },
            {
                LineEndTypes.Diamond, new CDtEndPointPropertySettings() { 
                    ReflectsLineStyle = false, 
                    DrawsInnerLine = false, 
                    Length = 18.0,
                }
            },
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtEndPointPropertySettings"/> class.
        /// </summary>
        private CDtEndPointPropertySettings()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtEndPointPropertySettings"/> class.
        /// </summary>
        /// <param name="i_type">Line ending's type.</param>
        public CDtEndPointPropertySettings(LineEndTypes i_type)
        {
            // Each setting starts at false/false/0 and takes the table values only when i_type has
            // an entry. A type without an entry keeps those zeros.
            this.Initialize(i_type);
        }

        /// <summary>
        /// Initializes the settings value.
        /// </summary>
        /// <param name="i_type">Line ending's type.</param>
        public void Initialize(LineEndTypes i_type)
        {
            // Copies the three values out of the shared table entry instead of referencing it.
            // Changing this instance therefore never changes the defaults.
            try 
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name ,
                    "Argument1 = {0}",
                    i_type);
            
                CDtEndPointPropertySettings settings = null;
                // ListDictionary compares keys with Equals on the boxed enum, so the lookup
                // matches by value. It scans linearly over the nine entries.
                if (s_defaultSettingsDictionary.Contains(i_type))
                {
                    settings = 
                        s_defaultSettingsDictionary[i_type] 
                            as CDtEndPointPropertySettings;
                }

                // Types with no entry, such as CDtLineEnd_None, leave the current values untouched
                // instead of resetting them. Switching from Diamond to None therefore keeps length
                // 18.
                if (settings != null)
                {
                    this.ReflectsLineStyle = settings.ReflectsLineStyle;
                    this.DrawsInnerLine = settings.DrawsInnerLine;
                    this.Length = settings.Length;
                }
            }
            finally
            {
                // Runs in finally, so the end of the call is logged even when the lookup throws.
                CDtDefines.LOGGER.LogFunctionEnd(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Returns the clone object.
        /// </summary>
        /// <returns>Return the clone object.</returns>
        public CDtEndPointPropertySettings Clone()
        {
            // The private constructor skips Initialize, so the copy carries exactly these three
            // values and does no table lookup.
            return 
                new CDtEndPointPropertySettings()
                {
                    ReflectsLineStyle = this.ReflectsLineStyle,
                    DrawsInnerLine = this.DrawsInnerLine,
                    Length = this.Length,
                };
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            string returnString = new StringBuilder()
                .Append("; ReflectsLineStyle:")
                .Append(this.ReflectsLineStyle)
                .Append("; DrawsInnerLine:")
                .Append(this.DrawsInnerLine)
                .Append("; Length:")
                .Append(this.Length)
                .ToString();

            return returnString;
        }
    }
}
