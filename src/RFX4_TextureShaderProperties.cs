/// <summary>
/// Texture property names as enum members, for example _MainTex and _Bump.
/// </summary>
public enum RFX4_TextureShaderProperties
{
	_MainTex,
	_DistortTex,
	_Mask,
	_Cutout,
	_CutoutTex,
	_Bump,
	_BumpTex,
    _EmissionTex
}
