/*
 * Plays a timed animation on the bottle image as a coroutine. It first calls HaohaiMotion with
 * variants 1 to 4 on a beat grid, then alternates two opposing warp poses four times, then
 * squashes, jumps up, falls back and lands. Timing comes from WaitForSeconds waits sized to match
 * the length of the DOTween sequence just started, so one sequence has run its course before the
 * next is built. Every warp tween reads and writes the handle and corner-offset properties of the
 * bottle's ImageWarp; targets are scaled by the shared Objwidth and Objheight fields, and return
 * values come from the bezierLA, bezierLB, bezierRA and bezierRB fields.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Fenderrio.ImageWarp;
using System.Collections;

public partial class DanceContrl : MonoBehaviour
{
    /// <summary>
    /// Must be started as a Unity coroutine. Summing every wait gives about 10.8 s of scaled time:
    /// 3.75 + 0.75 + 0.25 + 2.25 + 0.5 + 2.0 + 0.7 + 0.6. Stopping the coroutine halts only the
    /// remaining steps, because DOTween sequences that have already been created keep playing on
    /// their own.
    /// </summary>
    IEnumerator Anim_Special_2()
    {
        // Gaps in seconds between successive motion-1 calls. They sum to 3.75 s: 0.25 + 4×0.5 +
        // 0.25 + 0.25 + 2×0.5. The second loop reuses only the first five entries, 0.25 + 4×0.5 =
        // 2.25 s.
        float[] beatGaps = { 1f / 4f, 1f / 2f, 1f / 2f, 1f / 2f, 1f / 2f, 1f / 4f, 1f / 4f, 1f / 2f, 1f / 2f };

        // This call fires immediately, before any wait, so motion 1 runs ten times in all: once
        // here and once after each of the nine gaps.
        HaohaiMotion(1, image_bottle);

        // Each pass waits first and then calls, so the last motion-1 call lands 3.75 s after the
        // first.
        for (int i = 0; i < beatGaps.Length; i++)
        {
            yield return new WaitForSeconds(beatGaps[i]);
            HaohaiMotion(1, image_bottle);
        }
        // Motions 2, 3 and 2 follow on a fixed quarter-second grid that does not come from the
        // array.
        yield return new WaitForSeconds(1f / 4f);
        HaohaiMotion(2, image_bottle);

        yield return new WaitForSeconds(1f / 4f);
        HaohaiMotion(3, image_bottle);

        yield return new WaitForSeconds(1f / 4f);
        HaohaiMotion(2, image_bottle);

        // This extra quarter second stacks with beatGaps[0] in the first loop pass, so the first
        // motion-4 call comes 0.5 s after the last motion-2 call.
        yield return new WaitForSeconds(1f / 4f);
        // The bound of 5 must stay at or below beatGaps.Length (9), or the index goes out of
        // range.
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(beatGaps[i]);
            HaohaiMotion(4, image_bottle);
        }

        // Gives a 0.5 s pause after the last motion-4 call before the warp poses begin.
        yield return new WaitForSeconds(1f / 2f);
        // ResetAll is called on the bottle's ImageWarp before each pose sequence is built. From
        // the second pose on, this happens just as the previous 0.5 s sequence has run its full
        // length.
        image_bottle.GetComponent<ImageWarp>().ResetAll();
        // The sequence has two segments. The first Append and its five Joins drive both left and
        // both right Bezier handles and the top-left and top-right corner offsets to a pose over
        // 0.25 s. The second Append starts after that and returns the handles to the bezier fields
        // in 0.2 s and the corners to zero in 0.25 s, so it spans 0.25 s and the whole sequence
        // lasts 0.5 s.
        Sequence mySequence = DOTween.Sequence();
        // Targets scale with the image size. With Objwidth 280 and Objheight 240,
        // leftBezierHandleA goes to (-50, 100, 0) and cornerOffsetTL to about (311, -43, 0). Every
        // getter and setter looks up the ImageWarp through GetComponent on each call.
        mySequence
            .Append(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().leftBezierHandleA, x => image_bottle.GetComponent<ImageWarp>().leftBezierHandleA = x, new Vector3(-Objwidth / 5.6f, Objheight / 2.4f, 0), 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().leftBezierHandleB, x => image_bottle.GetComponent<ImageWarp>().leftBezierHandleB = x, new Vector3(-Objwidth / 1.4f, -Objheight / 4.62f, 0), 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().rightBezierHandleA, x => image_bottle.GetComponent<ImageWarp>().rightBezierHandleA = x, new Vector3(-Objwidth / 2.4f, -Objheight / 3.08f, 0), 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().rightBezierHandleB, x => image_bottle.GetComponent<ImageWarp>().rightBezierHandleB = x, new Vector3(-Objwidth / 4.2f, Objheight / 2.7f, 0), 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().cornerOffsetTL, x => image_bottle.GetComponent<ImageWarp>().cornerOffsetTL = x, new Vector3(Objwidth / 0.9f, -Objheight / 5.6f, 0), 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().cornerOffsetTR, x => image_bottle.GetComponent<ImageWarp>().cornerOffsetTR = x, new Vector3(Objwidth / 1.4f, -Objheight / 3.5f, 0), 0.25f))
            .Append(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().leftBezierHandleA, x => image_bottle.GetComponent<ImageWarp>().leftBezierHandleA = x, bezierLA, 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().leftBezierHandleB, x => image_bottle.GetComponent<ImageWarp>().leftBezierHandleB = x, bezierLB, 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().rightBezierHandleA, x => image_bottle.GetComponent<ImageWarp>().rightBezierHandleA = x, bezierRA, 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().rightBezierHandleB, x => image_bottle.GetComponent<ImageWarp>().rightBezierHandleB = x, bezierRB, 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().cornerOffsetTL, x => image_bottle.GetComponent<ImageWarp>().cornerOffsetTL = x, Vector3.zero, 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().cornerOffsetTR, x => image_bottle.GetComponent<ImageWarp>().cornerOffsetTR = x, Vector3.zero, 0.25f));

        // This 0.5 s wait equals the sequence length, so the next ResetAll runs only as those
        // tweens finish. A shorter wait would let a new sequence write the same ImageWarp
        // properties while the old one is still writing them.
        yield return new WaitForSeconds(1f / 2f);
        image_bottle.GetComponent<ImageWarp>().ResetAll();

        // Mirror pose: the handle targets now lean to positive x and the corner offsets to
        // negative x, opposite to the first pose. The sequence keeps the same two-segment, 0.5 s
        // shape, ending on the bezier fields and zero corners.
        mySequence = DOTween.Sequence();
        mySequence
            .Append(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().leftBezierHandleA, x => image_bottle.GetComponent<ImageWarp>().leftBezierHandleA = x, new Vector3(Objwidth / 2.6f, Objheight / 2.7f, 0), 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().leftBezierHandleB, x => image_bottle.GetComponent<ImageWarp>().leftBezierHandleB = x, new Vector3(Objwidth / 5.9f, -Objheight / 2.7f, 0), 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().rightBezierHandleA, x => image_bottle.GetComponent<ImageWarp>().rightBezierHandleA = x, new Vector3(Objwidth / 2.1f, -Objheight / 3.08f, 0), 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().rightBezierHandleB, x => image_bottle.GetComponent<ImageWarp>().rightBezierHandleB = x, new Vector3(Objwidth / 3.36f, Objheight / 3.08f, 0), 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().cornerOffsetTL, x => image_bottle.GetComponent<ImageWarp>().cornerOffsetTL = x, new Vector3(-Objwidth / 2.1f, -Objheight / 3.1f, 0), 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().cornerOffsetTR, x => image_bottle.GetComponent<ImageWarp>().cornerOffsetTR = x, new Vector3(-Objwidth / 1.4f, -Objheight / 4.62f, 0), 0.25f))
            .Append(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().leftBezierHandleA, x => image_bottle.GetComponent<ImageWarp>().leftBezierHandleA = x, bezierLA, 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().leftBezierHandleB, x => image_bottle.GetComponent<ImageWarp>().leftBezierHandleB = x, bezierLB, 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().rightBezierHandleA, x => image_bottle.GetComponent<ImageWarp>().rightBezierHandleA = x, bezierRA, 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().rightBezierHandleB, x => image_bottle.GetComponent<ImageWarp>().rightBezierHandleB = x, bezierRB, 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().cornerOffsetTL, x => image_bottle.GetComponent<ImageWarp>().cornerOffsetTL = x, Vector3.zero, 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().cornerOffsetTR, x => image_bottle.GetComponent<ImageWarp>().cornerOffsetTR = x, Vector3.zero, 0.25f));

        // The third pose repeats the first pose's targets exactly, and the fourth repeats the
        // second. Together they make four alternating poses, each held for its 0.5 s wait, 2 s in
        // all.
        yield return new WaitForSeconds(1f / 2f);
        image_bottle.GetComponent<ImageWarp>().ResetAll();
        mySequence = DOTween.Sequence();
        mySequence
            .Append(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().leftBezierHandleA, x => image_bottle.GetComponent<ImageWarp>().leftBezierHandleA = x, new Vector3(-Objwidth / 5.6f, Objheight / 2.4f, 0), 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().leftBezierHandleB, x => image_bottle.GetComponent<ImageWarp>().leftBezierHandleB = x, new Vector3(-Objwidth / 1.4f, -Objheight / 4.62f, 0), 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().rightBezierHandleA, x => image_bottle.GetComponent<ImageWarp>().rightBezierHandleA = x, new Vector3(-Objwidth / 2.4f, -Objheight / 3.08f, 0), 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().rightBezierHandleB, x => image_bottle.GetComponent<ImageWarp>().rightBezierHandleB = x, new Vector3(-Objwidth / 4.2f, Objheight / 2.7f, 0), 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().cornerOffsetTL, x => image_bottle.GetComponent<ImageWarp>().cornerOffsetTL = x, new Vector3(Objwidth / 0.9f, -Objheight / 5.6f, 0), 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().cornerOffsetTR, x => image_bottle.GetComponent<ImageWarp>().cornerOffsetTR = x, new Vector3(Objwidth / 1.4f, -Objheight / 3.5f, 0), 0.25f))
            .Append(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().leftBezierHandleA, x => image_bottle.GetComponent<ImageWarp>().leftBezierHandleA = x, bezierLA, 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().leftBezierHandleB, x => image_bottle.GetComponent<ImageWarp>().leftBezierHandleB = x, bezierLB, 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().rightBezierHandleA, x => image_bottle.GetComponent<ImageWarp>().rightBezierHandleA = x, bezierRA, 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().rightBezierHandleB, x => image_bottle.GetComponent<ImageWarp>().rightBezierHandleB = x, bezierRB, 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().cornerOffsetTL, x => image_bottle.GetComponent<ImageWarp>().cornerOffsetTL = x, Vector3.zero, 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().cornerOffsetTR, x => image_bottle.GetComponent<ImageWarp>().cornerOffsetTR = x, Vector3.zero, 0.25f));

        yield return new WaitForSeconds(1f / 2f);
        image_bottle.GetComponent<ImageWarp>().ResetAll();

        mySequence = DOTween.Sequence();
        mySequence
            .Append(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().leftBezierHandleA, x => image_bottle.GetComponent<ImageWarp>().leftBezierHandleA = x, new Vector3(Objwidth / 2.6f, Objheight / 2.7f, 0), 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().leftBezierHandleB, x => image_bottle.GetComponent<ImageWarp>().leftBezierHandleB = x, new Vector3(Objwidth / 5.9f, -Objheight / 2.7f, 0), 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().rightBezierHandleA, x => image_bottle.GetComponent<ImageWarp>().rightBezierHandleA = x, new Vector3(Objwidth / 2.1f, -Objheight / 3.08f, 0), 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().rightBezierHandleB, x => image_bottle.GetComponent<ImageWarp>().rightBezierHandleB = x, new Vector3(Objwidth / 3.36f, Objheight / 3.08f, 0), 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().cornerOffsetTL, x => image_bottle.GetComponent<ImageWarp>().cornerOffsetTL = x, new Vector3(-Objwidth / 2.1f, -Objheight / 3.1f, 0), 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().cornerOffsetTR, x => image_bottle.GetComponent<ImageWarp>().cornerOffsetTR = x, new Vector3(-Objwidth / 1.4f, -Objheight / 4.62f, 0), 0.25f))
            .Append(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().leftBezierHandleA, x => image_bottle.GetComponent<ImageWarp>().leftBezierHandleA = x, bezierLA, 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().leftBezierHandleB, x => image_bottle.GetComponent<ImageWarp>().leftBezierHandleB = x, bezierLB, 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().rightBezierHandleA, x => image_bottle.GetComponent<ImageWarp>().rightBezierHandleA = x, bezierRA, 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().rightBezierHandleB, x => image_bottle.GetComponent<ImageWarp>().rightBezierHandleB = x, bezierRB, 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().cornerOffsetTL, x => image_bottle.GetComponent<ImageWarp>().cornerOffsetTL = x, Vector3.zero, 0.25f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().cornerOffsetTR, x => image_bottle.GetComponent<ImageWarp>().cornerOffsetTR = x, Vector3.zero, 0.25f));

        // Waits out the fourth pose. No ResetAll comes before the jump sequence, which is built
        // straight after this wait.
        yield return new WaitForSeconds(1f / 2f);
        mySequence = DOTween.Sequence();

        // Jump: the first segment is a 0.2 s squash to scale (1.2, 0.9, 0), joined with handle
        // tweens whose x is zero, so only vertical offsets remain. The second segment is a 0.5 s
        // rise to local y 633, joined with a 0.1 s scale back to one. The whole jump takes 0.7 s.
        mySequence
            .Append(image_bottle.transform.DOScale(new Vector3(1.2f, 0.9f, 0), 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().leftBezierHandleA, x => image_bottle.GetComponent<ImageWarp>().leftBezierHandleA = x, new Vector3(0, Objheight / 2.7f, 0), 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().leftBezierHandleB, x => image_bottle.GetComponent<ImageWarp>().leftBezierHandleB = x, new Vector3(0, -Objheight / 2.7f, 0), 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().rightBezierHandleA, x => image_bottle.GetComponent<ImageWarp>().rightBezierHandleA = x, new Vector3(0, -Objheight / 3.08f, 0), 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().rightBezierHandleB, x => image_bottle.GetComponent<ImageWarp>().rightBezierHandleB = x, new Vector3(0, Objheight / 3.08f, 0), 0.2f))
            .Append(image_bottle.transform.DOLocalMoveY(633, 0.5f))
            .Join(image_bottle.transform.DOScale(Vector3.one, 0.1f));

        // Like the call at the exit, this runs in the frame the jump sequence is built, before
        // that sequence's tweens have been updated.
        image_bottle.GetComponent<ImageWarp>().ResetAll();
        // The exit is started once the 0.7 s jump sequence has ended.
        yield return new WaitForSeconds(0.7f);
        // Exit: a 0.3 s fall from y 633 back to local y 0, then the same 0.2 s squash and flat-x
        // handle targets used for the jump, then a separate 0.1 s Append back to unit scale. That
        // adds up to 0.3 + 0.2 + 0.1 = 0.6 s.
        Sequence mySequenceExit = DOTween.Sequence();
        mySequenceExit.Append(image_bottle.transform.DOLocalMoveY(0, 0.3f))
                  .Append(image_bottle.transform.DOScale(new Vector3(1.2f, 0.9f, 0), 0.2f))
                  .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().leftBezierHandleA, x => image_bottle.GetComponent<ImageWarp>().leftBezierHandleA = x, new Vector3(0, Objheight / 2.7f, 0), 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().leftBezierHandleB, x => image_bottle.GetComponent<ImageWarp>().leftBezierHandleB = x, new Vector3(0, -Objheight / 2.7f, 0), 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().rightBezierHandleA, x => image_bottle.GetComponent<ImageWarp>().rightBezierHandleA = x, new Vector3(0, -Objheight / 3.08f, 0), 0.2f))
            .Join(DOTween.To(() => image_bottle.GetComponent<ImageWarp>().rightBezierHandleB, x => image_bottle.GetComponent<ImageWarp>().rightBezierHandleB = x, new Vector3(0, Objheight / 3.08f, 0), 0.2f))

        .Append(image_bottle.transform.DOScale(Vector3.one, 0.1f));
        // This runs on the same frame the exit sequence is built, so the fall starts unbent; the
        // squash of the landing is undone once the 0.6 s landing has finished.
        image_bottle.GetComponent<ImageWarp>().ResetAll();
        // This wait equals the exit length, so the final ResetAll and the end of the coroutine
        // come just as the landing's scale tween completes.
        yield return new WaitForSeconds(0.6f);
        image_bottle.GetComponent<ImageWarp>().ResetAll();
    }

}
