/*
 * Finds MonoBehaviour components on a game object, or on it and its children, whose runtime type
 * implements interface T. Each method throws for a non-interface T before searching. The
 * single-result forms return the first match, or null when none matches.
 */
using UnityEngine;
using System.Linq;

public static class GameObjectExtensions {
    public static T[] GetInterfaces<T> (this GameObject gObj) {
        if (!typeof(T).IsInterface) throw new System.SystemException("Specified type is not an interface!");
        var mObjs = gObj.GetComponents<MonoBehaviour>();
        return (from a in mObjs
                where a.GetType().GetInterfaces().Any(k => k == typeof(T))
                select (T)(object)a).ToArray();
    }
    public static T GetInterface<T> (this GameObject gObj) {
        if (!typeof(T).IsInterface) throw new System.SystemException("Specified type is not an interface!");
        return GetInterfaces<T>(gObj).FirstOrDefault();
    }
    public static T GetInterfaceInChildren<T> (this GameObject gObj) {
        if (!typeof(T).IsInterface) throw new System.SystemException("Specified type is not an interface!");
        return GetInterfacesInChildren<T>(gObj).FirstOrDefault();
    }
    public static T[] GetInterfacesInChildren<T> (this GameObject gObj) {
        if (!typeof(T).IsInterface) throw new System.SystemException("Specified type is not an interface!");
        // Without the includeInactive argument, inactive children are not searched, but the object
        // itself is.
        var mObjs = gObj.GetComponentsInChildren<MonoBehaviour>();
        return (from a in mObjs
                where a.GetType().GetInterfaces().Any(k => k == typeof(T))
                select (T)(object)a).ToArray();
    }
}
