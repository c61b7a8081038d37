// Stand-in for PCLStorage: files reached by path, with real file operations. A relative path is
// taken under the data folder named by OBBEZO_DATA (default: "data" under the current directory).
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum FileAccess
    {
        Read,
        ReadAndWrite
    }

    public interface IFile
    {
        string Name { get; }

        Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default(CancellationToken));

        Task DeleteAsync(CancellationToken cancellationToken = default(CancellationToken));
    }

    public interface IFileSystem
    {
        /// <summary>The file at the path, or null when there is none.</summary>
        Task<IFile> GetFileFromPathAsync(string path, CancellationToken cancellationToken = default(CancellationToken));
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new LocalFileSystem();

        private class LocalFileSystem : IFileSystem
        {
            public Task<IFile> GetFileFromPathAsync(string path, CancellationToken cancellationToken = default(CancellationToken))
            {
                if (path == null)
                    throw new ArgumentNullException(nameof(path));
                cancellationToken.ThrowIfCancellationRequested();
                // Unlike PCLStorage, which uses the path as given, this stub resolves a relative
                // path under DataFolder; an absolute path makes Path.Combine drop the folder, so
                // such a path is still used as given.
                var fullPath = Path.Combine(DataFolder, path);
                return Task.FromResult<IFile>(File.Exists(fullPath) ? new LocalFile(fullPath) : null);
            }

            private static string DataFolder
            {
                get
                {
                    var folder = Environment.GetEnvironmentVariable("OBBEZO_DATA");
                    return Path.GetFullPath(string.IsNullOrEmpty(folder) ? Path.Combine(Directory.GetCurrentDirectory(), "data") : folder);
                }
            }
        }

        private class LocalFile : IFile
        {
            private readonly string _path;

            public LocalFile(string path)
            {
                _path = path;
            }

            public string Name => Path.GetFileName(_path);

            public Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default(CancellationToken))
            {
                cancellationToken.ThrowIfCancellationRequested();
                Stream stream = fileAccess == FileAccess.Read
                    ? new FileStream(_path, FileMode.Open, System.IO.FileAccess.Read, FileShare.Read)
                    : new FileStream(_path, FileMode.Open, System.IO.FileAccess.ReadWrite, FileShare.None);
                return Task.FromResult(stream);
            }

            public Task DeleteAsync(CancellationToken cancellationToken = default(CancellationToken))
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (!File.Exists(_path))
                    throw new FileNotFoundException("The file no longer exists.", _path);
                File.Delete(_path);
                return Task.CompletedTask;
            }
        }
    }
}
