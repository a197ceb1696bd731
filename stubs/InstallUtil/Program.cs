// Stand-in for the .NET Framework's InstallUtil.exe, the host of installer classes on Windows.
// Mono's installutil passes no arguments to an installer, so this one does that part:
//   mono InstallUtil.exe [/u] [/name=value ...] <assembly>
// It creates each public Installer type of the assembly marked RunInstaller(true), hands it the
// /name=value pairs as given in Context.Parameters, and calls Install then Commit (Rollback when
// Install throws), or Uninstall with /u. The installer's folder serves its dependencies.
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Reflection;

namespace InstallUtil
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Usage: InstallUtil.exe [/u] [/name=value ...] <assembly>");
                return 1;
            }
            // The assembly is the last argument; an absolute path there starts with '/' too.
            string assemblyPath = args[args.Length - 1];
            bool uninstall = false;
            InstallContext context = new InstallContext();
            for (int i = 0; i < args.Length - 1; i++)
            {
                string arg = args[i];
                if (arg.Equals("/u", StringComparison.OrdinalIgnoreCase) || arg.Equals("/uninstall", StringComparison.OrdinalIgnoreCase))
                {
                    uninstall = true;
                }
                else
                {
                    int separator = arg.IndexOf('=');
                    string name = separator < 0 ? arg.Substring(1) : arg.Substring(1, separator - 1);
                    context.Parameters[name] = separator < 0 ? string.Empty : arg.Substring(separator + 1);
                }
            }

            // Assemblies that the installer names only by string, such as a resource reader, are
            // resolved from the installer's folder as well.
            string folder = Path.GetDirectoryName(Path.GetFullPath(assemblyPath));
            AppDomain.CurrentDomain.AssemblyResolve += delegate(object sender, ResolveEventArgs e)
            {
                string file = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };

            foreach (Type type in Assembly.LoadFrom(assemblyPath).GetExportedTypes())
            {
                RunInstallerAttribute runInstaller = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
                if (type.IsAbstract || !typeof(Installer).IsAssignableFrom(type) || runInstaller == null || !runInstaller.RunInstaller)
                {
                    continue;
                }
                Installer installer = (Installer)Activator.CreateInstance(type);
                installer.Context = context;
                IDictionary state = new Hashtable();
                if (uninstall)
                {
                    installer.Uninstall(state);
                    Console.WriteLine("{0}: the Uninstall phase completed.", type.FullName);
                    continue;
                }
                try
                {
                    installer.Install(state);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("{0}: the Install phase failed: {1}", type.FullName, ex.Message);
                    installer.Rollback(state);
                    Console.WriteLine("{0}: the Rollback phase completed.", type.FullName);
                    return 1;
                }
                installer.Commit(state);
                Console.WriteLine("{0}: the Install and Commit phases completed.", type.FullName);
            }
            return 0;
        }
    }
}
