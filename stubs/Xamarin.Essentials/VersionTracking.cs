// Stand-in for Xamarin.Essentials.VersionTracking: version and build of the running program (its
// entry assembly), with the versions and builds seen at earlier launches kept in the data folder
// (versiontracking.json, see DataStore).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        private const string VersionsKey = "VersionTracking.Versions";
        private const string BuildsKey = "VersionTracking.Builds";

        private static readonly object Gate = new object();
        private static bool _tracked;
        private static bool _firstLaunchEver;

        /// <summary>Version of the entry assembly as major.minor.build, e.g. "1.4.2".</summary>
        public static string CurrentVersion
        {
            get
            {
                var version = EntryVersion;
                return version == null ? "0.0.0" : version.ToString(3);
            }
        }

        /// <summary>Build number of the entry assembly: the revision of its version.</summary>
        public static string CurrentBuild
        {
            get
            {
                var version = EntryVersion;
                return version == null || version.Revision < 0 ? "0" : version.Revision.ToString();
            }
        }

        public static bool IsFirstLaunchEver
        {
            get
            {
                Track();
                return _firstLaunchEver;
            }
        }

        /// <summary>Records the current version and build in the launch history, once per run.</summary>
        public static void Track()
        {
            lock (Gate)
            {
                if (_tracked)
                    return;
                var store = DataStore.Open("versiontracking");
                var versions = Read(store, VersionsKey);
                var builds = Read(store, BuildsKey);
                _firstLaunchEver = versions.Count == 0 && builds.Count == 0;
                if (!versions.Contains(CurrentVersion))
                {
                    versions.Add(CurrentVersion);
                    store.Set(VersionsKey, string.Join("|", versions));
                }
                if (!builds.Contains(CurrentBuild))
                {
                    builds.Add(CurrentBuild);
                    store.Set(BuildsKey, string.Join("|", builds));
                }
                _tracked = true;
            }
        }

        private static Version EntryVersion => Assembly.GetEntryAssembly()?.GetName().Version;

        private static List<string> Read(DataStore store, string key) =>
            store.Get(key, string.Empty).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToList();
    }
}
