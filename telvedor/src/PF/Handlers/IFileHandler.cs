/*
 * Exposes a read-only sequence of parsed records of type T.
 */
using System.Collections.Generic;

namespace telvedor.PF.Handlers
{
    public interface IFileHandler<T>
    {
        IEnumerable<T> Records { get; }
    }
}
