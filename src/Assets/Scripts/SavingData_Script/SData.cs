/*
 * Builds save-file paths under a "Save data" folder in Application.dataPath, with one subfolder
 * per account chosen by the static currentAccount. It wraps File and Directory calls on those
 * paths. Every path getter creates its folder if missing, so even exists-checks can create
 * directories. SaveBar turns its Animator's "Save" bool off.
 */
using System.IO;
using UnityEngine;

public static class SData {
    public const string extension = ".secure";
    public static bool AccountMainSaveDataExists => Exists("Data" + extension);
    /// <summary>
    /// This is shared static state: changing it redirects every method without "Root" or "Specific"
    /// in its name to another account folder.
    /// </summary>
    public static int currentAccount = 1;

    public static string dataPath => SpecificAccountDataPath(currentAccount);

    public static string rootDataPath {
        get {
            string path = Application.dataPath + "/Save data/";
            if (!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
            }
            return path;
        }
    }
    private static string deletedAccountsBackupDataPath {
        get {
            string path = rootDataPath + "deleted_accounts/";
            if (!Directory.Exists(path)) {
                Directory.CreateDirectory(path);
            }
            return path;
        }
    }

    /// <summary>
    /// For example, account 2 gives ".../Save data/Acount 2/", and the folder is created first if
    /// it is missing.
    /// </summary>
    public static string SpecificAccountDataPath(int acountNumber) {
        string path = rootDataPath + "Acount " + acountNumber + "/";
        if (!Directory.Exists(path)) {
            Directory.CreateDirectory(path);
        }
        return path;
    }
    public static string CurrentAccountPath() {
        return dataPath;
    }
    public static bool Exists(string fileName) {
        return File.Exists(dataPath + fileName);
    }
    public static bool ExistsSpecific(string fileName, int account) {
        return File.Exists(SpecificAccountDataPath(account) + fileName);
    }
    public static bool AccountExists(int account) {
        // Strips the trailing slash and counts the entries in the folder. The result is true only
        // when there are two or more, so an account folder holding a single entry counts as
        // absent.
        return Directory.GetFileSystemEntries(SpecificAccountDataPath(account).Remove(SpecificAccountDataPath(account).Length - 1)).Length > 1;
    }
    public static bool ExistsRoot(string fileName) {
        return File.Exists(rootDataPath + fileName);
    }
    public static FileStream Create(string fileName) {
        return File.Create(dataPath + fileName);
    }
    public static FileStream CreateRoot(string fileName) {
        return File.Create(rootDataPath + fileName);
    }

    public static FileStream Open(string fileName) {
        return File.Open(dataPath + fileName, FileMode.Open);
    }
    public static FileStream OpenRoot(string fileName) {
        return File.Open(rootDataPath + fileName, FileMode.Open);
    }

    public static void Delete(string fileName) {
        if (File.Exists(dataPath + fileName)) {
            File.Delete(dataPath + fileName);
        }
    }
    public static void DeleteAccount(int account) {
        string path = SpecificAccountDataPath(account).Remove(SpecificAccountDataPath(account).Length - 1);
        if (Directory.Exists(path)) {
            // The account folder is moved, not deleted, into deleted_accounts under a name that
            // includes the local time.
            string newPath = deletedAccountsBackupDataPath + "account_" + account + "_deletion_time_(" + System.DateTime.Now.ToString("yyyy-MM-dd-hh-mm-ss") + ")";
            Directory.Move(path, newPath);
        }
    }

    public static void DeleteRoot(string fileName) {
        if (File.Exists(rootDataPath + fileName)) {
            File.Delete(rootDataPath + fileName);
        }
    }
    public static void MoveFileFromRootToAccountSpecific(string fileName) {
        if (ExistsRoot(fileName)) {
            // File.Copy without overwrite throws if the account folder already has this file. In
            // that case the root copy is not deleted.
            File.Copy(rootDataPath + fileName, dataPath + fileName);
            File.Delete(rootDataPath + fileName);
        }
    }

}

public class SaveBar : MonoBehaviour
{
    Animator anim;
    /// <summary>
    /// Caches the Animator in Awake so that SaveFalse can set its "Save" bool later.
    /// </summary>
    private void Awake() {
        anim = GetComponent<Animator>();
    }

    public void SaveFalse() {
        anim.SetBool("Save", false);
    }
}
