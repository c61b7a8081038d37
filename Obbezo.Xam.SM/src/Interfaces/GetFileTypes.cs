using System;

namespace Obbezo.Xam.SM.Interfaces
{
    /// <summary>
    /// Kinds of file a caller accepts; Any allows both a picked file and a photo.
    /// </summary>
    [Flags]
    public enum GetFileTypes
    {
        File = 1,
        Photo = 2,
        Any = File | Photo
    }
}
