/// <summary>
/// Registers the device and its push token with the server, and the reply can open an update popup.
/// Request sends app, OS, version, device id, the stored token and a country code. On result 1,
/// Receive stores the returned market URL and opens the update popup. On a failed call or any other
/// result, it sets bSignFlag instead.
/// </summary>
public class Web_RegistPushToken : NetworkBase
{
    HDNetwork.NetworkCallBack callback;
    public int nScore;

    public Web_RegistPushToken(HDNetwork.NetworkCallBack del)
    {
        callback = del;
    }
    public override string GetURL()
    {
		return HDNetwork.NetworkManager.instance.DefaultURL + "sign/sign";
    }
    public override string Request()
    {
        System.Text.StringBuilder sbRequest = new System.Text.StringBuilder();
        LitJson.JsonWriter writer = new LitJson.JsonWriter(sbRequest);

        writer.WriteObjectStart();
		writer.WritePropertyName("app");
		writer.Write("heroprotect");
		writer.WritePropertyName("os");
        writer.Write ("and");
        writer.WritePropertyName("AppVersion");
        writer.Write(CommonHeader.GetInstance().GameVersion);
        writer.WritePropertyName("uuid");
        writer.Write(Util.instance.GetUniqueID());
        writer.WritePropertyName("token");
        // The stored token is sent as is, and it may be empty. For country, only KR sends ko and
        // every other code sends en.
        writer.Write (DataManager.instance.m_strToken);
        // 국가 코드
 
        if (DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR)
        {
            writer.WritePropertyName("country");
            writer.Write("ko");
        }
        else
        {
            writer.WritePropertyName("country");
            writer.Write("en");
        } 

        writer.WriteObjectEnd();
       
        return sbRequest.ToString();
    }
    public override void Receive(int nResultCode, string strResult, string strError)
    {
        if (nResultCode == -1)
        {
            DataManager.instance.bSignFlag = true;
            return;
        }

        LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(strResult);
        int _result = int.Parse(jsonData["result"].ToString());

        // On result 1, bSignFlag is left unset and the update popup is shown instead.
        if (_result == 1)
        {
            DataManager.instance.marketURL = jsonData["marketURL"].ToString();
            HDPopup.PopupManager.instance.CreatePopup(DefineEnum.PopupType.AppUpdatePopup, DefineEnum.PopupAddType.Overlap);
        }
        else
        {
            DataManager.instance.bSignFlag = true;
        }
    }
}
