/*
 * Resets print-setting attributes that have no effect under the current settings. A fixed table
 * maps each condition, made of an attribute and an int value, to a set of attribute values to
 * write. ClearsNotUseAttribute rebuilds that table on every call and reads each condition
 * attribute's current value from the settings. When a condition matches, it writes every listed
 * value back into the same settings object. The nested key classes hold the match rule: plain
 * equality, except for JPARTNERID, where any current value at or above the stored one matches.
 * Settings are read live, so a value written for one entry is seen by the conditions of entries
 * enumerated after it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using System.Globalization;

namespace Selnevel.elroVo.Binder.Convert.IwdConvert
{
    internal static class CDtClearsNotUseAttribute
    {
        /// <summary>
        /// Modifies io_targetPrintSettings in place. The finally block logs the end even when
        /// GetValue, the int conversion or SetValue throws, and the exception still propagates to
        /// the caller.
        /// </summary>
        public static void ClearsNotUseAttribute(CDtPrintSettings io_targetPrintSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", "CDtPrintSettings");
                // A fresh table is built on every call, so no state is shared between calls.
                Dictionary<CDtKeyAttributeBase, CDtClearAttributeInformation> listClearNotUesAttributeInfomation = getClearNotUesAttributeInformationList();
                foreach (KeyValuePair<CDtKeyAttributeBase, CDtClearAttributeInformation> keyValuePairClearAttributeInfomation in listClearNotUesAttributeInfomation)
                {
                    // Get settings values
                    CDtKeyAttributeBase cDtKeyAttributeBase = keyValuePairClearAttributeInfomation.Key;

                    // Check not used attributes.
                    if (cDtKeyAttributeBase.ValueType == TypeCode.Int32)
                    {
                        // Only Int32 keys are handled here. Every key the table builds is a
                        // CDtkeyAttributeForIntValue, and a key with another type code would be
                        // passed over without any effect.
                        CDtkeyAttributeForIntValue cDtClearDependAttributeForEnum = cDtKeyAttributeBase as CDtkeyAttributeForIntValue;

                        if (cDtClearDependAttributeForEnum != null)
                        {
                            // The stored value comes back as object. Convert.ToInt32 turns a boxed
                            // enum or int into its integer value, gives 0 for null, and throws for
                            // a value that cannot be converted.
                            int keyValue = System.Convert.ToInt32(io_targetPrintSettings.GetValue(cDtClearDependAttributeForEnum.KeyAttribute), CultureInfo.InvariantCulture);
                            // Wraps the current value in a key for the same attribute so the
                            // condition's Equals can compare the two.
                            CDtkeyAttributeForIntValue valueDependAttribute = new CDtkeyAttributeForIntValue(cDtClearDependAttributeForEnum.KeyAttribute, keyValue);
                            // The order of the call matters: the condition is the receiver and the
                            // current value is the argument. For JPARTNERID the test is current >=
                            // condition, so swapping them would reverse it. Example: condition 5
                            // with current 7 matches, but current 3 does not. For other attributes
                            // it is plain equality, so a PressPrint condition matches only when
                            // the current PrintStyle converts to the same integer.
                            if (cDtClearDependAttributeForEnum.Equals(valueDependAttribute)) // Matching conditions
                            {
                                CDtClearAttributeInformation clearAttributeInformation = keyValuePairClearAttributeInfomation.Value;
                                // GetList returns a copy, so the writes below cannot change the
                                // table entry.
                                Dictionary<Selnevel.elroVo.Binder.Common.DtAttribute, object> listClearAttributeInfomation = clearAttributeInformation.GetList();

                                // Takes the value of the item the initialization information from the original value.
                                foreach (KeyValuePair<Selnevel.elroVo.Binder.Common.DtAttribute, object> attributeValuePair in listClearAttributeInfomation)
                                {
                                    // Overwrites the attribute with its cleared value. Entries
                                    // checked later read this new value, not the original one.
                                    io_targetPrintSettings.SetValue(attributeValuePair.Key, attributeValuePair.Value);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Builds the eight condition entries, each owning its own CDtClearAttributeInformation.
        /// Keys hash by object identity, and Equals is false for different values on the same
        /// attribute. This lets three entries key on PrintStyle without Add rejecting them.
        /// </summary>
        private static Dictionary<CDtKeyAttributeBase, CDtClearAttributeInformation> getClearNotUesAttributeInformationList()
        {
            Dictionary<CDtKeyAttributeBase, CDtClearAttributeInformation> listClearNotUesAttributeInfomation = new Dictionary<CDtKeyAttributeBase, CDtClearAttributeInformation>();

            // Least margin values
            CDtkeyAttributeForIntValue cDtkeyAttributeForIntValue = new CDtkeyAttributeForIntValue(Selnevel.elroVo.Binder.Common.DtAttribute.JPARTNERID, System.Convert.ToInt32(Selnevel.elroVo.Binder.Common.DtPaperSize.MatchOriginalSize, CultureInfo.InvariantCulture));
            // The JPARTNERID condition above matches any current value at or above the integer of
            // DtPaperSize.MatchOriginalSize; see the derived Equals.
            CDtClearAttributeInformation cDtClearAttributeInformation = new CDtClearAttributeInformation();
            // An empty Rectangle, with X, Y, Width and Height all 0.
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.ISLEASTMARGIN, new Rectangle());
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.NLEASTVALUENEAR, 0);
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.ILEASTVALUEFAR, 0);
            listClearNotUesAttributeInfomation.Add(cDtkeyAttributeForIntValue, cDtClearAttributeInformation);

            // Press Print
            cDtkeyAttributeForIntValue = new CDtkeyAttributeForIntValue(Selnevel.elroVo.Binder.Common.DtAttribute.PrintStyle, System.Convert.ToInt32(Selnevel.elroVo.Binder.Common.DtPrintStyle.PressPrint, CultureInfo.InvariantCulture));
            // PressPrint and PrePrint clear the same five booklet attributes. BookletPrintMethod
            // becomes WithoutDoubling, which is also the condition of the last entry in this
            // table.
            cDtClearAttributeInformation = new CDtClearAttributeInformation();
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.BookOpening, Selnevel.elroVo.Binder.Common.DtBookOpening.Dt_BOOK_OPENING_NOT_SPECIFIED);
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.BookletType, Selnevel.elroVo.Binder.Common.DtBookletType.None);
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.BookletPrintMethod, Selnevel.elroVo.Binder.Common.DtBookletPrintMethod.WithoutDoubling);
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.BookletSheetsPerSet, 0);
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.BookletManuscriptAdjustment, Selnevel.elroVo.Binder.Common.DtBookletManuscriptAdjustment.Off);
            listClearNotUesAttributeInfomation.Add(cDtkeyAttributeForIntValue, cDtClearAttributeInformation);

            // Pre Print
            cDtkeyAttributeForIntValue = new CDtkeyAttributeForIntValue(Selnevel.elroVo.Binder.Common.DtAttribute.PrintStyle, System.Convert.ToInt32(Selnevel.elroVo.Binder.Common.DtPrintStyle.PrePrint, CultureInfo.InvariantCulture));
            cDtClearAttributeInformation = new CDtClearAttributeInformation();
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.BookOpening, Selnevel.elroVo.Binder.Common.DtBookOpening.Dt_BOOK_OPENING_NOT_SPECIFIED);
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.BookletType, Selnevel.elroVo.Binder.Common.DtBookletType.None);
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.BookletPrintMethod, Selnevel.elroVo.Binder.Common.DtBookletPrintMethod.WithoutDoubling);
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.BookletSheetsPerSet, 0);
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.BookletManuscriptAdjustment, Selnevel.elroVo.Binder.Common.DtBookletManuscriptAdjustment.Off);
            listClearNotUesAttributeInfomation.Add(cDtkeyAttributeForIntValue, cDtClearAttributeInformation);

            // Staple is released
            // Disables Staple Position
            cDtkeyAttributeForIntValue = new CDtkeyAttributeForIntValue(Selnevel.elroVo.Binder.Common.DtAttribute.Staple, System.Convert.ToInt32(Selnevel.elroVo.Binder.Common.DtStaple.Off, CultureInfo.InvariantCulture));
            cDtClearAttributeInformation = new CDtClearAttributeInformation();
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.StaplePosition, Selnevel.elroVo.Binder.Common.DtStaplePosition.None);
            listClearNotUesAttributeInfomation.Add(cDtkeyAttributeForIntValue, cDtClearAttributeInformation);

            // Punch is released
            // Datum Line Clipart Line = 0
            cDtkeyAttributeForIntValue = new CDtkeyAttributeForIntValue(Selnevel.elroVo.Binder.Common.DtAttribute.HolePunch, System.Convert.ToInt32(Selnevel.elroVo.Binder.Common.DtHolePunch.Off, CultureInfo.InvariantCulture));
            cDtClearAttributeInformation = new CDtClearAttributeInformation();
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.STRIPTYPE, 0);
            listClearNotUesAttributeInfomation.Add(cDtkeyAttributeForIntValue, cDtClearAttributeInformation);

            // Folding is released
            // Disables Folding pattern
            cDtkeyAttributeForIntValue = new CDtkeyAttributeForIntValue(Selnevel.elroVo.Binder.Common.DtAttribute.Folding, System.Convert.ToInt32(Selnevel.elroVo.Binder.Common.DtFolding.Off, CultureInfo.InvariantCulture));
            cDtClearAttributeInformation = new CDtClearAttributeInformation();
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.FoldPattern, Selnevel.elroVo.Binder.Common.DtFoldPattern.None);
            listClearNotUesAttributeInfomation.Add(cDtkeyAttributeForIntValue, cDtClearAttributeInformation);

            // When a simple book mode
            cDtkeyAttributeForIntValue = new CDtkeyAttributeForIntValue(Selnevel.elroVo.Binder.Common.DtAttribute.PrintStyle, System.Convert.ToInt32(Selnevel.elroVo.Binder.Common.DtPrintStyle.Booklet, CultureInfo.InvariantCulture));
            // The Booklet print style clears binding location, staple, punch, strip lines and
            // folding. It writes Staple Off and Folding Off itself, together with their position
            // and pattern, so this result does not depend on the separate Staple and Folding
            // entries.
            cDtClearAttributeInformation = new CDtClearAttributeInformation();

            // Simple book mode: Binding Orientation = Disable
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.BindingLocation, Selnevel.elroVo.Binder.Common.DtBindingLocation.Disable);

            // Simple book mode: Staple = Disable
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.Staple, Selnevel.elroVo.Binder.Common.DtStaple.Off);

            // Simple book mode: Staple Position = Disable
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.StaplePosition, Selnevel.elroVo.Binder.Common.DtStaplePosition.None);

            // Simple book mode: Punch = Disable
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.HolePunch, Selnevel.elroVo.Binder.Common.DtHolePunch.Off);

            // Simple book mode: Datum Line Clipart Line = No
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.STRIPTYPE, 0);

            // The strip position is zeroed along with the strip type.
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.STRIPPOSITION, 0);

            // Simple book mode: Folding = Disable
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.Folding, Selnevel.elroVo.Binder.Common.DtFolding.Off);

            // Simple book mode: Folding pattern = Disable
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.FoldPattern, Selnevel.elroVo.Binder.Common.DtFoldPattern.None);
            listClearNotUesAttributeInfomation.Add(cDtkeyAttributeForIntValue, cDtClearAttributeInformation);

            // Booklet print method without doubling
            cDtkeyAttributeForIntValue = new CDtkeyAttributeForIntValue(Selnevel.elroVo.Binder.Common.DtAttribute.BookletPrintMethod, System.Convert.ToInt32(Selnevel.elroVo.Binder.Common.DtBookletPrintMethod.WithoutDoubling, CultureInfo.InvariantCulture));
            // BookletSheetsPerSet is zeroed whenever the method is WithoutDoubling. This includes
            // the case where a PressPrint or PrePrint entry enumerated earlier has just written
            // that method.
            cDtClearAttributeInformation = new CDtClearAttributeInformation();

            // Booklet in saddle stitch = 0
            cDtClearAttributeInformation.AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute.BookletSheetsPerSet, 0);
            listClearNotUesAttributeInfomation.Add(cDtkeyAttributeForIntValue, cDtClearAttributeInformation);

            // The table is not cached; each caller gets its own dictionary.
            return listClearNotUesAttributeInfomation;
        }

        /// <summary>
        /// Base condition key: names the attribute to test and the type code of its value.
        /// ClearsNotUseAttribute uses the type code to choose the derived class to cast to.
        /// </summary>
        private abstract class CDtKeyAttributeBase
        {
            public Selnevel.elroVo.Binder.Common.DtAttribute KeyAttribute
            {
                get;
                private set;
            }

            public TypeCode ValueType
            {
                get;
                private set;
            }

            public CDtKeyAttributeBase(Selnevel.elroVo.Binder.Common.DtAttribute i_keyAttribute, TypeCode i_valueType)
            {
                KeyAttribute = i_keyAttribute;
                ValueType = i_valueType;
            }

            /// <summary>
            /// Two keys are equal when they name the same attribute; values are not compared at
            /// this level. Null or any object that is not a key gives false.
            /// </summary>
            public override bool Equals(object i_comparisonObject)
            {
                bool isEquals = false;
                CDtKeyAttributeBase cDtIwdClearDependAttributeBase = i_comparisonObject as CDtKeyAttributeBase;
                if (cDtIwdClearDependAttributeBase != null)
                {
                    if (cDtIwdClearDependAttributeBase.KeyAttribute == KeyAttribute)
                    {
                        isEquals = true;
                    }
                }

                return isEquals;
            }

            /// <summary>
            /// The hash is the object's identity hash, not one derived from KeyAttribute. A newly
            /// built key therefore would not find a stored one by lookup; the table is only
            /// enumerated.
            /// </summary>
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        /// <summary>
        /// Condition on an attribute whose value is an int, or an enum converted to int.
        /// </summary>
        private class CDtkeyAttributeForIntValue : CDtKeyAttributeBase
        {
            public int KeyAttributeValue
            {
                get;
                private set;
            }

            public CDtkeyAttributeForIntValue(Selnevel.elroVo.Binder.Common.DtAttribute i_keyAttribute, int i_attributeValue)
                : base(i_keyAttribute, TypeCode.Int32)
            {
                KeyAttributeValue = i_attributeValue;
            }

            /// <summary>
            /// First requires the same attribute through the base Equals, then compares values.
            /// Because this key is compared against obj, the result is not symmetric for
            /// JPARTNERID.
            /// </summary>
            public override bool Equals(object obj)
            {
                bool isEquals = base.Equals(obj);
                if (isEquals)
                {
                    CDtkeyAttributeForIntValue cDtClearDependAttributeForEnum = obj as CDtkeyAttributeForIntValue;
                    if (KeyAttribute == Selnevel.elroVo.Binder.Common.DtAttribute.JPARTNERID)
                    {
                        // For JPARTNERID, the result is true when obj's value is at least this
                        // key's value, e.g. stored 4 and obj 4 or 9 match, while obj 2 does not.
                        isEquals = (cDtClearDependAttributeForEnum.KeyAttributeValue >= KeyAttributeValue);
                    }
                    else
                    {
                        isEquals = (cDtClearDependAttributeForEnum.KeyAttributeValue == KeyAttributeValue);
                    }
                }

                return isEquals;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        /// <summary>
        /// Holds the attribute and value pairs that are written when one condition matches.
        /// </summary>
        private class CDtClearAttributeInformation
        {
            private Dictionary<Selnevel.elroVo.Binder.Common.DtAttribute, object> m_clearAttributeInformationList;

            public CDtClearAttributeInformation()
            {
                m_clearAttributeInformationList = new Dictionary<Selnevel.elroVo.Binder.Common.DtAttribute, object>();
            }

            public void AddInfomation(Selnevel.elroVo.Binder.Common.DtAttribute i_attributeId, object i_attributeValue)
            {
                // Dictionary.Add throws ArgumentException if the same attribute is added twice to
                // one entry.
                m_clearAttributeInformationList.Add(i_attributeId, i_attributeValue);
            }

            public Dictionary<Selnevel.elroVo.Binder.Common.DtAttribute, object> GetList()
            {
                // A new dictionary with the same pairs, so the caller can change it without
                // touching this entry.
                Dictionary<Selnevel.elroVo.Binder.Common.DtAttribute, object> listClearAttributeInfomation = new Dictionary<Selnevel.elroVo.Binder.Common.DtAttribute, object>(m_clearAttributeInformationList);
                return listClearAttributeInfomation;
            }
        }
    }
}
