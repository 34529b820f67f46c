/*
 * Reads attributes on enum members through reflection, by finding the field whose name is the
 * value's ToString() text. A value that names no single member, such as a combined flags value or
 * an undefined number, gets null from GetField, and the call then throws NullReferenceException.
 * GetAttribute returns null when the attribute is absent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace Galvolix.CommonUtilities.IO.Persistence
{
    public static class EnumExtensions
    {
        [DebuggerStepThrough]
        public static bool HasAttribute<T>(this Enum e) where T : Attribute
        {
            return e.GetType().GetField(e.ToString()).IsDefined(typeof(T));
        }

        [DebuggerStepThrough]
        public static T GetAttribute<T>(this Enum e) where T : Attribute
        {
            return e.GetType().GetField(e.ToString()).GetCustomAttribute<T>();
        }

        [DebuggerStepThrough]
        public static IEnumerable<T> GetAttributes<T>(this Enum e) where T : Attribute
        {
            return e.GetType().GetField(e.ToString()).GetCustomAttributes<T>();
        }
    }
}
