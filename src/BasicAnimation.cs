/*
 * Builds dance moves for one warped picture by appending tweens to a caller's DOTween Sequence.
 * Each public move lists channels with offsets, and Move turns them into an out step and a back
 * step whose tweens start together. Channels 0–9 reach the warp's corner offsets and Bezier
 * handles through ImageWarpTween, 10 reaches the anchored position and 11 the scale. The rest
 * array, filled in the constructor, is the target of every return step. Every move returns the
 * sequence it was given, so moves can be chained.
 */
using System;
using DG.Tweening;
using Fenderrio.ImageWarp;
using UnityEngine;

/// <summary>
/// 基础动作：每个动作把变形或位移“出去再回来”追加到序列中，结束于静止姿态
/// </summary>
public class BasicAnimation
{
    // 通道：0-9 为变形点（四角、左右上贝塞尔控制点），10、11 为位置、缩放
    private const int TL = 0, TR = 1, BL = 2, BR = 3, LA = 4, LB = 5, RA = 6, RB = 7, TA = 8, TB = 9, POS = 10, SCALE = 11;
    /// <summary>
    /// Indexed by channel number, so its order must match TL..TB (0–9); POS and SCALE lie past its
    /// end and are handled by To instead.
    /// </summary>
    private static readonly Func<ImageWarp, Vector3, float, Tween>[] warpTweens =
    {
        ImageWarpTween.DoCorner_TL, ImageWarpTween.DoCorner_TR, ImageWarpTween.DoCorner_BL, ImageWarpTween.DoCorner_BR,
        ImageWarpTween.DoBezier_Left_A, ImageWarpTween.DoBezier_Left_B, ImageWarpTween.DoBezier_Right_A, ImageWarpTween.DoBezier_Right_B,
        ImageWarpTween.DoBezier_Top_A, ImageWarpTween.DoBezier_Top_B
    };
    /// <summary>
    /// This is the length of one leg at timeScale 0, so a single out-and-back move lasts 0.4 s.
    /// </summary>
    private const float baseTime = 0.2f; // 单程时长（秒）

    private readonly ImageWarp image;
    /// <summary>
    /// Captured once in the constructor, so every move returns to these values even if the image's
    /// warp fields are changed later.
    /// </summary>
    private readonly Vector3[] rest; // 各通道的静止值

    // No move turns the picture, so originalRotation is already the rotation every move ends on.
    public BasicAnimation(Vector3 originalRotation, Vector3 originalPos, Vector3 originalScale, ImageWarp image)
    {
        this.image = image;
        // The order follows the channel constants: index i holds the rest value of channel i.
        rest = new Vector3[]
        {
            image.cornerOffsetTL, image.cornerOffsetTR, image.cornerOffsetBL, image.cornerOffsetBR,
            image.leftBezierHandleA, image.leftBezierHandleB, image.rightBezierHandleA, image.rightBezierHandleB,
            image.topBezierHandleA, image.topBezierHandleB, originalPos, originalScale
        };
    }

    /// <summary>
    /// Slider level (-1, 0, 1 ...) to a factor: 1 at level 0, growing by half for each level up.
    /// </summary>
    private static float Factor(float level) { return Mathf.Pow(1.5f, level); }

    /// <summary>
    /// Appends one step moving every given channel out by its offset, then one step bringing them back to rest.
    /// Offsets are fractions of the rect's width and height for warp points and position, and of the rest scale for scale.
    /// </summary>
    private Sequence Move(Sequence seq, float rangeScale, float timeScale, params (int ch, float x, float y)[] moves)
    {
        // The rect is read when the move is appended, not when it plays, so offsets use the size
        // the picture has at that moment.
        Rect rect = image.GetComponent<RectTransform>().rect;
        // Worked numbers: rangeScale 1 enlarges offsets by 1.5 and 2 by 2.25; timeScale -1 makes
        // each leg 0.2 / 1.5 ≈ 0.133 s.
        float range = Factor(rangeScale);
        float time = baseTime * Factor(timeScale);
        // Leg 0 moves out and leg 1 moves back; the first tween of leg 1 is Appended, so the
        // return starts only after the whole out step ends.
        for (int leg = 0; leg < 2; leg++)
        {
            for (int i = 0; i < moves.Length; i++)
            {
                int ch = moves[i].ch;
                // Example: for SCALE, (0.1, -0.15) on rest (1, 1) gives (0.1, -0.15); for other
                // channels on a 200×300 rect, (0, -0.1) gives (0, -30). Both are then multiplied
                // by range, and z stays at rest.
                Vector3 offset = ch == SCALE ? new Vector3(moves[i].x * rest[ch].x, moves[i].y * rest[ch].y, 0)
                    : new Vector3(moves[i].x * rect.width, moves[i].y * rect.height, 0);
                // The out target is rest plus the scaled offset rather than the current value plus
                // the offset, so repeated moves do not drift.
                Tween tween = To(ch, leg == 0 ? rest[ch] + offset * range : rest[ch], time);
                // The first tween of a leg is placed after everything already in the sequence; the
                // others are Joined so they start at the same time.
                if (i == 0) { seq.Append(tween); } else { seq.Join(tween); }
            }
        }
        return seq;
    }

    private Tween To(int ch, Vector3 target, float time)
    {
        switch (ch)
        {
            // DOAnchorPos takes a 2D position, so target's z is dropped here.
            case POS: return image.GetComponent<RectTransform>().DOAnchorPos(target, time);
            case SCALE: return image.transform.DOScale(target, time);
            // A channel above SCALE or below zero indexes past warpTweens and throws.
            default: return warpTweens[ch](image, target, time);
        }
    }

    // 角点
    public Sequence BasicAnim_Corner_TL(Sequence seq, float rangeScale, float timeScale) { return Move(seq, rangeScale, timeScale, (TL, 0, 0.15f)); }
    public Sequence BasicAnim_Corner_TR(Sequence seq, float rangeScale, float timeScale) { return Move(seq, rangeScale, timeScale, (TR, 0, 0.15f)); }
    /// <summary>
    /// The bottom corners rise by 0.175 of the height, a little more than the 0.15 used for the top
    /// corners.
    /// </summary>
    public Sequence BasicAnim_Corner_BL(Sequence seq, float rangeScale, float timeScale) { return Move(seq, rangeScale, timeScale, (BL, 0, 0.175f)); }
    public Sequence BasicAnim_Corner_BR(Sequence seq, float rangeScale, float timeScale) { return Move(seq, rangeScale, timeScale, (BR, 0, 0.175f)); }

    // 左右边的贝塞尔控制点向外鼓起
    public Sequence BasicAnim_Bezier_Left_A(Sequence seq, float rangeScale, float timeScale) { return Move(seq, rangeScale, timeScale, (LA, -0.4f, 0)); }
    public Sequence BasicAnim_Bezier_Left_B(Sequence seq, float rangeScale, float timeScale) { return Move(seq, rangeScale, timeScale, (LB, -0.4f, 0)); }
    /// <summary>
    /// On a 200-wide rect at range level 0, this handle goes 80 units right and back. The left
    /// handles go the same distance left.
    /// </summary>
    public Sequence BasicAnim_Bezier_Right_A(Sequence seq, float rangeScale, float timeScale) { return Move(seq, rangeScale, timeScale, (RA, 0.4f, 0)); }
    public Sequence BasicAnim_Bezier_Right_B(Sequence seq, float rangeScale, float timeScale) { return Move(seq, rangeScale, timeScale, (RB, 0.4f, 0)); }

    // 下蹲、跳起、上下跳
    public Sequence BasicAnim_Down(Sequence seq, float rangeScale, float timeScale) { return Move(seq, rangeScale, timeScale, (POS, 0, -0.1f), (SCALE, 0.1f, -0.15f)); }
    public Sequence BasicAnim_Up(Sequence seq, float rangeScale, float timeScale) { return Move(seq, rangeScale, timeScale, (POS, 0, 0.25f)); }
    /// <summary>
    /// Up's full out-and-back runs before Down's, so the result is four legs: jump, land, crouch,
    /// stand.
    /// </summary>
    public Sequence BasicAnim_UpDownMove(Sequence seq, float rangeScale, float timeScale) { return BasicAnim_Down(BasicAnim_Up(seq, rangeScale, timeScale), rangeScale, timeScale); }

    // 大脸、小脸：上边两角向外或向内
    public Sequence BasicAnim_BigFace(Sequence seq, float rangeScale, float timeScale) { return Move(seq, rangeScale, timeScale, (TL, -0.15f, 0.1f), (TR, 0.15f, 0.1f)); }
    public Sequence BasicAnim_SmallFace(Sequence seq, float rangeScale, float timeScale) { return Move(seq, rangeScale, timeScale, (TL, 0.15f, -0.1f), (TR, -0.15f, -0.1f)); }

    // 弯腰：上边两角与两侧控制点同向
    public Sequence BasicAnim_LeftBend(Sequence seq, float rangeScale, float timeScale) { return Bend(seq, rangeScale, timeScale, -1, 1); }
    public Sequence BasicAnim_RightBend(Sequence seq, float rangeScale, float timeScale) { return Bend(seq, rangeScale, timeScale, 1, 1); }

    // S形弯：上半与下半的控制点反向
    public Sequence BasicAnim_LeftBendS(Sequence seq, float rangeScale, float timeScale) { return Bend(seq, rangeScale, timeScale, -1, -1); }
    public Sequence BasicAnim_RightBendS(Sequence seq, float rangeScale, float timeScale) { return Bend(seq, rangeScale, timeScale, 1, -1); }
    /// <summary>
    /// Chains a left S bend and then a right S bend, eight legs in all.
    /// </summary>
    public Sequence BasicAnim_Bend_S(Sequence seq, float rangeScale, float timeScale) { return BasicAnim_RightBendS(BasicAnim_LeftBendS(seq, rangeScale, timeScale), rangeScale, timeScale); }

    // 歪头：上边两角同向平移，一角下一角上
    public Sequence BasicAnim_LeftBendHead(Sequence seq, float rangeScale, float timeScale) { return Move(seq, rangeScale, timeScale, (TL, -0.15f, -0.1f), (TR, -0.15f, 0.1f)); }
    /// <summary>
    /// This is the mirror of LeftBendHead: both top corners shift right by 0.15 of the width, with
    /// TL going up and TR going down.
    /// </summary>
    public Sequence BasicAnim_RightBendHead(Sequence seq, float rangeScale, float timeScale) { return Move(seq, rangeScale, timeScale, (TL, 0.15f, 0.1f), (TR, 0.15f, -0.1f)); }

    // 抬臀：一侧下角抬起，底边向另一侧移
    public Sequence BasicAnim_LeftHipLift(Sequence seq, float rangeScale, float timeScale) { return Move(seq, rangeScale, timeScale, (BL, 0.1f, 0.2f), (BR, 0.1f, 0)); }
    /// <summary>
    /// This is the mirror of LeftHipLift: BR rises 0.2 of the height, and both bottom corners shift
    /// left by 0.1 of the width.
    /// </summary>
    public Sequence BasicAnim_RightHipLift(Sequence seq, float rangeScale, float timeScale) { return Move(seq, rangeScale, timeScale, (BR, -0.1f, 0.2f), (BL, -0.1f, 0)); }

    // 变胖；心跳：放大并把上边中间压下成心形
    public Sequence BasicAnim_Fat(Sequence seq, float rangeScale, float timeScale) { return Move(seq, rangeScale, timeScale, (SCALE, 0.3f, -0.1f), (LA, -0.2f, 0), (LB, -0.2f, 0), (RA, 0.2f, 0), (RB, 0.2f, 0)); }
    /// <summary>
    /// The scale grows 15% on both axes while both top handles are pulled down by a quarter of the
    /// height.
    /// </summary>
    public Sequence BasicAnim_Heart(Sequence seq, float rangeScale, float timeScale) { return Move(seq, rangeScale, timeScale, (SCALE, 0.15f, 0.15f), (TA, 0, -0.25f), (TB, 0, -0.25f)); }

    /// <summary>
    /// Top corners shift by dir (-1 left, 1 right); the lower side handles follow, and the upper ones (left A, right B)
    /// too when s = 1 or the other way when s = -1.
    /// </summary>
    private Sequence Bend(Sequence seq, float rangeScale, float timeScale, float dir, float s)
    {
        // Example: LeftBend (dir -1, s 1) moves everything left, corners by 0.3 of the width and
        // handles by 0.15. In LeftBendS (dir -1, s -1), LA and RB move right by 0.15 while LB and
        // RA still move left.
        return Move(seq, rangeScale, timeScale, (TL, 0.3f * dir, 0), (TR, 0.3f * dir, 0),
            (LA, 0.15f * dir * s, 0), (RB, 0.15f * dir * s, 0), (LB, 0.15f * dir, 0), (RA, 0.15f * dir, 0));
    }
}
