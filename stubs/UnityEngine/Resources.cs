// Stand-in for Unity's Resources: the assets the host registered, by path.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            Object asset;
            Engine.resources.TryGetValue(path, out asset);
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            // An empty path becomes "/" and matches only keys starting with it, while Unity's
            // LoadAll("") returns every resource.
            string folder = path.TrimEnd('/') + "/";
            return Engine.resources.Where(r => r.Key.StartsWith(folder)).Select(r => r.Value).OfType<T>().ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var inScene = Engine.FindObjects(typeof(T), true).Cast<T>();
            var inAssets = Engine.assets.OfType<GameObject>().SelectMany(go => go.GetComponentsInChildren<T>(true)).Concat(Engine.assets.OfType<T>());
            return inScene.Concat(inAssets).Distinct().ToArray();
        }
    }
}
