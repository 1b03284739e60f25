// Stand-in for Unity's bridge to Java (AndroidJavaObject): the Java class of a name is the
// stand-in class of that full name among the loaded assemblies. An unknown class throws, as it
// does in Unity off a device.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly object instance;

        public AndroidJavaObject(string className, params object[] args)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null)
                ?? throw new Exception("java.lang.ClassNotFoundException: " + className);
            instance = Activator.CreateInstance(type, args);
        }

        public void Call(string methodName, params object[] args)
        {
            (instance.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length)
                ?? throw new Exception("java.lang.NoSuchMethodError: " + methodName)).Invoke(instance, args);
        }
    }
}
