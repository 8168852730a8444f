/*
 * Builds one long DOTween sequence in seq_special that deforms and hops image_bottle. Each step
 * Appends one tween, either from one of image_bottle's DoCorner_ or DoBezier_ methods or a
 * transform move, and Joins others so they run at the same time. Almost every distortion step is
 * followed by a step that tweens the same points back to the stored corner and bezier fields, so
 * the shape returns to those values between moves. All target vectors are computed while the
 * sequence is built, not while it plays. When the sequence completes, seq_special is set back to
 * null.
 */
using DG.Tweening;
using UnityEngine;

public partial class DanceContrl : MonoBehaviour
{
        /// <summary>
        /// The phases run in order: 4 bottom-right pulses, 2 side sweeps, 2 top wobbles, a hop that
        /// grows to 1.2 scale, 8 top wobbles, 4 quick hops, a hop back to scale 1, 6 wider wobbles
        /// and a last hop. If each returned tween lasts the time passed in, that adds up to 1 + 1 +
        /// 1 + 0.5 + 4 + 1 + 0.5 + 3 + 0.5 = 12.5 seconds.
        /// </summary>
        private void Anim_Special_1_1()
    {
        // The size is read once from the RectTransform's rect, and the targets below keep these
        // numbers even if the bottle is resized during playback.
        float width = image_bottle.GetComponent<RectTransform>().rect.width;
        float height = image_bottle.GetComponent<RectTransform>().rect.height;

        // aniTime is the length of every shape step and of the quick hops. hopTime, twice as long,
        // is used for the slow rises and falls.
        float aniTime = 0.125f;
        float hopTime = 0.25f;
        // A new sequence replaces whatever seq_special held. Each Append starts after all earlier
        // steps end, and each Join starts together with the step appended just before it.
        seq_special = DOTween.Sequence();

        // Each pass is two 0.125 s steps: pull the bottom-right corner to a height-scaled offset,
        // then return it to cornerBR. With height 570, height / 5.7f gives y = 100, so the pull
        // grows with the bottle.
        for (int i = 0; i < 4; i++)
        {
            seq_special.Append(image_bottle.DoCorner_BR(
                new Vector3(0, height / 5.7f), aniTime));

            seq_special.Append(image_bottle.DoCorner_BR(cornerBR, aniTime));
        }

        for (int i = 0; i < 2; i++)
        {

            // Expressions like height / (height / -38) reduce to the constant -38 for any nonzero
            // size, for example 200 / (200 / -38) = -38. Unlike height / 5.7f, these offsets do
            // not scale with the bottle.
            seq_special.Append(image_bottle.DoCorner_TR(
                new Vector3(0, height / (height / -38)), aniTime));
            // All four side handles slide to x = -100 and keep the y they had when this line ran.
            // That y is a snapshot taken now and is not read again during playback.
            seq_special.Join(image_bottle.DoBezier_Left_A(
                new Vector3(width / (width / -100), image_bottle.leftBezierHandleA.y), aniTime));

            seq_special.Join(image_bottle.DoBezier_Left_B(
                new Vector3(width / (width / -100), image_bottle.leftBezierHandleB.y), aniTime));

            seq_special.Join(image_bottle.DoBezier_Right_A(
                new Vector3(width / (width / -100), image_bottle.rightBezierHandleA.y), aniTime));
            seq_special.Join(image_bottle.DoBezier_Right_B(
                new Vector3(width / (width / -100), image_bottle.rightBezierHandleB.y), aniTime));

            // The second step of the pair returns the top-right corner and all four side handles
            // to their stored values together, in the same 0.125 s.
            seq_special.Append(image_bottle.DoCorner_TR(cornerTR, aniTime));
            seq_special.Join(image_bottle.DoBezier_Left_A(
                   bezierLA, aniTime));

            seq_special.Join(image_bottle.DoBezier_Left_B(
                bezierLB, aniTime));

            seq_special.Join(image_bottle.DoBezier_Right_A(
                bezierRA, aniTime));
            seq_special.Join(image_bottle.DoBezier_Right_B(
                bezierRB, aniTime));

            // The third step pulls the top-left corner down by height / 15.4f and moves the side
            // handles to x = width / 1.68f. With height 154 and width 168, that gives y = -10 and
            // x = 100, both scaling with the bottle.
            seq_special.Append(image_bottle.DoCorner_TL(
                new Vector3(0, -height / 15.4f), aniTime));
            seq_special.Join(image_bottle.DoBezier_Left_A(
    new Vector3(width / 1.68f, image_bottle.leftBezierHandleA.y), aniTime));

            seq_special.Join(image_bottle.DoBezier_Left_B(
                new Vector3(width / 1.68f, image_bottle.leftBezierHandleB.y), aniTime));

            seq_special.Join(image_bottle.DoBezier_Right_A(
                new Vector3(width / 1.68f, image_bottle.rightBezierHandleA.y), aniTime));
            seq_special.Join(image_bottle.DoBezier_Right_B(
                new Vector3(width / 1.68f, image_bottle.rightBezierHandleB.y), aniTime));

            // The fourth step restores everything, so each pass is four steps or 0.5 s, and the
            // two passes take 1 s.
            seq_special.Append(image_bottle.DoCorner_TL(cornerTL, aniTime));
            seq_special.Join(image_bottle.DoBezier_Left_A(
                   bezierLA, aniTime));

            seq_special.Join(image_bottle.DoBezier_Left_B(
                bezierLB, aniTime));

            seq_special.Join(image_bottle.DoBezier_Right_A(
                bezierRA, aniTime));
            seq_special.Join(image_bottle.DoBezier_Right_B(
                bezierRB, aniTime));
        }

        // Each pass bends both top corners, both top handles and the Left_B and Right_A handles,
        // then restores them. It then bends the top-left corner and the same handles to other
        // fixed offsets and restores them again. Left_A and Right_B are not touched.
        for (int i = 0; i < 2; i++)
        {
            seq_special.Append(image_bottle.DoCorner_TL(
                 new Vector3(width / (width / -40), height / (height / 10)), aniTime));

            seq_special.Join(image_bottle.DoCorner_TR(new Vector3(width / (width / -40), 0, 0), aniTime));

            seq_special.Join(image_bottle.DoBezier_Top_A(
                       new Vector3(width / (width / 30), height / (height / -30), 0), aniTime));

            seq_special.Join(image_bottle.DoBezier_Top_B(
                   new Vector3(width / (width / -30), height / (height / -30), 0), aniTime));

            seq_special.Join(image_bottle.DoBezier_Left_B(
                  new Vector3(width / (width / -100), height / (height / -260), 0), aniTime));

            seq_special.Join(image_bottle.DoBezier_Right_A(
                 new Vector3(width / (width / -100), height / (height / -260), 0), aniTime));

            seq_special.Append(image_bottle.DoCorner_TL(cornerTL, aniTime));

            seq_special.Join(image_bottle.DoCorner_TR(cornerTR, aniTime));

            seq_special.Join(image_bottle.DoBezier_Top_A(
                       bezierTA, aniTime));
            seq_special.Join(image_bottle.DoBezier_Top_B(
                bezierTB, aniTime));

            seq_special.Join(image_bottle.DoBezier_Left_B(
                bezierLB, aniTime));

            seq_special.Join(image_bottle.DoBezier_Right_A(
                    bezierRA, aniTime));

            // Only the top-left corner moves here while the top-right stays at cornerTR, so the
            // restore step that follows does not tween it.
            seq_special.Append(image_bottle.DoCorner_TL(
                new Vector3(0, height / (height / 16)), aniTime));

            seq_special.Join(image_bottle.DoBezier_Top_A(
                       new Vector3(width / (width / 70), height / (height / -40), 0), aniTime));
            seq_special.Join(image_bottle.DoBezier_Top_B(
                new Vector3(width / (width / -10), height / (height / -10), 0), aniTime));

            seq_special.Join(image_bottle.DoBezier_Left_B(
                  new Vector3(width / (width / 140), height / (height / -235), 0), aniTime));

            seq_special.Join(image_bottle.DoBezier_Right_A(
                 new Vector3(width / (width / 140), height / (height / -200), 0), aniTime));
            seq_special.Append(image_bottle.DoCorner_TL(cornerTL, aniTime));

            seq_special.Join(image_bottle.DoBezier_Top_A(
                       bezierTA, aniTime));
            seq_special.Join(image_bottle.DoBezier_Top_B(
                bezierTB, aniTime));

            seq_special.Join(image_bottle.DoBezier_Left_B(
                bezierLB, aniTime));

            seq_special.Join(image_bottle.DoBezier_Right_A(
                    bezierRA, aniTime));

        }
        // DOLocalMoveY tweens to an absolute end value, so the bottle rises to local y = height /
        // 2 and lands at 0 whatever y it started from. The scale to 1.2 is joined to the fall, so
        // the bottle grows as it lands.
        seq_special.Append(image_bottle.transform.DOLocalMoveY(height / 2, hopTime));

        seq_special.Append(image_bottle.transform.DOLocalMoveY(0, hopTime));

        seq_special.Join(image_bottle.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), hopTime));

        // This repeats the same four-step wobble eight times at the larger scale: 8 × 4 × 0.125 =
        // 4 s.
        for (int i = 0; i < 8; i++)
        {
            seq_special.Append(image_bottle.DoCorner_TL(
                 new Vector3(width / (width / -40), height / (height / 10)), aniTime));

            seq_special.Join(image_bottle.DoCorner_TR(new Vector3(width / (width / -40), 0, 0), aniTime));

            seq_special.Join(image_bottle.DoBezier_Top_A(
                       new Vector3(width / (width / 30), height / (height / -30), 0), aniTime));

            seq_special.Join(image_bottle.DoBezier_Top_B(
                   new Vector3(width / (width / -30), height / (height / -30), 0), aniTime));

            seq_special.Join(image_bottle.DoBezier_Left_B(
                  new Vector3(width / (width / -100), height / (height / -260), 0), aniTime));

            seq_special.Join(image_bottle.DoBezier_Right_A(
                 new Vector3(width / (width / -100), height / (height / -260), 0), aniTime));

            seq_special.Append(image_bottle.DoCorner_TL(cornerTL, aniTime));

            seq_special.Join(image_bottle.DoCorner_TR(cornerTR, aniTime));

            seq_special.Join(image_bottle.DoBezier_Top_A(
                       bezierTA, aniTime));
            seq_special.Join(image_bottle.DoBezier_Top_B(
                bezierTB, aniTime));

            seq_special.Join(image_bottle.DoBezier_Left_B(
                bezierLB, aniTime));

            seq_special.Join(image_bottle.DoBezier_Right_A(
                    bezierRA, aniTime));

            seq_special.Append(image_bottle.DoCorner_TL(
                new Vector3(0, height / (height / 16)), aniTime));

            seq_special.Join(image_bottle.DoBezier_Top_A(
                       new Vector3(width / (width / 70), height / (height / -40), 0), aniTime));
            seq_special.Join(image_bottle.DoBezier_Top_B(
                new Vector3(width / (width / -10), height / (height / -10), 0), aniTime));

            seq_special.Join(image_bottle.DoBezier_Left_B(
                  new Vector3(width / (width / 140), height / (height / -235), 0), aniTime));

            seq_special.Join(image_bottle.DoBezier_Right_A(
                 new Vector3(width / (width / 140), height / (height / -200), 0), aniTime));
            seq_special.Append(image_bottle.DoCorner_TL(cornerTL, aniTime));

            seq_special.Join(image_bottle.DoBezier_Top_A(
                       bezierTA, aniTime));
            seq_special.Join(image_bottle.DoBezier_Top_B(
                bezierTB, aniTime));

            seq_special.Join(image_bottle.DoBezier_Left_B(
                bezierLB, aniTime));

            seq_special.Join(image_bottle.DoBezier_Right_A(
                    bezierRA, aniTime));
        }

        // These are four quick hops, two per pass. Each rise and fall uses aniTime instead of
        // hopTime, so a hop takes 0.25 s instead of 0.5 s.
        for (int i = 0; i < 2; i++)
        {
            seq_special.Append(image_bottle.transform.DOLocalMoveY(height / 2, aniTime));

            seq_special.Append(image_bottle.transform.DOLocalMoveY(0, aniTime));

            seq_special.Append(image_bottle.transform.DOLocalMoveY(height / 2, aniTime));

            seq_special.Append(image_bottle.transform.DOLocalMoveY(0, aniTime));
        }

        // The scale returns to 1 during the rise, so the bottle is back at normal size before the
        // next wobble.
        seq_special.Append(image_bottle.transform.DOLocalMoveY(height / 2, hopTime));

        seq_special.Join(image_bottle.transform.DOScale(Vector3.one, hopTime));

        seq_special.Append(image_bottle.transform.DOLocalMoveY(0, hopTime));

        // The wobble repeats six times, except that the first step pushes the top-left corner to x
        // = -60 and the top-right corner to x = -50 instead of both to -40.
        for (int i = 0; i < 6; i++)
        {
            seq_special.Append(image_bottle.DoCorner_TL(
                 new Vector3(width / (width / -60), height / (height / 10)), aniTime));

            seq_special.Join(image_bottle.DoCorner_TR(new Vector3(width / (width / -50), 0, 0), aniTime));

            seq_special.Join(image_bottle.DoBezier_Top_A(
                       new Vector3(width / (width / 30), height / (height / -30), 0), aniTime));

            seq_special.Join(image_bottle.DoBezier_Top_B(
                   new Vector3(width / (width / -30), height / (height / -30), 0), aniTime));

            seq_special.Join(image_bottle.DoBezier_Left_B(
                  new Vector3(width / (width / -100), height / (height / -260), 0), aniTime));

            seq_special.Join(image_bottle.DoBezier_Right_A(
                 new Vector3(width / (width / -100), height / (height / -260), 0), aniTime));

            seq_special.Append(image_bottle.DoCorner_TL(cornerTL, aniTime));

            seq_special.Join(image_bottle.DoCorner_TR(cornerTR, aniTime));

            seq_special.Join(image_bottle.DoBezier_Top_A(
                       bezierTA, aniTime));
            seq_special.Join(image_bottle.DoBezier_Top_B(
                bezierTB, aniTime));

            seq_special.Join(image_bottle.DoBezier_Left_B(
                bezierLB, aniTime));

            seq_special.Join(image_bottle.DoBezier_Right_A(
                    bezierRA, aniTime));

            seq_special.Append(image_bottle.DoCorner_TL(
                new Vector3(0, height / (height / 16)), aniTime));

            seq_special.Join(image_bottle.DoBezier_Top_A(
                       new Vector3(width / (width / 70), height / (height / -40), 0), aniTime));
            seq_special.Join(image_bottle.DoBezier_Top_B(
                new Vector3(width / (width / -10), height / (height / -10), 0), aniTime));

            seq_special.Join(image_bottle.DoBezier_Left_B(
                  new Vector3(width / (width / 140), height / (height / -235), 0), aniTime));

            seq_special.Join(image_bottle.DoBezier_Right_A(
                 new Vector3(width / (width / 140), height / (height / -200), 0), aniTime));
            seq_special.Append(image_bottle.DoCorner_TL(cornerTL, aniTime));

            seq_special.Join(image_bottle.DoBezier_Top_A(
                       bezierTA, aniTime));
            seq_special.Join(image_bottle.DoBezier_Top_B(
                bezierTB, aniTime));

            seq_special.Join(image_bottle.DoBezier_Left_B(
                bezierLB, aniTime));

            seq_special.Join(image_bottle.DoBezier_Right_A(
                    bezierRA, aniTime));
        }

        // The scale already ended at 1 in the earlier hop, so this Join keeps it there and only
        // the rise and fall show.
        seq_special.Append(image_bottle.transform.DOLocalMoveY(height / 2, hopTime));

        seq_special.Join(image_bottle.transform.DOScale(Vector3.one, hopTime));

        seq_special.Append(image_bottle.transform.DOLocalMoveY(0, hopTime));
        // The field is cleared only when the sequence runs to its end. A sequence killed without
        // completing does not run this callback, so the field would still reference it.
        seq_special.OnComplete(delegate() { seq_special = null; });
    }
}
