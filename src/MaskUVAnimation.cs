/*
 * Scrolls a UITexture horizontally by changing uvRect, or uvAdd for mask images.
 */
using UnityEngine;

public class MaskUVAnimation : MonoBehaviour 
{
	public bool isMaskImg;
	UITexture texture_img;
	public float perAmount;
	public float play_speed = 0.01f;

	void OnEnable()
	{
		texture_img = gameObject.GetComponent<UITexture>();
		perAmount = 0f;
	}


	void FixedUpdate()
	{
		// With play_speed 0.01, it takes about 100 fixed steps to reach 1 and reset to 0.
		if (Mathf.Abs(perAmount) < 1)
		{
			perAmount += play_speed;

			if(isMaskImg == false)
				texture_img.uvRect = new Rect(perAmount,0,1,1);
			else
				texture_img.uvAdd = new Vector2(perAmount,0);
		}
		else
		{
			perAmount = 0f;
		}
	}
}
