// Stand-in for the Xam.Plugin.FilePicker package (not served here): lets the user pick a file.
// Available only when the platform supplies the choice: CrossFilePicker.PickFilePath, when set, is
// asked for a path (null means the user cancelled); unset, nothing is picked. Each call writes one
// line to the console saying what it did.
using System;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;

namespace Plugin.FilePicker
{
    public static class CrossFilePicker
    {
        public static IFilePicker Current { get; } = new FilePickerImplementation();

        /// <summary>Set by the platform to let the user pick a file; returns its path or null.</summary>
        public static Func<Task<string>> PickFilePath { get; set; }
    }

    internal class FilePickerImplementation : IFilePicker
    {
        public async Task<FileData> PickFile()
        {
            var picker = CrossFilePicker.PickFilePath;
            if (picker == null)
            {
                Console.WriteLine("[Plugin.FilePicker] no file picker: nothing picked");
                return null;
            }
            var path = await picker();
            Console.WriteLine(path == null ? "[Plugin.FilePicker] pick cancelled" : $"[Plugin.FilePicker] picked {path}");
            return path == null ? null : new FileData(path);
        }
    }
}

namespace Plugin.FilePicker.Abstractions
{
    public interface IFilePicker
    {
        Task<FileData> PickFile();
    }

    public class FileData
    {
        public FileData(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }
    }
}
