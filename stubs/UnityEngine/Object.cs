// Stand-in for the Unity engine (UnityEngine assembly): Object, the base of every engine object.
// Only what the game's scripts, the plug-in stand-ins and the host call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextID;

        internal bool m_destroyed;
        internal bool m_isAsset;
        internal bool m_keepOnLoad;
        private string m_name;
        private readonly int m_instanceID = ++s_nextID;

        public Object()
        {
            m_isAsset = Engine.MakingAsset;
        }

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public int GetInstanceID()
        {
            return m_instanceID;
        }

        internal static bool IsNull(Object obj)
        {
            return ReferenceEquals(obj, null) || obj.m_destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return !IsNull(obj);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return m_instanceID;
        }

        public override string ToString()
        {
            return m_name + " (" + GetType().Name + ")";
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                Engine.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (target is Component c)
            {
                target = c.gameObject;
            }
            if (target is GameObject go)
            {
                go.transform.root.gameObject.m_keepOnLoad = true;
            }
            else if (!IsNull(target))
            {
                target.m_keepOnLoad = true;
            }
        }

        public static Object Instantiate(Object original)
        {
            return Serializer.Instantiate(original);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Serializer.Instantiate(original);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = Engine.FindObjects(type);
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
            {
                result.SetValue(found[i], i);
            }
            return (Object[])result;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public static class Debug
    {
        public static Action<string> Output = s => Console.Error.WriteLine(s);

        public static void Log(object message)
        {
            Output(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            Log("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Log("Error: " + message);
        }
    }
}
