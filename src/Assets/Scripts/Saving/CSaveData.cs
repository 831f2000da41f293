/*
 * Holds the serializable account save record; the selected account starts at 1.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
class AccountsSaveData {
	public int currentAccount = 1;
}
