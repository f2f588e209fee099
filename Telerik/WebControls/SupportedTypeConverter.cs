/*
 * Lets a designer property hold one of seventeen framework types, from Boolean to Guid, chosen
 * from a closed list. Text becomes a Type by comparing it with each listed type's full name, and
 * any text with no match becomes typeof(String). ConvertTo can emit an InstanceDescriptor for
 * Type.GetType(string) with the assembly-qualified name, which code serialization turns into a
 * call that rebuilds the Type at run time. GetStandardValues builds its list on the first request
 * and keeps it in the instance, and because the values are exclusive a property grid accepts only
 * those entries.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Reflection;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.Collections;


namespace Telerik.WebControls
{
	#region SupportedTypeConverter TypeConverter

	internal class SupportedTypeConverter : TypeConverter
	{
        /// <summary>
        /// Each entry's ToString is its full name, e.g. typeof(Int16) gives "System.Int16", and
        /// ConvertFrom and ConvertTo compare text against these strings.
        /// </summary>
        private static Type[] supportedTypes = new Type[] {typeof(Boolean), typeof(Byte), typeof(Char), typeof(DateTime), typeof(Decimal), typeof(Double), typeof(Int16), typeof(Int32), typeof(Int64), typeof(SByte), typeof(Single), typeof(String), typeof(TimeSpan), typeof(UInt16), typeof(UInt32), typeof(UInt64), typeof(Guid)};
        internal static ArrayList SupportedTypes
        {
            get
            {
                // A new ArrayList on each call, so changes a caller makes do not reach the static
                // array.
                return new ArrayList(supportedTypes);
            }
        }

        /// <summary>
        /// Built lazily by GetStandardValues and then reused for this converter instance.
        /// </summary>
        private StandardValuesCollection values;
        
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Strings are accepted on top of whatever the base converter accepts.
            if (sourceType == typeof(string))
            {
                return true;
            }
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
            // Null and non-string values go to the base converter, which throws
            // NotSupportedException.
            if ((value != null) && (value.GetType() == typeof(string)))
            {
                for (int i = 0; i < supportedTypes.Length; i++)
                {
                    // The match is ordinal and case-sensitive on the full name: "System.Guid"
                    // finds typeof(Guid), but "Guid" does not.
                    if (supportedTypes[i].ToString().Equals(value))
                    {
                        return supportedTypes[i];
                    }
                }                    
                // Text that names no listed type still converts, to typeof(String), rather than
                // failing.
                return typeof (string);
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }

            if (destinationType == typeof(string))
            {
                // Null becomes an empty string; other values fall through to the base converter,
                // which returns their ToString, for a Type its full name.
                if (value == null)
                {
                    return string.Empty;
                }
                value.ToString();
            }
            
            if (value != null && destinationType == typeof(InstanceDescriptor))
            {
                // A Type value is described as itself; a string starts as typeof(String) and is
                // replaced below if it names a listed type.
                object output = value is string ? typeof(string) : value;

                if (value is string)
                {
                    for (int i = 0; i < supportedTypes.Length; i++)
                    {
                        // The loop keeps scanning after a hit, but the listed names are distinct,
                        // so at most one assignment happens.
                        if (supportedTypes[i].ToString().Equals(value))
                        {
                            output = supportedTypes[i];
                        }
                    }
                }

                // Any other kind of value falls through to the base converter, which throws for an
                // InstanceDescriptor target.
                if (value is Type || value is string)
                {
                    Type[] methodParameters = new Type[1];
                    methodParameters[0] = typeof(string);

                    //get handle to a 'GetType' member method
                    MethodInfo method = typeof(System.Type).GetMethod("GetType", methodParameters);

                    if (method != null) 
                    {
                        // Need to create an "InstanceDescriptor" object.

                        object[] methodArguments = new object[1];
                        // The cast holds because output is always a Type here: the given Type,
                        // typeof(String), or a matched listed type.
                        methodArguments[0] = ((Type)output).AssemblyQualifiedName;
                        
                        return new InstanceDescriptor(method, methodArguments);
                    }
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (values == null)
            {
                object[] objValues = null;
                if (supportedTypes != null)
                {
                    objValues = new object[supportedTypes.Length];
                    Array.Copy(supportedTypes, objValues, supportedTypes.Length);
                }
                values = new StandardValuesCollection(objValues);
            }
            return values;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            //Restrict the user to use only types from the SupportedTypes collection.
            return true;
        }

        /// <summary>
        /// This, together with the exclusive flag, makes the property grid show a drop-down limited
        /// to the listed types.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
	}

	#endregion
}
