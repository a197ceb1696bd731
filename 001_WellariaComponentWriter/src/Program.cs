/*
 * Console entry point that runs the same generation from three positional arguments: the source
 * folder, the output file and the upgrade file. With no arguments or a single help switch it
 * prints usage. Any count other than three prints an error followed by usage. Otherwise the
 * arguments go into a ComponentWriterConfig and ComponentWriter.Write runs, and any exception is
 * printed with the usage text and sets exit code 1.
 */
using System;
using System.Text;

namespace Wellaria.ComponentWriter
{
    class Program
    {
        public static void Main(string[] args)
        {
            // With no arguments the tool only shows help and exits with code 0.
            if (args.Length == 0)
            {
                DisplayHelp();
                return;
            }
            else if (args.Length == 1)
            {
                // The switches match exactly, so a single argument such as HELP or /help falls
                // through to the count error below.
                if (args[0] == "/?" || args[0] == "?" || args[0] == "-?" || args[0] == "help")
                {
                    DisplayHelp();
                    return;
                }
            }

            // Exactly three arguments are needed, and the upgrade step is left out by giving -skip
            // as the third. This path leaves the exit code at 0.
            if (args.Length != 3)
            {
                Console.WriteLine(string.Format("Error: Invalid no of arguments given."));
                DisplayHelp();
                return;
            }

            try
            {
                ComponentWriterConfig config = new ComponentWriterConfig();
                config.SourceDirectory = args[0];
                config.OutputFile = args[1];
                config.UgradeFile = args[2];

                ComponentWriter compWriter = new ComponentWriter();
                if (compWriter.Write(config))
                {
                    Console.WriteLine("Files written successfully.");
                }
                else
                {
                    Console.WriteLine("Error: Could not write file. ComponentWriter Failed.");
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing source folder or malformed upgrade XML, lands
                // here, and only this path sets a non-zero exit code.
                Console.WriteLine(string.Format("Error: Improper arguments given. {0}", ex.Message));
                DisplayHelp();
                Environment.ExitCode = 1;
            }
        }

        /// <summary>
        /// Builds the usage text in one StringBuilder and prints it in a single write. The examples
        /// show both the upgrade form and the -skip form.
        /// </summary>
        private static void DisplayHelp()
        {
            StringBuilder helpMessage = new StringBuilder();
            helpMessage.AppendLine(Environment.NewLine + "-- HELP --");
            helpMessage.AppendLine(Environment.NewLine + "Description: Writes the files list from the given source directory in WIX format and upgrades the version number.");
            
            helpMessage.AppendLine(Environment.NewLine + "Switches: '?', '/?', '-?', 'help' diplays this help.");
            helpMessage.AppendLine("\t '-skip' skips updating the upgrade code.");

            helpMessage.AppendLine(Environment.NewLine + "Usage: \n ComponentWriter.exe [SourceDirectory] [OutputFile] [UgradeFile]");
            helpMessage.AppendLine("[SourceDirectory]: (Mandatory) The complete physical path of the directory where source files are stored.");
            helpMessage.AppendLine("                   The source files are those files which will be used for deployment.");
            helpMessage.AppendLine("[OutputFile]: (Mandatory) The wix file which lists out the directory structure, the files to be deployed and the feature element.");
            helpMessage.AppendLine("[UgradeFile]: (Optional) The wix file which has the upgrade element.");
            helpMessage.AppendLine("\t      To skip using upgrade, instead of the file name, provide '-skip' as the argument.");

            helpMessage.AppendLine(Environment.NewLine + "Example:");
            helpMessage.AppendLine("Write component file and upgrade the version: ");
            helpMessage.AppendLine("    Wellaria.ComponentWriter.exe c:\\Project\\Source c:\\Project\\WixSetup\\Component.wxs c:\\Project\\WixSetup\\WixMain.wxs");

            helpMessage.AppendLine("Write component file and do not upgrade the version: ");
            helpMessage.AppendLine("    Wellaria.ComponentWriter.exe c:\\Project\\Source c:\\Project\\WixSetup\\Component.wxs -skip");

            helpMessage.AppendLine(Environment.NewLine + "Note: [UgradeFile] updates only first 3 parts, the 4th part is always 0 in the 4 part versioning.");
            Console.WriteLine(helpMessage.ToString());
        }
    }
}
