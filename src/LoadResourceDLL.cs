using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.IO;

namespace SydeNex
{
    /// <summary>
    /// Serves assemblies embedded as ".dll" manifest resources when normal probing fails.
    /// </summary>
    class LoadResourceDLL
    {
        /// <summary>
        /// Keyed by full assembly name. After an assembly is handed out once, its entry becomes
        /// null, so a second request for the same name is left to the runtime.
        /// </summary>
        private static Dictionary<string, Assembly> Dlls = new Dictionary<string, Assembly>();
        private static Dictionary<string, object> Assemblies = new Dictionary<string, object>();
        static Assembly AssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly assem;
            string DllName = new AssemblyName(args.Name).FullName;
            if (Dlls.TryGetValue(DllName, out assem))
            {
                if (assem != null)
                {
                    //only Load one time
                    Dlls[DllName] = null;
                    return assem;
                }
            }
            // Not ours (a satellite, another handler's, or one handed out already): null lets the
            // runtime go on resolving it.
            return null;
        }
        public static void RegistDLL()
        {
            // Frame 1 is the caller of RegistDLL, so the resources read are those of the calling
            // assembly; each caller registers only once.
            var ThisAssembly = new StackTrace(0).GetFrame(1).GetMethod().Module.Assembly;
            if (Assemblies.ContainsKey(ThisAssembly.FullName))
            {
                return;
            }
            else
            {
                Assemblies.Add(ThisAssembly.FullName, null);
            }
            // The handler is attached once per calling assembly, so several callers add several
            // handlers.
            AppDomain.CurrentDomain.AssemblyResolve += AssemblyResolve;
            string[] ResourceNames = ThisAssembly.GetManifestResourceNames();
            foreach (string Name in ResourceNames)
            {
                if (Name.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        using (Stream s = ThisAssembly.GetManifestResourceStream(Name))
                        {
                            byte[] data = new byte[s.Length];
                            s.Read(data, 0, (int)s.Length);
                            // Loading from a byte array gives an assembly with no file location.
                            // Resources that fail to read or load are skipped silently, and when two
                            // resources share a full name the first one loaded wins.
                            var AssemblyDLL = Assembly.Load(data);
                            if (Dlls.ContainsKey(AssemblyDLL.FullName))
                                continue;
                            Dlls[AssemblyDLL.FullName] = AssemblyDLL;
                        }
                    }
                    catch { }
                }
            }
        }
    }
}
