// Stand-in for Java.Interop.TypeManager (Xamarin.Android): maps Java class names to managed binding types.
// Packages registered by bindings are asked first, then [Register] names of the loaded assemblies.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Java.Interop
{
    public static class TypeManager
    {
        static readonly Dictionary<string, Converter<string, Type>> packages = new Dictionary<string, Converter<string, Type>>();
        static readonly Dictionary<string, Type> found = new Dictionary<string, Type>();

        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookups)
        {
            lock (TypeManager.packages)
                for (int i = 0; i < packages.Length; i++) TypeManager.packages[packages[i]] = lookups[i];
        }

        /// <summary>The managed type name of a Java class in a list of "java/Name:Managed.Name" lines (nested types with '/').</summary>
        public static string LookupTypeMapping(string[] mappings, string javaType)
        {
            string prefix = javaType + ":";
            var line = mappings.FirstOrDefault(m => m.StartsWith(prefix, StringComparison.Ordinal));
            return line?.Substring(prefix.Length).Replace('/', '+');
        }

        /// <summary>The managed binding type of a Java class name, or null.</summary>
        public static Type GetJavaToManagedType(string javaClass)
        {
            int slash = javaClass.LastIndexOf('/');
            Converter<string, Type> lookup = null;
            lock (packages)
                if (slash > 0) packages.TryGetValue(javaClass.Substring(0, slash), out lookup);
            var t = lookup?.Invoke(javaClass);
            if (t != null) return t;
            lock (found) if (found.TryGetValue(javaClass, out t)) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                t = types.FirstOrDefault(x => !x.IsInterface && !x.Name.EndsWith("Invoker") && x.GetCustomAttribute<RegisterAttribute>(false)?.Name == javaClass);
                if (t != null) { lock (found) found[javaClass] = t; return t; }
            }
            return null;
        }

        /// <summary>The type to wrap a Java-side value in when asked for 'wanted': its Java class's binding, else wanted
        /// itself, or its Invoker when wanted is an interface or abstract.</summary>
        internal static Type WrapperType(object target, Type wanted)
        {
            var javaClass = target?.GetType().GetCustomAttributes<JavaClassAttribute>().FirstOrDefault()?.Name
                ?? (target is JniType ? "java/lang/Class" : target is string ? "java/lang/String" : null);
            var bound = javaClass == null ? null : GetJavaToManagedType(javaClass);
            if (bound != null && wanted.IsAssignableFrom(bound) && !bound.IsAbstract) return bound;
            if (!wanted.IsInterface && !wanted.IsAbstract) return wanted;
            var invoker = wanted.Assembly.GetType(wanted.FullName + "Invoker");
            return invoker != null && wanted.IsAssignableFrom(invoker) ? invoker : null;
        }
    }
}
