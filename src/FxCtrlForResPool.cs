/*
 * Runs the lifetime of a spawned effect made of an Animator, particle systems or both. OnEnable
 * re-enables renderers, caches components on first use and restarts playback through RunPlay.
 * Start records the first clip's state name and sums every controller clip length into
 * m_fMaxLifeTime. Each unpaused frame, Update counts lifetime once the animation has started,
 * calls RunStop when it runs out, and destroys the object via DeleteFx once CheckPlay reports
 * nothing left alive.
 */
using UnityEngine;

public class FxCtrlForResPool : MonoBehaviour
{
    private Animator _animator;
    private ParticleSystem _particleSystem;
    private TargetMarker _targetMarker;

    private bool _bStart;
    private bool _bPause;
    public  bool m_bRunEndProc = false;
    public EffectData m_effectDataParent;

    /// <summary>
    /// Sum of the clip lengths; 0 means no timed stop, so the effect ends through CheckPlay alone.
    /// </summary>
    public float m_fMaxLifeTime   =   0.0f;
    public float m_fNowLifeTime = 0.0f;

    MeshRenderer[] _meshes;
    SkinnedMeshRenderer[] _smeshes;
    ParticleSystem[] _pss;

    /// <summary>
    /// Layer-0 clip name captured in Start and replayed by RunPlay.
    /// </summary>
    string _strAniStateName = string.Empty;

    /// <summary>
    /// Speed that RunPlay applies to the animator and particles and that SetPause(false) restores.
    /// </summary>
    public float m_fPlayRate = 1.0f;

    void OnEnable()
    {
        // Cleared so that RunStop can run once more for this activation.
        m_bRunEndProc = false;

        if (_targetMarker == null)
        {
            _targetMarker = GetComponent<TargetMarker>();
        }

        if (_animator == null)
        {
            _animator = GetComponent<Animator>();
        }

        if (_meshes == null)
        {
            _meshes = GetComponentsInChildren<MeshRenderer>();
        }

        for (int i = 0; i < _meshes.Length; ++i)
        {
            MeshRenderer mesh = _meshes[i];
            mesh.enabled = true;
        }

        if (_smeshes == null)
        {
            _smeshes = GetComponentsInChildren<SkinnedMeshRenderer>();
        }

        for (int i = 0; i < _smeshes.Length; ++i)
        {
            SkinnedMeshRenderer mesh = _smeshes[i];
            mesh.enabled = true;
        }

        if (_particleSystem == null)
        {
            _particleSystem = gameObject.GetComponentInChildren<ParticleSystem>();
        }

        _bStart = false;

        if (_pss == null)
        {
            _pss = gameObject.GetComponentsInChildren<ParticleSystem>();
        }

        // On the first activation OnEnable runs before Start, so _strAniStateName is still empty
        // in this call; later enables use the name Start recorded.
        RunPlay();
    }

    void Start()
    {
        _targetMarker = GetComponent<TargetMarker>();
        _animator = GetComponent<Animator>();
        _meshes = GetComponentsInChildren<MeshRenderer>();
        _smeshes = GetComponentsInChildren<SkinnedMeshRenderer>();
        _particleSystem = gameObject.GetComponentInChildren<ParticleSystem>();
        _pss = gameObject.GetComponentsInChildren<ParticleSystem>();

        if (_animator != null && _animator.GetCurrentAnimatorClipInfo(0) != null
            && _animator.GetCurrentAnimatorClipInfo(0).Length > 0)
        {
            _strAniStateName = _animator.GetCurrentAnimatorClipInfo(0)[0].clip.name;


            // Lengths add onto the current value, so clips of 0.5 s and 1.2 s give 1.7 s; Start
            // runs once per object, so the sum is taken once.
            for (int i = 0; i < _animator.runtimeAnimatorController.animationClips.Length; ++i)
            {
                AnimationClip cilp = _animator.runtimeAnimatorController.animationClips[i];

                m_fMaxLifeTime += cilp.length;
            }
        }
    }


    void Update()
    {
        if (_bPause == true)
            return;

        // Lifetime counting waits until layer 0's normalised time lies strictly between 0 and 1;
        // without an Animator, _bStart stays false and no lifetime is counted.
        if (_bStart == false)
        {
            if (_animator != null && _animator.GetCurrentAnimatorClipInfo(0) != null)
            {
                if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.0f)
                {
                    if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                    {
                        _bStart = true;
                    }
                }
            }
        }

        if (_bStart == true)
        {
            if (m_fMaxLifeTime != 0.0f)
            {
                m_fNowLifeTime += Time.deltaTime;
                // The counter is clamped to the limit, and RunStop's m_bRunEndProc guard keeps
                // later frames from repeating the stop.
                if (m_fNowLifeTime >= m_fMaxLifeTime)
                {
                    m_fNowLifeTime = m_fMaxLifeTime;
                    RunStop();
                }
            }
        }

        // This runs on every unpaused frame, including after RunStop, so the object is destroyed
        // once the animation, particles and target marker have all finished.
        if (!CheckPlay())
        {
            DeleteFx();
        }
    }

    /// <summary>
    /// Destroys the object immediately rather than disabling it, so this instance is never enabled
    /// again.
    /// </summary>
    public void DeleteFx()
    {
        Renderer fxRenderer = gameObject.GetComponent<Renderer>();
        if (fxRenderer != null)
        {
            DestroyImmediate(fxRenderer.material);
        }
        DestroyImmediate(gameObject);
        _bStart = false;
        m_effectDataParent = null;
    }

    /// <summary>
    /// With bTimeIgnore false the stop is skipped for effects that have a lifetime, leaving them to
    /// time out in Update; the default value stops unconditionally. Renderers are hidden and
    /// playback is stopped, but the object remains until CheckPlay returns false.
    /// </summary>
    public void RunStop(bool bTimeIgnore = true)
    {
        if (bTimeIgnore == false)
        {
            if (m_fMaxLifeTime != 0.0f)
            {
                return;
            }
        }

        if (m_bRunEndProc == true)
        {
            return;
        }

        m_bRunEndProc = true;

        if (_meshes != null)
        {
            for (int i = 0; i < _meshes.Length; ++i)
            {
                MeshRenderer mesh = _meshes[i];
                if (mesh != null)
                {
                    mesh.enabled = false;
                }
            }
        }

        if (_smeshes != null)
        {
            for (int i = 0; i < _smeshes.Length; ++i)
            {
                SkinnedMeshRenderer mesh = _smeshes[i];
                if (mesh != null)
                {
                    mesh.enabled = false;
                }

            }
        }

        if (_animator != null)
        {
            _animator.Stop();
        }

        if (_particleSystem != null)
        {
            _particleSystem.Stop();
        }

        if (_pss == null)
        {
            _pss = gameObject.GetComponentsInChildren<ParticleSystem>();
        }

        for (int i = 0; i < _pss.Length; ++i)
        {
            ParticleSystem ps = _pss[i];

            if (ps != null)
            {
                ps.Stop();
            }
        }

        // The marker is asked to destroy itself only if it isn't already flagged for deletion.
        if (_targetMarker != null
            && _targetMarker.m_bDelete == false)
        {
            _targetMarker.RunDestory();
        }
    }

    /// <summary>
    /// With an Animator, every child particle system restarts at m_fPlayRate; without one, only the
    /// first particle system found is played. The lifetime counter is reset in either case.
    /// </summary>
    public void RunPlay()
    {
        if (_animator != null)
        {
            if (_pss == null)
            {
                _pss = gameObject.GetComponentsInChildren<ParticleSystem>();
            }

            for (int i = 0; i < _pss.Length; ++i)
            {
                ParticleSystem ps = _pss[i];

                if (ps != null)
                {
                    ps.playbackSpeed = m_fPlayRate;
                    ps.Play();
                }
            }

            _animator.speed = m_fPlayRate;
            _animator.Play(_strAniStateName);
        }
        else if (_particleSystem != null)
        {
            _particleSystem.playbackSpeed = m_fPlayRate;
            _particleSystem.Play();
        }

        m_fNowLifeTime = 0.0f;
    }

    /// <summary>
    /// Pausing sets every speed to 0 and stops Update from counting lifetime or checking for
    /// deletion; resuming restores m_fPlayRate. The same animator/no-animator split as RunPlay
    /// decides which particle systems are touched.
    /// </summary>
    public void SetPause(bool bPause)
    {
        _bPause = bPause;

        if (_bPause == true)
        {
            if (_animator != null)
            {
                if (_pss == null)
                {
                    _pss = gameObject.GetComponentsInChildren<ParticleSystem>();
                }

                for (int i = 0; i < _pss.Length; ++i)
                {
                    ParticleSystem ps = _pss[i];

                    if (ps != null)
                    {
                        ps.playbackSpeed = 0.0f;
                    }
                }

                _animator.speed = 0.0f;

            }
            else if (_particleSystem != null)
            {
                _particleSystem.playbackSpeed = 0.0f;
            }
        }
        else
        {
            if (_animator != null)
            {
                if (_pss == null)
                {
                    _pss = gameObject.GetComponentsInChildren<ParticleSystem>();
                }

                for (int i = 0; i < _pss.Length; ++i)
                {
                    ParticleSystem ps = _pss[i];

                    if (ps != null)
                    {
                        ps.playbackSpeed = m_fPlayRate;
                    }
                }

                _animator.speed = m_fPlayRate;
            }
            else if (_particleSystem != null)
            {
                _particleSystem.playbackSpeed = m_fPlayRate;
            }
        }
    }

    /// <summary>
    /// affirmative response = true;
    /// </summary>
    public bool CheckPlay()
    {

        // A started non-looping animation decides on its own: true while its normalised time is
        // below 1, and false once it reaches 1 even if particles are still alive. A looping
        // animation falls through to the particle and marker checks, and one not yet started
        // counts as playing.
        if (_animator != null
            && m_bRunEndProc == false)
        {
            if (_bStart == true)
            {
                if (_animator.GetCurrentAnimatorStateInfo(0).loop == false)
                {
                    if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                return true;
            }
        }

        if (_particleSystem != null)
        {
            if (_particleSystem.IsAlive())
            {
                return true;
            }
        }

        if (_pss == null)
        {
            _pss = gameObject.GetComponentsInChildren<ParticleSystem>();
        }

        for (int i = 0; i < _pss.Length; ++i)
        {
            ParticleSystem ps = _pss[i];

            if (ps != null)
            {
                if (ps.IsAlive())
                {
                    return true;
                }
            }
        }

        // A target marker that isn't yet deleted keeps the effect alive after its particles end.
        if (_targetMarker != null
            && _targetMarker.m_bDelete == false)
        {
            return true;
        }

        return false;
    }
}
