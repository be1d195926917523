// The host's side of the engine stand-in: what Unity's editor, scene files and player would do, called by the example and the tests.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
    public static class Host
    {
        public static HashSet<KeyCode> KeysUp = new HashSet<KeyCode>();
        public static bool MouseDown;
        public static Vector3 MousePosition;
        // The texts the game's OnGUI drew in the last frame, and the label of the GUI button the
        // player clicks in the next one.
        public static List<string> GUITexts = new List<string>();
        public static string GUIClick;

        public static void RegisterScene(int buildIndex, Action build)
        {
            Engine.sceneBuilders[buildIndex] = build;
        }

        public static void Build(Action build)
        {
            Engine.Build(build);
        }

        public static T Asset<T>(string resourcePath, T asset) where T : Object
        {
            GameObject go = asset as GameObject;
            if (go != null)
                Engine.MarkAsset(go);
            Engine.assets.Add(asset);
            if (resourcePath != null)
                Engine.resources[resourcePath] = asset;
            return asset;
        }

        public static void LoadScene(int buildIndex)
        {
            Engine.LoadScene(buildIndex);
        }

        // The host's physics, run after each fixed step's bodies have moved, as Unity runs its
        // physics (and sends its contacts) between FixedUpdate and Update.
        public static Action Physics;

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
                Engine.Frame();
        }

        public static void Wait(float seconds)
        {
            Step(Mathf.Max(1, (int)Math.Round(seconds / Time.FrameLength)));
        }

        public static void Broadcast(string message, object arg = null)
        {
            Engine.Broadcast(message, arg, arg != null);
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        // A new play session: an empty engine, time at 0, PlayerPrefs from that folder and the static
        // fields of the engine's stand-ins and of the given assemblies back at their initial values, as
        // Unity's domain reload gives.
        public static void Reset(string persistentDataPath, params Assembly[] gameAssemblies)
        {
            Engine.Clear();
            List<Assembly> assemblies = new List<Assembly>(gameAssemblies);
            assemblies.Insert(0, typeof(Host).Assembly);
            foreach (Assembly assembly in assemblies)
                foreach (Type type in assembly.GetTypes())
                {
                    if (type.IsGenericTypeDefinition || type.Name.StartsWith("<PrivateImplementationDetails>"))
                        continue;
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly)
                            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                    if (type.TypeInitializer != null)
                        RunTypeInitializer(type);
                }
            Application.persistentDataPath = persistentDataPath;
        }

        // Reflection runs a type initializer only once, so it is called from a method of its own.
        static void RunTypeInitializer(Type type)
        {
            DynamicMethod method = new DynamicMethod("RunTypeInitializer", null, Type.EmptyTypes, type.Module, true);
            ILGenerator il = method.GetILGenerator();
            il.Emit(OpCodes.Call, type.TypeInitializer);
            il.Emit(OpCodes.Ret);
            ((Action)method.CreateDelegate(typeof(Action)))();
        }
    }
}
