using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

namespace VelsaVel.Utilities
{
    public static class EditorUndo
    {
        public static void RecordUndo<T>(List<T> objectsToRecord, string description = null)
        {
            foreach (T item in objectsToRecord)
            {
                RecordUndo(item as Object, description);
            }
        }
        public static void RecordUndo<T>(T[] objectsToRecord, string description = null)
        {
            foreach (T item in objectsToRecord)
            {
                RecordUndo(item as Object, description);
            }
        }
        public static void RecordUndo<T>(params T[] objectsToRecord)
        {
            RecordUndo(objectsToRecord, "");
        }
        public static void RecordUndo<T>(string description, params T[] objectsToRecord)
        {
            RecordUndo(objectsToRecord, description);
        }
        public static void RecordUndo(Object objectToRecord, string description = null)
        {
#if UNITY_EDITOR
            if (Application.isEditor && !Application.isPlaying)
            {
                Undo.RecordObject(objectToRecord, description == null || description.Equals("") ? "" : description);
            }
#endif
        }
        public static void RecordUndo(Object objectToRecord, string description, bool setDirty)
        {
#if UNITY_EDITOR
            RecordUndo(objectToRecord, description);
            if (setDirty)
            {
                EditorUtility.SetDirty(objectToRecord);
            }
#endif
        }
    }
}
