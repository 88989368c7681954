/*
 * Swaps the object's material for one built from the ClipRotation shader while enabled, sends the
 * clip height once on enable, and advances a rotation value each update. On disable or destroy,
 * the renderer gets the shared default material back.
 */
using UnityEngine;
using Nordedor.Framework.Core.Utilities;

namespace Nordedor.Framework.Components.DORDELIX {
public class ClipRotation : UpdateInEditor {

	RendererWrapper m_RendererWrapper;
	private Material m_Material;
	public float _RotationSpeed;
	public float _ClipY = 0;
	public float _Rotation;

	void Refresh() {
		m_Material.SetFloat ("_ClipY", _ClipY);
	}

	/// <summary>
	/// Stays null until OnEnable runs, so OnDestroy restores the material only after an enable.
	/// </summary>
	Color? m_Inicialized = null;

    protected override void OnEnable() {
		if (m_Material == null) {
			m_Material = new Material (Shader.Find ("ts/anim/ClipRotation"));
		}
		if (m_RendererWrapper == null) {
			m_RendererWrapper = new RendererWrapper ();
			m_RendererWrapper.SetGameObject (gameObject);
		}
		m_RendererWrapper.SetMaterial (m_Material);
		m_Inicialized = new Color();
		base.OnEnable ();
		Refresh ();
    }

	void OnDestroy() {
		if (m_Inicialized != null) {
			m_RendererWrapper.SetMaterial (SharedMST.Instance.MATERIAL_DEFAULT_NORMAL);
			m_RendererWrapper = null;
		}
	}

    protected override void OnDisable() {
		m_RendererWrapper.SetMaterial (SharedMST.Instance.MATERIAL_DEFAULT_NORMAL);
		base.OnDisable();
    }

	protected override void Update2() {
		var dt = GetDeltaTime ();

		// For example, a speed of 90 and a dt of 0.5 add 45.
		_Rotation += dt * _RotationSpeed;
		m_Material.SetFloat ("_Rotation", _Rotation);
	}


}

}
