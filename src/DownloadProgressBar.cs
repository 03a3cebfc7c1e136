using UnityEngine;

/// <summary>
/// The title's patch progress: a line of text and a bar from 0 to 1.
/// </summary>
public class DownloadProgressBar : MonoBehaviour
{
	public UILabel m_lblInfo = null;
	public UISlider m_sliderProgress = null;

	void Awake()
	{
		SystemCommonPopupManager.BuildChildren(this);
	}

	public void SetLabelInfo(string strInfo)
	{
		if (m_lblInfo == null)
			SystemCommonPopupManager.BuildChildren(this);

		m_lblInfo.text = strInfo;
	}

	public void SetProgressValue(float fValue)
	{
		if (m_sliderProgress == null)
			SystemCommonPopupManager.BuildChildren(this);

		m_sliderProgress.value = fValue;
	}
}
