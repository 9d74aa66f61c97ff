/*
 * Reads the Description attribute text declared on an enum member by reflection, for use as a
 * display label.
 */
using System;
using System.ComponentModel;

namespace SysControl.Shared.Extensions
{
    public static class EnumExtensions
    {
        public static string GetDescription(this Enum value)
        {
            Type type = value.GetType();
            // GetName gives null for a value matching no member, such as a cast undefined number,
            // and the method then returns null.
            string name = Enum.GetName(type, value);
            if (name != null)
            {
                System.Reflection.FieldInfo field = type.GetField(name);
                if (field != null)
                {
                    DescriptionAttribute attr =
                           Attribute.GetCustomAttribute(field,
                             typeof(DescriptionAttribute)) as DescriptionAttribute;
                    if (attr != null)
                    {
                        return attr.Description;
                    }
                }
            }
            // Also reached when the member has no Description attribute.
            return null;
        }
    }
}
