using UnityEngine;

/// <summary>
/// The character of a level: the candy reaching it wins the level.
/// </summary>
public class CharacterControl : MonoBehaviour
{
		void OnTriggerEnter (Collider other)
		{
				if (other.gameObject.tag == "candy") {
						// The seconds left are the score; the best one is kept as "score"+level.
						GameOverControler.scoreInLevel = Level_Back.scoreInLevel;
						string key = "score" + GameControler.level_inview_chose.ToString ();
						if (GameOverControler.scoreInLevel > PlayerPrefs.GetInt (key)) {
								PlayerPrefs.SetInt (key, GameOverControler.scoreInLevel);
						}
						GameObject.Find ("Level_Back").SetActive (false);
						Destroy (transform.parent.gameObject);
						GameControler.Instance.GameOver ();
				}
		}
}
