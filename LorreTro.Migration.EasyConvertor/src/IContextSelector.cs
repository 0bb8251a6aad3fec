/*
 * Implementers expose a read-only Guid naming their selection context.
 */
using System;

namespace LorreTro.Migration.EasyConvertor
{
    internal interface IContextSelector
    {
        Guid SelectionContextId { get; }
    }
}
