/*
 * Parses the command-line words, picks a data file and starts one of two windows: the database
 * editor when -setup is given, otherwise the main application. Words are matched
 * case-insensitively. A help word shows a message box and exits before any window opens, and every
 * other word is taken as the data file name. With no file name, the default file is used only if
 * it exists; otherwise the chosen window is built with no file.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;

namespace Com.Sellato.Apps.CanICarry
{
    /// <summary>
    /// Summary description for Startup.
    /// </summary>
    public class Startup
    {
        public const string DEFAULT_DATA_FILENAME = "CicCcwDb.xml";

        [STAThread]
        private static void Main(params string[] parms)
        {
            bool setup = false;
            string filename = null;
            // Help is checked word by word, so "x.xml -help" still exits with only the help box.
            // If several non-option words are given, the last one becomes the file name.
            foreach(string parm in parms)
            {
                if (parm.ToUpper() == "HELP" || parm.ToUpper() == "-HELP" || parm.ToUpper() == "--HELP" || parm.ToUpper() == "-?" || parm.ToUpper() == "?")
                {
                    StringBuilder textBuilder = new StringBuilder();
                    textBuilder.AppendFormat("Example: \"CanICarry.exe {0}\" will bring up the main application, using the specified data file.\n", DEFAULT_DATA_FILENAME);
                    textBuilder.AppendFormat("Options: \n");
                    textBuilder.AppendFormat(" -help : this screen\n");
                    textBuilder.AppendFormat(" -setup : Brings up the Can I Carry CCW Database Editor\n");
                    textBuilder.AppendFormat(" [filename] : specifies a state CCW Database file to use, defaults to \"{0}\"\n", DEFAULT_DATA_FILENAME);
                    MessageBox.Show(textBuilder.ToString(), "Can I Carry help");
                    return;
                }
                else if (parm.ToUpper() == "-SETUP")
                {
	                setup = true;
                }
                else
                {
                    filename = parm;
                }
            }            

            #region determine data file to use

            if (filename == null)
            {
                // A relative FileInfo resolves against the current working directory, not the
                // executable's folder. A file found there is passed on as its full path.
                FileInfo fi = new FileInfo(DEFAULT_DATA_FILENAME);
                if (fi.Exists)
                {
                    filename = fi.FullName;
                }
            }
            #endregion

            if (setup)
            {
                if (filename == null)
                {
                    Application.Run(new CCWDBEditor());
                }
                else
                {
                    Application.Run(new CCWDBEditor(filename));
                }
            }
            else
            {
                if (filename == null)
                {
                    Application.Run(new CanICarryApp());
                }
                else
                {
                    Application.Run(new CanICarryApp(filename));
                }
            }
        }
    }
}
