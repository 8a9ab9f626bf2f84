using System;

namespace Main
{
    /// <summary>The memory map of the connected controller could not be found.</summary>
    public class MemoryMapNotFoundException : Exception
    {
        public MemoryMapNotFoundException(string message) : base(message) { }
    }
}
