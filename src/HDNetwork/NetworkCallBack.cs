namespace HDNetwork
{
	// Told the result code of a finished request (0 success, -1 failure), as NetworkBase.Receive gets it.
	public delegate void NetworkCallBack(int nResultCode);
}
