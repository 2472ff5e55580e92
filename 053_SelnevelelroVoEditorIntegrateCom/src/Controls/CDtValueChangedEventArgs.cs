/*
 * Event data carrying a new and an old value, in an object-typed form and a generic form, each
 * with a subclass that also reports whether the value was rounded to fit a range. The generic
 * classes derive from EventArgs directly, not from the object-typed ones, so a handler for one
 * form cannot receive the other. In the roundable classes every constructor funnels into the
 * five-argument one. The four-argument one derives IsRounded from the two limit flags, and the
 * shorter ones default the missing flags to false. Every property stays settable after
 * construction.
 */
using System;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls
{
    /// <summary>値変更のイベントデータ</summary>
    public class CDtValueChangedEventArgs : EventArgs
    {
        /// <summary>変更後の値</summary>
        public Object NewValue { get; set; }

        /// <summary>変更前の値</summary>
        public Object OldValue { get; set; }

        /// <summary>コンストラクタ</summary>
        public CDtValueChangedEventArgs() : this( null, null ) { }

        /// <summary>コンストラクタ</summary>
        /// <param name="i_newValue">変更後の値</param>
        /// <param name="i_oldValue">変更前の値</param>
        public CDtValueChangedEventArgs(Object i_newValue, Object i_oldValue)
        {
            // The parameterless constructor stores null for both values.
            this.NewValue = i_newValue;
            this.OldValue = i_oldValue;
        }
    }

    /// <summary>値変更のイベントデータ</summary>
    public class CDtRoundableValueChangedEventArgs : CDtValueChangedEventArgs
    {
        /// <summary>丸められているか</summary>
        public Boolean IsRounded { get; set; }

        /// <summary>大きすぎる値を丸めたか</summary>
        public Boolean IsOverflowed { get; set; }

        /// <summary>小さすぎる値を丸めたか</summary>
        public Boolean IsUnderflowed { get; set; }

        /// <summary>コンストラクタ</summary>
        public CDtRoundableValueChangedEventArgs() : this( null, null, false, false, false ) { }

        /// <summary>コンストラクタ</summary>
        /// <param name="i_newValue">変更後の値</param>
        /// <param name="i_oldValue">変更前の値</param>
        public CDtRoundableValueChangedEventArgs(Object i_newValue, Object i_oldValue) : this( i_newValue, i_oldValue, false, false, false ) { }

        /// <summary>コンストラクタ</summary>
        /// <param name="i_newValue">変更後の値</param>
        /// <param name="i_oldValue">変更前の値</param>
        /// <param name="i_isRounded">値が丸められか</param>
        public CDtRoundableValueChangedEventArgs(Object i_newValue, Object i_oldValue, Boolean i_isRounded) : this( i_newValue, i_oldValue, i_isRounded, false, false ) { }
        
        /// <summary>コンストラクタ</summary>
        /// <param name="i_newValue">変更後の値</param>
        /// <param name="i_oldValue">変更前の値</param>
        /// <param name="i_isOverflowed">オーバーフローか</param>
        /// <param name="i_isUnderflowed">アンダーフローか</param>
        public CDtRoundableValueChangedEventArgs(Object i_newValue, Object i_oldValue, Boolean i_isOverflowed, Boolean i_isUnderflowed) : this( i_newValue, i_oldValue, i_isOverflowed | i_isUnderflowed, i_isOverflowed, i_isUnderflowed ) { }

        /// <summary>コンストラクタ</summary>
        /// <param name="i_newValue">変更後の値</param>
        /// <param name="i_oldValue">変更前の値</param>
        /// <param name="i_isRounded">値が丸められか</param>
        /// <param name="i_isOverflowed">オーバーフローか</param>
        /// <param name="i_isUnderflowed">アンダーフローか</param>
        public CDtRoundableValueChangedEventArgs(Object i_newValue, Object i_oldValue, Boolean i_isRounded, Boolean i_isOverflowed, Boolean i_isUnderflowed) : base( i_newValue, i_oldValue )
        {
            // Nothing here ties the three flags together: the five-argument form can set IsRounded
            // to false while IsOverflowed is true.
            this.IsRounded = i_isRounded;
            // Through the four-argument constructor, (x, y, true, false) gives IsRounded true,
            // IsOverflowed true and IsUnderflowed false. Through the three-argument one, (x, y,
            // true) gives IsRounded true with both limit flags false.
            this.IsOverflowed = i_isOverflowed;
            this.IsUnderflowed = i_isUnderflowed;
        }
    }

    /// <summary>値変更のイベントデータ</summary>
    public class CDtValueChangedEventArgs<T> : EventArgs
    {
        /// <summary>変更後の値</summary>
        public T NewValue { get; set; }

        /// <summary>変更前の値</summary>
        public T OldValue { get; set; }

        /// <summary>コンストラクタ</summary>
        public CDtValueChangedEventArgs() : this( default(T), default(T) ) { }

        /// <summary>コンストラクタ</summary>
        /// <param name="i_newValue">変更後の値</param>
        /// <param name="i_oldValue">変更前の値</param>
        public CDtValueChangedEventArgs(T i_newValue, T i_oldValue)
        {
            // The parameterless constructor stores default(T), which is null for reference types
            // and zero or false for value types.
            this.NewValue = i_newValue;
            this.OldValue = i_oldValue;
        }
    }

    /// <summary>値変更のイベントデータ</summary>
    public class CDtRoundableValueChangedEventArgs<T> : CDtValueChangedEventArgs<T>
    {
        /// <summary>丸められているか</summary>
        public Boolean IsRounded { get; set; }

        /// <summary>大きすぎる値を丸めたか</summary>
        public Boolean IsOverflowed { get; set; }

        /// <summary>小さすぎる値を丸めたか</summary>
        public Boolean IsUnderflowed { get; set; }

        /// <summary>コンストラクタ</summary>
        public CDtRoundableValueChangedEventArgs() : this( default(T), default(T), false, false, false ) { }

        /// <summary>コンストラクタ</summary>
        /// <param name="i_newValue">変更後の値</param>
        /// <param name="i_oldValue">変更前の値</param>
        public CDtRoundableValueChangedEventArgs(T i_newValue, T i_oldValue) : this( i_newValue, i_oldValue, false, false, false ) { }

        /// <summary>コンストラクタ</summary>
        /// <param name="i_newValue">変更後の値</param>
        /// <param name="i_oldValue">変更前の値</param>
        /// <param name="i_isRounded">値が丸められか</param>
        public CDtRoundableValueChangedEventArgs(T i_newValue, T i_oldValue, Boolean i_isRounded) : this( i_newValue, i_oldValue, i_isRounded, false, false ) { }

        /// <summary>コンストラクタ</summary>
        /// <param name="i_newValue">変更後の値</param>
        /// <param name="i_oldValue">変更前の値</param>
        /// <param name="i_isOverflowed">オーバーフローか</param>
        /// <param name="i_isUnderflowed">アンダーフローか</param>
        public CDtRoundableValueChangedEventArgs(T i_newValue, T i_oldValue, Boolean i_isOverflowed, Boolean i_isUnderflowed) : this( i_newValue, i_oldValue, i_isOverflowed | i_isUnderflowed, i_isOverflowed, i_isUnderflowed ) { }

        /// <summary>コンストラクタ</summary>
        /// <param name="i_newValue">変更後の値</param>
        /// <param name="i_oldValue">変更前の値</param>
        /// <param name="i_isRounded">値が丸められか</param>
        /// <param name="i_isOverflowed">オーバーフローか</param>
        /// <param name="i_isUnderflowed">アンダーフローか</param>
        public CDtRoundableValueChangedEventArgs(T i_newValue, T i_oldValue, Boolean i_isRounded, Boolean i_isOverflowed, Boolean i_isUnderflowed) : base( i_newValue, i_oldValue )
        {
            // Same flag rules as the object-typed roundable class; with T as int, (150, 90, true,
            // false) reports IsRounded and IsOverflowed.
            this.IsRounded = i_isRounded;
            this.IsOverflowed = i_isOverflowed;
            this.IsUnderflowed = i_isUnderflowed;
        }
    }
}
