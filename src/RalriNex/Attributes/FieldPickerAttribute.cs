/*
 * Inspector attribute for a field that holds the name of one of another type's public string
 * fields. The constructor collects those names once, and IndexOf maps a stored name back to its
 * position.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace RalriNex.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FieldPickerAttribute : PropertyAttribute
    {
        public FieldPickerAttribute(Type type)
        {
            Type = type;
            // GetFields() with no flags returns public instance and static fields, so public
            // consts qualify and non-public fields do not.
            Fields = type.GetFields().Where(f => f.FieldType == typeof(string)).Select(f => f.Name).ToArray();
        }

        public Type Type;
        public string[] Fields;

        public int IndexOf(string current)
        {
            // Null, empty and unknown names all return -1.
            if (string.IsNullOrEmpty(current)) return -1;
            for (var i = 0; i < Fields.Length; i++)
            {
                if (current == Fields[i]) return i;
            }

            return -1;
        }
    }
}
