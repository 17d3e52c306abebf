/*
 * Bridges the game to the Android host activity through JNI. The instance getter lazily creates a
 * GameObject named myTools that holds the component, and its Awake fetches
 * UnityPlayer.currentActivity. The event helpers pack their fields into a LitJson object and hand
 * it to SendData, which calls sendEventData with a key&json string. The readiness checks and show
 * calls go to named Java methods. Most of these calls fetch the activity again when the reference
 * is null and swallow exceptions, so a failed readiness check returns false.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyTools : MonoBehaviour
{

    private static MyTools _instance;
    AndroidJavaClass jc;

    //获取java对象
    AndroidJavaObject jo;

    public static MyTools instance
    {
        get
        {
            if(_instance==null){
                GameObject obj=new GameObject();
                obj.name="myTools";
                _instance=obj.AddComponent<MyTools>();
            }
            return _instance;
        }
    }
    private void Awake()
    {
        // jc and jo are cached here; the other methods fetch them again only if jo is still null.
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    // Use this for initialization
    void Start()
    {
        FitScreen();
    }

    public void hideSplash(){
        if(jo==null){
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        // Unlike most Java calls here, this one has no try block, so a failing call throws to the
        // caller.
        jo.Call("HideSplash", string.Empty);
    }
    void FitScreen()
    {

        // Screens at 9:16 or narrower match width (0) and wider ones match height (1): 1080x2340
        // gives 0.46 and matches width, while 1536x2048 gives 0.75 and matches height.
        float deviceRatio = (float)Screen.width / Screen.height;
        // Only the CanvasScalers that are active when Start runs are adjusted.
        CanvasScaler[] canvasScalers = GameObject.FindObjectsOfType<CanvasScaler>();
        if (deviceRatio <= 0.5625f)
        {
            //调节CanvasScaler,调节canvas下所有画布的适配,通常设置为canvas下UI根物体调节
            for (int i = 0; i < canvasScalers.Length; i++)
            {
                canvasScalers[i].matchWidthOrHeight = 0;
            }
            return;
        }
        else
        {
            //调节CanvasScaler,调节canvas下所有画布的适配
            for (int i = 0; i < canvasScalers.Length; i++)
            {
                canvasScalers[i].matchWidthOrHeight = 1;
            }
            return;
        }
    }

    /// <summary>
    /// offlineData and bonusCollect send the same three fields under different keys.
    /// </summary>
    public void offlineData(int coin, bool rv_ready, int multiple)
    {
        LitJson.JsonData jsonObj = new LitJson.JsonData();
        jsonObj["coin"] = coin;
        jsonObj["rv_ready"] = rv_ready;
        jsonObj["multiple"] = multiple;

        SendData("offline_collect", jsonObj.ToJson());
    }

    /// <summary>
    /// For example, type X at level 3 sends upgrade&amp;{"upgrade_type":"X","level":3}.
    /// </summary>
    public void upgradeOperation(string upgrade_type, int level)
    {
        LitJson.JsonData jsonObj = new LitJson.JsonData();
        jsonObj["upgrade_type"] = upgrade_type;
        jsonObj["level"] = level;
		SendData("upgrade", jsonObj.ToJson());
    }


    public void bonusCollect(int coin, bool rv_ready, int multiple)
    {
        LitJson.JsonData jsonObj = new LitJson.JsonData();
        jsonObj["coin"] = coin;
        jsonObj["rv_ready"] = rv_ready;
        jsonObj["multiple"] = multiple;
        SendData("bonus_collect", jsonObj.ToJson());
    }


    public void active_rewardvideo(string from)
    {
        LitJson.JsonData jsonObj = new LitJson.JsonData();
        jsonObj["from"] = from;
        SendData("active_rewardvideo", jsonObj.ToJson());
    }

    public void active_interstitial(string from)
    {
        LitJson.JsonData jsonObj = new LitJson.JsonData();
        jsonObj["from"] = from;
        SendData("active_interstitial", jsonObj.ToJson());
    }

    public void SendData(string key,string value){
        
        try{
		if(jo==null){
			jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		}
            Debug.LogError("sendData unity    "+key+"&"+value);
            // The key and the JSON share one string joined by &, so the Java side receives both in
            // a single argument.
            jo.Call("sendEventData", key+"&"+value);
        }
        catch (System.Exception ex)
        {
        }
    }

    public bool isRewardVideoReady()
    {
        bool result = false;
        try{
		if(jo==null){
			jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		}
            Debug.LogError("isRewardVideoReady   unity  激励视频是否加载好  ");
            result = jo.Call<bool>("isRewardVideoReady", string.Empty);
            Debug.LogError("isRewardVideoReady   unity  激励视频加载的结果：  " + result);

        }
        catch (System.Exception ex)
        {
        }

        return result;
    }

    public bool isInterVideoReady()
    {

        bool result = false;
        try{
		if(jo==null){
			jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		}
            Debug.LogError("isInterVideoReady   unity  插屏视频是否加载好  ");
            result = jo.Call<bool>("isInterVideoReady", string.Empty);
            Debug.LogError("isInterVideoReady   unity  插屏视频加载的结果： " + result);
        }
        catch (System.Exception ex)
        {
        }

        return result;
    }


    public void showRewardVideoCallBack(string param)
    {

        Debug.LogError("激励视频的回调 " + param);
        // param takes the form type,success: bonus,true triggers the bonus double collect and
        // offline,true triggers the offline one. A second field of false returns, and unknown
        // types are ignored. A param without a comma throws on retIndex[1].
        string[] retIndex = param.Split(',');

        if (retIndex[1] == "false")
        {
           return;
        }
        switch (retIndex[0])
        {
            case "bonus":
                UICtrl._instance.onBonusDoubleCollect();
                break;
            case "offline":
                UICtrl._instance.onOfflineDoubleCollect();
                break;
        }

    }

    public void showRewardVideo(string type){

        try{
		if(jo==null){
			jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		}
		Debug.LogError("showRewardVideo   unity  播放激励视频： "+type);
            jo.Call("showRewardVideo", type);
        }
        catch (System.Exception ex)
        {
        }
    }

    public void showInterVideo(string type)
    {

        try{
		if(jo==null){
			jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		}
		Debug.LogError("showInterVideo   unity  播放插屏： "+type);
		jo.Call("showInterVedio", type);
        }
        catch (System.Exception ex)
        {
        }
    }
}
