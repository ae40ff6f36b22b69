using UnityEngine;

/// <summary>
/// A level button on the level select; LevelChose sets LevelIndex on each one it makes.
/// </summary>
public class My_ButonClick : MonoBehaviour
{
		public int LevelIndex;
		public GameObject Level_Back;

		void Awake ()
		{
				GetComponent<tk2dUIItem> ().OnClick += ButonClick;
		}

		void ButonClick ()
		{
				// A locked level ignores the click.
				if (LevelChose.ButtonList [LevelIndex - 1].IsLocked) {
						return;
				}
				Test2.Instance.ButtonCLick ();
				GameControler.level_inview_chose = LevelIndex;
				GameControler.Instance.ChoseLevel (LevelIndex);
				Level_Back.SetActive (true);
				LevelChose.Instance.gameObject.SetActive (false);
		}
}
