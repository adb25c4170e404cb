// Stand-in for Android.App.Application / Android.Content.Context: the app's process and its data folder.
using System;
using System.IO;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        /// <summary>Where the device keeps the app's data (preferences, caches, contacts): ZENREVIK_DATA_DIR, else ./data.</summary>
        public static string DataDirectory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("ZENREVIK_DATA_DIR");
                dir = string.IsNullOrEmpty(dir) ? Path.Combine(AppContext.BaseDirectory, "data") : dir;
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public virtual Context ApplicationContext => Android.App.Application.Context;
    }
}

namespace Android.App
{
    public class Application : Android.Content.Context
    {
        private static Android.Content.Context _context;

        public static Android.Content.Context Context
        {
            get => _context ?? (_context = new Application());
            set => _context = value;
        }
    }
}
