/*
 * Three value kinds for a key, with Boolean as the zero default.
 */
using System;

namespace TelleBex.Enums
{
    internal enum InfoPlistKeyValueType
    {
        Boolean,
        Integer,
        String
    }
}
