using System;
using System.IO;

namespace NationalInstruments.PinMapFramework.Editor
{
    /// <summary>
    /// Starts the editor on the pin map file named by the first argument, or on a new pin map without one.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string path = args.Length > 0 ? args[0] : null;
            PinMapEditor.ShowPinMapEditor(path, path == null ? null : Path.GetFullPath(path), null);
        }
    }
}
