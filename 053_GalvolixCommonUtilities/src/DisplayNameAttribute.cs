/*
 * Marks a field with a single display name, stored exactly as given.
 */
using System;

namespace Galvolix.CommonUtilities
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class DisplayNameAttribute : Attribute
    {
        public string Name { get; }

        public DisplayNameAttribute(string name)
        {
            Name = name;
        }
    }
}
