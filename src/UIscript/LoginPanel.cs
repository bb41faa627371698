/*
 * Login screen: it restores the last saved account and password into the inputs and loops the
 * background music. On the enter click it saves the inputs, connects and sends login message 101.
 * EnterGameSuccess then replaces this panel with MainPanel and reports the role through UCGameSdk.
 */
using UnityEngine;
using System;
using LitJson;
public class LoginPanel : MonoBehaviour {

    
	public UIButton enterGame_;
	public UIInput userName_, password_;
    public static LoginPanel instance_;
    public static string serverIp_ = "203.0.113.10";                                             //服务器地址（启动参数可改）
    public static int serverPort_ = Convert.ToInt32("7000");
    private string audioPath = GamePath.S_PATH_AUDIO+"Main/LoginBackMusic";                       
	// Use this for initialization
	void Start () {
        Screen.sleepTimeout = 0;
        instance_ = this;
        userName_.value = PlayerPrefs.GetString("useName", string.Empty);
        password_.value = PlayerPrefs.GetString("password", string.Empty);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(enterGame_.transform), EnterGame);
        
        
        // RePlayAudio passes itself as the callback, so the music starts again each time it
        // finishes.
        AudioManager.Instance_.PlayAudio(audioPath, false, 0.25f, RePlayAudio, 120);
        

        
    }
    void RePlayAudio(){
        AudioManager.Instance_.PlayAudio(audioPath, false, 0.25f, RePlayAudio, 120);
    }
    void EnterGame(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        string username = this.userName_.value;
        string password = this.password_.value;
        // If either field is empty, a tip is shown and nothing is saved or sent.
        if (username == string.Empty || password == string.Empty)
        {
            UtilManager.IsNullTips(null, "账号或密码不能为空");
            return;
        }
        PlayerPrefs.SetString("useName", username);
        PlayerPrefs.SetString("password", password);

        // If the connection fails, nothing is sent.
        bool result = GameCenter.instance_.network_.Connect(serverIp_, serverPort_);
        UtilManager.Log("result is " + result);
        if (!result)
        {
            return;
        }
        BinaryStream stm = new BinaryStream((ushort)101);
        stm.WriteString(username);
        stm.WriteString(password);
        // The login carries the same 1001 that EnterGameSuccess uses as zoneId.
        stm.WriteUint(Convert.ToUInt32(1001));
        GameCenter.instance_.network_.StreamToServer(stm);
    }
   
    public void EnterGameSuccess()
    {
        string path=GamePath.S_PATH_UI+"MainPanel";
		
        // MainPanel is created under the same parent before this panel is destroyed. Destroy takes
        // effect later, so the code below still runs.
        ResourceManager.GetPrefabInstance(path,instance_.transform.parent,0,0,"MainPanel");
        
        Destroy(instance_.gameObject);
        // Any exception while building or submitting the role data is ignored, and the switch to
        // MainPanel stays in place.
        try
        {
            PlayerInfo info = UtilManager.GetPlayerInfo();
            JsonData data = new JsonData();
            data["roleId"] = info.id.ToString();
            data["roleName"] = info.name;
            data["roleLevel"] = info.level.ToString();
            data["zoneId"] = 1001;
            data["zoneName"] = "封测一区";
            UCGameSdk.submitExtendData("loginGameRole", data.ToJson());
        }
        catch (Exception)
        {
        }
    }

}
