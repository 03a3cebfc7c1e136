/*
 * Shows one custom graphics option as a two-button, three-button or slider control and writes the
 * player's choice into the local user's graphics state. Init must run first: it shows the matching
 * obj_type child and wires the buttons to ClickOption or to the plus/minus handlers. DataSetting
 * then reads the current value and title and highlights the matching control. Every path ends in
 * ClickOption, which maps an int onto the graphics field named by optionName and reapplies the
 * whole state as CUSTOM. Brightness is stored offset by _startBrightness, so the slider works in
 * 0.._maxBrightness.
 */
using UnityEngine;

public class CustomOptionSlot : MonoBehaviour
{

	/// <summary>
	/// Indexed by the E_CUSTOM_OPTION_UI_TYPE value cast to int; Init activates only the entry
	/// whose index equals the chosen type and hides the others.
	/// </summary>
	public GameObject[] obj_type = new GameObject[3];
	public E_CUSTOM_OPTION_UI_TYPE optionType;
	public E_CUSTOM_OPTION optionName = E_CUSTOM_OPTION.BLOOM;
	private SimpleSelectButton[] btnTwo = new SimpleSelectButton[2];
	private SimpleSelectButton[] btnThree = new SimpleSelectButton[3];

	private UILabel lbl_title;

	private CButton _btnPlus;
	private CButton _btnMinus;
	private UISlider _slider;
	/// <summary>
	/// Offset between stored screen brightness and slider position: a stored 60 becomes position
	/// 30, shown as 30/70 ≈ 0.43 on the slider.
	/// </summary>
	private int _startBrightness = 30;
	private int _maxBrightness = 70;
	public int _currentBrightness;

	/// <summary>
	/// Last value chosen or loaded; its meaning depends on optionName (0/1 toggle, 0..2 index, or a
	/// brightness position).
	/// </summary>
	private int status_value;

	void OnEnable ()
	{
		UIAtlasManager.Instance.LoadUIAtlasMat (E_ATLAS_TYPE.InvenAtlas, false);
	}

	void OnDisable ()
	{
		if (UIAtlasManager.Instance != null)
			UIAtlasManager.Instance.UnLoadUIAtlasMat (E_ATLAS_TYPE.InvenAtlas);
	}

	void Start ()
	{
		// Converts stored brightness into slider units; _slider is assigned only by Init for the
		// slider type, so other types skip the slider update.
		int currentBri = MainGameManager.GetClass ().m_nineLocalUserInfo.m_grapicStateInfo.m_nScreenBrightness;
		this._currentBrightness = currentBri - this._startBrightness;
		if (this._slider != null)
			this._slider.value = (float)this._currentBrightness / (float)this._maxBrightness;
	}

	public void Init (E_CUSTOM_OPTION_UI_TYPE _optionType)
	{
		this.optionType = _optionType;
		this.lbl_title = this.transform.FindChild ("title_name").GetComponent<UILabel> ();

		for (int i = 0; i < this.obj_type.Length; i++) {
			bool isActive = (i == (int)_optionType);
			this.obj_type [i].SetActive (isActive);
		}

		if (_optionType == E_CUSTOM_OPTION_UI_TYPE.TWO_BUTTON) {
			for (int i = 0; i < 2; i++) {
				// Buttons are found by child path, so the prefab must contain TwoButton/btn_0 and
				// btn_1 or GetComponent fails with a null reference.
				this.btnTwo [i] = this.transform.FindChild (string.Format ("TwoButton/btn_{0}", i)).GetComponent<SimpleSelectButton> ();
				this.btnTwo [i].clickIndexCallback = ClickOption;
			}
		} else if (_optionType == E_CUSTOM_OPTION_UI_TYPE.THREE_BUTTON) {
			for (int i = 0; i < 3; i++) {
				this.btnThree [i] = this.transform.FindChild (string.Format ("ThreeButton/btn_{0}", i)).GetComponent<SimpleSelectButton> ();
				this.btnThree [i].clickIndexCallback = ClickOption;
			}
		} else {
			this._btnPlus = this.transform.FindChild ("Slider/btn_plus").GetComponent<CButton> ();
			this._btnPlus.m_btnFun = PlusButtonPressed;
			this._btnMinus = this.transform.FindChild ("Slider/btn_minus").GetComponent<CButton> ();
			this._btnMinus.m_btnFun = MinusButtonPressed;
			this._slider = this.transform.FindChild ("Slider/slider").GetComponent<UISlider> ();
		}
	}

	public void DataSetting (E_CUSTOM_OPTION option)
	{
		this.optionName = option;

		this.status_value = MainGameManager.GetClass ().OptionStatusValue (option);

		this.lbl_title.text = MainGameManager.GetClass ().OptionStatusName (option);

		this.SetOnOffButton (this.status_value);
	}

	/// <summary>
	/// Toggle options treat 1 as on and anything else as off; frame rate and resolution accept only
	/// 0..2, and any other value leaves those fields unchanged but still reapplies the settings.
	/// </summary>
	private void ClickOption (int statusValue)
	{
		this.status_value = statusValue;
		this.SetOnOffButton (status_value);

		GrapicStateInfo grapic = MainGameManager.GetClass ().m_nineLocalUserInfo.m_grapicStateInfo;
		if (this.optionName == E_CUSTOM_OPTION.HDR) {
			bool isOn = (statusValue == 1);
			grapic.m_bHdr = isOn;
		} else if (this.optionName == E_CUSTOM_OPTION.BLOOM) {
			bool isOn = (statusValue == 1);
			grapic.m_bBloom = isOn;
		} else if (this.optionName == E_CUSTOM_OPTION.MOTION_BLUR) {
			bool isOn = (statusValue == 1);
			grapic.m_bMotionBlur = isOn;
		} else if (this.optionName == E_CUSTOM_OPTION.SHADOW) {
			bool isOn = (statusValue == 1);
			grapic.m_bShdow = isOn;
		} else if (this.optionName == E_CUSTOM_OPTION.FRAME_RATE) {
			if (statusValue == 0) {
				// Button index 0, 1 and 2 map to 35, 40 and 45 frames.
				grapic.m_nFrameRate = 35;
			} else if (statusValue == 1) {
				grapic.m_nFrameRate = 40;
			} else if (statusValue == 2) {
				grapic.m_nFrameRate = 45;
			}
		} else if (this.optionName == E_CUSTOM_OPTION.RESOLUTION) {
			if (statusValue == 0) {
				grapic.m_nScreenWidth = 960;
				grapic.m_nScreenHight = 540;
			} else if (statusValue == 1) {
				grapic.m_nScreenWidth = 1024;
				grapic.m_nScreenHight = 576;
			} else if (statusValue == 2) {
				grapic.m_nScreenWidth = 1280;
				grapic.m_nScreenHight = 720;
			}
		} else if (this.optionName == E_CUSTOM_OPTION.BRIGHTNESS) {
			this._currentBrightness = statusValue;
			// Position 25 is stored as 55 and pushed straight to the native screen brightness.
			grapic.m_nScreenBrightness = statusValue + this._startBrightness;
			NativePlatformManager.GetClass ().RunScreenBrightness (grapic.m_nScreenBrightness);
		} else if (this.optionName == E_CUSTOM_OPTION.HIT_FX) {
			grapic.m_nHitFxState = statusValue;
		} else if (this.optionName == E_CUSTOM_OPTION.SKILL_FX) {
			grapic.m_nSkillFxState = statusValue;
		}
		// Sends the whole graphics state, not only the changed field, on every click.
		MainGameManager.GetClass ().Grapic_Setting (E_OPTION_GRAPIC_STATE.CUSTOM, grapic);
	}

	private void SetOnOffButton (int statusValue)
	{
		if (this.optionType == E_CUSTOM_OPTION_UI_TYPE.TWO_BUTTON) {
			for (int i = 0; i < 2; i++) {
				// Selection is matched by each button's _indexNum, not its array position, so the
				// prefab's index numbers decide which button lights up.
				bool isOn = (this.btnTwo [i]._indexNum == statusValue);
				this.btnTwo [i].SelectButton (isOn);
			}

			if (this.optionName == E_CUSTOM_OPTION.SKILL_FX) {
				for (int i = 0; i < 2; i++) {
					// Labels are rewritten from the static text table on every selection refresh,
					// not only once.
					UILabel lbl = this.btnTwo [i].GetComponentInChildren<UILabel> ();
					if (i == 0) {
						lbl.text = GameDataManager.GetClass ().GetStaticText (30000805);
					} else if (i == 1) {
						lbl.text = GameDataManager.GetClass ().GetStaticText (30000806);
					}
				}
			}
		} else if (this.optionType == E_CUSTOM_OPTION_UI_TYPE.THREE_BUTTON) {
			for (int i = 0; i < 3; i++) {
				bool isOn = (this.btnThree [i]._indexNum == statusValue);
				this.btnThree [i].SelectButton (isOn);
			}

			if (this.optionName == E_CUSTOM_OPTION.HIT_FX) {
				for (int i = 0; i < 3; i++) {
					UILabel lbl = this.btnThree [i].GetComponentInChildren<UILabel> ();
					if (i == 0) {
						lbl.text = GameDataManager.GetClass ().GetStaticText (30000805);
					} else if (i == 1) {
						lbl.text = GameDataManager.GetClass ().GetStaticText (30000807);
					} else {
						lbl.text = GameDataManager.GetClass ().GetStaticText (30000808);
					}
				}

			}
		} else if (this.optionType == E_CUSTOM_OPTION_UI_TYPE.SLIDER) {
			// For the slider type nothing is highlighted; only the drag-finished handler is
			// hooked, and repeated calls simply reassign it.
			this._slider.onDragFinished = Finished;
		}
	}

	public void Finished ()
	{
		// Maps slider value back to a position and floors it: value 0.5 gives Lerp 35, floor 35,
		// stored brightness 65.
		float frt = Mathf.Lerp (0, this._maxBrightness, this._slider.value);
		this._currentBrightness = Mathf.FloorToInt (frt);
		this.ClickOption (this._currentBrightness);
	}

	private void PlusButtonPressed ()
	{
		// Keeps the position within 0.._maxBrightness; pressing at the limit still resyncs the
		// slider and reapplies the same value.
		if (this._currentBrightness < this._maxBrightness) {
			this._currentBrightness++;
		}

		this._slider.value = (float)this._currentBrightness / (float)this._maxBrightness;

		this.ClickOption (this._currentBrightness);

	}

	private void MinusButtonPressed ()
	{
		if (this._currentBrightness > 0) {
			this._currentBrightness--;
		}
			
		this._slider.value = (float)this._currentBrightness / (float)this._maxBrightness;

		this.ClickOption (this._currentBrightness);
	}
}
