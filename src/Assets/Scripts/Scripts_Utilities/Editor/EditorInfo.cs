#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

namespace VelsaVel.Utilities
{
    public static class EditorInfo
    {
        public static string GetAssetPathToFolder(Object assetObject)
        {
            return GetAssetPath(assetObject).RemoveAllAfterLastSlash();
        }
        public static string GetAssetPath(Object assetObject)
        {
#if UNITY_EDITOR
            return AssetDatabase.GetAssetPath(assetObject);
#else
            return "";
#endif
        }
    }
}
