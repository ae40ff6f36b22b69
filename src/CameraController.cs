/*
 * Picks the tk2dCamera auto-scale mode from the screen aspect: width/height of at least 2:3 uses
 * FitHeight (768x1024 gives 0.75), narrower uses FitWidth (720x1280 gives 0.5625).
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public static CameraController instance;
	tk2dCamera mainCamera;

	void Awake() {
		mainCamera = this.gameObject.GetComponent<tk2dCamera>();
		
		if((float)camera.pixelWidth / camera.pixelHeight >=0.6666667f){
			mainCamera.resolutionOverride [0].autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.FitHeight;
		}
		else{
			mainCamera.resolutionOverride [0].autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.FitWidth;
		}
  
	}


	// Update is called once per frame
	void Update () {

		}

}
