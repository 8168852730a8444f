/*
 * Extension methods that each tween one Vector3 warp field of an ImageWarp from its current value
 * to a target over duration seconds. They use DOTween's generic getter/setter form, so the start
 * value is whatever the field holds when the tween starts. BasicAnimation picks these by channel
 * number from its warpTweens table, and the bottom Bezier handles have no method here.
 */
using DG.Tweening;
using Fenderrio.ImageWarp;
using UnityEngine;

/// <summary>
/// ImageWarp 的补间快捷方法：把一个角点或贝塞尔控制点补间到目标值
/// </summary>
public static class ImageWarpTween
{
    /// <summary>
    /// The lambdas capture image, so the tween writes into that instance on each update, and any
    /// value set on the field mid-tween is overwritten.
    /// </summary>
    public static Tweener DoCorner_TL(this ImageWarp image, Vector3 target, float duration) { return DOTween.To(() => image.cornerOffsetTL, x => image.cornerOffsetTL = x, target, duration); }
    public static Tweener DoCorner_TR(this ImageWarp image, Vector3 target, float duration) { return DOTween.To(() => image.cornerOffsetTR, x => image.cornerOffsetTR = x, target, duration); }
    public static Tweener DoCorner_BL(this ImageWarp image, Vector3 target, float duration) { return DOTween.To(() => image.cornerOffsetBL, x => image.cornerOffsetBL = x, target, duration); }
    public static Tweener DoCorner_BR(this ImageWarp image, Vector3 target, float duration) { return DOTween.To(() => image.cornerOffsetBR, x => image.cornerOffsetBR = x, target, duration); }
    public static Tweener DoBezier_Left_A(this ImageWarp image, Vector3 target, float duration) { return DOTween.To(() => image.leftBezierHandleA, x => image.leftBezierHandleA = x, target, duration); }
    public static Tweener DoBezier_Left_B(this ImageWarp image, Vector3 target, float duration) { return DOTween.To(() => image.leftBezierHandleB, x => image.leftBezierHandleB = x, target, duration); }
    public static Tweener DoBezier_Right_A(this ImageWarp image, Vector3 target, float duration) { return DOTween.To(() => image.rightBezierHandleA, x => image.rightBezierHandleA = x, target, duration); }
    public static Tweener DoBezier_Right_B(this ImageWarp image, Vector3 target, float duration) { return DOTween.To(() => image.rightBezierHandleB, x => image.rightBezierHandleB = x, target, duration); }
    public static Tweener DoBezier_Top_A(this ImageWarp image, Vector3 target, float duration) { return DOTween.To(() => image.topBezierHandleA, x => image.topBezierHandleA = x, target, duration); }
    public static Tweener DoBezier_Top_B(this ImageWarp image, Vector3 target, float duration) { return DOTween.To(() => image.topBezierHandleB, x => image.topBezierHandleB = x, target, duration); }
}
