/*
 * Compiles C# or VB source text into an in-memory assembly, or wraps an assembly that is already
 * loaded. It then finds and instantiates that assembly's exported classes, by type name or by
 * attribute. Every lookup uses the wrapped assembly when one was given, and the compiled one
 * otherwise. Dispose releases only the code provider; a loaded assembly stays loaded in the
 * process.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using Microsoft.VisualBasic;

namespace SyvaBex.Common.Scripting
{
    public class ScriptRuntime : IDisposable
    {
        private CodeDomProvider codeDom = null;
        private CompilerParameters cp = null;
        private CompilerResults cr = null;
        private Assembly otherAssembly = null;

        private CodeDomProvider CreateProvider(ScriptType type)
        {
            switch(type)
            {
                case ScriptType.CSharp:
                    return new CSharpCodeProvider();
                case ScriptType.VB:
                    return new VBCodeProvider();
                default:
                    throw new ArgumentOutOfRangeException("type");
            }
        }

        /// <summary>
        /// Collects exported classes that carry an attribute of exactly type T. Subclasses of T do
        /// not count, and inherited attributes are skipped because GetCustomAttributes is called
        /// with false. A comparer sorts the result; without one, it follows GetExportedTypes order.
        /// </summary>
        public Type[] GetTypesOfAttribute<T>(Comparison<Type> comparer) where T : Attribute
        {
            Assembly assembly = null;
            if(otherAssembly != null)
                assembly = otherAssembly;
            else
                assembly = cr.CompiledAssembly;
            List<Type> list = new List<Type>();
            foreach (Type type in assembly.GetExportedTypes())
            {
                if (type.IsClass)
                {
                    foreach (Attribute attribute in type.GetCustomAttributes(false))
                    {
                        if (attribute.GetType() == typeof(T))
                        {
                            list.Add(type);
                        }
                    }
                }
            }
            if(comparer != null)
            {
                list.Sort(comparer);
            }
            return list.ToArray();
        }
        public T CreateInstance<T>() where T : class
        {
            // Looks up T's own full name in the script assembly, so only a type of exactly that
            // name defined there is found.
            return CreateInstance<T>(typeof(T).FullName);
        }
        public T CreateInstance<T>(string typeName) where T : class
        {
            Assembly assembly = null;
            if (otherAssembly != null)
                assembly = otherAssembly;
            else
                assembly = cr.CompiledAssembly;
            // Assembly.CreateInstance uses the public parameterless constructor and returns null
            // when the name is not found. The as cast also yields null when the object is not a T.
            return assembly.CreateInstance(typeName) as T;
        }

        /// <summary>
        /// Instantiates the first exported class, in GetExportedTypes order, whose attribute of
        /// exact type A equals other, or any class with A when other is null. Attribute.Equals
        /// compares the attributes' field values. Returns null when nothing matches.
        /// </summary>
        public I CreateInstance<A, I>(Attribute other) where A : Attribute where I : class
        {
            Assembly assembly = null;
            if (otherAssembly != null)
                assembly = otherAssembly;
            else
                assembly = cr.CompiledAssembly;
            foreach (Type type in assembly.GetExportedTypes())
            {
                if (type.IsClass)
                {
                    foreach (Attribute attribute in type.GetCustomAttributes(false))
                    {
                        if (attribute.GetType() == typeof(A))
                        {
                            if (other == null || other.Equals(attribute))
                            {
                                return CreateInstance<I>(type.FullName);
                            }
                        }
                    }
                }
            }
            return  null;
        }
        public I CreateInstance<A, I>() where A : Attribute where I : class
        {
            return CreateInstance<A, I>(null);
        }

        
        public ScriptRuntime(ScriptType type, string[] sources, string[] references, string[] resources)
        {
            this.codeDom = CreateProvider(type);
            cp = new CompilerParameters();
            if (resources != null && resources.Length > 0)
                cp.EmbeddedResources.AddRange(resources);
            if(references != null && references.Length > 0)
                cp.ReferencedAssemblies.AddRange(references);
            // The compiled assembly is loaded into memory and reached through CompiledAssembly; it
            // receives the entry assembly's evidence.
            cp.GenerateInMemory = true;
            cp.Evidence = Assembly.GetEntryAssembly().Evidence;
            this.cr = this.codeDom.CompileAssemblyFromSource(cp, sources);

            // Any compiler error aborts construction, warnings do not; only the first error's text
            // is reported.
            if(cr == null || cr.Errors.HasErrors)
                foreach (CompilerError error in cr.Errors)
                    if (!error.IsWarning)
                        throw new Exception(error.ErrorText);
        }
        /// <summary>
        /// No compilation happens here, and every lookup uses the given assembly.
        /// </summary>
        public ScriptRuntime(Assembly otherAssembly)
        {
            this.otherAssembly = otherAssembly;
        }
        #region IDisposable Members

        public void Dispose()
        {
            try
            {
                if(codeDom!= null)
                    codeDom.Dispose();
                codeDom = null;
            }
            catch
            {
            }
        }

        #endregion
    }

    
}
