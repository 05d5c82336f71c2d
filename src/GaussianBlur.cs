using UnityEngine;

/// <summary>
/// Blurs the camera's picture behind a dialog; OpenGaussian and CloseGaussian switch it on and off.
/// </summary>
public class GaussianBlur : PostEffectBase
{
    public void OpenGaussian()
    {
        enabled = true;
    }

    public void CloseGaussian()
    {
        enabled = false;
    }
}
