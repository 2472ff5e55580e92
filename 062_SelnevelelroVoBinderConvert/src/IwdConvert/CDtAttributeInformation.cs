/*
 * Holds one attribute entry that pairs a DtIwdAttributeId with an untyped value, and gives it
 * value-style copying and comparison. Clone builds the copy through the two-argument constructor.
 * The object overload of Equals routes into the typed overload, which compares Id first and then
 * Value. The constructors, Clone and both Equals overloads wrap their work in start and end log
 * calls inside try/finally, so the end log is written even when the body throws.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.Binder.Convert.IwdConvert
{
    /// <summary>
    /// 情報要素クラス
    /// </summary>
    class CDtAttributeInformation
    {
        #region プロパティ
        /// <summary>
        /// 情報ＩＤ
        /// </summary>
		public CDtIwdInformation.DtIwdAttributeId Id { get; set; }

        /// <summary>
        /// 属性値
        ///   情報ＩＤに対する値
        /// </summary>
		public Object Value { get; set; }
		#endregion

		#region コンストラクタ
		public CDtAttributeInformation()
		{
			// The logged name joins the runtime type name with the current method name, so a
			// subclass instance logs under its own type; for a constructor the method name is
			// .ctor.
			string functionName = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(functionName, null);
				// A default instance has the None ID and a null value, so two default instances
				// compare equal, because object.Equals(null, null) is true.
				Id = CDtIwdInformation.DtIwdAttributeId.None;
				Value = null;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(functionName, null);
			}
		}
        /// <summary>
        /// 情報ＩＤと属性値を指定して生成
        /// </summary>
        /// <param name="i_id">Id</param>
        /// <param name="i_value">Value</param>
		public CDtAttributeInformation(CDtIwdInformation.DtIwdAttributeId i_id, object i_value)
		{
			string functionName = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0} : Argument2 = {1}", i_id, i_value);
				Id = i_id;
				Value = i_value;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(functionName, null);
			}
		}
		#endregion

		#region メソッド
		/// <summary>
		/// 現インスタンスの複製を作成
		/// </summary>
		/// <returns>現インスタンスの複製</returns>
		public virtual CDtAttributeInformation Clone()
		{
			CDtAttributeInformation clone = null;
			string functionName = GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(functionName, null);
				// The copy receives the same Value reference rather than a duplicate of it, so a
				// mutable object held in Value is shared between the original and the clone.
				clone = new CDtAttributeInformation(Id, Value);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", clone);
			}
			return clone;
		}

		/// <summary>
		/// 引数のオブジェクトと現在のインスタンスが等しいか調べる
		/// </summary>
		/// <param name="i_object">null可。調べるオブジェクト</param>
		/// <returns>等しければtrue</returns>
		public override bool Equals(object i_object)
		{
			bool result = false;
			// Only the method name is logged here, without the type name that the constructors and
			// Clone prepend.
			string functionName = System.Reflection.MethodBase.GetCurrentMethod().Name;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0}", i_object);
				// The as cast yields null for a null argument or for an object of another type,
				// and the typed overload then returns false for that null.
				CDtAttributeInformation other = i_object as CDtAttributeInformation;
				// Because other is statically typed, this call binds to the typed overload below
				// rather than recursing into this method.
				result = Equals(other);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", result);
			}
			return result;
		}

		/// <summary>
		/// 引数のオブジェクトと現在のインスタンスが等しいか調べる
		/// </summary>
		/// <param name="i_attributeInformation">null可。調べるオブジェクト</param>
		/// <returns>等しければtrue</returns>
		public bool Equals(CDtAttributeInformation i_attributeInformation)
		{
			bool result = false;
			string functionName = System.Reflection.MethodBase.GetCurrentMethod().Name;
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(functionName, "Argument1 = {0}", i_attributeInformation);
				// With a null argument result stays false, so the next block is skipped and the
				// argument's Value is never read.
				if (i_attributeInformation != null)
				{
					result = Id.Equals(i_attributeInformation.Id);
				}
				if (result)
				{
					// object.Equals handles null on either side and otherwise calls Value's own
					// Equals; with equal IDs, two null values give true, while a boxed int 1
					// against a boxed byte 1 gives false.
					result = object.Equals(Value, i_attributeInformation.Value);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(functionName, "Return = {0}", result);
			}
			return result;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			// CurrentCulture means numbers or dates inside Value are formatted by the running
			// thread's culture, so the text can differ between machines.
			return string.Format(CultureInfo.CurrentCulture, "Id : {0}, Value : {1}", Id, Value);
		}
		#endregion

    }
}
