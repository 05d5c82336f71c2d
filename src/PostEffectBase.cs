/*
 * Base for camera post effects: builds a Material from the assigned shader on the first read of
 * _Material and caches it; runs in edit mode and needs a Camera.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class PostEffectBase : MonoBehaviour
{
    public Shader shader;

    private Material _material;

    public Material _Material
    {
        get
        {
            // A null result is not cached, so a missing or unsupported shader is tried again on
            // every access.
            if (_material == null)
            {
                _material = GenerateMaterial(shader);
            }

            return _material;
        }
    }

    protected Material GenerateMaterial(Shader shader)
    {
        if (shader == null)
            return null;

        if (!shader.isSupported)
            return null;

        Material m = new Material(shader);
        m.hideFlags = HideFlags.DontSave;
        if (m)
            return m;

        return null;
    }
}
