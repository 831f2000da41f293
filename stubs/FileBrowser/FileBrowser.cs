// Stand-in for PygmyMonkey's File Browser: the device's open-file dialog. Here the answer is the next line typed
// on standard input: a path, or an empty line (or the end of input) to cancel.
using System;

namespace PygmyMonkey.FileBrowser
{
    public static class FileBrowser
    {
        /// <summary>Asks for a file and calls onDone(cancelled, path).</summary>
        public static void OpenFilePanel(string title, string startPath, string[] extensions, string buttonName, Action<bool, string> onDone)
        {
            Console.WriteLine("[" + title + "] type a file path (" + string.Join(", ", extensions ?? new string[0]) + "), or an empty line to cancel:");
            string path = Console.In.ReadLine()?.Trim();
            if (string.IsNullOrEmpty(path)) onDone?.Invoke(true, null);
            else onDone?.Invoke(false, path);
        }
    }
}
