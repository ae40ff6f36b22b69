/*
 * Runs the in-level HUD: a 60-second countdown plus restart, back-to-menu and music buttons.
 * OnEnable resets the countdown, shows level_inview_chose and subscribes the handlers. OnDisable
 * removes them, so re-enabling does not add them twice. Restart and back-to-menu share a 2-second
 * guard in markTime.
 */
using UnityEngine;
using System.Collections;

public class Level_Back : MonoBehaviour
{
		public GameObject Level_Chose;
		public tk2dUIItem Button_restart;
		public tk2dUIItem Button_BackToMenu;
		public tk2dUIItem Button_Music;

		/// <summary>
		/// 关卡名称
		/// </summary>
		public tk2dTextMesh level_text;
		/// <summary>
		/// 每个关卡的倒计时
		/// </summary>
		public tk2dTextMesh score_text;
		/// <summary>
		/// 单个关卡分数
		/// </summary>
		public static int scoreInLevel;
		/// <summary>
		/// 每个关卡的倒计时
		/// </summary>
		private static float score_get;
	 	
		public GameObject rode_music;

		void OnEnable ()
		{

				// The deadline is stored in Time.time seconds, and Update shows what is left.
				score_get = 60 + Time.time;
				level_text.text = GameControler.level_inview_chose.ToString();
				Button_restart.OnClick += Button_Restart_Click;
				Button_BackToMenu.OnClick += Button_BackToMenu_Click;
				Button_Music.OnClick += Button_Music_Click;

				if (!GameControler.isMusicPlaying) {
						rode_music.SetActive (true);
				} else {
						rode_music.SetActive (false);
				}

		}

		void OnDisable ()
		{
				Button_restart.OnClick -= Button_Restart_Click;
				Button_BackToMenu.OnClick -= Button_BackToMenu_Click;
				Button_Music.OnClick -= Button_Music_Click;
		}

		void Update ()
		{
				// Shows truncated whole seconds, so 12.7 s left shows 12. Once time runs out the
				// text keeps its last value.
				if (score_get - Time.time > 0) {
						scoreInLevel = (int)(score_get - Time.time);
						score_text.text = scoreInLevel.ToString ("f0");
				}
		}
		float markTime;

		void Button_Restart_Click ()
		{
				if (Time.time > markTime) {
						StartCoroutine ("MyDestory");
						markTime = Time.time + 2;
				}

		}

		/// <summary>
		/// Fades out, destroys the parent of every CharacterControl to clear the level, and fades
		/// back in. It then respawns the same level and restarts the 60 seconds.
		/// </summary>
		IEnumerator MyDestory ()
		{
				iTween.CameraFadeTo (0.7f, 1f);
				yield return new WaitForSeconds (1);
				foreach (CharacterControl o in GameObject.FindObjectsOfType (typeof(CharacterControl))) {
						Destroy (o.transform.parent.gameObject);
				}
				iTween.CameraFadeTo (0f, 1f);

				
				GameControler.Instance.ChoseLevel (GameControler.level_inview_chose);
				score_get = 60 + Time.time;
		}

		void Button_BackToMenu_Click ()
		{
				if (Time.time > markTime) {
						// Clears the level by destroying the parent of the object named Character.
						Destroy (GameObject.Find ("Character").transform.parent.gameObject);
						Level_Chose.gameObject.SetActive (true);
						transform.gameObject.SetActive (false);

						//播放声音
						if (GameControler.isMusicPlaying) {
								Test2.Instance.Play_StartMusic ();
						}
						markTime = Time.time + 2;
				}
		}


		void Button_Music_Click ()
		{
				if (GameControler.isMusicPlaying) {
						rode_music.SetActive (true);
						GameControler.isMusicPlaying = false;
						AudioListener.pause = true;
				} else {
						GameControler.isMusicPlaying = true;
						rode_music.SetActive (false);
						AudioListener.pause = false;
				}
		}
}
