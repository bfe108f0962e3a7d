/*
 * Declares the attribute the C# compiler puts on extension methods, for frameworks lacking it.
 */
using System;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method| AttributeTargets.Class | AttributeTargets.Assembly)]
    public sealed class ExtensionAttribute : Attribute
    { }
}
