/*
 * Describes a resource backed by a FileInfo, with a description and a flag for whether it exists.
 */
using System.IO;

namespace FluorineFx.Context
{
    public interface IResource
    {
        FileInfo File { get; }
        string Description { get; }
        bool Exists { get; }
    }
}
