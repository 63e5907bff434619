/*
 * Four sln command kinds, with Add as the zero default.
 */
using System.Collections.Generic;

namespace TelleBex.Enums
{
    internal enum SlnCommandType
    {
        Add,
        List,
        Remove,
        Help
    }
}
