using UnityEngine;

public partial class DataManager : MonoBehaviour
{
	public void SaveDataFile() { }
	void FinalReadDataFile() { }
	byte[] DecryptFile(byte[] data) { return data; }
}
