// Stand-in for the terminal's updater, SmxUpdateService.exe, which the update host ships zipped and
// the terminal starts on close as "SmxUpdateService.exe -update3 <update url> <program folder> <language id>".
// It installs nothing and leaves the program alone: it appends one line naming itself and its
// arguments to SmxUpdateService.log in its working folder, prints the same line and exits.
using System;
using System.IO;

namespace SmxUpdateService
{
    public static class Updater
    {
        public static int Main(string[] args)
        {
            var line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " SmxUpdateService stand-in started (nothing installed): " + string.Join(" ", args);
            File.AppendAllText(Path.Combine(Environment.CurrentDirectory, "SmxUpdateService.log"), line + Environment.NewLine);
            Console.WriteLine(line);
            return 0;
        }
    }
}
