/*
 * Loads referenced assemblies that are packed inside this assembly as deflate-compressed manifest
 * resources, through the AppDomain.AssemblyResolve handler that Attach installs. ResolveAssembly
 * first returns null for names already known to be missing. It then reuses any loaded assembly
 * with the same simple name and culture. Otherwise it maps the lower-cased name to a resource,
 * inflates it, and loads it together with its symbols when a symbol resource exists. Names that
 * fail go into a lock-guarded negative cache that all threads share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading;

namespace Costura
{
    static class AssemblyLoader
    {
        /// <summary>
        /// Guards only nullCache. The two resource maps are filled once in the static constructor
        /// and only read after that.
        /// </summary>
        static object nullCacheLock = new object();
        static Dictionary<string, bool> nullCache = new Dictionary<string, bool>();
        /// <summary>
        /// Keys are lower-case simple names, as built by GetAssemblyResourceName. Values are
        /// manifest resource names. crc32.net has no symbol entry, so it loads without symbols.
        /// </summary>
        static Dictionary<string, string> assemblyNames = new Dictionary<string, string>();
        static Dictionary<string, string> symbolNames = new Dictionary<string, string>();

        static AssemblyLoader()
        {
            assemblyNames.Add("costura", "costura.costura.dll.compressed");
            symbolNames.Add("costura", "costura.costura.pdb.compressed");

            assemblyNames.Add("crc32.net", "costura.crc32.net.dll.compressed");

            assemblyNames.Add("rjcp.serialportstream", "costura.rjcp.serialportstream.dll.compressed");
            symbolNames.Add("rjcp.serialportstream", "costura.rjcp.serialportstream.pdb.compressed");
        }

        /// <summary>
        /// A null culture maps to "", so it compares equal to a neutral culture, whose Name is also
        /// "".
        /// </summary>
        static string CultureToString(System.Globalization.CultureInfo culture)
        {
            if (culture == null)
            {
                return "";
            }
            return culture.Name;
        }

        static Assembly ReadExistingAssembly(AssemblyName name)
        {
            var currentDomain = AppDomain.CurrentDomain;

            var loadedAssemblies = currentDomain.GetAssemblies();

            foreach (var loadedAssembly in loadedAssemblies)
            {
                var referencedAssemblyName = loadedAssembly.GetName();

                // Version and public key token are not compared. The first loaded assembly with a
                // matching name and culture is returned whatever its version.
                var hasSameName = string.Equals(referencedAssemblyName.Name, name.Name, StringComparison.InvariantCultureIgnoreCase);
                var hasSameCulture = string.Equals(CultureToString(referencedAssemblyName.CultureInfo), CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase);

                if (hasSameName && hasSameCulture)
                {
                    return loadedAssembly;
                }
            }

            return null;
        }

        static string GetAssemblyResourceName(AssemblyName requestedAssemblyName)
        {
            var resourceName = requestedAssemblyName.Name.ToLowerInvariant();
            // For example, "RJCP.SerialPortStream" with a neutral culture gives
            // "rjcp.serialportstream". With culture "fr" it gives "fr.rjcp.serialportstream",
            // which has no map entry and so resolves to null.
            if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                resourceName = (CultureToString(requestedAssemblyName.CultureInfo) + "." + requestedAssemblyName.Name).ToLowerInvariant();
            }

            return resourceName;
        }

        static void CopyTo(Stream source, Stream destination)
        {
            // Copies in 81920-byte chunks until Read returns 0.
            var buffer = new byte[81920];
            int read;

            while ((read = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, read);
            }
        }

        static Stream LoadStream(string fullName)
        {
            var executingAssembly = Assembly.GetExecutingAssembly();

            // Only names ending in ".compressed" are inflated. Every entry registered in the
            // static constructor ends that way.
            if(fullName.EndsWith(".compressed"))
            {
                using (var arrStream = executingAssembly.GetManifestResourceStream(fullName))
                using (var deflateStream = new DeflateStream(arrStream, CompressionMode.Decompress))
                {
                    // The inflated bytes are copied into memory so the returned stream outlives
                    // the disposed resource and deflate streams. This also gives ReadStream a
                    // known Length.
                    var memStream = new MemoryStream();
                    CopyTo(deflateStream, memStream);

                    // The stream is rewound so the caller reads from the first inflated byte
                    // rather than from the end.
                    memStream.Position = 0;
                    return memStream;
                }
            }

            return executingAssembly.GetManifestResourceStream(fullName);
        }

        static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            string resourceName;

            // Returns null when the name is not in the map, which ReadFromEmbeddedResources treats
            // as "not embedded".
            if(resourceNames.TryGetValue(name, out resourceName))
            {
                return LoadStream(resourceName);
            }

            return null;
        }

        static byte[] ReadStream(Stream stream)
        {
            // The buffer is sized from Length, which the MemoryStream from LoadStream supplies,
            // and filled with a single Read call.
            var buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);

            return buffer;
        }

        static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            var resourceName = GetAssemblyResourceName(requestedAssemblyName);

            byte[] assemblyData;
            using (var stream = LoadStream(assemblyNames, resourceName))
            {
                if(stream == null)
                {
                    return null;
                }
                assemblyData = ReadStream(stream);
            }
            // Symbols are optional. Without a symbol resource, the assembly bytes are loaded on
            // their own.
            using (var stream = LoadStream(symbolNames, resourceName))
            {
                if (stream != null)
                {
                    var symbolData = ReadStream(stream);
                    return Assembly.Load(assemblyData, symbolData);
                }
            }
            return Assembly.Load(assemblyData);
        
        }

        public static Assembly ResolveAssembly(object sender, ResolveEventArgs e)
        {
            var unresolvedAssemblyName = e.Name;
            var requestedAssemblyName = new AssemblyName(unresolvedAssemblyName);

            lock (nullCacheLock)
            {
                // The key is the full requested name string. A repeat request returns null at
                // once, even for a retargetable assembly that the first miss passed on to
                // Assembly.Load.
                if (nullCache.ContainsKey(unresolvedAssemblyName))
                {
                    return null;
                }
            }


            var existingAssembly = ReadExistingAssembly(requestedAssemblyName);

            if(existingAssembly != null)
            {
                return existingAssembly;
            }
            
            var assembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, requestedAssemblyName);

            if(assembly == null)
            {
                lock (nullCacheLock)
                {
                    // Recorded before the retargetable fallback. Only the first miss for a name
                    // reaches that fallback.
                    nullCache[unresolvedAssemblyName] = true;
                }

                // Retargetable assemblies are handed back to the regular loader.
                if ((requestedAssemblyName.Flags & AssemblyNameFlags.Retargetable) != 0)
                {
                    assembly = Assembly.Load(requestedAssemblyName);
                }
            }

            return assembly;
        }

        /// <summary>
        /// 0 until the first Attach call, then 1 from then on.
        /// </summary>
        static int isAttached;


        public static void Attach(bool subscribe)
        {
            // Interlocked.Exchange sets the flag and returns the old value atomically, so only the
            // first call goes on. A first call with subscribe false uses up that chance, and later
            // calls with true do not subscribe.
            if (Interlocked.Exchange(ref isAttached, 1) == 1)
            {
                return;
            }

            if (subscribe)
            {
                var currentDomain = AppDomain.CurrentDomain;
                currentDomain.AssemblyResolve += ResolveAssembly;
            }
        }
    }
}
