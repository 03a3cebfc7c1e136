/*
 * Plays a sprite-sheet animation by moving the main texture's offset and scale across a grid of
 * m_nUvX by m_nUvY frames at m_fps. PlayAni sets up the material once, resets the frame counter
 * and shows the renderer. Update then moves one frame forward per elapsed interval. When not
 * looping, StopAni calls the finish listener and hides the renderer.
 */
using UnityEngine;

public class FxSprSheetAni : MonoBehaviour
{
	public int		m_nUvX			= 4;
	public int		m_nUvY			= 2;

	[Range(1, 100)]
	public float	m_fps			= 24f;

	public bool		m_bLoop;
	public bool		m_bStartOnPlay;


	public int		m_renderQueue	= 5001;
	public Renderer m_targetRenderer = null;

	public bool		m_bUseCustomColor = false;
	public Color	m_color;

	private Material m_material;
	private int		m_nAccumulateIndex = 0;
	private float	m_fUpdateTime = 0;
	private float	m_fElapsedTime = 0;
	private bool	m_bInit = false;
	private bool	m_bPlay = false;

	private System.Action m_finishListener;

	void Start ()
	{
		if (m_bStartOnPlay)
		{
			PlayAni();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_bPlay)
		{
			m_fElapsedTime += Time.deltaTime;

			if (m_fElapsedTime >= m_fUpdateTime)
			{
				m_nAccumulateIndex++;
				// The timer is reset to zero instead of being reduced by the interval, so leftover
				// time is dropped and at most one frame advances per Update.
				m_fElapsedTime = 0;

				UpdateSheet();

				// On a 4 by 2 sheet, the eighth advance brings the counter to 8, which UpdateSheet
				// has just wrapped back to frame 0, and playback then stops.
				if (!m_bLoop && m_nAccumulateIndex >= (m_nUvX * m_nUvY))
				{
					StopAni();
				}
			}
		}
	}

	public void PlayAni(System.Action finishListener = null)
	{
		// 혹시 Awake를 타지 않고 바로 부르는 경우가 있을수 잇으니 할수없이 이렇게..
		Init();

		m_finishListener = finishListener;
		m_nAccumulateIndex = 0;
		m_fElapsedTime = 0;
		m_bPlay = true;

		UpdateSheet();

		if (m_targetRenderer != null)
		{
			m_targetRenderer.enabled = true;
		}
	}

	public void StopAni()
	{
		if (m_finishListener != null)
		{
			m_finishListener();
		}

		m_bPlay = false;

		if (m_targetRenderer != null)
		{
			m_targetRenderer.enabled = false;
		}
	}


	void Init()
	{
		if (!m_bInit)
		{
			if (m_targetRenderer != null)
			{
				m_material = m_targetRenderer.material;
			}
			else
			{
				m_material = GetComponent<Renderer>().material;
			}

			m_material.renderQueue = m_renderQueue;

			if (m_bUseCustomColor)
			{
				m_material.SetColor("_TintColor", m_color);
			}

			// This is worked out only on the first Init, so changing m_fps afterwards does not
			// change the frame interval.
			m_fUpdateTime = 1f / m_fps;

			m_bInit = true;
		}
	}

	void UpdateSheet()
	{
		int nIndex = m_nAccumulateIndex % (m_nUvX * m_nUvY);

		Vector2 v2UvScale = new Vector2(1f / m_nUvX, 1f / m_nUvY);

		int nU = nIndex % m_nUvX;
		int nV = nIndex / m_nUvX;

		// Frames count from the top left because texture v runs upward. On a 4 by 2 sheet, index 5
		// gives column 1 and row 1, a scale of (0.25, 0.5) and an offset of (0.25, 0).
		Vector2 v2UvOffset = new Vector2(nU  * v2UvScale.x, 1f - v2UvScale.y - (nV * v2UvScale.y));

		m_material.SetTextureOffset("_MainTex", v2UvOffset);
		m_material.SetTextureScale("_MainTex", v2UvScale);
	}
}
