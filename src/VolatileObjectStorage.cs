/*
 * Hand-off store. Objects are placed under a type key or a string ID, and extracting one removes
 * it, so each placed object is handed out once. A missing key returns the fallback, and placing
 * under an existing key replaces the old object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class VolatileObjectStorage
{
    private Dictionary<Type, object> m_objects;
    private Dictionary<string, object> m_objectsByID;

    public VolatileObjectStorage() 
    {
        m_objects = new Dictionary<Type, object>();
        m_objectsByID = new Dictionary<string, object>();
    }

    public void PlaceObject<T>(object _obj){
        // The key is the type argument T, not the object's runtime type, so extraction must use
        // the same T.
        m_objects[typeof(T)] = _obj;
    }

    public void PlaceObject(string _id, object _obj){
        m_objectsByID[_id] = _obj;
    }

    public T ExtractObject<T>(T _fallback = default(T)){
        object result;
        Type type = typeof(T);
        if (!m_objects.TryGetValue(type, out result)) {
            return _fallback;
        } 
        m_objects.Remove(type);
        return (T)result;
    }

    public T ExtractObject<T>(string _id, T _fallback = default(T)){
        object result;
        if (!m_objectsByID.TryGetValue(_id, out result)) {
            return _fallback;
        } 
        m_objectsByID.Remove(_id);
        return (T)result;
    }
}
