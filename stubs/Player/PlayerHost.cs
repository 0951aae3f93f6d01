// Stand-in for Unity's player (Unity engine): the process entry. It starts the player on standard input and output, or, for tests,
// starts it in a load context of its own so that every start begins as a new process does (the engine's and the program's statics
// fresh) while its files (DORREZA_DATA) and the settings stay.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

namespace Player
{
    public static class PlayerHost
    {
        public static int Main()
        {
            return Run(Console.In, Console.Out);
        }

        // Boots, then runs each line of input until it ends or the program quits; at the end of input the program is closed as
        // a user closes it (OnApplicationQuit).
        public static int Run(TextReader input, TextWriter output)
        {
            Session session = new Session(output);
            session.Boot();
            string line;
            while (!session.HasQuit && (line = input.ReadLine()) != null)
            {
                session.Execute(line);
                output.Flush();
            }
            if (!session.HasQuit)
                session.Execute("quit");
            output.Flush();
            return 0;
        }

        // A new start in a fresh load context; the function runs one command line and gives back what the player wrote for it.
        public static Func<string, string> StartFresh()
        {
            string path = typeof(PlayerHost).Assembly.Location;
            FreshContext context = new FreshContext(Path.GetDirectoryName(path));
            Type host = context.LoadFromAssemblyPath(path).GetType(typeof(PlayerHost).FullName);
            MethodInfo start = host.GetMethod(nameof(StartHere), BindingFlags.NonPublic | BindingFlags.Static);
            Func<string, string> run = (Func<string, string>)start.Invoke(null, null);
            // The context lives as long as the function: it is unloaded only once nobody can run this start any more.
            return line =>
            {
                GC.KeepAlive(context);
                return run(line);
            };
        }

        static Func<string, string> StartHere()
        {
            StringWriter output = new StringWriter();
            Session session = new Session(output);
            session.Boot();
            return line =>
            {
                session.Execute(line);
                string text = output.ToString();
                output.GetStringBuilder().Clear();
                return text;
            };
        }

        // Loads the player's own assemblies (the program, the engine stand-in, their packages) anew from the player's folder; the
        // framework's are shared.
        class FreshContext : AssemblyLoadContext
        {
            readonly string folder;

            public FreshContext(string folder) : base("player start", true)
            {
                this.folder = folder;
            }

            protected override Assembly Load(AssemblyName name)
            {
                string path = Path.Combine(folder, name.Name + ".dll");
                return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }
    }
}
