/*
 * Adds an iTween camera fade at startup; MyCameraChange darkens it to 0.7 over one second, then
 * clears it over half a second.
 */
using UnityEngine;
using System.Collections;

public class MyCameraFad : MonoBehaviour
{

	public static MyCameraFad Instance;

		void Awake()
		{
				
				Instance = this;
				iTween.CameraFadeAdd(new Texture2D(100,100));
			
		}

		public void MyCameraChange ()
		{
				StartCoroutine("ChangeCamera");
		}
		IEnumerator ChangeCamera(){
				iTween.CameraFadeTo (0.7f, 1f);
				yield return new WaitForSeconds (1f);
				iTween.CameraFadeTo (0, .5f);
		}
}
