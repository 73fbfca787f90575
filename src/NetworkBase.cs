using System.Runtime;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

public abstract class NetworkBase
{
	public bool m_bIsFinished = false;
	public bool m_bIsSuccess = false;
	
	//자식에서 이 함수들만 오버라이딩합니다.
	public abstract string GetURL();
	/// <summary>
	/// Receive gets 0 on success and -1 when offline, timed out or on error.
	/// </summary>
	public abstract string Request();                                   //서버에 보낼 메시지를 반환
	public abstract void Receive(int nResultCode, string strResult, string strError);
}
