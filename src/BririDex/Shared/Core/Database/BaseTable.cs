/*
 * Base class for SQLite row classes that keep structured values as JSON text in string properties.
 * SerializeField writes an object's JSON into a property chosen by a lambda, and DeserializeField
 * reads it back. Both swallow Json.NET errors, so a bad value gives default or null instead of an
 * exception.
 */
using System;
using Newtonsoft.Json;
using System.Linq.Expressions;
using System.Reflection;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Database
{
    public class BaseTable
    {
        public BaseTable()
        {
        }

        /// <summary>
        /// The lambda must be a plain property access such as t =&gt; t.PayloadJson. Its
        /// PropertyInfo is read on this instance, and the string is deserialized as U.
        /// </summary>
        protected U DeserializeField<T, U>(Expression<Func<T, string>> oPropertyExpression) where T : BaseTable
        {
            Logger.Trace("[BaseTable:DeserializeField]");
            return Deserialize<U>((string)((PropertyInfo)((MemberExpression)oPropertyExpression.Body).Member).GetValue(this));
        }

        /// <summary>
        /// Returns default(TType) when the JSON cannot be parsed.
        /// </summary>
        protected TType Deserialize<TType>(string s)
        {
            TType result = default;

            try
            {
                result = JsonConvert.DeserializeObject<TType>(s);
            }
            catch (Exception e)
            {
                Logger.Trace($@"[BaseTable:Deserialize] EXCEPTION E={e}");   // Swallow exception
            }
            return result;
        }

        /// <summary>
        /// Stores the result of Serialize, which is null if serialization threw, in the property
        /// the lambda selects.
        /// </summary>
        protected void SerializeField<T>(object oObject, Expression<Func<T, string>> oPropertyExpression) where T : BaseTable
        {
            Logger.Trace("[BaseTable:SerializeField]");
            string serializationOfT = Serialize(oObject);
            ((PropertyInfo)((MemberExpression)oPropertyExpression.Body).Member).SetValue(this, serializationOfT);
        }

        protected string Serialize(object o)
        {
            string result = null;

            try
            {
                result = JsonConvert.SerializeObject(o);
            }
            catch (Exception e)
            {
                Logger.Trace($"[BaseTable:Serialize] EXCEPTION E={e}");   // Swallow exception
            }
            return result;
        }

        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
    }
}
