using UnityEngine;

public class NativeHelper : MonoBehaviour {
	TDGAAccount account;
	
	private static NativeHelper _instance;

	public static NativeHelper Instance
	{ get { if( _instance == null ){ _instance = (NativeHelper)FindObjectOfType( typeof(NativeHelper) ); if( _instance == null ){ _instance = new GameObject( "NativeHelper" ).AddComponent<NativeHelper>(); } } return _instance; } }

#if UNITY_ANDROID
	public AndroidJavaObject activity;
#endif
	void Awake()
	{
		DontDestroyOnLoad( this );
#if UNITY_ANDROID
		AndroidJavaClass unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
		activity = unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );
#endif
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnDestroy()
	{
	}


	public void TalkingDataLevel( int _nStage )
	{

		TalkingDataGA.OnStart( "YOUR_TALKINGDATA_APP_ID", "level" );

		string str = TalkingDataGA.GetDeviceId();
		account = TDGAAccount.SetAccount(str);
		account.SetLevel(_nStage);
	}
	public void TalkingDataItem( string strItem, double nMoney )
	{
		TDGAItem.OnPurchase(strItem, 1, nMoney);
	}	
	public void TalkingDataCharge( double nMoney )
	{
		string sDevice = TalkingDataGA.GetDeviceId();
		int rand = NGUITools.RandomRange(0, 10000000);
		int nSec = System.DateTime.Now.Second;
		string sGoodsId = "Order" + sDevice + rand.ToString() + nSec.ToString();
		TDGAVirtualCurrency.OnChargeRequest(sGoodsId, "iap",nMoney, "CH", nMoney, "PT");
		TDGAVirtualCurrency.OnChargeSuccess(sGoodsId);
	}

	public void FirstRevivalGame()
	{
	#if UNITY_ANDROID 
		activity.Call("FirstRevivalGame", new object[]{"FirstRevivalGame"} );
	#endif
	}
	public void RevivalGame()
	{
	#if UNITY_ANDROID 
		activity.Call("RevivalGame", new object[]{"RevivalGame"} );
	#endif
	}
	public void UnLock()
	{
	#if UNITY_ANDROID 
		activity.Call("UnLock", new object[]{"UnLock"} );
	#endif
	}
	public void BuyHeart()
	{
	#if UNITY_ANDROID 	
		activity.Call("BuyHeart", new object[]{"BuyHeart"} );
	#endif
	}
	public void BuyChip() 
	{
	#if UNITY_ANDROID 
		activity.Call("BuyChip", new object[]{"BuyChip"} );
	#endif
	}
	public void BuyChipGame()
	{
#if UNITY_ANDROID 
		activity.Call("BuyChipGame", new object[]{"BuyChipGame"} );
#endif
	}
	public void BuyItem1()
	{
	#if UNITY_ANDROID 
		activity.Call("BuyItem1", new object[]{"BuyItem1"} );
	#endif
	}
	public void BuyItem2()
	{
	#if UNITY_ANDROID 
		activity.Call("BuyItem2", new object[]{"BuyItem2"} );
	#endif
	}
	public void BuyItem3()
	{
	#if UNITY_ANDROID 
		activity.Call("BuyItem3", new object[]{"BuyItem3"} );
	#endif
	}
	public void BuyItem4()
	{
	#if UNITY_ANDROID 
		activity.Call("BuyItem4", new object[]{"BuyItem4"} );
	#endif
	}
	public void BuyItem5()
	{
	#if UNITY_ANDROID 
		activity.Call("BuyItem5", new object[]{"BuyItem5"} );
	#endif
	}
	public void BuyItem6()
	{
	#if UNITY_ANDROID 
		activity.Call("BuyItem6", new object[]{"BuyItem6"} );
	#endif
	}
	public void BuyItem1Game()
	{
	#if UNITY_ANDROID 
		activity.Call("BuyItem1Game", new object[]{"BuyItem1Game"} );
	#endif
	}
	public void BuyItem2Game()
	{
	#if UNITY_ANDROID 
		activity.Call("BuyItem2Game", new object[]{"BuyItem2Game"} );
	#endif
	}
	public void BuyItem3Game()
	{
	#if UNITY_ANDROID 
		activity.Call("BuyItem3Game", new object[]{"BuyItem3Game"} );
	#endif
	}
	public void BuyItem4Game()
	{
	#if UNITY_ANDROID 
		activity.Call("BuyItem4Game", new object[]{"BuyItem4Game"} );
	#endif
	}
	public void BuyItem5Game()
	{
	#if UNITY_ANDROID 
		activity.Call("BuyItem5Game", new object[]{"BuyItem5Game"} );
	#endif
	}
	public void BuyItem6Game()
	{
	#if UNITY_ANDROID 
		activity.Call("BuyItem6Game", new object[]{"BuyItem6Game"} );
	#endif
	}
	public void BuyItemPack1() 
	{
	#if UNITY_ANDROID 
		activity.Call("BuyItemPack1", new object[]{"BuyItemPack1"} );
	#endif
	}
	public void BuyItemPack2() 
	{
	#if UNITY_ANDROID 
		activity.Call("BuyItemPack2", new object[]{"BuyItemPack2"} );
	#endif
	}
	public void BuyItemPack2Game() 
	{
	#if UNITY_ANDROID 
		activity.Call("BuyItemPack2Game", new object[]{"BuyItemPack2Game"} );
	#endif
	}
	public void BuyItemPack3() 
	{
	#if UNITY_ANDROID 
		activity.Call("BuyItemPack3", new object[]{"BuyItemPack3"} );
	#endif
	}
	public void BuyItemPack3Game() 
	{
	#if UNITY_ANDROID 
		activity.Call("BuyItemPack3Game", new object[]{"BuyItemPack3Game"} );
	#endif
	}
	public void BuyItemPack4() 
	{
	#if UNITY_ANDROID 
		activity.Call("BuyItemPack4", new object[]{"BuyItemPack4"} );
	#endif
	}
	public void BuyItemPack4Game() 
	{
	#if UNITY_ANDROID 
		activity.Call("BuyItemPack4Game", new object[]{"BuyItemPack4Game"} );
	#endif
	}

	GameObject m_BuyFailPopup = null;
	void BuyFail(string response)
	{
		if(null != m_BuyFailPopup)
			return ;

		GameObject popupRoot = GameObject.Find( "Popup" );						
		m_BuyFailPopup = (GameObject)Instantiate( Resources.Load( "Prefabs/Popup/Shop/Purchase Fail" ) );
		m_BuyFailPopup.transform.parent = popupRoot.transform;
		m_BuyFailPopup.transform.localPosition = new Vector3( 0f, 0f, 0f );
		m_BuyFailPopup.transform.localScale = new Vector3( 1f, 1f, 1f );		
		
		GameObject btnBuy = GameObject.Find("Button (Purchase)");
		UIButtonMessage btnBuyMessage = btnBuy.AddComponent<UIButtonMessage>();
		btnBuyMessage.target = gameObject;
		btnBuyMessage.trigger = UIButtonMessage.Trigger.OnClick;
		btnBuyMessage.functionName = "OnClose";

		MyInfo.Instance.UpdateSound ();
	}	
	void OnClose()
	{
		Destroy(m_BuyFailPopup);
	}
}
