// Part of the runtime stand-in (no JNI): finds the managed Java-side implementation of a Java class ([JavaClass] types
// in JavaSide/) and runs its members by Java name; arguments are read from JniArgumentValue by the call's signature.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Java.Interop
{
    /// <summary>Marks the Java-side implementation of a Java class (a JNI name such as "com/tornerio/io/BTPrinting").</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    internal sealed class JavaClassAttribute : Attribute
    {
        public JavaClassAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    internal static unsafe class JavaDispatch
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic;
        static Dictionary<string, Type> classes;

        public static Type Find(string javaClass)
        {
            if (classes == null)
                classes = typeof(JavaDispatch).Assembly.GetTypes()
                    .SelectMany(t => t.GetCustomAttributes<JavaClassAttribute>().Select(a => (a.Name, t)))
                    .ToDictionary(p => p.Name, p => p.t);
            if (!classes.TryGetValue(javaClass, out var type)) return null;
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);  // static fields (enum constants) first
            return type;
        }

        /// <summary>Type codes of a JNI signature's parameters ('[' for arrays, 'L' for objects) and of its result.</summary>
        public static (char[] args, char ret) Parse(string sig)
        {
            var list = new List<char>();
            int i = sig.IndexOf('(') + 1;
            while (sig[i] != ')') list.Add(Next(sig, ref i));
            i++;
            return (list.ToArray(), Next(sig, ref i));
        }

        static char Next(string sig, ref int i)
        {
            char c = sig[i];
            if (c == '[') { while (sig[i] == '[') i++; Next(sig, ref i); return '['; }
            if (c == 'L') { i = sig.IndexOf(';', i) + 1; return 'L'; }
            i++;
            return c;
        }

        static object[] Read(char[] codes, JniArgumentValue* a)
        {
            var values = new object[codes.Length];
            for (int i = 0; i < codes.Length; i++) values[i] = a[i].Read(codes[i]);
            return values;
        }

        static bool Fits(ParameterInfo[] ps, object[] values)
            => ps.Length == values.Length && ps.Zip(values, (p, v) => v == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(v)).All(ok => ok);

        public static object Create(string javaClass, string ctorSig, JniArgumentValue* a)
        {
            var type = Find(javaClass);
            if (type == null || type.IsAbstract) return null;  // no Java-side state (or a managed subclass of an abstract class): the peer is the object
            var values = Read(Parse(ctorSig).args, a);
            var ctor = type.GetConstructors(BindingFlags.Instance | Any).FirstOrDefault(c => Fits(c.GetParameters(), values))
                ?? throw new MissingMethodException(javaClass + ".<init>" + ctorSig + " has no Java-side implementation");
            return Run(() => ctor.Invoke(values));
        }

        /// <summary>Runs "name.(sig)" on target (null: a static method of javaClass) and returns its managed result.</summary>
        public static object Invoke(string javaClass, object target, string member, JniArgumentValue* a)
        {
            int dot = member.IndexOf(".(", StringComparison.Ordinal);
            string name = member.Substring(0, dot);
            var values = Read(Parse(member.Substring(dot + 1)).args, a);
            var type = target?.GetType() ?? Find(javaClass)
                ?? throw new MissingMethodException(javaClass + " has no Java-side implementation");
            var method = type.GetMethods((target == null ? BindingFlags.Static : BindingFlags.Instance) | Any | BindingFlags.FlattenHierarchy)
                .FirstOrDefault(m => m.Name == name && Fits(m.GetParameters(), values))
                ?? throw new MissingMethodException(javaClass + "." + member + " has no Java-side implementation in " + type.Name);
            return Run(() => method.Invoke(target, values));
        }

        static MemberInfo Field(string javaClass, object target, string encoded)
        {
            string name = encoded.Substring(0, encoded.IndexOf('.'));
            var type = target?.GetType() ?? Find(javaClass);
            var flags = (target == null ? BindingFlags.Static : BindingFlags.Instance) | Any | BindingFlags.FlattenHierarchy;
            return (MemberInfo)type?.GetField(name, flags) ?? type?.GetProperty(name, flags)
                ?? throw new MissingFieldException(javaClass + "." + encoded + " has no Java-side implementation");
        }

        public static object GetField(string javaClass, object target, string encoded)
            => Field(javaClass, target, encoded) is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)Field(javaClass, target, encoded)).GetValue(target);

        public static void SetField(string javaClass, object target, string encoded, object value)
        {
            var m = Field(javaClass, target, encoded);
            if (m is FieldInfo f) f.SetValue(target, value); else ((PropertyInfo)m).SetValue(target, value);
        }

        /// <summary>Java calling a managed peer (a callback interface): the member registered with this Java name and signature.</summary>
        public static object CallPeer(object peer, string name, string sig, params object[] args)
        {
            var method = peer.GetType().GetInterfaces().SelectMany(i => i.GetMethods()).Concat(peer.GetType().GetMethods())
                .FirstOrDefault(m => m.GetCustomAttribute<Android.Runtime.RegisterAttribute>() is var r && r != null && r.Name == name && r.Signature == sig)
                ?? throw new MissingMethodException(peer.GetType().FullName + " does not implement " + name + sig);
            return Run(() => method.Invoke(peer, args));
        }

        static object Run(Func<object> call)
        {
            try { return call(); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
