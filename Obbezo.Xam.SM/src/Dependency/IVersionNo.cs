using System;

namespace Obbezo.Xam.SM.Dependency
{
    /// <summary>
    /// Supplied by the platform through DependencyService: the installed version, and the update
    /// that the distribution service last reported.
    /// </summary>
    public interface IVersionNo
    {
        /// <summary>
        /// Read-only; the version comes back as a plain string, not a parsed value.
        /// </summary>
        string Version { get; }

        bool UpdateAvailable { get; set; }

        Uri UpdateLink { get; set; }

        string UpdateVersion { get; set; }
    }
}
