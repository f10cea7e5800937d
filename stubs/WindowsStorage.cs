// Stand-in for the UWP API Windows.Storage, compiled into DataAccessLibrary only off Windows, where
// that API does not exist. It has just the members SqliteDataAccess calls: the app-data folder is
// a real folder of the app's own, GolfComp, under the user's local application-data folder.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Windows.Storage
{
    public enum CreationCollisionOption
    {
        OpenIfExists
    }

    public sealed class ApplicationData
    {
        public static ApplicationData Current { get; } = new ApplicationData();

        public StorageFolder LocalFolder => new StorageFolder(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "GolfComp"));
    }

    public sealed class StorageFolder
    {
        internal StorageFolder(string path)
        {
            Directory.CreateDirectory(path);
            Path = path;
        }

        public string Path { get; }

        /// <summary>
        /// Creates the file when it is missing and leaves an existing one as it is (OpenIfExists).
        /// Like the real API it does so on another thread and completes after the call returns.
        /// </summary>
        public Task CreateFileAsync(string desiredName, CreationCollisionOption options)
        {
            return Task.Run(() =>
            {
                using (new FileStream(System.IO.Path.Combine(Path, desiredName), FileMode.OpenOrCreate))
                {
                }
            });
        }
    }
}
