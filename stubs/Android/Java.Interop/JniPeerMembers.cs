// Stand-in for Java.Interop.JniPeerMembers, JniType and the member groups (no JNI): each call "name.(signature)" is
// handed to the managed Java-side implementation registered for the Java class (JavaSide/, see JavaDispatch).
using System;
using System.Collections.Generic;

namespace Java.Interop
{
    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            JniPeerType = JniType.Get(jniPeerTypeName);
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods(this);
            InstanceFields = new JniInstanceFields(this);
            StaticFields = new JniStaticFields(this);
        }

        public string JniPeerTypeName { get; }
        public Type ManagedPeerType { get; }
        public JniType JniPeerType { get; }
        public JniInstanceMethods InstanceMethods { get; }
        public JniStaticMethods StaticMethods { get; }
        public JniInstanceFields InstanceFields { get; }
        public JniStaticFields StaticFields { get; }
    }

    /// <summary>A Java class by name; its handle stands for the class object.</summary>
    public sealed class JniType
    {
        static readonly Dictionary<string, JniType> all = new Dictionary<string, JniType>();

        JniType(string name) { Name = name; PeerReference = new JniObjectReference(Handles.Add(this), JniObjectReferenceType.Global); }

        public string Name { get; }
        public JniObjectReference PeerReference { get; }

        public static JniType Get(string name)
        {
            lock (all)
            {
                if (!all.TryGetValue(name, out var t)) all[name] = t = new JniType(name);
                return t;
            }
        }

        public override string ToString() => "class " + Name.Replace('/', '.');
    }

    public sealed unsafe class JniInstanceMethods
    {
        readonly JniPeerMembers members;
        internal JniInstanceMethods(JniPeerMembers members) { this.members = members; }

        /// <summary>Allocates the Java-side object of the class (running its constructor) and returns its handle.</summary>
        public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
            => new JniObjectReference(Handles.Add(JavaDispatch.Create(members.JniPeerTypeName, constructorSignature, parameters)));

        /// <summary>
        /// Does nothing in this stub, because StartCreateInstance above has already run the
        /// Java-side constructor. In Java.Interop the constructor can be run here instead, after
        /// StartCreateInstance has only allocated the object.
        /// </summary>
        public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) { }

        object Call(string member, IJavaPeerable self, JniArgumentValue* a)
            => JavaDispatch.Invoke(members.JniPeerTypeName, Handles.Resolve(self.PeerReference.Handle), member, a);

        public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Call(encodedMember, self, parameters);
        public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (bool)Call(encodedMember, self, parameters);
        public int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (int)Call(encodedMember, self, parameters);
        public int InvokeAbstractInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (int)Call(encodedMember, self, parameters);
        public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            => new JniObjectReference(Handles.ToLocal(Call(encodedMember, self, parameters)));
        public JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
            => InvokeVirtualObjectMethod(encodedMember, self, parameters);
    }

    public sealed unsafe class JniStaticMethods
    {
        readonly JniPeerMembers members;
        internal JniStaticMethods(JniPeerMembers members) { this.members = members; }

        object Call(string member, JniArgumentValue* a) => JavaDispatch.Invoke(members.JniPeerTypeName, null, member, a);

        public void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) => Call(encodedMember, parameters);
        public bool InvokeBooleanMethod(string encodedMember, JniArgumentValue* parameters) => (bool)Call(encodedMember, parameters);
        public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters)
            => new JniObjectReference(Handles.ToLocal(Call(encodedMember, parameters)));
    }

    public sealed class JniInstanceFields
    {
        readonly JniPeerMembers members;
        internal JniInstanceFields(JniPeerMembers members) { this.members = members; }

        public JniObjectReference GetObjectValue(string encodedMember, IJavaPeerable self)
            => new JniObjectReference(Handles.ToLocal(JavaDispatch.GetField(members.JniPeerTypeName, Handles.Resolve(self.PeerReference.Handle), encodedMember)));

        public void SetValue(string encodedMember, IJavaPeerable self, JniObjectReference value)
            => JavaDispatch.SetField(members.JniPeerTypeName, Handles.Resolve(self.PeerReference.Handle), encodedMember, Handles.Resolve(value.Handle));
    }

    public sealed class JniStaticFields
    {
        readonly JniPeerMembers members;
        internal JniStaticFields(JniPeerMembers members) { this.members = members; }

        public JniObjectReference GetObjectValue(string encodedMember)
            => new JniObjectReference(Handles.ToLocal(JavaDispatch.GetField(members.JniPeerTypeName, null, encodedMember)));
    }
}
