/*
 * Converts between strings and Type objects drawn from a fixed list of seventeen framework types,
 * from bool to Guid, and offers that list to a property grid as a closed drop-down. A string
 * becomes a Type by comparing it with each listed type's full name, so "System.Int32" gives
 * typeof(int), and any unmatched text gives typeof(string). For code serialization, ConvertTo
 * builds an InstanceDescriptor that calls Type.GetType with the type's assembly-qualified name.
 * GetStandardValues builds its collection once per converter instance and caches it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;

namespace Telerik.WebControls
{
    internal class SupportedTypeConverter : TypeConverter
    {
		/// <summary>
		/// Each entry's ToString is its full name, e.g. typeof(short) gives "System.Int16";
		/// ConvertFrom and ConvertTo compare text against these names.
		/// </summary>
		private static Type[] s_baseTypes = { 
							   typeof(bool),
							   typeof(byte),
							   typeof(char),
							   typeof(DateTime),
							   typeof(decimal),
							   typeof(double),
							   typeof(short),
							   typeof(int),
							   typeof(long),
							   typeof(sbyte),
							   typeof(float),
							   typeof(string),
							   typeof(TimeSpan),
							   typeof(ushort),
							   typeof(uint),
							   typeof(ulong),
							   typeof(Guid)
							   };
		/// <summary>
		/// Filled on the first GetStandardValues call and reused for this instance only.
		/// </summary>
		private StandardValuesCollection m_standardValues;

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
			if (sourceType == typeof(string))
				return true;
				
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) 
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
                return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) 
		{
			// Null goes to the base converter, which throws NotSupportedException.
			if (value == null)
				return base.ConvertFrom(context, culture, value);
			else if (value.GetType() == typeof(string))
			{
				for (int i = 0; i < s_baseTypes.Length; ++i)
				{
                    // The comparison is ordinal and case-sensitive: "System.Int32" matches, while
                    // "int" or "system.int32" do not.
                    if (s_baseTypes[i].ToString().Equals(value))
					{
                        return s_baseTypes[i];
                    }
				}

                // Text that names no listed type still converts to typeof(string) rather than
                // failing.
                return typeof(string);
			}

			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) 
		{
			if (destinationType == null)
				throw new ArgumentNullException("destinationType");
			else if (destinationType == typeof(string))
			{
				// A null value becomes an empty string; a non-null value falls through to the base
				// converter, which returns its ToString, for a Type its full name.
				if (value == null)
					return string.Empty;
			}

			if (value != null && destinationType == typeof(InstanceDescriptor))
			{
                // A Type value is described as itself; a string starts as typeof(string) and is
                // replaced below if it names a listed type, as in ConvertFrom.
                object tempValue = value is string ? typeof(string) : value;
                if (value is string)
                {
                    for (int i = 0; i < s_baseTypes.Length; ++i)
                    {
                        if (s_baseTypes[i].ToString().Equals(value))
                        {
                            tempValue = s_baseTypes[i];
                            break;
                        }
                    }
                }

				// Other non-null values fall through to the base converter, which throws for an
				// InstanceDescriptor target.
				if (value is Type || value is string)
				{
					Type[] paramTypes = { typeof(string) };
					MethodInfo mi = typeof(Type).GetMethod("GetType", paramTypes);

					if (mi != null)
					{
						object[] arguments = new object[1];
						// The serialized code rebuilds the Type by calling Type.GetType with this
						// assembly-qualified name.
						arguments[0] = ((Type)tempValue).AssemblyQualifiedName;
							return new InstanceDescriptor(mi, arguments);
					}
				}
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) 
		{
			if (m_standardValues == null)
			{
				if (s_baseTypes != null)
				{
					object[] array = new object[s_baseTypes.Length];
					Array.Copy(s_baseTypes, array, s_baseTypes.Length);
					m_standardValues = new StandardValuesCollection(array);
				}
				else
					m_standardValues = new StandardValuesCollection(null);
			}

			return m_standardValues;
		}

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) 
		{
			return true;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) 
		{
			return true;
		}

        internal static ArrayList SupportedTypes
        {
            get
            {
                // A new ArrayList on each call, so a caller's changes never reach s_baseTypes.
                return new ArrayList(s_baseTypes);
            }
        }
    }
}
