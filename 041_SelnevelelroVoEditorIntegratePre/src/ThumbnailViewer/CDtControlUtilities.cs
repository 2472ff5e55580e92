/*
 * Static WPF helpers for the thumbnail viewer: a search up the visual tree for the first
 * ancestor-or-self of a given type, a recursive blanking of menu shortcut text, a bit-level search
 * for the next lower double, and a mapping from a scroll position to the item indices in the
 * visible rows. The methods share no state and can be called in any order. Each one logs its start
 * and end through CDtDefines.Logger inside try/finally, so the end entry is written even when an
 * argument check throws.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer {
    /// <summary>Class providing control function</summary>
    public static class CDtControlUtilities {
        #region Static methods

        /// <summary>
        /// Method to retrieve the specified type of object from the visual tree
        /// </summary>
        /// <param name="i_startObject">Object that starts the visual tree search</param>
        /// <param name="i_type">Type you want to search</param>
        /// <returns>Specified object</returns>
        public static DependencyObject GetDependencyObjectFromVisualTree( DependencyObject i_startObject, Type i_type ) {
            try {
                CDtDefines.Logger.LogFunctionStart( "CDtControlUtilities." + CIwLogger.GetMethodName( "GetDependencyObjectFromVisualTree" ) );

                // Both arguments are checked before the walk. Without the first check, a null
                // start would simply end the loop at once and return null instead of failing.
                if( null == i_startObject ) { throw new ArgumentNullException( "i_startObject" ); }
                if( null == i_type ) { throw new ArgumentNullException( "i_type" ); }

                DependencyObject result;
                // The walk begins with i_startObject itself, so a start object of the wanted type
                // is returned as is. Each step moves to VisualTreeHelper.GetParent, which accepts
                // only Visual or Visual3D objects, and the loop ends with null once the root has
                // no parent.
                for( result = i_startObject; null != result; result = VisualTreeHelper.GetParent( result ) ) {
                    // IsInstanceOfType also matches derived types, so asking for Control stops at
                    // the first Button or any other Control subclass.
                    if( i_type.IsInstanceOfType( result ) ) {
                        break;
                    }
                }
                // Null here means that neither the start object nor any ancestor is of the
                // requested type.
                return result;
            } finally {
                CDtDefines.Logger.LogFunctionEnd( "CDtControlUtilities." + CIwLogger.GetMethodName( "GetDependencyObjectFromVisualTree" ) );
            }
        }

        /// <summary>
        /// Clear the InputGestureText of the real menu
        /// </summary>
        /// <param name="i_sourceMenuItem">Specify menu"ContextMenu"or"MenuItem".</param>
        public static void ClearInputGestureText( ItemsControl i_sourceMenuItem ) {
            try {
                CDtDefines.Logger.LogFunctionStart( "CDtControlUtilities." + CIwLogger.GetMethodName( "ClearInputGestureText" ) );

                if( null == i_sourceMenuItem ) {
                    CDtDefines.Logger.LogError( "i_sourceMenuItem" );
                    throw new ArgumentNullException( "i_sourceMenuItem", "引数がnullです" );
                }

                // Only a ContextMenu or MenuItem is accepted. The recursive call below always
                // passes a MenuItem, so nested calls pass this check.
                if( ( !( i_sourceMenuItem is ContextMenu ) && !( i_sourceMenuItem is MenuItem ) ) ) {
                    CDtDefines.Logger.LogError( "i_sourceMenuItem" );
                    throw new ArgumentException( "引数がContextMenuまたはMenuItemではありません。", "i_sourceMenuItem" );
                }

                // Items that are not MenuItem, such as a Separator, are skipped. Each MenuItem has
                // its gesture text blanked and is then descended into depth-first, so submenus of
                // any depth are cleared.
                foreach( UIElement item in i_sourceMenuItem.Items ) {
                    MenuItem clear_menu_item = item as MenuItem;
                    if( null != clear_menu_item ) {
                        clear_menu_item.InputGestureText = "";
                        ClearInputGestureText( clear_menu_item );
                    }
                }
            } finally {
                CDtDefines.Logger.LogFunctionEnd( "CDtControlUtilities." + CIwLogger.GetMethodName( "ClearInputGestureText" ) );
            }
        }

        /// <summary>
        /// Maximum value less than value
        /// </summary>
        /// <param name="i_targetValue">Specified value</param>
        /// <returns>Maximum value less than value specified</returns>
        public static double GetMaximumValueLessThan( double i_targetValue ) {
            // Declared outside the try so it can be returned after the finally block has logged
            // the exit.
            double result = 0;
            try {
                CDtDefines.Logger.LogFunctionStart( "CDtControlUtilities." + CIwLogger.GetMethodName( "GetMaximumValueLessThan" ) );

                // Zero and negative values are rejected, so the sign bit is clear and the masks
                // below see a positive IEEE 754 double.
                if( i_targetValue <= 0 ) {
                    ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException( "i_targetValue" );
                    CDtDefines.Logger.LogError( "{0}", exception.Message );
                    throw exception;
                }
                // The method reads the double's bytes back as an Int64 only on little-endian
                // machines; on other machines it refuses to run.
                if( !BitConverter.IsLittleEndian ) {
                    InvalidOperationException exception = new InvalidOperationException( "i_targetValue" );
                    CDtDefines.Logger.LogError( "{0}", exception.Message );
                    throw exception;
                }

                byte[] bytes = BitConverter.GetBytes( i_targetValue );
                long bits = BitConverter.ToInt64( bytes, 0 );

                // Splits the bits into the 52-bit fraction field and the 11-bit biased exponent
                // field, each left in place. For 1.5 this gives fraction 0x8000000000000 and
                // exponent 0x3FF0000000000000.
                long fraction = ( bits & 0x000FFFFFFFFFFFFF );
                long exponent = ( bits & 0x7FF0000000000000 );

                bool is_find = false;
                long value_bits = ( fraction | exponent );
                while( !is_find ) {
                    // To reduce Fraction.
                    while( 0 < fraction ) {
                        fraction--;
                        value_bits = ( fraction | exponent );
                        result = BitConverter.Int64BitsToDouble( value_bits );

                        // For a positive double, lowering the fraction at a fixed exponent gives a
                        // smaller value, so the first decrement already passes this test. For 1.5
                        // the result is 1.5 minus 2^-52.
                        if( result < i_targetValue ) {
                            is_find = true;
                            break;
                        }
                    }
                    // Reached only when the fraction was zero at the start, that is, when the
                    // target is an exact power of two such as 1.0.
                    if( !is_find ) {
                        // Stepping the exponent down by one and filling the fraction with ones
                        // gives the largest value under the next lower exponent. For 1.0 this is 1
                        // minus 2^-53, and for positive infinity it is double.MaxValue. With a
                        // zero exponent field there is no lower step, and the method throws.
                        if( 0x0010000000000000 <= exponent ) {
                            // To reduce Exponent.
                            exponent -= 0x0010000000000000;

                            fraction = 0x000FFFFFFFFFFFFF;
                            value_bits = ( fraction | exponent );

                            result = BitConverter.Int64BitsToDouble( value_bits );
                            if( result < i_targetValue ) {
                                is_find = true;
                            }
                        } else {
                            ArgumentOutOfRangeException exception = new ArgumentOutOfRangeException( "i_targetValue" );
                            CDtDefines.Logger.LogError( "{0}", exception.Message );
                            throw exception;
                        }
                    }
                }
            } catch( Exception exception ) {
                // Every failure, including the range and endianness errors thrown above, is logged
                // here as an exception and rethrown unchanged.
                CDtDefines.Logger.LogErrorException( exception );
                throw;
            } finally {
                CDtDefines.Logger.LogFunctionEnd( "CDtControlUtilities." + CIwLogger.GetMethodName( "GetMaximumValueLessThan" ) );
            }
            return result;
        }

        /// <summary>Evaluate the display target item</summary>
        /// <param name="i_rowInformation">Row information list</param>
        /// <param name="i_verticalOffset">Current vertical offset value</param>
        /// <param name="i_viewportHeight">Current viewport height</param>
        /// <param name="i_itemCount">Number of items</param>
        /// <returns>Index of the item to be displayed</returns>
        internal static Int32Collection CalculateVisibleItems( IList<CDtRowInformation> i_rowInformation, double i_verticalOffset, double i_viewportHeight, int i_itemCount ) {
            Int32Collection result = null;
            try {
                CDtDefines.Logger.LogFunctionStart( "CDtControlUtilities." + CIwLogger.GetMethodName( "CalculateVisibleItems" ) );
                // A new collection, possibly empty, is returned on every normal exit; the result
                // is never null.
                result = new Int32Collection();

                // Start and end index
                int from_index = 0;
                int to_index = 0;

                // With no row information, from_index and to_index stay 0. After the clamp below,
                // the result is then just index 0 when i_itemCount is positive, and empty
                // otherwise.
                if( ( null != i_rowInformation ) && ( 0 < i_rowInformation.Count ) ) {
                    double total_height = 0;

                    int row_count = i_rowInformation.Count;
                    int from_row_index = 0;
                    bool from_row_is_found = false;
                    int to_row_index = 0;
                    bool to_row_is_found = false;

                    // Evaluates the range of displayed rows.
                    for( int i = 0; ( i < row_count && ( !from_row_is_found || !to_row_is_found ) ); i++ ) {
                        Size current_rowsize = Size.Empty;
                        if( null != i_rowInformation[i] ) {
                            current_rowsize = i_rowInformation[i].RowSize;
                        }

                        // total_height is the bottom edge of row i, and the loop stops once both
                        // the first and the last visible rows are known. Trace with rows 100 high
                        // holding 3 items each, offset 150 and viewport 200: row 1 (bottom edge
                        // 200) is the first whose bottom passes 150, and row 3 (bottom edge 400)
                        // is the first whose bottom passes 350.
                        total_height += current_rowsize.Height;

                        // First row where bottom edge appeared.
                        if( !from_row_is_found && ( Math.Floor( i_verticalOffset / total_height ) < 1 ) ) {
                            // A floor below 1 means the offset lies above this row's bottom edge.
                            // A zero total gives NaN or infinity, which never matches, so
                            // zero-height leading rows are passed over. Storing i - 1 makes the
                            // sum below count only the rows before row i.
                            from_row_index = i - 1;
                            from_row_is_found = true;
                        }

                        // Last row that first top edge appeared.
                        if( !to_row_is_found && ( Math.Floor( ( i_verticalOffset + i_viewportHeight ) / total_height ) < 1 ) ) {
                            // This repeats the test with the viewport's bottom edge: the first row
                            // whose bottom lies below offset + viewport is the last row that is at
                            // least partly visible.
                            to_row_index = i;
                            to_row_is_found = true;
                        }
                    }
                    // With a non-negative viewport, the last row is never found before the first.
                    // Reaching this point means the offset is at or beyond the total height of all
                    // rows.
                    if( !from_row_is_found && !to_row_is_found ) {
                        // Could not find the beginning or end of the row.
                        //Nothing to draw.
                        return result;
                    }

                    // Total number of items up to one extra row from the beginning of the displayed row.
                    // Align the index number of first item.
                    for( int i = 0; i <= from_row_index; i++ ) {
                        if( null != i_rowInformation[i] ) {
                            // Example: from_row_index 0 sums the 3 items of row 0, giving
                            // from_index 3, the first item of row 1. With from_row_index -1
                            // (offset inside row 0), the sum is empty and from_index stays 0.
                            from_index += i_rowInformation[i].ItemCount;
                        }
                    }

                    // When the viewport reaches past the last row's bottom edge, every row through
                    // the last one counts as visible.
                    if( !to_row_is_found ) {
                        to_row_index = row_count - 1;
                    }

                    // Total number of items up to one extra row from the end of the displayed row.
                    // Align the index number of last item.
                    for( int i = 0; i <= to_row_index; i++ ) {
                        if( null != i_rowInformation[i] ) {
                            to_index += i_rowInformation[i].ItemCount;
                        }
                    }
                    // The sum through to_row_index is the number of items up to the end of that
                    // row, so one less is its last index. Rows 0 to 3 with 3 items each sum to 12,
                    // which gives to_index 11.
                    if( 0 < to_index ) {
                        to_index--;
                    }
                }

                // to_Index < Last item number
                if( !( i_itemCount > to_index ) ) {
                    // When i_itemCount is smaller than the rows describe, it limits the range.
                    // With i_itemCount 0, to_index becomes -1 and nothing is added.
                    to_index = ( i_itemCount - 1 );
                }

                bool is_add_required;

                // Index within item count.
                for( int i = from_index; ( ( i <= to_index ) && ( i < i_itemCount ) ); i++ ) {
                    // is_add_required is reset to false on every pass, so each index from
                    // from_index through to_index that is below i_itemCount is added, in ascending
                    // order.
                    is_add_required = false;

                    if( !is_add_required ) {
                        result.Add( i );
                    }
                }
            } finally {
                CDtDefines.Logger.LogFunctionEnd( "CDtControlUtilities." + CIwLogger.GetMethodName( "CalculateVisibleItems" ) );
            }
            return result;
        }

        #endregion
    }
}
