// Stand-in for UnityEngine's Resources: the build holds no assets, so Load gives a blank placeholder of the
// asked type, named after the path.
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance.IsAbstract || typeof(Component).IsAssignableFrom(systemTypeInstance)
                || systemTypeInstance.GetConstructor(Type.EmptyTypes) is null) return null;
            var o = (Object)Activator.CreateInstance(systemTypeInstance);
            o.name = System.IO.Path.GetFileName(path);
            return o;
        }
    }
}
