/*
 * Static helpers for curve-based UI motion and animation timing: two Bezier evaluators that blend
 * control points per axis for a progress value, and a lookup of an Animator clip's length by name.
 */
using DG.Tweening;
using UnityEngine;

public class UiUtil
{
    /// <summary>
    /// Uses cubic Bernstein weights: t=0 returns startPos, t=1 returns endPos, and t=0.5 weights
    /// the four points 0.125, 0.375, 0.375 and 0.125.
    /// </summary>
    public static Vector2 CubicBezierCurve(Vector2 startPos, Vector2 centerPos1, Vector2 centerPos2, Vector2 endPos, float percent)
    {
        float formula(float p0, float p1, float p2, float p3, float t)
        {
            return Mathf.Pow(1 - t, 3) * p0 + 3 * t * Mathf.Pow(1 - t, 2) * p1 + 3 * Mathf.Pow(t, 2) * (1 - t) * p2 + Mathf.Pow(t, 3) * p3;
        }
        float x = formula(startPos.x, centerPos1.x, centerPos2.x, endPos.x, percent);
        float y = formula(startPos.y, centerPos1.y, centerPos2.y, endPos.y, percent);
        return new Vector2(x, y);
    }
    /// <summary>
    ///二阶贝塞尔曲线
    /// </summary>
    public static Vector2 QuadraticBezierCurve(Vector2 startPos, Vector2 centerPos, Vector2 endPos, float percent)
    {
        float formula(float p0, float p1, float p2, float t)
        {
            // At t=0.5 the weights are 0.25, 0.5 and 0.25, so points (0,0), (1,2) and (2,0) give
            // (1,1).
            return Mathf.Pow(1 - t, 2) * p0 + 2 * t * (1 - t) * p1 + Mathf.Pow(t, 2) * p2;
        }
        float x = formula(startPos.x, centerPos.x, endPos.x, percent);
        float y = formula(startPos.y, centerPos.y, endPos.y, percent);
        return new Vector2(x, y);
    }
   /// <summary>
   /// 获取动画片段的持续时间
   /// </summary>
    public static float GetAnimLength(GameObject gameObject, string animName)
    {
        // The object must have an Animator with a controller; the first clip whose name matches
        // wins.
        foreach (var item in gameObject.GetComponent<Animator>().runtimeAnimatorController.animationClips)
        {
            if (item.name == animName)
            {
                return item.length;
            }
        }
        // Returned when no clip has the given name.
        return 0;
    }
}
