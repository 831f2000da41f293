/*
 * Persists serializable objects to disk with BinaryFormatter and builds per-account folder paths
 * under a data folder derived from Application.dataPath. The account helpers only resolve a path
 * and pass it to Save or Load. The shorter overloads of GetAccountFolderPath and
 * GetBaseDataFolderPath pass null for missing names, which selects the default folder names.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace VelsaVel.Utilities
{
    public static class DataManager
    {
        public static readonly string[] SupportedAudioFormats = { "wav", "mp3", "ogg", "oga", "mogg", "3gp", "aac", "aiff", "act", "flac", "m4a", "wma", "webm" };
        /// <summary>
        /// Matches by substring in this order, so the first hit wins: a name containing both ".wav"
        /// and ".ogg" yields WAV. The checks are case-sensitive, and formats listed in
        /// SupportedAudioFormats without a branch here return UNKNOWN.
        /// </summary>
        public static AudioType TryGetAudioTypeFromExtension(string file)
        {
            if (file.Contains(".wav"))
            {
                return AudioType.WAV;
            }
            else if (file.Contains(".mp3") || file.Contains(".mp2"))
            {
                return AudioType.MPEG;
            }
            else if (file.Contains(".ogg"))
            {
                return AudioType.OGGVORBIS;
            }
            else if (file.Contains(".aiff"))
            {
                return AudioType.AIFF;
            }
            return AudioType.UNKNOWN;
        }
        public static void SaveInAccount<T>(T data, string fileName, int account, string customAccountFolderName = null, string customBaseFolderName = null)
        {
            Save(data, GetAccountFolderPath(account, customAccountFolderName, customBaseFolderName) + fileName);
        }
        /// <summary>
        /// Does not create folders; File.Create requires the directory to exist and overwrites an
        /// existing file.
        /// </summary>
        public static void Save<T>(T data, string path)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            FileStream stream = File.Create(path);

            formatter.Serialize(stream, data);
            stream.Close();
        }
        public static T LoadInAccount<T>(string fileName, int account, string customAccountFolderName = null, string customBaseFolderName = null)
        {
            return Load<T>(GetAccountFolderPath(account, customAccountFolderName, customBaseFolderName) + fileName);
        }
        /// <summary>
        /// A missing file returns default(T), which is null for reference types, rather than
        /// throwing.
        /// </summary>
        public static T Load<T>(string path)
        {
            if (File.Exists(path))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                FileStream stream = File.Open(path, FileMode.Open);

                T data = (T)formatter.Deserialize(stream);
                stream.Close();

                return data;
            }
            return default;
        }
        internal static string GetBasePath()
        {
            return Application.dataPath.RemoveAllAfterLastSlash();
        }
        internal static string GetBaseDataFolderPath()
        {
            return GetBaseDataFolderPath(null);
        }
        /// <summary>
        /// A null or empty custom name falls back to "state-data/".
        /// </summary>
        internal static string GetBaseDataFolderPath(string customBaseFolderName)
        {
            if (!customBaseFolderName.IsNullOrEmpty())
            {
                return GetBasePath() + customBaseFolderName + "/";
            }
            return GetBasePath() + "state-data/";
        }
        internal static string GetAccountFolderPath(int account)
        {
            return GetAccountFolderPath(account, null, null);
        }
        internal static string GetAccountFolderPath(int account, string customAccountFolderName)
        {
            return GetAccountFolderPath(account, customAccountFolderName, null);
        }
        /// <summary>
        /// Folder names are appended with no separator before the number: custom name "slot" and
        /// account 3 give ".../slot3/", while the default gives ".../account-3/".
        /// </summary>
        internal static string GetAccountFolderPath(int account, string customAccountFolderName, string customBaseFolderName)
        {
            string baseFolderPath = GetBaseDataFolderPath(customBaseFolderName);
            if (!customAccountFolderName.IsNullOrEmpty())
            {
                return baseFolderPath + customAccountFolderName + account + "/";
            }
            return baseFolderPath + "account-" + account + "/";
        }
    }
}
