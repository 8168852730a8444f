/*
 * Builds two timed DOTween sequences that animate image_bottle and stores each one in seq_special,
 * which its own OnComplete clears again. Anim_Special_1_4 records the picture's resting corner
 * offsets and bezier handles. It then appends segments of mostly 1.55 s in which corners or
 * handles are pushed to offsets scaled from the current rect size and brought back, with vertical
 * hops in between. Anim_Special_4 puts a face prefab on the picture and squashes the picture's Y
 * scale in stages. It then plays 21 quick squash-and-snap beats, and each beat swaps the eye and
 * mouth sprites loaded from Resources. Both methods read the rect size once and do their object
 * setup at once; only the tweens and their callbacks run over time.
 */
using UnityEngine;
using DG;
using DG.Tweening;
using Fenderrio.ImageWarp;

public partial class DanceContrl : MonoBehaviour
{
    /// <summary>
    /// Adds about 25.05 s of tweens after the 0.05 s delay. Thirteen segments last 1.55 s each, the
    /// first corner segment lasts 1.5 s, and the two 1.7 s hop segments are the three quick hops
    /// and the two slow hops.
    /// </summary>
    private void Anim_Special_1_4()
    {
        // The size is read once, while the sequence is built. Resizing the picture during playback
        // does not change any target.
        float width = image_bottle.GetComponent<RectTransform>().rect.width;
        float height = image_bottle.GetComponent<RectTransform>().rect.height;
        // A term width / (refWidth / n) equals n when the width is 168 and grows in proportion
        // otherwise. For example, refWidth / 60 = 2.8, so a width of 168 gives 60 and a width of
        // 336 gives 120. Height terms work the same way against 462.
        float refWidth = 168f;
        float refHeight = 462f;
        // Every pushing tween below is followed by one that targets these captured values. The
        // warp therefore ends at the shape it had when the sequence was built.
        Vector3 cornerOffsetTL = image_bottle.cornerOffsetTL;
        Vector3 cornerOffsetTR = image_bottle.cornerOffsetTR;
        Vector3 cornerOffsetBR = image_bottle.cornerOffsetBR;
        Vector3 cornerOffsetBL = image_bottle.cornerOffsetBL;
        Vector3 topBezierHandleA = image_bottle.topBezierHandleA;
        Vector3 topBezierHandleB = image_bottle.topBezierHandleB;
        Vector3 leftBezierHandleA = image_bottle.leftBezierHandleA;
        Vector3 leftBezierHandleB = image_bottle.leftBezierHandleB;
        Vector3 rightBezierHandleA = image_bottle.rightBezierHandleA;
        Vector3 rightBezierHandleB = image_bottle.rightBezierHandleB;
        Vector3 bottomBezierHandleA = image_bottle.bottomBezierHandleA;
        Vector3 bottomBezierHandleB = image_bottle.bottomBezierHandleB;
        // At 1 every "* rate" factor leaves the value unchanged. Any other value scales nearly
        // every pushed offset and the hop height, but not the height / 5.7 corner lifts.
        float rate = 1f;

        // Each call replaces the reference held in seq_special with a new sequence.
        seq_special = DOTween.Sequence();
        // The delay holds back the first appended tween by 0.05 s. It does not change the spacing
        // between the later steps.
        seq_special.SetDelay(0.05f);

        // stepTime = 1.55 / 8 = 0.19375 s per step. halfStepTime (0.096875 s) is half of that, so
        // the corner and handle flicks run at double pace.
        float stepTime = 1.55f / 8;
        for (int i = 0; i < 4; i++)
        {
            // Each leg lasts 1.5 / 8 = 0.1875 s, a little shorter than stepTime, so these 8 legs
            // take 1.5 s. The lift is height / 5.7, e.g. 462 / 5.7 ≈ 81.05.
            seq_special.Append(image_bottle.DoCorner_BR(new Vector3(0f, height / 5.7f, 0), 1.5f / 8));
            seq_special.Append(image_bottle.DoCorner_BR(cornerOffsetBR, 1.5f / 8));
        }
        float halfStepTime = 0.775f / 8;
        for (int i = 0; i < 4; i++)
        {
            // The height / 16.85 lift gives about 27.4 for a height of 462. The TR flick finishes
            // before the TL flick starts, because each call is an Append.
            seq_special.Append(image_bottle.DoCorner_TR(new Vector3(0f, height / 16.85f * rate, 0), halfStepTime));
            seq_special.Append(image_bottle.DoCorner_TR(cornerOffsetTR, halfStepTime));
            seq_special.Append(image_bottle.DoCorner_TL(new Vector3(0f, height / 16.85f * rate, 0), halfStepTime));
            seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, halfStepTime));
        }
        for (int i = 0; i < 4; i++)
        {
            // Eight legs of stepTime (0.19375 s) make this bottom-left segment 1.55 s long.
            seq_special.Append(image_bottle.DoCorner_BL(new Vector3(0f, height / 5.7f, 0), stepTime));
            seq_special.Append(image_bottle.DoCorner_BL(cornerOffsetBL, stepTime));
        }
        for (int i = 0; i < 4; i++)
        {
            // refHeight / 60 = 7.7, so this lifts by height / 7.7, e.g. 400 / 7.7 ≈ 51.9. That is
            // a larger lift than the 16.85 divisor used above.
            seq_special.Append(image_bottle.DoCorner_TR(new Vector3(0f, height / (refHeight / 60) * rate, 0), halfStepTime));
            seq_special.Append(image_bottle.DoCorner_TR(cornerOffsetTR, halfStepTime));
            seq_special.Append(image_bottle.DoCorner_TL(new Vector3(0f, height / (refHeight / 60) * rate, 0), halfStepTime));
            seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, halfStepTime));
        }
        // hopTime = 0.3875 s per leg, so each hop lasts 0.775 s.
        float hopTime = 15.5f / 40;
        for (int i = 0; i < 2; i++)
        {
            // The hop goes to local Y = height / 2, e.g. 231 for a height of 462. It then returns
            // to local Y 0 rather than to the Y the picture had before.
            seq_special.Append(image_bottle.transform.DOLocalMoveY(height / 2 * rate, hopTime));
            seq_special.Append(image_bottle.transform.DOLocalMoveY(0, hopTime));
        }
        for (int i = 0; i < 4; i++)
        {
            // The Y of the target is read from rightBezierHandleB at build time, not when the
            // tween plays. refWidth / 220 ≈ 0.764, so the X target is about 1.31 times the width,
            // e.g. 200 wide gives ≈ 262. rate is applied twice, which only matters when it is not
            // 1.
            seq_special.Append(image_bottle.DoBezier_Right_B(new Vector2(width / (refWidth / 220) * rate, image_bottle.rightBezierHandleB.y) * rate, halfStepTime));
            // Each pushed handle returns to its captured value before the opposite handle moves.
            seq_special.Append(image_bottle.DoBezier_Right_B(rightBezierHandleB, halfStepTime));
            seq_special.Append(image_bottle.DoBezier_Left_A(new Vector2(width / -(refWidth / 220) * rate, image_bottle.leftBezierHandleA.y) * rate, halfStepTime));
            seq_special.Append(image_bottle.DoBezier_Left_A(leftBezierHandleA, halfStepTime));
        }

        // Join runs each handle tween together with the Append before it. Each pair of Append
        // groups is therefore one bulge-and-release of all six handles, two steps of
        // halfStepTime.
        for (int i = 0; i < 8; i++)
        {
            // At the reference size 168×462 the targets are Top_A (60, 30) and Top_B (-50, 30).
            // Left_A and Right_B go to Y 230, while Left_B and Right_A go to Y -90.
            seq_special.Append(image_bottle.DoBezier_Top_A(new Vector3(width / (refWidth / 60) * rate, height / (refHeight / 30) * rate, 0), halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Top_B(new Vector3(width / -(refWidth / 50) * rate, height / (refHeight / 30) * rate, 0), halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Left_A(new Vector3(0, height / (refHeight / 230) * rate, 0), halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(0, height / (refHeight / -90) * rate, 0), halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(0, height / (refHeight / -90) * rate, 0), halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Right_B(new Vector3(0, height / (refHeight / 230) * rate, 0), halfStepTime));
            // This Append starts only after the six joined push tweens above have finished. It
            // restores the same six handles together.
            seq_special.Append(image_bottle.DoBezier_Top_A(topBezierHandleA, halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Top_B(topBezierHandleB, halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, halfStepTime));
        }
        // quickHopTime ≈ 0.283 s per leg, so three faster hops fill about the same span as the two
        // hops with slowHopTime (0.425 s) at the end.
        float quickHopTime = 0.85f / 3;
        for (int i = 0; i < 3; i++)
        {
            // Each leg lasts 0.85 / 3 ≈ 0.283 s, so the six legs take 1.7 s. The hop height stays
            // height / 2.
            seq_special.Append(image_bottle.transform.DOLocalMoveY(height / 2 * rate, quickHopTime));
            seq_special.Append(image_bottle.transform.DOLocalMoveY(0, quickHopTime));
        }
        for (int i = 0; i < 4; i++)
        {
            // Repeats the opening bottom-right flick, but here each leg lasts stepTime. That makes
            // this segment 1.55 s instead of 1.5 s.
            seq_special.Append(image_bottle.DoCorner_BR(new Vector3(0f, height / 5.7f, 0), stepTime));
            seq_special.Append(image_bottle.DoCorner_BR(cornerOffsetBR, stepTime));
        }
        for (int i = 0; i < 4; i++)
        {
            // Uses the same stronger height / 7.7 top-corner lifts as the block after the
            // bottom-left segment, in 16 legs of halfStepTime.
            seq_special.Append(image_bottle.DoCorner_TR(new Vector3(0f, height / (refHeight / 60) * rate, 0), halfStepTime));
            seq_special.Append(image_bottle.DoCorner_TR(cornerOffsetTR, halfStepTime));
            seq_special.Append(image_bottle.DoCorner_TL(new Vector3(0f, height / (refHeight / 60) * rate, 0), halfStepTime));
            seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, halfStepTime));
        }
        for (int i = 0; i < 4; i++)
        {
            // Repeats the earlier right/left handle swing. The Y targets are again read from the
            // handles' values at build time.
            seq_special.Append(image_bottle.DoBezier_Right_B(new Vector2(width / (refWidth / 220) * rate, image_bottle.rightBezierHandleB.y) * rate, halfStepTime));
            seq_special.Append(image_bottle.DoBezier_Right_B(rightBezierHandleB, halfStepTime));
            seq_special.Append(image_bottle.DoBezier_Left_A(new Vector2(width / -(refWidth / 220) * rate, image_bottle.leftBezierHandleA.y) * rate, halfStepTime));
            seq_special.Append(image_bottle.DoBezier_Left_A(leftBezierHandleA, halfStepTime));
        }
        for (int i = 0; i < 4; i++)
        {
            // The two-argument Vector3 has Z = 0. The whole vector is scaled by rate, and its X is
            // also scaled inside.
            seq_special.Append(image_bottle.DoCorner_TL(new Vector3(width / -(refWidth / 40) * rate, height / (refHeight / 10)) * rate, halfStepTime));
            // TR moves only along X, by -width / 4.2, e.g. -40 for a width of 168. TL gets the
            // same X shift plus a small lift.
            seq_special.Join(image_bottle.DoCorner_TR(new Vector3(width / -(refWidth / 40) * rate, 0, 0), halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Top_A(new Vector3(width / (refWidth / 30) * rate, height / (refHeight / -30) * rate, 0), halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Top_B(new Vector3(width / -(refWidth / 30) * rate, height / (refHeight / -30) * rate, 0), halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(width / -(refWidth / 100) * rate, height / (refHeight / -260) * rate, 0), halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(width / -(refWidth / 100) * rate, height / (refHeight / -260) * rate, 0), halfStepTime));
            // Left_A and Right_B are not pushed in this loop, so only the six handles that were
            // moved are restored.
            seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, halfStepTime));
            seq_special.Join(image_bottle.DoCorner_TR(cornerOffsetTR, halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Top_A(topBezierHandleA, halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Top_B(topBezierHandleB, halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, halfStepTime));
            // In this third group TL moves on its own while TR stays at rest. At the reference
            // size the targets are Top_A (70, -40), Top_B (-10, -10), Left_B (140, -235) and
            // Right_A (140, -200).
            seq_special.Append(image_bottle.DoCorner_TL(new Vector3(0, height / (refHeight / 16) * rate), halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Top_A(new Vector3(width / (refWidth / 70) * rate, height / (refHeight / -40) * rate, 0), halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Top_B(new Vector3(width / -(refWidth / 10) * rate, height / (refHeight / -10) * rate, 0), halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(width / (refWidth / 140) * rate, height / (refHeight / -235) * rate, 0), halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(width / (refWidth / 140) * rate, height / (refHeight / -200) * rate, 0), halfStepTime));

            seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Top_A(topBezierHandleA, halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Top_B(topBezierHandleB, halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, halfStepTime));
        }
        for (int i = 0; i < 4; i++)
        {
            // Uses the same targets as the eight-pass loop earlier, but at stepTime and with four
            // passes. The segment still lasts 1.55 s, at half the pace.
            seq_special.Append(image_bottle.DoBezier_Top_A(new Vector3(width / (refWidth / 60) * rate, height / (refHeight / 30) * rate, 0), stepTime));
            seq_special.Join(image_bottle.DoBezier_Top_B(new Vector3(width / -(refWidth / 50) * rate, height / (refHeight / 30) * rate, 0), stepTime));
            seq_special.Join(image_bottle.DoBezier_Left_A(new Vector3(0, height / (refHeight / 230) * rate, 0), stepTime));
            seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(0, height / (refHeight / -90) * rate, 0), stepTime));
            seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(0, height / (refHeight / -90) * rate, 0), stepTime));
            seq_special.Join(image_bottle.DoBezier_Right_B(new Vector3(0, height / (refHeight / 230) * rate, 0), stepTime));
            seq_special.Append(image_bottle.DoBezier_Top_A(topBezierHandleA, stepTime));
            seq_special.Join(image_bottle.DoBezier_Top_B(topBezierHandleB, stepTime));
            seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, stepTime));
            seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, stepTime));
            seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, stepTime));
            seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, stepTime));
        }
        for (int i = 0; i < 4; i++)
        {
            // Repeats the bottom-left flick from earlier in the sequence.
            seq_special.Append(image_bottle.DoCorner_BL(new Vector3(0f, height / 5.7f, 0), stepTime));
            seq_special.Append(image_bottle.DoCorner_BL(cornerOffsetBL, stepTime));
        }
        for (int i = 0; i < 4; i++)
        {
            // Same four-group pattern as the earlier TL/TR loop: four groups of halfStepTime per
            // pass, so 1.55 s over four passes.
            seq_special.Append(image_bottle.DoCorner_TL(new Vector3(width / -(refWidth / 40) * rate, height / (refHeight / 10)) * rate, halfStepTime));
            seq_special.Join(image_bottle.DoCorner_TR(new Vector3(width / -(refWidth / 40) * rate, 0, 0), halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Top_A(new Vector3(width / (refWidth / 30) * rate, height / (refHeight / -30) * rate, 0), halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Top_B(new Vector3(width / -(refWidth / 30) * rate, height / (refHeight / -30) * rate, 0), halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(width / -(refWidth / 100) * rate, height / (refHeight / -260) * rate, 0), halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(width / -(refWidth / 100) * rate, height / (refHeight / -260) * rate, 0), halfStepTime));
            seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, halfStepTime));
            seq_special.Join(image_bottle.DoCorner_TR(cornerOffsetTR, halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Top_A(topBezierHandleA, halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Top_B(topBezierHandleB, halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, halfStepTime));
            seq_special.Append(image_bottle.DoCorner_TL(new Vector3(0, height / (refHeight / 16) * rate), halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Top_A(new Vector3(width / (refWidth / 70) * rate, height / (refHeight / -40) * rate, 0), halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Top_B(new Vector3(width / -(refWidth / 10) * rate, height / (refHeight / -10) * rate, 0), halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(width / (refWidth / 140) * rate, height / (refHeight / -235) * rate, 0), halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(width / (refWidth / 140) * rate, height / (refHeight / -200) * rate, 0), halfStepTime));

            seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Top_A(topBezierHandleA, halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Top_B(topBezierHandleB, halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, halfStepTime));
            seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, halfStepTime));
        }
        // Each leg lasts 0.425 s, so the two hops take 1.7 s, the same span as the three quick
        // hops.
        float slowHopTime = 0.85f / 2;
        for (int i = 0; i < 2; i++)
        {
            seq_special.Append(image_bottle.transform.DOLocalMoveY(height / 2 * rate, slowHopTime));
            seq_special.Append(image_bottle.transform.DOLocalMoveY(0, slowHopTime));
        }
        // The callback runs only when the sequence completes. A DOTween Kill without completing
        // skips it and leaves the reference in the field.
        seq_special.OnComplete(() => seq_special = null);
    } 

    /// <summary>
    /// Runs about 6.02 s of stepped squashing followed by 21 beats of 0.41 s each (8.61 s), about
    /// 14.63 s in all.
    /// </summary>
    void Anim_Special_4()
    {
        float width = image_bottle.GetComponent<RectTransform>().rect.width;
        float height = image_bottle.GetComponent<RectTransform>().rect.height;
        // The face prefab is made a child of image_bottle, so it follows the picture's scale and
        // position. It is also added to allEffects.
        GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/Special/Anim_23"), image_bottle.transform);
        allEffects.Add(go);
        // The face area is a square whose side equals the picture's width. Its center sits a
        // quarter of the picture's height above the picture's local origin.
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(image_bottle.GetComponent<RectTransform>().rect.width, image_bottle.GetComponent<RectTransform>().rect.width);
        go.transform.localPosition = new Vector3(0, image_bottle.GetComponent<RectTransform>().rect.height / 4, 0);
        // The prefab needs children named exactly "Eye" and "mouth". If Find returns null, the
        // GetComponent call throws a NullReferenceException.
        ImageWarp eye = go.transform.Find("Eye").GetComponent<ImageWarp>();
        ImageWarp mouth = go.transform.Find("mouth").GetComponent<ImageWarp>();
        eye.GetComponent<RectTransform>().sizeDelta = new Vector2(image_bottle.GetComponent<RectTransform>().rect.width, image_bottle.GetComponent<RectTransform>().rect.width);
        mouth.GetComponent<RectTransform>().sizeDelta = new Vector2(image_bottle.GetComponent<RectTransform>().rect.width, image_bottle.GetComponent<RectTransform>().rect.width);
        eye.transform.localPosition = Vector3.zero;
        // The mouth is placed one prefab-rect width below the eye, which sits at the face's
        // center.
        mouth.transform.localPosition = new Vector3(0, -go.GetComponent<RectTransform>().rect.width, 0);
        // Both parts stay hidden until the first beat's callback switches them on.
        eye.gameObject.SetActive(false);
        mouth.gameObject.SetActive(false);

        float time = 0.85f;
        float smalltime = 0.2f;

        seq_special = DOTween.Sequence();
        // The mouth only shows when the picture is at least twice as tall as it is wide. The same
        // check runs again in each blink's callback, which would otherwise turn the mouth on.
        if (width * 2 > height)
        {
            mouth.gameObject.SetActive(false);
        }
        int number = 9;
        // The first squash to 0.9 is nearly instant, at 0.01 s.
        seq_special.Append(image_bottle.transform.DOScaleY(0.9f, 0.01f));
        for (int i = 2; i < 8; i++)
        {
            // Setting the pivot and position happens at build time, not as part of playback. With
            // the pivot on the bottom edge, DOScaleY shrinks the picture toward that edge.
            image_bottle.transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0f);
            image_bottle.transform.localPosition = new Vector3(0, -height / 2, 0);
            seq_special.AppendInterval(time);
            // For i from 2 to 7 the scale steps from 0.8 down to 0.3. Each step waits 0.85 s
            // first, so the loop adds 6 × 0.86 = 5.16 s.
            seq_special.Append(image_bottle.transform.DOScaleY(1f - 0.1f * i, 0.01f).OnStart(() =>
            {
                number--;
            }));
        }
        // The picture grows back to full height over 0.85 s before the beats begin.
        seq_special.Append(image_bottle.transform.DOScaleY(1f, time));
        int one = 1,two = 0;
        image_bottle.transform.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0f);
        image_bottle.transform.localPosition = new Vector3(0, -height / 2, 0);
        // Each beat waits 0.2 s, squashes to half height over 0.2 s, then snaps back to full
        // height in 0.01 s.
        for (int i = 1; i < 22; i++)
        {
            seq_special.AppendInterval(smalltime);
            seq_special.Append(image_bottle.transform.DOScaleY(0.5f, smalltime));
            seq_special.Append(image_bottle.transform.DOScaleY(1f, 0.01f).OnStart(() =>
            {
                // This runs when playback reaches the snap tween, not when the sequence is built.
                // The eye stays visible from the first beat on.
                eye.gameObject.SetActive(true); 
                if (width * 2 > height)
                {
                    mouth.gameObject.SetActive(false);
                }
                else
                { 
                    mouth.gameObject.SetActive(true);
                }
                // With one = 1 and two = 0 the paths are "Textures/Decorate/Eye/1_0" and
                // "Textures/Decorate/Mouth/1_0". Resources.Load returns null when no sprite exists
                // at the path.
                eye.overrideSprite = Resources.Load<Sprite>("Textures/Decorate/Eye/" + one + "_" + two);
                mouth.overrideSprite = Resources.Load<Sprite>("Textures/Decorate/Mouth/" + one + "_" + two);

                // one and two are captured by the closure, so their values carry over from beat to
                // beat. Traced from 1_0 the loads run 1_0, 1_1, 2_0 up to 8_1, then 9_0, after
                // which the pair resets to 1_0. That cycle is 17 beats, so the 21 beats end on
                // 2_1.
                if (one < 9)
                {
                    if (two < 1)
                    {
                        two++;
                    }
                    else
                    {
                        two = 0;
                        one++;
                    }
                }
                else
                {
                    one = 1;
                    two = 0;

                }

            }));
        }
        // Clears seq_special when the sequence completes; the face prefab itself remains in place.
        seq_special.OnComplete(() => seq_special = null);
    }
}
