using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace BririDex.Shared.Core.Utilities
{
    public static class StringUtilities
    {
        /// <summary>
        /// Objects whose properties are being listed on this thread, so a property that leads back
        /// to one of them is shown by type name instead of recursing.
        /// </summary>
        [ThreadStatic]
        private static HashSet<object> c_oInProgress;

        /// <summary>
        /// Same as ForceString(o, ""); not an extension, so it can be called by simple name under
        /// "using static".
        /// </summary>
        public static string ForceString(object o)
        {
            return ForceString(o, "");
        }

        /// <summary>
        /// Null (or a null ToString) gives sDefault. Also usable as an extension:
        /// x.ForceString() or x.ForceString("NULL!!").
        /// </summary>
        public static string ForceString(this object o, string sDefault = "")
        {
            if (o == null)
            {
                return sDefault;
            }
            return o.ToString() ?? sDefault;
        }

        /// <summary>
        /// Debug text of the public readable properties: "Type{A=1, B=NULL}". It never calls
        /// ToString on o itself, so ToString overrides can use it.
        /// </summary>
        public static string GetProperties(object o)
        {
            if (o == null)
            {
                return "NULL";
            }

            Type oType = o.GetType();

            if (c_oInProgress == null)
            {
                c_oInProgress = new HashSet<object>(ReferenceEqualityComparer.Instance);
            }
            if (!c_oInProgress.Add(o))
            {
                return oType.Name;
            }

            try
            {
                IEnumerable<string> oValues = oType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.CanRead && (p.GetIndexParameters().Length == 0))
                    .Select(p => p.Name + "=" + GetPropertyValue(o, p));

                return oType.Name + "{" + String.Join(", ", oValues) + "}";
            }
            finally
            {
                c_oInProgress.Remove(o);
            }
        }

        private static string GetPropertyValue(object o, PropertyInfo oProperty)
        {
            try
            {
                object oValue = oProperty.GetValue(o);

                if ((oValue != null) && c_oInProgress.Contains(oValue))
                {
                    return oValue.GetType().Name;
                }
                return ForceString(oValue, "NULL");
            }
            catch (Exception E)
            {
                return "<" + (E.InnerException ?? E).GetType().Name + ">";
            }
        }
    }
}
