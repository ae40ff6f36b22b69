/*
 * Runs the start menu: it wires the start, introduction and music buttons and spawns a level
 * prefab on request. Awake loads the prefabs Level_1 to Level_24 from Resources into a list, so
 * ChoseLevel takes a 1-based level number. The static isMusicPlaying flag and level_inview_chose
 * are shared with the game-over and in-level screens. GameOver records progress in PlayerPrefs and
 * refreshes level-select buttons through LevelChose.
 */
using UnityEngine;
using System.Collections.Generic;
public class GameControler : MonoBehaviour
{
		public static bool isMusicPlaying;
		public GameObject Mouse_Concrol;
		public tk2dUIItem IntrodunctionButton;
		public tk2dUIItem StartButton;
		public tk2dUIItem MusicButton;

		public GameObject rode_music;
		public GameObject StartLevel;
		public GameObject _GameOver;
		public GameObject Level_Chose;
		public GameObject _Introduction;
		public static int level_inview_chose;
		List<GameObject> levelList;

		public static GameControler Instance;

		/// <summary>
		/// rode_music is active exactly while music is off; Music_Btn_Click and Level_Back keep the
		/// same rule.
		/// </summary>
		private void OnEnable ()
		{
				if (!isMusicPlaying) {
						rode_music.SetActive (true);
				} else {
						rode_music.SetActive (false);
				}
		}

		void Awake ()
		{
				Instance = this;
				isMusicPlaying = true;
				levelList = new List<GameObject> ();
				for (int i = 0; i<24; i++) {
						levelList.Add (Resources.Load ("Level_" + (i + 1)) as GameObject);
				}
		}

		void Start ()
		{
				StartButton.OnClick += StartButtonClick;
				MusicButton.OnClick += Music_Btn_Click;
				IntrodunctionButton.OnClick += IntroductionButtonC;
		}

		void Update ()
		{
		}

		public void ChoseLevel (int level)
		{
				// Indexed as level - 1, so level 1 spawns Level_1; the valid range is 1 to 24.
				Instantiate (levelList [level - 1]);
				Mouse_Concrol.SetActive (true);
		}

		void StartButtonClick ()
		{
				Test2.Instance.ButtonCLick ();
				Level_Chose.SetActive (true);
				_Introduction.SetActive (false);
		}
		void IntroductionButtonC ()
		{
				Test2.Instance.ButtonCLick ();
				_Introduction.SetActive (true);
				StartLevel.SetActive (false);
		}

		void Music_Btn_Click ()
		{
				// Toggling flips the shared flag and pauses or resumes all audio through
				// AudioListener.pause.
				if (isMusicPlaying) {
						rode_music.SetActive (true);
						isMusicPlaying = false;
						AudioListener.pause = true;
				} else {
						isMusicPlaying = true;
						rode_music.SetActive (false);
						AudioListener.pause = false;
				}
		}

		public void GameOver ()
		{
				_GameOver.gameObject.SetActive (true);
				// LevelPassed counts unlocked levels: finishing level 5 while it is 5 raises it to
				// 6, and it never goes above 24.
				if (level_inview_chose + 1 > PlayerPrefs.GetInt ("LevelPassed") && level_inview_chose + 1 < 25) {
						PlayerPrefs.SetInt ("LevelPassed", level_inview_chose + 1);
				}
		// Buttons are 0-based: this refreshes the finished level's stars, then unlocks the next
		// level if there is one.
		LevelChose.Instance.SetButton(level_inview_chose-1);
		if (level_inview_chose < 24) {
			LevelChose.Instance.SetButton (level_inview_chose);
				}
		}
}
