/*
 * Builds the 24-button level-select grid and shows which levels are unlocked and how many stars
 * each earned. Awake makes sure level 1 is unlocked through the PlayerPrefs key LevelPassed. Start
 * creates the buttons, stores their parts in the static ButtonList as locked ChoseButton entries,
 * then unlocks the first LevelPassed of them. GameControler.GameOver also calls SetButton, with a
 * 0-based index.
 */
using UnityEngine;
using System.Collections.Generic;
//界面button类
public class ChoseButton
{
		public tk2dTextMesh text;
		public tk2dSprite icon;
		public tk2dClippedSprite levelstar;
		public GameObject star;
		public Rect _scale;
		bool isLocked;

		public bool IsLocked {
				get {
						return isLocked;
				}
				set {
						isLocked = value;
				}
		}
}

public class LevelChose : MonoBehaviour
{
		public tk2dUIItem Share_Btn;
		public static int index;
		
		public GameObject Button_Prefab;

		public static LevelChose Instance;

		public static List<ChoseButton> ButtonList;

		void Awake ()
		{
				// A missing key reads as 0, so a first run starts with one unlocked level.
				if (PlayerPrefs.GetInt ("LevelPassed") == 0) {
						PlayerPrefs.SetInt ("LevelPassed", 1);
				}

				Share_Btn.OnClick += Share_Btn_click;

				Instance = this;
		}

		void Start ()
		{
				index = 0;

				float py = 2.43f;
				float px = -3.74f;
				ButtonList = new List<ChoseButton> ();
				// Four rows of six. px is raised before use, so columns sit at x -2.70 to 2.50 in
				// steps of 1.04, and rows at y 2.43, 1.19, -0.05 and -1.29.
				for (int m = 0; m<4; m++) {
						for (int i = 0; i<6; i++) {
								px += 1.04f;
								GameObject btn = (GameObject)Instantiate (Button_Prefab);
								btn.transform.position = new Vector3 (px, py, 0);
								btn.GetComponent<My_ButonClick> ().LevelIndex = index + 1;
								btn.transform.parent = transform;
								btn.name = (index + 1).ToString ();
				
								ChoseButton temp_btn = new ChoseButton ();
								temp_btn.text = btn.GetComponentInChildren<tk2dTextMesh> ();
								temp_btn.icon = btn.GetComponentInChildren<tk2dSprite> ();
								temp_btn.levelstar = btn.GetComponentInChildren<tk2dClippedSprite> ();
								// x = -1 is the starting no-star state; SetButton moves it toward
								// 0 for higher scores.
								temp_btn._scale = temp_btn.levelstar.ClipRect;
								temp_btn._scale.x = -1;
								temp_btn.levelstar.ClipRect = temp_btn._scale;
								// index is incremented here, so LevelIndex and the name above,
								// both taken as index + 1, match the shown 1-based number.
								temp_btn.text.text = (++index).ToString ();
								temp_btn.text.renderer.enabled = false;
								temp_btn.IsLocked = true;
								temp_btn.icon.spriteId = temp_btn.icon.GetSpriteIdByName ("未过关标识");
								ButtonList.Add (temp_btn);
						}
						px = -3.74f;
						py -= 1.24f;
				}
				SetLevel_Enable ();
		}

		public void SetButton (int index)
		{
				ButtonList [index].text.renderer.enabled = true;
				ButtonList [index].IsLocked = false;
				ButtonList [index].icon.spriteId = ButtonList [0].icon.GetSpriteIdByName ("黄色关卡第二帧");
				//以下是显示星星代码
				int tmp = PlayerPrefs.GetInt ("score" + (index+1).ToString ());
				// Index 22 (level 23) uses lower thresholds, 39+ for 0.0 and 26+ for -0.3; other
				// levels need 49+ and 36+. A score of 40 gives 0.0 on level 23 but -0.3 elsewhere,
				// and 1 or less keeps the x from Start.
				if (index == 22) {
						if (tmp > 38) {
								ButtonList [index]._scale.x = 0.0f;
						} else if (tmp>25) {
								ButtonList [index]._scale.x = -0.3f;
						}  else if(tmp>1) {
							
								ButtonList [index]._scale.x = -0.65f;
						}
				} else {
						if (tmp>48) {
								ButtonList [index]._scale.x = 0.0f;
						} else if (tmp>35) {
								ButtonList [index]._scale.x = -0.3f;
						} else if (tmp>1) {
								ButtonList [index]._scale.x = -0.65f;
						}
				
				}
				ButtonList [index].levelstar.ClipRect = ButtonList [index]._scale;
		}

		void SetLevel_Enable ()
		{
				
				// LevelPassed counts unlocked levels, so a value of 3 unlocks indexes 0 to 2.
				for (int i = 0; i<PlayerPrefs.GetInt("LevelPassed"); i++) {
						SetButton (i);
				}
		}

		void OnEnable ()
		{
		}


		void Share_Btn_click ()
		{
				ShareController.Instance.ShareSDKShare("阿福爱糖果","喔～萌化了，快来和我一起帮阿福得到糖果吧 ,http://app.example/app/C00000000","http://download.example/apk/aitangguo.apk");
		}
}
