/*
 * Wraps a string in a struct whose only field marshals as an inline buffer sized by TagMaxLen (64
 * characters). Implicit conversions to and from string let it stand in for a plain string.
 */
using System.Runtime.InteropServices;

namespace LibMETIER.Modding
{
    public struct MyStruct_25CharString
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = (int)ItemWorkshop.ELimits.Type.TagMaxLen)]
        public string Value;

        public static implicit operator string(MyStruct_25CharString source)
        {
            return source.Value;
        }

        public static implicit operator MyStruct_25CharString(string source)
        {
            return new MyStruct_25CharString { Value = source };
        }
    }
}
