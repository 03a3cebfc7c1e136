/*
 * Drives a filled UISprite as an experience bar: the value counts levels and its fractional part
 * becomes the fill. A marker can move along the bar with it. SetMaxLevel sets the cap, and SetExp
 * either sets the fill at once or starts an animation that Update advances each frame. Init finds
 * the sprite and hides the marker.
 */
using UnityEngine;

public class ItemExpCtrl : MonoBehaviour {

    public UISprite targetSprite;

    public GameObject expPoint;
    public AnimationCurve curve;
    public float animateSpeed = 1;
    public float animateTotalTime = 1;
    public Vector3 expPointAdjustValue = Vector3.zero;

    private float _maxValue = 1;
    
    float _currentValue;
    float _targetValue;
    float _accumAnimateTime;
    bool _animte;

	// Use this for initialization
	void Start () {
    }

    public void Init() 
    {
        if(targetSprite == null)
        {
            targetSprite = GetComponent<UISprite>();
        }	

        if (expPoint)
        {
            expPoint.SetActive(false);
        }
    }

	// Update is called once per frame
	void Update () {
        if (_animte) {
            _accumAnimateTime += Time.deltaTime * animateSpeed;
            // The start value stays fixed until the animation ends, so the curve maps elapsed time
            // to a point between start and target. For example, going from 1.5 to 3.2 with the
            // curve at 0.5 gives 2.35, drawn as a fill of 0.35.
            float currentValue = Mathf.Lerp(_currentValue, _targetValue, curve.Evaluate(_accumAnimateTime / animateTotalTime));
            float fillAmount = currentValue % 1;
            
            // At or above the cap the bar is drawn full instead of wrapping back to an empty fill.
            if (currentValue >= _maxValue)
                fillAmount = 1;

            if (expPoint) 
            {
                Vector3 pos = expPoint.transform.localPosition;
                // Places the marker at the fill edge, offset from the sprite's x by its width
                // times the fill.
                pos.x = targetSprite.transform.localPosition.x + targetSprite.width * fillAmount;
                expPoint.transform.localPosition = pos + this.expPointAdjustValue;
            }

            targetSprite.fillAmount = fillAmount;

            // Ends once the lerped value equals the target or the animation time has run out.
            if (currentValue == _targetValue || _accumAnimateTime >= animateTotalTime) {
                _currentValue = _targetValue;
                if (expPoint)
                {
                    expPoint.SetActive(false);
                }
                _animte = false;
            }
        }
	}

    public void SetMaxLevel(float maxValue) {
        _maxValue = maxValue;
    }

    public void SetExp(float targetValue, bool animate) {
        if (animate) {
            // Only the animated path clamps the target to the range 0 to _maxValue.
            _targetValue = Mathf.Clamp(targetValue, 0, _maxValue);
            _accumAnimateTime = 0;
            _animte = true;
            if (expPoint) 
            {
                expPoint.SetActive(true);
            }
        }
        else {
            _currentValue = targetValue;
            _targetValue = targetValue;
            
            float fillAmount = _currentValue % 1;
            float level = _currentValue / 1;

            if (_currentValue >= _maxValue)
                fillAmount = 1;

            // A whole value of 2 or more would give a fill of 0, so it is shown full instead; e.g.
            // 3.0 fills the bar.
            if (fillAmount == 0.0f)
            {
                if (level > 1)
                    targetSprite.fillAmount = 1;
                else
                    targetSprite.fillAmount = fillAmount;
            } else
            {
                targetSprite.fillAmount = fillAmount;
            }
        }
    }
}
