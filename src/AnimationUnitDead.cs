/*
 * Drives a material built from the ts/anim/UnitDead shader on this object's renderer. On enable it
 * creates the material and a RendererWrapper once, assigns the material and pushes every inspector
 * field to it. Each Update2 either copies the inspector Progress straight to the shader
 * (AnimationMode) or, after an optional delay, advances a timed interpolation started by
 * AnimateProgress. Disabling or destroying puts the shared default sprite material back.
 * SetProgress may run before OnEnable because it initialises on demand.
 */
using Nordedor.Framework.Components.DORDELIX;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Utilities;
using UnityEngine;


public class AnimationUnitDead : UpdateInEditor, IInspectable
{
    [Range(0,1)]
    public float Progress = 1.0f;
    [Range(0.01f, 1)]
    public float Edge = 0.2f;
    [Range(0, 1)]
    public float EdgeColorAround = 0.2f;
    [Range(1, 10)]
    public float EdgeColorPower = 1;
    [Range(0, 5)]
    public float EdgeHDR = 1.5f;
    [Range(0, 2)]
    public float EdgeDistortion = 0.2f;
    public bool AddBlendMode;
    public bool AnimationMode;
    public Texture2D DissolveTexture;
    public Texture2D DissolveGradientTexture;

    private RendererWrapper m_RendererWrapper;
    private Material m_Material;
    private float m_From;
    private float m_To;
    private float m_Time;
    private float m_TimeTotal;
    private float m_Delay;
    /// <summary>
    /// Only whether this is null matters: non-null means the material and wrapper exist, so
    /// TryToInit builds them once and later calls just reassign the material.
    /// </summary>
    private Color? m_Inicialized = null;
    private bool m_ProgressAnimateCompleted = true;

    /// <summary>
    /// Starts a new interpolation; time is in seconds, and delay is counted down before any
    /// progress is written.
    /// </summary>
    public void AnimateProgress(float from, float to, float time, float delay)
    {
        m_From = from;
        m_To = to;
        m_Time = 0;
        m_TimeTotal = time;
        m_Delay = delay;
        m_ProgressAnimateCompleted = false;
    }

    public void SetAddBlendMode(bool addBlendMode)
    {
        AddBlendMode = addBlendMode;
        Refresh();
    }

    private void Refresh()
    {
        m_Material.SetFloat("_Progress", Progress);
        m_Material.SetFloat("_Edge", Edge);
        m_Material.SetFloat("_EdgeAround", EdgeColorAround);
        m_Material.SetFloat("_EdgeAroundPower", EdgeColorPower);
        m_Material.SetFloat("_EdgeAroundHDR", EdgeHDR);
        m_Material.SetFloat("_EdgeDistortion", EdgeDistortion);
        m_Material.SetTexture("_EdgeAroundRamp", DissolveGradientTexture);
        m_Material.SetTexture("_DissolveTex", DissolveTexture);
        // Add blend mode uses One as the destination factor for additive output; otherwise
        // OneMinusSrcAlpha gives ordinary alpha blending.
        m_Material.SetInt("MyDstMode", AddBlendMode ? (int)UnityEngine.Rendering.BlendMode.One : (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);

    }

    protected override void OnEnable()
    {
        TryToInit();
        base.OnEnable();
        Refresh();
    }

    void TryToInit()
    {
        if (m_Inicialized == null)
        {
            if (m_Material == null)
            {
                m_Material = new Material(Shader.Find("ts/anim/UnitDead"));
            }
            if (m_RendererWrapper == null)
            {
                m_RendererWrapper = new RendererWrapper();
                m_RendererWrapper.SetGameObject(gameObject);
            }

            m_Inicialized = new Color?(default(Color));
        }

        m_RendererWrapper.SetMaterial(m_Material);
    }


    private void OnDestroy()
    {
        if (m_Inicialized != null)
        {
            m_RendererWrapper.SetMaterial(SharedMST.Instance.MATERIAL_DEFAULT_SPRITE);;
            m_RendererWrapper = null;
        }
    }

    protected override void OnDisable()
    {
        m_RendererWrapper.SetMaterial(SharedMST.Instance.MATERIAL_DEFAULT_SPRITE);
        base.OnDisable();
    }

    protected override void Update2()
    {
        if (AnimationMode && m_Material != null)
        {
            m_Material.SetFloat("_Progress", Progress);
        }
        else
        {
             
            m_Delay -= GetDeltaTime();

            if (m_Delay > 0)
                return;

            m_Time += GetDeltaTime();

            // gap is the elapsed fraction and Mathf.Lerp clamps it, so going from 1 to 0 over 1
            // second gives 0.75 at 0.25 seconds and stays at 0 once past the end.
            float gap = m_Time / m_TimeTotal;

            if(!m_ProgressAnimateCompleted)
            {
                SetProgress(Mathf.Lerp(m_From, m_To, gap));
            }

            // The frame that crosses 1 has already written m_To through the clamped Lerp above, so
            // stopping here loses no final value.
            if (gap > 1)
            {
                m_ProgressAnimateCompleted = true;
			}
        }
    }

    [ShowAsButton("Animation test")]
	public void Animate()
    {
        AnimateProgress(1,0, 1, 0);
    }

	public void SetProgress(float i)
    {
        TryToInit();
        m_Material.SetFloat("_Progress", i);
    }
}
