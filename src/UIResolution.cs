using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UIResolution : MonoBehaviour
{
	/// <summary>
	/// SHOW_ALL leaves the camera as it is.
	/// </summary>
	public enum ScalePolicy
	{
		SHOW_ALL,
		EXACT_FIT,
		FIXED_WIDTH,
		FIXED_HEIGHT,
		NO_BORDER,
		STRETCH,
	}
	
	public float desiredWidth;
	public float desiredHeight;
	public float pixelsToUnits;
	public ScalePolicy scalePolicy;
	
	private Camera _targetCam;
	
	void Awake ()
	{
		this._targetCam = gameObject.GetComponent<Camera>();
	}
	
	void Start ()
	{
		if(this._targetCam == null) {
			return;
		}
		
		if(this.scalePolicy == ScalePolicy.SHOW_ALL) {
			return; // do nothing
		}
		
		// Example: desired 1280x720 gives 1.78; on a 2560x1080 screen the window ratio is 2.37, so
		// scaleRatio is about 0.75.
		float desiredRatio = this.desiredWidth/this.desiredHeight;  // 내가 원해는 비율.
		float windowRatio = (float)Screen.width/(float)Screen.height;
		float scaleRatio = desiredRatio/windowRatio;
		
		// Half the desired height in world units, the orthographic size that shows exactly
		// desiredHeight pixels.
		float orthoHeight = this.desiredHeight/2.0f/this.pixelsToUnits;
		float orthoSize = 0.0f;
		
		switch(this.scalePolicy) {
		case ScalePolicy.EXACT_FIT :
			this._targetCam.aspect = desiredRatio;		// ui카메라 ratio만 같으면 화면비율을 다른거라도 fit로 체워서 나옴. 
			// With the aspect forced to the desired ratio, the size stays at orthoHeight so the
			// whole desired area is shown on any screen.
			orthoSize = orthoHeight;
			break;
			
		case ScalePolicy.FIXED_WIDTH :
			orthoSize = orthoHeight*scaleRatio;			// 이건 가로로 체움.
			break;
			
		case ScalePolicy.FIXED_HEIGHT :
			orthoSize = orthoHeight;
			break;
			
		case ScalePolicy.NO_BORDER :
			if(windowRatio >= desiredRatio) { // more wide
				orthoSize = orthoHeight*scaleRatio;		// 가로 쪽이 더 길경우 -> 가로 쪽으로 위치를 잡고 상하 쪽에는 보이지 않는 부분이 생긴다. 
			} else { // less wide
				orthoSize = orthoHeight;				// 세로쪽, 기로 쪽 모드 다 신경쓰면 보이지 않게 된다.
			}
			break;
			
		case ScalePolicy.STRETCH: // 가로세로를 stretch처럼 늘린다 해상도 상관없이 적당히 늘린다. 
			orthoSize = orthoHeight;
			this._targetCam.aspect = desiredRatio;
			break;
		}
		
		this._targetCam.orthographicSize = orthoSize;

	}

    /// <summary>
    /// The on-screen button reruns Start, so the camera can be refitted after the screen size
    /// changes.
    /// </summary>
    void OnGUI()
    {
        if (GUI.Button(new Rect(100, 100, 200, 200),"represh"))
        {
            Start();
        }
    }
}
