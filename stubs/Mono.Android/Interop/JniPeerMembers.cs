// Stand-in for Java.Interop's peer-member plumbing (JniPeerMembers, JniType, JniObjectReference,
// JniArgumentValue, IJavaPeerable) that generated bindings call; calls go to the stand-in Java side.
using System;
using System.Runtime.InteropServices;
using Android.Runtime;

namespace Java.Interop
{
    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; }

        public bool IsValid => Handle != IntPtr.Zero;
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct JniArgumentValue
    {
        [FieldOffset(0)] internal bool z;
        [FieldOffset(0)] internal sbyte b;
        [FieldOffset(0)] internal char c;
        [FieldOffset(0)] internal short s;
        [FieldOffset(0)] internal int i;
        [FieldOffset(0)] internal long j;
        [FieldOffset(0)] internal float f;
        [FieldOffset(0)] internal double d;
        [FieldOffset(0)] internal IntPtr l;

        public JniArgumentValue(bool value) : this() { z = value; }
        public JniArgumentValue(sbyte value) : this() { b = value; }
        public JniArgumentValue(char value) : this() { c = value; }
        public JniArgumentValue(short value) : this() { s = value; }
        public JniArgumentValue(int value) : this() { i = value; }
        public JniArgumentValue(long value) : this() { j = value; }
        public JniArgumentValue(float value) : this() { f = value; }
        public JniArgumentValue(double value) : this() { d = value; }
        public JniArgumentValue(IntPtr value) : this() { l = value; }
        public JniArgumentValue(JniObjectReference value) : this() { l = value.Handle; }
        public JniArgumentValue(IJavaPeerable value) : this() { l = value?.PeerReference.Handle ?? IntPtr.Zero; }
    }

    public interface IJavaPeerable : IDisposable
    {
        JniPeerMembers JniPeerMembers { get; }

        JniObjectReference PeerReference { get; }
    }

    public sealed class JniType
    {
        internal JniType(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public JniObjectReference PeerReference => new JniObjectReference(JniHandleTable.GetClass(Name));
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method)]
    public sealed class JavaTypeParametersAttribute : Attribute
    {
        public JavaTypeParametersAttribute(string[] typeParameters)
        {
            TypeParameters = typeParameters;
        }

        public string[] TypeParameters { get; }
    }

    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            JniPeerType = new JniType(jniPeerTypeName);
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods(this);
            StaticFields = new JniStaticFields(this);
        }

        public string JniPeerTypeName { get; }

        public JniType JniPeerType { get; }

        public Type ManagedPeerType { get; }

        public JniInstanceMethods InstanceMethods { get; }

        public JniStaticMethods StaticMethods { get; }

        public JniStaticFields StaticFields { get; }

        public sealed unsafe class JniInstanceMethods
        {
            private readonly JniPeerMembers _members;

            internal JniInstanceMethods(JniPeerMembers members)
            {
                _members = members;
            }

            public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
            {
                var handle = JniHandleTable.NewObject(_members.JniPeerTypeName);
                JavaSide.Construct(handle, declaringType ?? _members.ManagedPeerType, constructorSignature, parameters);
                return new JniObjectReference(handle);
            }

            /// <summary>
            /// Does nothing here, because StartCreateInstance both allocates the handle and has
            /// JavaSide.Construct run the constructor; in Java.Interop, FinishCreateInstance can
            /// run the Java constructor on an instance that StartCreateInstance only allocated.
            /// </summary>
            public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters)
            {
            }

            /// <summary>
            /// The virtual, nonvirtual and abstract calls below all go through this one call with
            /// the handle and the encoded member. In Java.Interop, a nonvirtual call runs the
            /// declaring class's implementation, and the encoded member is first resolved to a JNI
            /// method ID.
            /// </summary>
            private object Call(string id, IJavaPeerable self, JniArgumentValue* parameters) =>
                JavaSide.Invoke(_members.JniPeerTypeName, self?.PeerReference.Handle ?? IntPtr.Zero, id, parameters);

            public JniObjectReference InvokeVirtualObjectMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => new JniObjectReference((IntPtr)Call(id, self, parameters));
            public JniObjectReference InvokeNonvirtualObjectMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => new JniObjectReference((IntPtr)Call(id, self, parameters));
            public JniObjectReference InvokeAbstractObjectMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => new JniObjectReference((IntPtr)Call(id, self, parameters));
            public void InvokeVirtualVoidMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => Call(id, self, parameters);
            public void InvokeNonvirtualVoidMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => Call(id, self, parameters);
            public void InvokeAbstractVoidMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => Call(id, self, parameters);
            public bool InvokeVirtualBooleanMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => (bool)Call(id, self, parameters);
            public bool InvokeNonvirtualBooleanMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => (bool)Call(id, self, parameters);
            public bool InvokeAbstractBooleanMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => (bool)Call(id, self, parameters);
            public int InvokeVirtualInt32Method(string id, IJavaPeerable self, JniArgumentValue* parameters) => (int)Call(id, self, parameters);
            public int InvokeNonvirtualInt32Method(string id, IJavaPeerable self, JniArgumentValue* parameters) => (int)Call(id, self, parameters);
            public int InvokeAbstractInt32Method(string id, IJavaPeerable self, JniArgumentValue* parameters) => (int)Call(id, self, parameters);
            public long InvokeVirtualInt64Method(string id, IJavaPeerable self, JniArgumentValue* parameters) => (long)Call(id, self, parameters);
            public long InvokeNonvirtualInt64Method(string id, IJavaPeerable self, JniArgumentValue* parameters) => (long)Call(id, self, parameters);
            public long InvokeAbstractInt64Method(string id, IJavaPeerable self, JniArgumentValue* parameters) => (long)Call(id, self, parameters);
            public double InvokeVirtualDoubleMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => (double)Call(id, self, parameters);
            public double InvokeNonvirtualDoubleMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => (double)Call(id, self, parameters);
            public double InvokeAbstractDoubleMethod(string id, IJavaPeerable self, JniArgumentValue* parameters) => (double)Call(id, self, parameters);
        }

        public sealed unsafe class JniStaticMethods
        {
            private readonly JniPeerMembers _members;

            internal JniStaticMethods(JniPeerMembers members)
            {
                _members = members;
            }

            /// <summary>
            /// Static calls pass a zero instance handle and hand JavaSide the encoded member string
            /// as it is, with no method ID lookup.
            /// </summary>
            private object Call(string id, JniArgumentValue* parameters) =>
                JavaSide.Invoke(_members.JniPeerTypeName, IntPtr.Zero, id, parameters);

            public JniObjectReference InvokeObjectMethod(string id, JniArgumentValue* parameters) => new JniObjectReference((IntPtr)Call(id, parameters));
            public void InvokeVoidMethod(string id, JniArgumentValue* parameters) => Call(id, parameters);
            public bool InvokeBooleanMethod(string id, JniArgumentValue* parameters) => (bool)Call(id, parameters);
            public int InvokeInt32Method(string id, JniArgumentValue* parameters) => (int)Call(id, parameters);
            public long InvokeInt64Method(string id, JniArgumentValue* parameters) => (long)Call(id, parameters);
        }

        public sealed class JniStaticFields
        {
            private readonly JniPeerMembers _members;

            internal JniStaticFields(JniPeerMembers members)
            {
                _members = members;
            }

            public JniObjectReference GetObjectValue(string encodedMember) =>
                new JniObjectReference(JavaSide.GetStaticObjectField(_members.JniPeerTypeName, encodedMember));
        }
    }
}
