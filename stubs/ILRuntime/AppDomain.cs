// Stand-in for ILRuntime's AppDomain (v1.4 API): loads the script assembly with System.Reflection and runs it directly; keeps what is registered and runs registered CLR redirections on a small StackObject stack.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using ILRuntime.CLR.Method;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.CLR.Utils;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using Mono.Cecil.Cil;

namespace ILRuntime.Runtime.Enviorment
{
    /// <summary>
    /// Script objects here are ordinary CLR objects, each paired through Wrap with one
    /// ILTypeInstance; Instantiate and Invoke unwrap their arguments, call by reflection and wrap
    /// the result, and a registered redirection gets a fresh stackalloc'd stack of 256 slots per
    /// call, whereas ILRuntime keeps script objects as ILTypeInstances and runs methods on its
    /// interpreter's own stack. Field getters and setters are only stored here; ILRuntime calls
    /// them when script code reads or writes those CLR fields.
    /// </summary>
    public unsafe delegate StackObject* CLRRedirectionDelegate(ILIntepreter intp, StackObject* esp, IList<object> mStack, CLRMethod method, bool isNewObj);
    public delegate object CLRFieldGetterDelegate(ref object target);
    public delegate void CLRFieldSetterDelegate(ref object target, object value);
    public delegate object CLRCreateDefaultInstanceDelegate();

    public class AppDomain
    {
        const int StackSize = 256;
        static readonly MemberComparer members = new MemberComparer();
        readonly Dictionary<Type, IType> typeMap = new Dictionary<Type, IType>();
        readonly ConditionalWeakTable<object, ILTypeInstance> instances = new ConditionalWeakTable<object, ILTypeInstance>();
        internal readonly List<ValueTypeBinder> ValueTypeBinderList = new List<ValueTypeBinder>();

        public Dictionary<string, IType> LoadedTypes { get; } = new Dictionary<string, IType>();
        public DelegateManager DelegateManager { get; } = new DelegateManager();
        public Dictionary<MethodBase, CLRRedirectionDelegate> RedirectMap { get; } = new Dictionary<MethodBase, CLRRedirectionDelegate>(members);
        public Dictionary<FieldInfo, CLRFieldGetterDelegate> FieldGetterMap { get; } = new Dictionary<FieldInfo, CLRFieldGetterDelegate>(members);
        public Dictionary<FieldInfo, CLRFieldSetterDelegate> FieldSetterMap { get; } = new Dictionary<FieldInfo, CLRFieldSetterDelegate>(members);
        public Dictionary<Type, CLRCreateDefaultInstanceDelegate> CreateDefaultInstanceMap { get; } = new Dictionary<Type, CLRCreateDefaultInstanceDelegate>();
        public Dictionary<Type, ValueTypeBinder> ValueTypeBinders { get; } = new Dictionary<Type, ValueTypeBinder>();
        public Dictionary<Type, CrossBindingAdaptor> CrossBindingAdaptors { get; } = new Dictionary<Type, CrossBindingAdaptor>();

        public void LoadAssembly(Stream stream)
        {
            LoadAssembly(stream, null, null);
        }

        // The symbols are handed to the runtime as they are; the reader provider is not needed for that.
        public void LoadAssembly(Stream stream, Stream symbol, ISymbolReaderProvider symbolReader)
        {
            Assembly assembly = Assembly.Load(ReadAll(stream), symbol == null ? null : ReadAll(symbol));
            foreach (Type t in assembly.GetTypes())
            {
                ILType type = new ILType(t, this);
                typeMap[t] = type;
                LoadedTypes[t.FullName] = type;
            }
        }

        static byte[] ReadAll(Stream stream)
        {
            MemoryStream ms = new MemoryStream();
            stream.CopyTo(ms);
            return ms.ToArray();
        }

        // A script type gives its ILType, any other type a CLRType.
        public IType GetType(Type t)
        {
            IType type;
            if (!typeMap.TryGetValue(t, out type))
                typeMap[t] = type = new CLRType(t, this);
            return type;
        }

        public ILTypeInstance Instantiate(string type, object[] args = null)
        {
            IType t;
            if (!LoadedTypes.TryGetValue(type, out t))
                return null;
            object[] a = args == null ? null : Array.ConvertAll(args, Unwrap);
            return (ILTypeInstance)Wrap(Call(() => Activator.CreateInstance(t.TypeForCLR, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, a, null)));
        }

        public InvocationContext BeginInvoke(IMethod m)
        {
            return new InvocationContext(this, m);
        }

        // A script method is called by reflection on the script object. A CLR method with a registered
        // redirection is run through it on the stack; any other CLR method is called by reflection.
        public object Invoke(IMethod m, object instance, params object[] p)
        {
            if (p == null)
                p = new object[0];
            CLRMethod cm = m as CLRMethod;
            CLRRedirectionDelegate redirect;
            if (cm != null && RedirectMap.TryGetValue(cm.Method, out redirect))
                return Wrap(InvokeRedirection(cm, redirect, instance, p));

            MethodBase mb = cm != null ? cm.Method : ((ILMethod)m).Method;
            ParameterInfo[] ps = mb.GetParameters();
            object[] args = new object[p.Length];
            for (int i = 0; i < p.Length; i++)
                args[i] = cm != null ? ps[i].ParameterType.CheckCLRTypes(p[i]) : Unwrap(p[i]);
            object target = cm != null ? mb.DeclaringType.CheckCLRTypes(instance) : Unwrap(instance);
            ConstructorInfo ctor = mb as ConstructorInfo;
            return Wrap(Call(() => ctor != null ? ctor.Invoke(args) : mb.Invoke(target, args)));
        }

        unsafe object InvokeRedirection(CLRMethod m, CLRRedirectionDelegate redirect, object instance, object[] p)
        {
            StackObject* stack = stackalloc StackObject[StackSize];
            StackObject* esp = stack;
            StackObject* valueTypes = stack + StackSize - 1;
            List<object> mStack = new List<object>();
            bool isNewObj = m.Method is ConstructorInfo;
            if (!m.IsStatic && !isNewObj)
                esp = Push(esp, ref valueTypes, mStack, instance);
            foreach (object o in p)
                esp = Push(esp, ref valueTypes, mStack, o);

            StackObject* ret = redirect(new ILIntepreter(this, mStack), esp, mStack, m, isNewObj);

            Type rt = isNewObj ? m.Method.DeclaringType : ((MethodInfo)m.Method).ReturnType;
            if (rt == typeof(void))
                return null;
            return rt.CheckCLRTypes(StackObject.ToObject(ILIntepreter.Minus(ret, 1), this, mStack));
        }

        // A value type with a registered binder goes on the stack as a reference to a descriptor
        // (Value = binder index, ValueLow = field count) taken from the top of the stack, with its fields
        // below it, one StackObject each, that the binder writes; everything else goes as PushObject puts it.
        unsafe StackObject* Push(StackObject* esp, ref StackObject* valueTypes, IList<object> mStack, object obj)
        {
            ValueTypeBinder binder;
            if (obj == null || !ValueTypeBinders.TryGetValue(obj.GetType(), out binder))
                return ILIntepreter.PushObject(esp, mStack, obj);
            StackObject* dst = valueTypes;
            valueTypes = ILIntepreter.Minus(dst, binder.FieldCount + 1);
            dst->ObjectType = ObjectTypes.ValueTypeDescriptor;
            dst->Value = ValueTypeBinderList.IndexOf(binder);
            dst->ValueLow = binder.FieldCount;
            binder.CopyToStack(obj, dst, mStack);
            esp->ObjectType = ObjectTypes.ValueTypeObjectReference;
            *(long*)&esp->Value = (long)dst;
            return esp + 1;
        }

        // Script objects leave the domain as ILTypeInstances, one for each object.
        object Wrap(object obj)
        {
            IType t;
            if (obj == null || !typeMap.TryGetValue(obj.GetType(), out t) || !(t is ILType))
                return obj;
            return instances.GetValue(obj, o => new ILTypeInstance((ILType)t, o));
        }

        static object Unwrap(object obj)
        {
            if (obj is CrossBindingAdaptorType)
                obj = ((CrossBindingAdaptorType)obj).ILInstance;
            return obj is ILTypeInstance ? ((ILTypeInstance)obj).Target : obj;
        }

        static object Call(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Throw(e.InnerException);
                throw;
            }
        }

        public void RegisterCLRMethodRedirection(MethodBase mi, CLRRedirectionDelegate func)
        {
            if (mi != null)
                RedirectMap[mi] = func;
        }

        public void RegisterCLRFieldGetter(FieldInfo f, CLRFieldGetterDelegate getter)
        {
            FieldGetterMap[f] = getter;
        }

        public void RegisterCLRFieldSetter(FieldInfo f, CLRFieldSetterDelegate setter)
        {
            FieldSetterMap[f] = setter;
        }

        public void RegisterCLRCreateDefaultInstance(Type t, CLRCreateDefaultInstanceDelegate creator)
        {
            CreateDefaultInstanceMap[t] = creator;
        }

        public void RegisterValueTypeBinder(Type t, ValueTypeBinder binder)
        {
            ValueTypeBinders[t] = binder;
            ValueTypeBinderList.Add(binder);
        }

        public void RegisterCrossBindingAdaptor(CrossBindingAdaptor adaptor)
        {
            CrossBindingAdaptors[adaptor.BaseCLRType] = adaptor;
        }

        // Members found through different types (a derived type, a generic instance) are the same member.
        sealed class MemberComparer : IEqualityComparer<MemberInfo>
        {
            public bool Equals(MemberInfo a, MemberInfo b)
            {
                return a.MetadataToken == b.MetadataToken && a.Module == b.Module && a.DeclaringType == b.DeclaringType;
            }

            public int GetHashCode(MemberInfo m)
            {
                return m.MetadataToken ^ m.DeclaringType.GetHashCode();
            }
        }
    }

    // Collects the instance (for an instance method) and the arguments, then invokes through the AppDomain.
    public class InvocationContext : IDisposable
    {
        readonly AppDomain domain;
        readonly IMethod method;
        readonly List<object> args = new List<object>();

        internal InvocationContext(AppDomain domain, IMethod method)
        {
            this.domain = domain;
            this.method = method;
        }

        public void PushObject(object obj)
        {
            args.Add(obj);
        }

        public void Invoke()
        {
            int first = method.IsStatic ? 0 : 1;
            // The result of domain.Invoke is dropped; ILRuntime's InvocationContext keeps it for
            // its Read methods, which this stub does not have.
            domain.Invoke(method, first == 0 ? null : args[0], args.GetRange(first, args.Count - first).ToArray());
        }

        public void Dispose()
        {
            args.Clear();
        }
    }
}
