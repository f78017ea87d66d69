/*
 * Declares saving text content under a file name and loading it back by that name.
 */
using System;

namespace Welrito.Mobile.Helper
{
    public interface IFileOperation
    {
        void Save(string fileName, String content);
        String Load(string fileName);
    }
}
