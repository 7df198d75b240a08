using Microsoft.Win32;
using System.IO;

namespace DatabaseInterface
{
    public static class NNDialog
    {
        /// <summary>
        /// Asks for a SQL Server Compact file, starting at the one given; returns that file when
        /// the user cancels.
        /// </summary>
        public static string SQLCompactFile(string initialFile)
        {
            var dialog = new OpenFileDialog
            {
                Filter = "SQL Server Compact (*.sdf)|*.sdf|All files (*.*)|*.*",
                CheckFileExists = false,
                FileName = Path.GetFileName(initialFile ?? string.Empty),
            };
            var folder = Path.GetDirectoryName(initialFile ?? string.Empty);
            if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
                dialog.InitialDirectory = folder;

            return dialog.ShowDialog() == true ? dialog.FileName : initialFile;
        }
    }
}
