/*
 * Contract for an object exposing a readable and writable Guid identifier.
 */
using System;

namespace TelleBex.Interfaces
{
    internal interface IUuidHolder
    {
        Guid UUID { get; set; }
    }
}
