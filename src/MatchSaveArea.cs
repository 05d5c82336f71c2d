/*
 * Fits this RectTransform's anchors to Screen.safeArea once at Start, keeping its children out of
 * notches and rounded corners.
 */
using UnityEngine;

/// <summary>
/// 适配ios 劉海、圓角屏
/// </summary>
public class MatchSaveArea : MonoBehaviour
{
    private RectTransform rectTransform;

    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        ResetAnchor();
    }

    void ResetAnchor()
    {
        Rect area = Screen.safeArea;
        Vector2 anchorMin = area.position;
        Vector2 anchorMax = area.position + area.size;
        // Pixels to anchor fractions: a safe area from x=44 to 768 on an 812-pixel width gives
        // anchors 0.054 to 0.946.
        anchorMin.x /= Screen.width;
        anchorMax.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.y /= Screen.height;
        rectTransform.anchorMin = anchorMin;
        rectTransform.anchorMax = anchorMax;
    }
}
