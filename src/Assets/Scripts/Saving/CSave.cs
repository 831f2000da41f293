using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class CSave
{
    /// File path for accounts data
    private static string accountsFilePath { get { return SData.rootDataPath + "accounts.secure"; } }

	public static void Save(MenuAccounts data) {
		BinaryFormatter bf = new BinaryFormatter();
		FileStream accountsFile = File.Create(accountsFilePath); // Creates accounts file
		
		AccountsSaveData save = new AccountsSaveData(); // Creates account save data
		save.currentAccount = SData.currentAccount; // Copies global current account into save data

		bf.Serialize(accountsFile, save);
		accountsFile.Close(); // Unloads file
	}

	public static void Load(MenuAccounts data) {
		// Runs on every Load, before the accounts file is read.
		ReverseCompatibiltyWork(data);
		
		if (File.Exists(accountsFilePath)) { // If file exists
			BinaryFormatter bf = new BinaryFormatter();
			// Any other type name throws SerializationException, which leaves Load without setting
			// currentAccount.
			bf.Binder = new AccountsSaveDataBinder(); // Only allows the accounts save data type
			FileStream accountsFile = File.Open(accountsFilePath, FileMode.Open); // Opens accounts file
			
			AccountsSaveData save = (AccountsSaveData)bf.Deserialize(accountsFile); // Gets accounts save data
			accountsFile.Close(); // Unloads file

			SData.currentAccount = save.currentAccount;
		}
	}

	/// Program Version -20 and below compatibility
	private static void ReverseCompatibiltyWork(MenuAccounts data) {
		//Move from root to account specific
		SData.MoveFileFromRootToAccountSpecific("Data.secure");
		SData.MoveFileFromRootToAccountSpecific("Character Customization Data.secure");
		SData.DeleteRoot("Settings.secure");
		SData.DeleteRoot("Acounts.secure");
	}

	/// Restricts deserialization to the accounts save data type
	private sealed class AccountsSaveDataBinder : SerializationBinder {
		public override Type BindToType(string assemblyName, string typeName) {
			// Compares the full type name only; the assembly name is not checked.
			if (typeName == typeof(AccountsSaveData).FullName) {
				return typeof(AccountsSaveData);
			}
			throw new SerializationException("Unexpected type in accounts file: " + typeName);
		}
	}
}
