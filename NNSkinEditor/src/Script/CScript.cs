/*
 * Compiles C# source with Roslyn into an in-memory assembly, loads it, and creates an instance of
 * its first public concrete class. Each GetControl call first resets Control, Error and Types. On
 * compile errors it puts them in Error and returns null. On success, Types maps each public type's
 * simple name to that type, ClassName names the class it created, and Content keeps the source
 * compiled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using NNSkinEditor.DataTables;

namespace NNSkinEditor.Script
{
    /// <summary>
    /// Compiles a layout's C# script against the program's assemblies and makes its first public
    /// class; Error tells why it could not.
    /// </summary>
    public class CScript : ICScript
    {
        public CScript(CScriptItem[] items)
        {
            CScriptItems = items;
        }

        public CScriptItem[] CScriptItems { get; }
        public string ClassName { get; private set; }
        public Dictionary<string, Type> Types { get; } = new Dictionary<string, Type>();
        public object Control { get; private set; }
        public string Content { get; private set; }
        public string Error { get; private set; }

        /// <summary>Builds the script given, or the layout's own scripts when it is null.</summary>
        public object GetControl(string script)
        {
            // A null script joins all the layout's stored scripts with newlines, so they compile
            // as one unit and may use each other's types.
            Content = script ?? string.Join(Environment.NewLine, CScriptItems.Select(x => x.CScript));
            Control = null;
            Error = null;
            Types.Clear();
            // Dynamic assemblies, and assemblies loaded from bytes, have no file Location, so they
            // are skipped; this includes the assemblies earlier builds loaded.
            var references = AppDomain.CurrentDomain.GetAssemblies()
                .Where(x => !x.IsDynamic && !string.IsNullOrEmpty(x.Location))
                .Select(x => MetadataReference.CreateFromFile(x.Location));
            // The unique assembly name lets every build load beside the earlier ones.
            var compilation = CSharpCompilation.Create("Skin" + Guid.NewGuid().ToString("N"),
                new[] { CSharpSyntaxTree.ParseText(Content) }, references,
                new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary));
            using (var stream = new MemoryStream())
            {
                var result = compilation.Emit(stream);
                if (!result.Success)
                {
                    Error = string.Join(Environment.NewLine, result.Diagnostics.Where(x => x.Severity == DiagnosticSeverity.Error));
                    return null;
                }
                var assembly = System.Reflection.Assembly.Load(stream.ToArray());
                foreach (var type in assembly.GetExportedTypes())
                    Types[type.Name] = type;
                var main = assembly.GetExportedTypes().FirstOrDefault(x => x.IsClass && !x.IsAbstract);
                ClassName = main?.Name;
                // CreateInstance needs a public parameterless constructor; without one it throws,
                // and Error stays null.
                Control = main == null ? null : Activator.CreateInstance(main);
            }
            return Control;
        }
    }
}
