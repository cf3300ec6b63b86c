/*
 * Runs a memory card-matching game and its menus from one MonoBehaviour: Awake restores a
 * persistent counter (HP), an offline refill timer and two one-time purchase flags from files,
 * then wires every button. Starting a level costs 10 HP, deals a 4-column grid whose card kinds
 * come in pairs from rang, and sets Bstart so Update drives Same (pair checking) and Timing
 * (countdown) each frame. Win or loss is signalled through the Iswin and BgameOver flags, which
 * Update turns into the result panel and high-score saving. Purchases go through AndroidTools.Pay,
 * and the Jieguo callback credits the purchase.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;



// 主场景控制脚本
public class My_Control : MonoBehaviour {
     
	/// <summary>
	/// Each saved value is read and its file deleted before being written again further down, so
	/// each file holds one fresh value.
	/// </summary>
	void Awake(){
		StreamFile = new Onfile();
		HP = StreamFile.LoadManuml(Application.persistentDataPath, "Manuml.txt");
		StreamFile.DeleteFile(Application.persistentDataPath,"Manuml.txt");
		// A negative load result is treated as no saved value, giving a full 50.
		if(HP < 0) HP = 50;

		lasttime = StreamFile.LoadTime(Application.persistentDataPath, "Time.txt");
		StreamFile.DeleteFile(Application.persistentDataPath,"Time.txt");
		if (HP < 50) {
			// Offline refill gives 10 per whole 15 minutes since the saved time, capped at 50;
			// e.g. 47 minutes away adds 30.
			HP += ((int)(System.DateTime.Now.ToLocalTime() - lasttime).TotalMinutes / 15) * 10;
			if (HP > 50) HP = 50;
		}
		// Carries the leftover minutes into the running refill timer as seconds; 47 minutes gives
		// 2 × 60 = 120.
		timing = ((int)(System.DateTime.Now.ToLocalTime() - lasttime).TotalMinutes % 15) * 60;

		Daoju_1 = StreamFile.LoadManuml(Application.persistentDataPath, "Daoju_1.txt");
		StreamFile.DeleteFile(Application.persistentDataPath,"Daoju_1.txt");
		Daoju_2 = StreamFile.LoadManuml(Application.persistentDataPath, "Daoju_2.txt");
		StreamFile.DeleteFile(Application.persistentDataPath,"Daoju_2.txt");

		// Value 1 means the one-time item is still for sale; 2 means it was bought and its button
		// is greyed.
		if(Daoju_1 < 0) Daoju_1 = 1;
		if(Daoju_2 < 0) Daoju_2 = 1;

		// 读取后立即写回，未经退出对话框关闭时也不丢失
		StreamFile.CreateFile (Application.persistentDataPath, "Time.txt", System.DateTime.Now.ToLocalTime().ToString());
		StreamFile.CreateFile (Application.persistentDataPath, "Manuml.txt", HP.ToString());
		StreamFile.CreateFile (Application.persistentDataPath, "Daoju_1.txt", Daoju_1.ToString());
		StreamFile.CreateFile (Application.persistentDataPath, "Daoju_2.txt", Daoju_2.ToString());

		// Restores the greyed look for items already bought in an earlier session.
		if(Daoju_1 == 2) button1.GetComponent<Image>().color = Color.gray;
		if(Daoju_2 == 2) button2.GetComponent<Image>().color = Color.gray;

		// 添加单击按钮的响应事件  
		OnButtonClick.Add(OnButtonClick1);  
		// Order matters: the loop at the end of Awake gives ShopButtons[i] the i-th action, so
		// ShopButtons must have no more than 15 entries.
		OnButtonClick.Add(OnButtonClick2);  
		OnButtonClick.Add(OnButtonClick3);
		OnButtonClick.Add(OnButtonClick4);
		OnButtonClick.Add(OnButtonClick5);
		OnButtonClick.Add(OnButtonClick6);
		OnButtonClick.Add(OnButtonClick7);
		OnButtonClick.Add(OnButtonClick8);
		OnButtonClick.Add(OnButtonClick9);
		OnButtonClick.Add(OnButtonClick10);
		OnButtonClick.Add(OnButtonClick11);
		OnButtonClick.Add(OnButtonClick12);
		OnButtonClick.Add(OnButtonClick13);
		OnButtonClick.Add(OnButtonClick14);
		OnButtonClick.Add(OnButtonClick15);

		startButton.GetComponent<Button> ().onClick.AddListener (ToSelectModel);	
		chujiButton.GetComponent<Button> ().onClick.AddListener (primaryGame);
		zhongjiButton.GetComponent<Button> ().onClick.AddListener (intermediateGame);
		gaojiButton.GetComponent<Button> ().onClick.AddListener (expertGame);
		returnButton.GetComponent<Button> ().onClick.AddListener (ReturnModelSelect_UI);

		ToTryButton.GetComponent<Button> ().onClick.AddListener (ToTryAgain);
		paihangButton.GetComponent<Button> ().onClick.AddListener (ShowPaiHang);
		ClosePaihangButton.GetComponent<Button> ().onClick.AddListener (ClosePaihang);
		ExitButton.GetComponent<Button> ().onClick.AddListener (ExitGame);
		ShopButton.GetComponent<Button> ().onClick.AddListener (ShowShop);
		Close_TimeButton.GetComponent<Button> ().onClick.AddListener (CloseTime_UI);
		PauseButton.GetComponent<Button> ().onClick.AddListener (PauseEvent);
		kaishiButton.GetComponent<Button> ().onClick.AddListener (kaishiEvent);
		Fanhui.GetComponent<Button>().onClick.AddListener(FanhuiEvent);
		ChangshiToTry.GetComponent<Button>().onClick.AddListener(ToTryEvent);
		Yes.onClick.AddListener(YesTo);
		No.onClick.AddListener(NoTo);

		for(int i = 0; i < ShopButtons.Length; i++){
			ShopButtons[i].onClick.AddListener(OnButtonClick[i]);
		}
	}

	void Start () {
//		不存在的键时，返回默认的值
		highscore_chuji = PlayerPrefs.GetInt(HighScore_chuji);
		highscore_zhongji = PlayerPrefs.GetInt(HighScore_zhongji);
		highscore_gaoji = PlayerPrefs.GetInt(HighScore_gaoji);
        // Ispay is set false when a purchase starts and back to true in Jieguo.
        AndroidTools.Ispay = true;
	}

	void Update () {

        // ResidueTime is a float, so the display shows whole seconds only because Timing
        // decrements it in steps of 1.
        daojishi_num.text = ResidueTime.ToString() + "秒";

		// Pair checking and the countdown only run while a round is active and not paused.
		if(Bstart){
			Same ();
			Timing ();

			Fen_toshow.text = "" + EveryScore;
		}

		// Flags are consumed here and reset, so each result panel is shown once per signal.
		if (BgameOver) {
			GameOver ();
			BgameOver = false;
		}
		if (Iswin) {
			Win ();
			Iswin = false;
		}


		chuji.text = "初级最高分： " + highscore_chuji;
		zhongji.text = "中级最高分： " + highscore_zhongji;
		gaoji.text = "高级最高分： " + highscore_gaoji;

        if (bHighScore) {
            xinjilu.gameObject.SetActive(true);
        }else {
            xinjilu.gameObject.SetActive(false);
        }

		// The refill timer runs only while HP is below the cap; at 50 it stays frozen.
		if (HP < 50) {
			ExitTime ();
		}

		HP_show.text = "" + HP;
		DaoJiShi_show.text = "" + fen + "分" + miao + "秒";

		Daoju_show.text = st;
		// st starts as null, which also differs from a single space, so any message, or none,
		// clears to a space after three seconds.
		if (st != " ") {
			Showjishi += Time.deltaTime;
			if (Showjishi > 3) {
				st = " ";
				Showjishi = 0;
			}
		}

		// Escape steps back: shop to mode select, mode select to the start button, otherwise it
		// opens the exit dialog.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (Shop_UI.activeSelf) {
				Shop_UI.SetActive (false);
				ModeSelect_UI.SetActive (true);
			} else if (ModeSelect_UI.activeSelf) {
				ModeSelect_UI.SetActive (false);
				startButton.SetActive (true);
			} else {
				Exit_UI.SetActive(true);
			}
		}
	}


	// 退出层s-------------------------------------------
	void YesTo(){
		// Saves the current time along with the counters, so the next launch measures offline
		// refill from the moment of quitting.
		StreamFile.DeleteFile(Application.persistentDataPath,"Time.txt");
		StreamFile.DeleteFile(Application.persistentDataPath,"Manuml.txt");
		StreamFile.DeleteFile(Application.persistentDataPath,"Daoju_1.txt");
		StreamFile.DeleteFile(Application.persistentDataPath,"Daoju_2.txt");
		StreamFile.CreateFile (Application.persistentDataPath, "Time.txt", System.DateTime.Now.ToLocalTime().ToString());
		StreamFile.CreateFile (Application.persistentDataPath, "Manuml.txt", HP.ToString());
		StreamFile.CreateFile (Application.persistentDataPath, "Daoju_1.txt", Daoju_1.ToString());
		StreamFile.CreateFile (Application.persistentDataPath, "Daoju_2.txt", Daoju_2.ToString());

		Application.Quit ();
	}
	void NoTo(){
		Exit_UI.SetActive (false);
	}
	//------------------------------------------------

	// 暂停层s-------------------------------------------

	void PauseEvent(){
		// Pausing is refused when already paused, when the result panel is up, or when the
		// not-enough-HP panel is showing.
		if (!kaishiButton.activeSelf && !Over_UI.activeSelf && !TimeShow_UI.activeSelf) {
			PauseButton.SetActive (false);
			kaishiButton.SetActive (true);
			Bstart = false;
		}
	}

	void kaishiEvent(){
		kaishiButton.SetActive (false);
		PauseButton.SetActive (true);
		Bstart = true;
	}
	//---------------------------------------------------

	void ToTryEvent(){
		// Retries the level identified by M * N (12, 20 or 32); after a win 10 HP is given back
		// first, so a won retry costs nothing net once the start deducts 10.
		Over_UI.SetActive (false);

		EveryScore = 0;
		Score_chuji = 0;
		Score_zhongji = 0;
		Score_gaoji = 0;
		if (M * N == 12 && IsSuccess == true) {
			HP += 10;
			DestroyObj ();
			primaryGame ();
		}
		if (M * N == 12 && IsSuccess == false) {
			DestroyObj ();
			primaryGame ();
		}
		if (M * N == 20 && IsSuccess == true) {
			DestroyObj ();
			HP += 10;
			intermediateGame ();
		}
		if (M * N == 20 && IsSuccess == false) {
			DestroyObj ();
			intermediateGame ();
		}
		if (M * N == 32 && IsSuccess == true) {
			DestroyObj ();
			HP += 10;
			expertGame ();
		}
		if (M * N == 32 && IsSuccess == false) {
			DestroyObj ();
			expertGame ();
		}
	}

	void ShowShop(){
		Shop_UI.SetActive (true);
		ModeSelect_UI.SetActive (false);
	}

	void ExitGame(){
		Exit_UI.SetActive(true);
	}

	/// <summary>
	/// Spendable counter: 10 per level start, refilled by 10 per timer period up to 50, and raised
	/// without cap by purchases.
	/// </summary>
	private int HP;
	private float temp;
	private int fen;
	private int miao;

	public Text HP_show;
	public Text DaoJiShi_show;

	public Text daojishi_num;
	

	/// <summary>
	/// timing counts elapsed seconds; past 1800 it restarts and adds 10 HP, capped at 50.
	/// </summary>
	void ExitTime(){
		temp += Time.deltaTime;
        if (temp > 1){
            timing++;
            temp = 0;
        }

		if (timing > 30 * 60) {
			timing = 0;
			if (HP < 50) {
				HP += 10;
				if (HP > 50) {
					HP = 50;
				}
			}
		}

		// Remaining minutes and seconds; with timing at 1000, 800 remain, shown as 13 and 20.
		fen = (30*60 - timing) / 60;
		miao = (30*60 - timing) % 60;
	}

    /// <summary>
    /// Amount chosen by the last shop button, read back in Result once payment succeeds; 1 and 11
    /// also mark the two one-time items.
    /// </summary>
    private int BaoshiNum;
    public Text Daoju_show;
    private float Showjishi;
    private string st;

	void ShowPaiHang(){
		paihang_UI.SetActive (true);
		ExitButton.SetActive (false);
	}
	void ClosePaihang(){
		paihang_UI.SetActive (false);
		ExitButton.SetActive (true);
	}

	void CloseTime_UI(){
		TimeShow_UI.SetActive (false);
		ModeSelect_UI.SetActive (true);
		
		// Clears any objects and selections left from the previous round.
		DestroyObj ();
	}

	// 游戏失败界面控制
	void GameOver(){
		// Stopping Bstart also halts Timing, so BgameOver is not raised again.
		Bstart = false;
		Over_UI.SetActive (true);
		returnButton.SetActive (false);

		GetIntFen ();
		WinorOver.text = "挑战失败！";

		IsSuccess = false;
	}

	void Win(){
		Over_UI.SetActive (true);
		returnButton.SetActive (false);

		GetIntFen ();
		WinorOver.text = "挑战成功！";

		IsSuccess = true;
	}

	void GetIntFen(){
		// M * N identifies the level; a new best is written to PlayerPrefs and to the cached field
		// Update displays, and bHighScore shows the new-record text until the next level starts.
		if (M * N == 12 && EveryScore > PlayerPrefs.GetInt (HighScore_chuji)) {
			PlayerPrefs.SetInt (HighScore_chuji, EveryScore);

			highscore_chuji = EveryScore;
			bHighScore = true;
		}

		if (M * N == 20 && EveryScore > PlayerPrefs.GetInt (HighScore_zhongji)) {
			PlayerPrefs.SetInt (HighScore_zhongji, EveryScore);

			highscore_zhongji = EveryScore;
			bHighScore = true;
		}

		if (M * N == 32 && EveryScore > PlayerPrefs.GetInt (HighScore_gaoji)) {
			PlayerPrefs.SetInt (HighScore_gaoji, EveryScore);

			highscore_gaoji = EveryScore;
			bHighScore = true;
		}

	}


	/// <summary>
	/// Static, so other scripts can read or change these flags without a reference to this
	/// component.
	/// </summary>
	public static bool Bstart;
	public static bool BgameOver;
	public bool Iswin;
	private bool Istiming;
	private bool bHighScore;
	/// <summary>
	/// Set by Win or GameOver and read by ToTryEvent to decide whether the retry refunds 10 HP.
	/// </summary>
	private bool IsSuccess;// 胜负判定

	public GameObject[] My_Pop;			// 预制体数组
	private Vector3[,] My_Vect;			// 坐标
	private GameObject[,] My_At;		// 实例化的数组

	/// <summary>
	/// Counts kinds chosen but not yet given their second card; it rises in the first half of a
	/// deal and falls back to 0 in the second half.
	/// </summary>
	private int Num;
	private int Kind;
	private int Score_chuji;
	private int Score_zhongji;
	private int Score_gaoji;
	public Transform My_parent;

    // 计时栏
    private int timing;

    public Image TimeShow;
    public Image diceng;

    /// <summary>
    /// Seconds allowed for the current level; ResidueTime / FullTime drives the bar fill.
    /// </summary>
    private float FullTime;
    private float ResidueTime;
    private float jishi;
    /// <summary>
    /// Seconds a mismatched pair has stayed face-up; also used as the first-frame test for the
    /// mismatch sound.
    /// </summary>
    private float fanpai;// 翻牌的控制

    private int highscore_chuji;
    private int highscore_zhongji;
    private int highscore_gaoji;

    /// <summary>
    /// False while rang picks new kinds; true once it starts drawing the second card of each pair
    /// from pic.
    /// </summary>
    private bool isCut;// 切牌判断

	// UI按钮游戏的相关设置
    private int M = 4;// 列数，默认为4列
    /// <summary>
    /// N is set by each level to 3, 5 or 8, and M stays 4, so M * N (12, 20, 32) serves as the
    /// level id throughout.
    /// </summary>
    private int N;
    // 左侧按钮
    public GameObject startButton;			// 开始按钮
	public GameObject chujiButton;			// 初级按钮
	public GameObject zhongjiButton;		// 中级按钮
	public GameObject gaojiButton;			// 高级按钮
	public GameObject returnButton;

    public GameObject ToTryButton;		// 挑战界面再来一次导游戏界面
    public GameObject paihangButton;	// 排行栏按钮
    public GameObject ClosePaihangButton;// 关闭排行栏按钮
    public GameObject ExitButton;        // 退出
	public GameObject ShopButton;        // 商店
	public GameObject Close_TimeButton;	// 关闭时间不足面板

	public GameObject PauseButton;       // 暂停
	public GameObject kaishiButton;		// 开始

	// UI面板
	public GameObject Fanhui;			// 返回按钮，返回主界面

	public GameObject ChangshiToTry;	// 再试一次按钮

	public GameObject TimeShow_UI;
	public GameObject Shop_UI;
	public GameObject paihang_UI;
	public GameObject ModeSelect_UI;
	public GameObject Over_UI;		// 挑战结果界面，通关与失败

	public Text WinorOver;			// 结果界面的文字改变

	public Text Fen_toshow;		// 获取场景的最终得分

    /// <summary>
    /// Displayed score; Fen sets it to the level's running pair score and the win bonus is added on
    /// top.
    /// </summary>
    private int EveryScore;		// 每一关的得分
	public List<GameObject> FullObj = new List<GameObject>();
	public List<GameObject> Instobj = new List<GameObject>();
	public static List<GameObject> SelectObj = new List<GameObject>();
	/// <summary>
	/// Kinds dealt once and still waiting for their second copy.
	/// </summary>
	private List<int> pic = new List<int>();// 参与筛选的名列表

    public Text chuji;	// 历史高分初级
    public Text zhongji;// 中级
    public Text gaoji;	// 高级
    public Text xinjilu;// 新纪录提醒

    public AudioSource beijing;
    public AudioSource Texiao;
    public AudioSource Buttonclick;
    public AudioClip pass;
    public AudioClip Nopass;

	// 购买钻石商的商品按钮
	public Button[] ShopButtons = new Button[7];
	/// <summary>
	/// Filled in Awake in order 1 to 15 and bound to ShopButtons by index.
	/// </summary>
	private List<UnityAction> OnButtonClick = new List<UnityAction>();


	private Onfile StreamFile;		// 存储文件的对象
	private System.DateTime lasttime;


	private void OnButtonClick1() {  
		// The one-time item can only be paid for while its flag is 1.
		if (Daoju_1 == 1) {
			BaoshiNum = 1;
			// Passes this object's name and the method name Jieguo, which receives the payment
			// result string.
			AndroidTools.Instance.Pay("<PAYCODE_01>", 1, "1颗钻石", ""+this.gameObject.name, "Jieguo");
            AndroidTools.Ispay = false;
		}
	}

	private void OnButtonClick2() {  
		if (Daoju_2 == 1) {
			BaoshiNum = 11;
			AndroidTools.Instance.Pay("<PAYCODE_02>", 1, "11颗钻石", "" + this.gameObject.name, "Jieguo");
            AndroidTools.Ispay = false;
		}
	}

	private void OnButtonClick3() {  
		BaoshiNum = 120;
		AndroidTools.Instance.Pay("<PAYCODE_03>", 1, "120颗钻石", "" + this.gameObject.name, "Jieguo");
        AndroidTools.Ispay = false;
	}

	private void OnButtonClick4() {  
		BaoshiNum = 245;
		AndroidTools.Instance.Pay("<PAYCODE_04>", 1, "245颗钻石", "" + this.gameObject.name, "Jieguo");
        AndroidTools.Ispay = false;
	}

	private void OnButtonClick5() {  
		Shop_UI.SetActive(false);
		ModeSelect_UI.SetActive(true);
		Page1.SetActive(true);
		Page2.SetActive(false);
	}

	private void OnButtonClick6() {  
		BaoshiNum = 500;
		AndroidTools.Instance.Pay("<PAYCODE_05>", 1, "500颗钻石", "" + this.gameObject.name, "Jieguo");
		AndroidTools.Ispay = false;
	}

	private void OnButtonClick7() {  
		BaoshiNum = 760;
		AndroidTools.Instance.Pay("<PAYCODE_06>", 1, "760颗钻石", "" + this.gameObject.name, "Jieguo");
		AndroidTools.Ispay = false;
	}

	private void OnButtonClick8() { 
		BaoshiNum = 1025;
		AndroidTools.Instance.Pay("<PAYCODE_07>", 1, "1025颗钻石", "" + this.gameObject.name, "Jieguo");
		AndroidTools.Ispay = false;
	}

	private void OnButtonClick9() {
		BaoshiNum = 1300;
		AndroidTools.Instance.Pay("<PAYCODE_08>", 1, "1300颗钻石", "" + this.gameObject.name, "Jieguo");
		AndroidTools.Ispay = false;
	}

	private void OnButtonClick10() {  
		BaoshiNum = 1580;
		AndroidTools.Instance.Pay("<PAYCODE_09>", 1, "1580颗钻石", "" + this.gameObject.name, "Jieguo");
		AndroidTools.Ispay = false;
	}

	private void OnButtonClick11() {  
		BaoshiNum = 2000;
		AndroidTools.Instance.Pay("<PAYCODE_10>", 1, "2000颗钻石", "" + this.gameObject.name, "Jieguo");
		AndroidTools.Ispay = false;
	}

	private void OnButtonClick12() {  
		BaoshiNum = 2700;
		AndroidTools.Instance.Pay("<PAYCODE_11>", 1, "2700颗钻石", "" + this.gameObject.name, "Jieguo");
		AndroidTools.Ispay = false;
	}

	private void OnButtonClick13() {  
		BaoshiNum = 4100;
		AndroidTools.Instance.Pay("<PAYCODE_12>", 1, "4100颗钻石", "" + this.gameObject.name, "Jieguo");
		AndroidTools.Ispay = false;
	}


    /// <summary>
    /// "0" counts as success and credits the purchase; anything else shows a retry message, and
    /// both cases clear the pending flag.
    /// </summary>
    void Jieguo(string jie)
    {
        if (jie == "0")
        {
            Result();
        }
        else
        {
            st = "支付失败，请重试！";
        }

        AndroidTools.Ispay = true;
    }


	void Result(){
		// The bought amount is added straight to HP, so purchases can push it above the refill cap
		// of 50.
		HP = BaoshiNum + HP;
		st = "您已成功购买" + BaoshiNum + "颗钻石！";
		Shop_UI.SetActive (false);
		ModeSelect_UI.SetActive (true);
		print (st);

		// Buying either one-time item greys its button and sets its flag to 2, which blocks
		// further payments in OnButtonClick1 and OnButtonClick2.
		if (BaoshiNum == 1) {
			Daoju_1 = 2;
			button1.GetComponent<Image>().color = Color.gray;
		}
		if (BaoshiNum == 11) {
			Daoju_2 = 2;
			button2.GetComponent<Image>().color = Color.gray;
		}
	}

	// 商店第二页
	public GameObject Page1;
	public GameObject Page2;

	public Button button1;
	public Button button2;
	/// <summary>
	/// Both flags are saved on quit and at every launch.
	/// </summary>
	private int Daoju_1;
	private int Daoju_2;

	void OnButtonClick14() {  
		Page1.SetActive (false);
		Page2.SetActive (true);
	}

	void OnButtonClick15() {  
		Page2.SetActive (false);
		Page1.SetActive (true);
	}



	// 退出层
	public GameObject Exit_UI;
	public Button Yes;
	public Button No;


	// 判断游戏开始的函数
	void ToSelectModel(){
		startButton.SetActive (false);
		ModeSelect_UI.SetActive (true);
		paihang_UI.SetActive (false);
		ExitButton.SetActive (true);
	}

    private const string HighScore_chuji = "highscore_chuji0";
    private const string HighScore_zhongji = "highscore_zhongji0";
    private const string HighScore_gaoji = "highscore_gaoji0";

    void primaryGame(){
		// Starting needs 10 HP; otherwise the not-enough-HP panel opens instead.
		if (HP >= 10) {
			bHighScore = false;
			FullObj.Clear();// FullObj速度清空
			// rang leaves isCut true after a full deal, so it must be cleared before a new deal
			// starts picking fresh kinds.
			isCut = false;		// 是否切牌
			Istiming = true;

			ModeSelect_UI.SetActive (false);
			set_start_primary (); // 设置初始数据
			// 初级计时条的开启
			TimeShow.gameObject.SetActive (true);
			diceng.gameObject.SetActive (true);
			Bstart = true;

			// Deducted only after the board is dealt.
			HP -= 10;
		} else {
			TimeShow_UI.SetActive (true);
		}
	}    


    public void set_start_primary() { // 设置初始数据

        FullTime = 30;
        ResidueTime = FullTime;

        N = 3;//行数

        My_Vect = new Vector3[M, N];		// 坐标数组大小
        My_At = new GameObject[M, N];		// 实例化对象数组

        for (int i = 0; i < M; i++){
            for (int j = 0; j < N; j++){
				// Grid of 4 columns by 3 rows spaced 180 units; card (2,1) sits at (360,180).
				My_Vect[i, j] = new Vector3(i*180, j*180, 0);		// 初始化坐标数据
                My_At[i, j] = Clon(rang(i, j), My_Vect[i, j]);				// 实例化My_At对象

				// The parent is set before localPosition so the position is taken relative to
				// My_parent.
				My_At[i, j].transform.SetParent(My_parent);			// 设置父对象
				My_At[i, j].transform.localPosition = My_Vect[i, j];// 位置
				My_At[i, j].transform.localScale = new Vector3(1.3f, 1.3f, 0);	//缩放

				// Hands each card its grid indices.
				My_At[i, j].GetComponent<MySelf_Pos> ().setPos (i, j);	// 给对象赋初值
            }
        }
    }

	void intermediateGame(){
		if (HP >= 10) {
			bHighScore = false;
			FullObj.Clear();
			isCut = false;		// 是否切牌
			Istiming = true;

			ModeSelect_UI.SetActive (false);
			set_start_intermediate (); // 设置初始数据
			// 中级计时条的开启
			TimeShow.gameObject.SetActive (true);
			diceng.gameObject.SetActive (true);
			Bstart = true;

			HP -= 10;
		} else {
			TimeShow_UI.SetActive (true);
		}
	}    
	public void set_start_intermediate(){

        // Same dealing as the easy level, with 5 rows spaced 150 units and 50 seconds.
        FullTime = 50;
        ResidueTime = FullTime;

        N = 5; //行数
		My_Vect = new Vector3 [M, N];		// 坐标数组大小
		My_At = new GameObject[M, N];		// 实例化对象数组

		for (int i = 0; i < M; i++){
			for (int j = 0; j < N; j++){
				My_Vect[i,j] = new Vector3 (i*180,j*150,0);		// 初始化坐标数据
				My_At[i,j] = Clon (rang (i, j),My_Vect[i,j]);				// 实例化My_At对象

				My_At[i,j].transform.SetParent (My_parent);			// 设置父对象
				My_At[i,j].transform.localPosition = My_Vect[i,j];	// 位置
				My_At[i,j].transform.localScale = new Vector3 (1.3f, 1.3f, 0);	//缩放

				My_At[i, j].GetComponent<MySelf_Pos> ().setPos (i, j);	// 给对象赋初值
			}
		}
	}

	void expertGame(){
		if (HP >= 10) {
			bHighScore = false;
			FullObj.Clear();
			isCut = false;		// 是否切牌
			Istiming = true;

			ModeSelect_UI.SetActive (false);
			set_start_expert (); // 设置初始数据
			// 高级计时条的开启
			TimeShow.gameObject.SetActive (true);
			diceng.gameObject.SetActive (true);
			Bstart = true;

			HP -= 10;
		} else {
			TimeShow_UI.SetActive (true);
		}
	}    

	public void set_start_expert(){

        // 8 rows spaced 130 units and slightly smaller cards, so the 32 cards fit; 100 seconds.
        FullTime = 100;
        ResidueTime = FullTime;

        N = 8;// 行数
		My_Vect = new Vector3 [M, N];		// 坐标数组大小
		My_At = new GameObject[M, N];		// 实例化对象数组

		for (int i = 0; i < M; i++){
			for (int j = 0; j < N; j++){
				My_Vect[i,j] = new Vector3 (i*180,j*130,0);		// 初始化坐标数据
				My_At[i,j] = Clon (rang (i, j),My_Vect[i,j]);				// 实例化My_At对象

				My_At[i,j].transform.SetParent (My_parent);			// 设置父对象
				My_At[i,j].transform.localPosition = My_Vect[i,j];	// 位置
				My_At[i,j].transform.localScale = new Vector3 (1.2f, 1.2f, 0);	//缩放

				My_At[i, j].GetComponent<MySelf_Pos> ().setPos (i, j);	// 给对象赋初值
			}
		}
	}

	void ReturnModelSelect_UI(){
		ModeSelect_UI.SetActive (false);
		startButton.SetActive (true);
	}

	void ToTryAgain(){
		Over_UI.SetActive (false);
		returnButton.SetActive (true);

		// Unlike ToTryEvent, returns to mode select with all scores and the board cleared.
		SelectObj.Clear ();
		Bstart = false;
		DestroyObj ();

		// 计时栏关闭
		TimeShow.gameObject.SetActive (false);
		diceng.gameObject.SetActive (false);

		ModeSelect_UI.SetActive (true);

		EveryScore = 0;
		Score_chuji = 0;
		Score_zhongji = 0;
		Score_gaoji = 0;
	}

	void FanhuiEvent(){
		// Ignored while the result panel is open or the game is paused.
		if (!Over_UI.activeSelf && !kaishiButton.activeSelf) {
			Bstart = false;
			DestroyObj ();

			// 计时栏关闭
			TimeShow.gameObject.SetActive (false);
			diceng.gameObject.SetActive (false);

			ModeSelect_UI.SetActive (true);

			EveryScore = 0;
			Score_chuji = 0;
			Score_zhongji = 0;
			Score_gaoji = 0;
		}
	}

	// 随机生成由预制体数组构成的游戏对象
    public int rang(int i,int j) {

        // After the switch, each call takes a random kind still in pic and removes it, so every
        // kind ends up on exactly two cards.
        if (isCut) {
            int rs = UnityEngine.Random.Range(0, pic.Count);
            Kind = pic[rs];

            Num--;
            pic.RemoveAt(rs);
            return Kind;
        }
        // The switch happens once half the cards are dealt: for 12 cards, after 6 distinct kinds
        // Num and pic.Count are both 6.
        if (Num + pic.Count == M * N) {
            int rs = UnityEngine.Random.Range(0, pic.Count);
            Kind = pic[rs];

            Num--;
            pic.RemoveAt(rs);
            isCut = true;
            return Kind;
        }

        Num++;

        // The parameter j is reused as the scan index; setting it to -1 restarts the scan from 0
        // after each redraw, so the kind is new. This needs My_Pop to hold at least M * N / 2
        // prefabs.
        Kind = UnityEngine.Random.Range(0, My_Pop.Length);

        for (j = 0; j < pic.Count; j++) {
            if(pic[j] == Kind) {
                Kind = UnityEngine.Random.Range(0, My_Pop.Length);
                j = -1;
            }
        }

        pic.Add(Kind);

        return Kind;
        
    }
    public GameObject Clon(int R, Vector3 Pos) {

        // Every clone is recorded in Instobj so DestroyObj can remove the whole board.
        GameObject go = Instantiate(My_Pop[R]) as GameObject;

        Instobj.Add(go);

        return go;
    }
	
	// 销毁所有的对象
	private void DestroyObj(){

		// Resets the board and pair state, but not isCut or the scores, which the level starters
		// and callers handle.
		for (int i = 0; i < Instobj.Count; i++) {
			Destroy (Instobj [i]);
		}
		for (int i = 0; i < pic.Count; i++) {
			pic.Remove (pic [i]);
		}
		pic.Clear ();
		Instobj.Clear ();
		SelectObj.Clear ();
		fanpai = 0;
	}

	void Same(){
		// Cards match when their object names are equal; clones of the same prefab get the same
		// instantiated name.
		if (SelectObj.Count >= 2) {
			if (SelectObj [0].name == SelectObj [1].name) {

				Texiao.clip = pass;
				Texiao.Play ();

				FullObj.Add (SelectObj [0]);
				FullObj.Add (SelectObj [1]);
				Fen ();

				// All M * N cards matched means the round is won; Istiming is cleared so the
				// countdown stops and BgameOver is cleared.
				if (FullObj.Count == M * N) {
					Iswin = true;                //挑战完成，过关 
					EveryScore += AddFen();            //随机奖励分数
					BgameOver = false;
					Istiming = false;
				}
				// Index 1 is removed before index 0 so the second removal still finds its element.
				SelectObj.RemoveAt (1);
				SelectObj.RemoveAt (0);

			} else {
				if (fanpai == 0) {
					Texiao.clip = Nopass;
					Texiao.Play ();
				}

				fanpai += Time.deltaTime;
				// After 0.8 seconds both cards are made active again and the pair is released.
				if (fanpai > 0.8f) {
					SelectObj [0].SetActive (true);
					SelectObj [1].SetActive (true);
					SelectObj.RemoveAt (1);
					SelectObj.RemoveAt (0);
					fanpai = 0;
				}
			}

		}
	}

    void Fen()
    {
        // Each match adds 10, 20 or 30 by level; a 12-card board fully matched scores 60 before
        // the bonus.
        if (M * N == 12)
        {
            Score_chuji += 10;
            EveryScore = Score_chuji;
        }

        if (M * N ==20)
        {
            Score_zhongji += 20;
            EveryScore = Score_zhongji;
        }

        if (M * N == 32)
        {
            Score_gaoji += 30;
            EveryScore = Score_gaoji;
        }
    }

    private int AddFen()
    {
        int temps = 0;
        // Bonus depends on the fraction of time left, with the upper bound of Random.Range
        // excluded: at 0.4 left it is 100 to 109, at 0.6 it is 200 to 229.
        if (TimeShow.fillAmount > 0f&&TimeShow.fillAmount <= 0.5f)
        {
          temps = UnityEngine.Random.Range(100, 110);
        }

        if (TimeShow.fillAmount > 0.5f && TimeShow.fillAmount <= 1f)
        {
            temps = UnityEngine.Random.Range(200, 230);
        }

        if (TimeShow.fillAmount > 1 && TimeShow.fillAmount <= 2f)
        {
            temps = UnityEngine.Random.Range(500, 550);
        }

        if (TimeShow.fillAmount > 2f && TimeShow.fillAmount <= 4f)
        {
            temps = UnityEngine.Random.Range(800, 880);
        }

        if (TimeShow.fillAmount > 4)
        {
            temps = UnityEngine.Random.Range(1500, 1550);
        }
        return temps;
    }

    
    void Timing() {
        if (Istiming) {
            jishi += Time.deltaTime;
            // One second is taken off each time more than a second has built up; with 30 seconds
            // full, 15 ticks leave the bar at 0.5.
            if (jishi > 1f) {
                ResidueTime--;
                jishi = 0;
            }

            TimeShow.fillAmount = ResidueTime / FullTime;	//计时
            // When the bar reaches empty, a loss is signalled for Update to handle.
            if(TimeShow.fillAmount == 0){
                BgameOver = true;
            }
        }
        
        
    }
}
