using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace kbdconfig
{
    static class Program
    {
        /// <summary>
        /// Texts from a Strings.txt beside the program override the built-in ones.
        /// </summary>
        [STAThread]
        static void Main()
        {
            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            Localization.LoadFile(Path.Combine(dir, "Strings.txt"));
            ActionInfo.InitActionNames();
            Application.Run(new MainForm());
        }
    }
}
