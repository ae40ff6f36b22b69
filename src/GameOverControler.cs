/*
 * Drives the end-of-level panel. Awake builds three star objects from starPrefab, parents them
 * here at zero scale and records where the two gameOver boards start. Each enable starts MainLop,
 * which slides the boards in and then chains StarAndScore to pop stars by scoreInLevel and fill in
 * the scores. Disabling, or Game_oer before a button acts, stops the coroutines and puts boards,
 * stars, markers and texts back to their start state. The buttons return to level select, replay,
 * share or advance through GameControler and the shared level_inview_chose.
 */
using UnityEngine;
using System.Collections;

public class GameOverControler : MonoBehaviour {
	public GameObject starPrefab;
	public GameObject Level_Back;
	public GameObject Mouse_Control;
	public GameObject game_over;
	
	public GameObject Level_Chose;
	public GameObject GameStart__;
	public GameObject gameOver1;
	public GameObject gameOver2;
	private Vector3 position_gameOver1;
	private Vector3 position_gameOver2;

/**
 *	未过关 star_hide
 *	评分 1， star_show_1
 *	2，star_show_2
 *	3，star_show_3
 */
	GameObject star_Show_1;
	GameObject star_Show_2;
	GameObject star_Show_3;
	/**
	 * star-mark- 分值
	 */
	public GameObject Star_M_1;
	public GameObject Star_M_2;
	public GameObject Star_M_3;
	public tk2dTextMesh score;
	public tk2dTextMesh totalScore;
	/**
	 * 每关的单个分数
	 */
	public static  int scoreInLevel;
	
	public static GameOverControler Instancesss;
	void Awake(){
		//评分星
		Instancesss = this;
		// Stars sit at fixed positions; the outer two are tilted +23 and -20 degrees around z.
		star_Show_1 = Instantiate (starPrefab, new Vector3(-1.4f, 2, 0), Quaternion.identity) as GameObject;
		star_Show_1.gameObject.name = "star_Show_1";
		star_Show_1.transform.parent = transform;
		star_Show_1.transform.eulerAngles = new Vector3(0,0,23);
		
		star_Show_2 = Instantiate (starPrefab, new Vector3(-0.1f, 2.3f, 0), Quaternion.identity) as GameObject;
		star_Show_2.gameObject.name = "star_Show_2";
		star_Show_2.transform.parent = transform;
		
		star_Show_3 = Instantiate (starPrefab, new Vector3(1.3f , 2.16f, 0), Quaternion.identity) as GameObject;
		star_Show_3.gameObject.name = "star_Show_3";
		star_Show_3.transform.parent = transform;
		star_Show_3.transform.eulerAngles = new Vector3(0,0,-20);
		
		// Zero scale hides the stars until StarAndScore scales them up.
		star_Show_1.transform.localScale = new Vector3(0, 0, 0);
		star_Show_2.transform.localScale = new Vector3(0, 0, 0);
		star_Show_3.transform.localScale = new Vector3(0, 0, 0);
		// Saved so OnDisable and Game_oer can return the boards after MainLop moves them.
		position_gameOver1 = gameOver1.transform.localPosition;
		position_gameOver2= gameOver2.transform.localPosition;
	}
	void OnEnable(){
		if(GameControler.isMusicPlaying){
			Test2.Instance.Play_QZCJ();
		}
		Mouse_Control.SetActive (false);
		// Started on each enable, so the animation replays every time the panel appears.
		StartCoroutine (MainLop());
		star_Show_1.transform.localScale = new Vector3(0, 0, 0);
		star_Show_2.transform.localScale = new Vector3(0, 0, 0);
		star_Show_3.transform.localScale = new Vector3(0, 0, 0);
	}
	void OnDisable(){
		if(GameControler.isMusicPlaying){
			Test2.Instance.Stop_QZCJ();
		}
		StopAllCoroutines ();

		gameOver1.transform.localPosition = position_gameOver1;
		gameOver2.transform.localPosition = position_gameOver2;
		star_Show_1.transform.localScale = new Vector3 (0, 0, 0);
		star_Show_2.transform.localScale = new Vector3 (0, 0, 0);
		star_Show_3.transform.localScale = new Vector3 (0, 0, 0);
		
		// StarAndScore moves Star_M_1 and Star_M_2 beside the score texts, so their first spots
		// are restored here.
		Star_M_1.transform.localPosition = new Vector3 (-0.7f, 1.36f, 0);
		Star_M_2.transform.localPosition = new Vector3 (0.13f, 1.36f, 0);
		Star_M_1.gameObject.SetActive (false);
		Star_M_2.gameObject.SetActive (false);
		Star_M_3.gameObject.SetActive (false);
		// The placeholders stay until StarAndScore writes the numbers.
		score.text = "--";
		totalScore.text = "--";
		iTween.Stop ();
	}
	/// <summary>
	/// Same reset as OnDisable but without stopping the sound or iTween; the buttons call it before
	/// switching screens.
	/// </summary>
	void Game_oer(){
		StopAllCoroutines ();
		gameOver1.transform.localPosition = position_gameOver1;
		gameOver2.transform.localPosition = position_gameOver2;
		star_Show_1.transform.localScale = new Vector3 (0, 0, 0);
		star_Show_2.transform.localScale = new Vector3 (0, 0, 0);
		star_Show_3.transform.localScale = new Vector3 (0, 0, 0);
		
		Star_M_1.transform.localPosition = new Vector3 (-0.7f, 1.36f, 0);
		Star_M_2.transform.localPosition = new Vector3 (0.13f, 1.36f, 0);
		Star_M_1.gameObject.SetActive (false);
		Star_M_2.gameObject.SetActive (false);
		Star_M_3.gameObject.SetActive (false);
		score.text = "--";
		totalScore.text = "--";
	}

	/// <summary>
	/// Board 1 drops to y 0.5 over 0.8 s and then settles at the origin. Board 2 overshoots to y -4
	/// and snaps back to -3. About 1.9 s pass before StarAndScore starts.
	/// </summary>
	IEnumerator MainLop(){
		//alter动画
		//动物飞向游戏结束版

		iTween.MoveTo (gameOver1.gameObject, new Vector3(0f,0.5f,0f), 0.8f);		
		yield return new WaitForSeconds (0.8f);
		iTween.MoveTo (gameOver1.gameObject, new Vector3(0f,0f,0f), 0.3f);		
		yield return new WaitForSeconds (0.7f);
		//star飞出
		
		iTween.MoveTo (gameOver2.gameObject, new Vector3(-1.6f,-4f,0f), 0.3f);
		yield return new WaitForSeconds (0.4f);
		iTween.MoveTo (gameOver2.gameObject, new Vector3(-1.6f,-3f,0f), 0.05f);
		StartCoroutine (StarAndScore());

	}
	IEnumerator StarAndScore(){
		if(GameControler.isMusicPlaying){
			Test2.Instance.Play_Star();
		}
		// The first star is shown unconditionally; the second needs scoreInLevel above 40 and the
		// third above 50, so a score of 45 gives two stars.
		iTween.ScaleTo (star_Show_1.gameObject, new Vector3 (0.66f, 0.66f, 0), 0.5f);	
		Star_M_1.gameObject.SetActive (true);
		yield return new WaitForSeconds (0.5f);
		if(GameControler.isMusicPlaying){
			Test2.Instance.Play_Star();
		}
		

		if(scoreInLevel>40){
			iTween.ScaleTo (star_Show_2.gameObject, new Vector3 (0.8f, 0.8f, 0), 0.5f);
			Star_M_2.gameObject.SetActive (true);
		}

		yield return new WaitForSeconds (0.5f);
		if(GameControler.isMusicPlaying){
			Test2.Instance.Play_Star();
		}
		if(scoreInLevel>50){
			iTween.ScaleTo (star_Show_3.gameObject, new Vector3 (0.66f, 0.66f, 0), 0.5f);
			Star_M_3.gameObject.SetActive (true);
		}


		// Hidden here so they can be reused below as markers next to the two score lines.
		Star_M_1.gameObject.SetActive (false);
		Star_M_2.gameObject.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		//滚动分数
		if(GameControler.isMusicPlaying){
			Test2.Instance.Play_Money();
		}



		score.text = scoreInLevel.ToString();
		
		Star_M_1.transform.localPosition = new Vector3 (0, 0.47f, 0);
		Star_M_1.gameObject.SetActive (true);
		
		yield return new WaitForSeconds (0.5f);
		// The saved total is read from the key "score" plus the 1-based level number, for example
		// "score7", the same key LevelChose uses for its stars.
		if(GameControler.isMusicPlaying){
			Test2.Instance.Play_Money();
		}
		//获取总的分数
		totalScore.text = PlayerPrefs.GetInt("score"+GameControler.level_inview_chose.ToString ()).ToString() ;
		
		Star_M_2.transform.localPosition = new Vector3 (0, -0.26f, 0);
		Star_M_2.gameObject.SetActive (true);
	}


	public void Button_ReturnToMenu_Click(){
		Game_oer ();
		Mouse_Control.gameObject.SetActive (false);
		Level_Chose.SetActive (true);
		game_over.gameObject.SetActive (false);
		if(GameControler.isMusicPlaying){
			Test2.Instance.Play_StartMusic();
		}
	}
	void Button_Replay_Click(){
		Game_oer ();
		// Reloads the level number that was just finished.
		GameControler.Instance.ChoseLevel(GameControler.level_inview_chose);
			Level_Back.SetActive (true);
		
			game_over.gameObject.SetActive (false);
		
	}
	void Button_Cup_Click(){
		ShareController.Instance.ShareSDKShare("阿福爱糖果","哦～萌化了，快来和我一起帮阿福吃到糖果吧～, http://app.example/app/C00000000","http://download.example/apk/aitangguo.apk");
	}

	void Button_NextLevel_Click(){
		Game_oer ();
	// Below 24 the counter is raised first and the new value is loaded, so level 7 loads 8. After
	// level 24 the share call runs and the start screen shows instead.
	if (GameControler.level_inview_chose < 24) {
				GameControler.Instance.ChoseLevel(GameControler.level_inview_chose = GameControler.level_inview_chose + 1);
				Level_Back.SetActive (true);
				
		} else {
			ShareController.Instance.ShareSDKShare("阿福爱糖果","哦～萌化了，快来和我一起帮阿福吃到糖果吧～,http://app.example/app/C00000000","http://download.example/apk/aitangguo.apk");
			GameStart__.SetActive (true);
		}
		game_over.gameObject.SetActive (false);
	}
	public void _returntoMe(){
		Button_ReturnToMenu_Click ();
	}
}
