/*
 * Plays short warp animations on an ImageWarp image, chosen by an integer move code. HaohaiMotion
 * enables bezier edges, resets the warp, and builds one DOTween sequence. Moves 1 and 4 flick a
 * bottom corner up and back, and moves 2 and 3 bend all four edge handles and then return them.
 * Target sizes scale with the class fields Objwidth and Objheight, and the handles return to the
 * class fields bezierLA, bezierLB, bezierRA and bezierRB.
 */
using DG.Tweening;
using Fenderrio.ImageWarp;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class DanceContrl : MonoBehaviour
{
    /// <summary>
    /// The move code picks the motion, and any value other than 1 to 4 leaves an empty sequence
    /// after the reset.
    /// </summary>
    private void HaohaiMotion(int move,ImageWarp obj)
    {
        obj.GetComponent<ImageWarp>().bezierEdges = true;
        // Reset runs before any tween is added, so each call starts the handles and corners from
        // the reset state rather than from an earlier motion.
        obj.GetComponent<ImageWarp>().ResetAll();

        // Append queues a tween after everything before it, and Join runs a tween alongside the
        // last appended one, which is how each case times its steps.
        var seq = DOTween.Sequence();
        switch (move)
        {
            // Bottom-right corner rises by Objheight/11.5 over 0.1s and then drops back to zero
            // over 0.1s, 0.2s in all; with Objheight 230 the peak offset is 20.
            case 1:
                seq.Append(DOTween.To(() => obj.GetComponent<ImageWarp>().cornerOffsetBR, x => obj.GetComponent<ImageWarp>().cornerOffsetBR = x,
                new Vector3(0, Objheight / 11.5f,0), 0.1f));
                seq.Append(DOTween.To(() => obj.GetComponent<ImageWarp>().cornerOffsetBR, x => obj.GetComponent<ImageWarp>().cornerOffsetBR = x,
                new Vector3(0,0, 0), 0.1f));
                break;
            case 2:
                    // Left handle A moves to (-Objwidth/5.6, Objheight/2.4) while the three Joins
                    // below move the other handles over the same 0.2s; with Objwidth 560 the x is
                    // -100.
                    seq.Append(DOTween.To(() => obj.GetComponent<ImageWarp>().leftBezierHandleA, x => obj.GetComponent<ImageWarp>().leftBezierHandleA = x,
                   new Vector3(-Objwidth/5.6f,Objheight/2.4f, 0), 0.2f));
                    seq.Join(DOTween.To(() => obj.GetComponent<ImageWarp>().leftBezierHandleB, x => obj.GetComponent<ImageWarp>().leftBezierHandleB = x,
                   new Vector3(-Objwidth/1.4f, -Objheight/4.6f, 0), 0.2f));
                    seq.Join(DOTween.To(() => obj.GetComponent<ImageWarp>().rightBezierHandleA, x => obj.GetComponent<ImageWarp>().rightBezierHandleA = x,
                                       new Vector3(-Objwidth/2.4f, -Objheight/3.08f, 0), 0.2f));
                    seq.Join(DOTween.To(() => obj.GetComponent<ImageWarp>().rightBezierHandleB, x => obj.GetComponent<ImageWarp>().rightBezierHandleB = x,
                                        new Vector3(-Objwidth/4.2f, Objheight/2.7f, 0), 0.2f));

                    // Second phase starts after the first 0.2s and brings all four handles back to
                    // the stored bezier fields together, 0.4s in all.
                    seq.Append(DOTween.To(() => obj.GetComponent<ImageWarp>().leftBezierHandleA, x => obj.GetComponent<ImageWarp>().leftBezierHandleA = x,
                    bezierLA, 0.2f));
                    seq.Join(DOTween.To(() => obj.GetComponent<ImageWarp>().leftBezierHandleB, x => obj.GetComponent<ImageWarp>().leftBezierHandleB = x,
                    bezierLB, 0.2f));
                    seq.Join(DOTween.To(() => obj.GetComponent<ImageWarp>().rightBezierHandleA, x => obj.GetComponent<ImageWarp>().rightBezierHandleA = x,
                    bezierRA, 0.2f));
                    seq.Join(DOTween.To(() => obj.GetComponent<ImageWarp>().rightBezierHandleB, x => obj.GetComponent<ImageWarp>().rightBezierHandleB = x,
                    bezierRB, 0.2f));
                break;
            case 3:
                // Same two-phase shape as move 2, but most x targets are positive, so the edges
                // bend the other way.
                seq.Append(DOTween.To(() => obj.GetComponent<ImageWarp>().leftBezierHandleA, x => obj.GetComponent<ImageWarp>().leftBezierHandleA = x,
                new Vector3(Objwidth/2.6f, Objheight/2.7f, 0), 0.2f));
                seq.Join(DOTween.To(() => obj.GetComponent<ImageWarp>().leftBezierHandleB, x => obj.GetComponent<ImageWarp>().leftBezierHandleB = x,
               new Vector3(Objwidth/5, -Objheight/2.7f, 0), 0.2f));
                seq.Join(DOTween.To(() => obj.GetComponent<ImageWarp>().rightBezierHandleA, x => obj.GetComponent<ImageWarp>().rightBezierHandleA = x,
                                   new Vector3(Objwidth/2.1f, -Objheight/3.08f, 0), 0.2f));
                seq.Join(DOTween.To(() => obj.GetComponent<ImageWarp>().rightBezierHandleB, x => obj.GetComponent<ImageWarp>().rightBezierHandleB = x,
                                    new Vector3(Objwidth/3.36f, Objheight/3.08f, 0), 0.2f));

                seq.Append(DOTween.To(() => obj.GetComponent<ImageWarp>().leftBezierHandleA, x => obj.GetComponent<ImageWarp>().leftBezierHandleA = x,
                bezierLA, 0.2f));
                seq.Join(DOTween.To(() => obj.GetComponent<ImageWarp>().leftBezierHandleB, x => obj.GetComponent<ImageWarp>().leftBezierHandleB = x,
                bezierLB, 0.2f));
                seq.Join(DOTween.To(() => obj.GetComponent<ImageWarp>().rightBezierHandleA, x => obj.GetComponent<ImageWarp>().rightBezierHandleA = x,
                bezierRA, 0.2f));
                seq.Join(DOTween.To(() => obj.GetComponent<ImageWarp>().rightBezierHandleB, x => obj.GetComponent<ImageWarp>().rightBezierHandleB = x,
                bezierRB, 0.2f));
                break;
            // Mirrors move 1 on the bottom-left corner, with the same height ratio and timings.
            case 4:
                seq.Append(DOTween.To(() => obj.GetComponent<ImageWarp>().cornerOffsetBL, x => obj.GetComponent<ImageWarp>().cornerOffsetBL = x,
                new Vector3(0, Objheight / 11.5f, 0), 0.1f));
                seq.Append(DOTween.To(() => obj.GetComponent<ImageWarp>().cornerOffsetBL, x => obj.GetComponent<ImageWarp>().cornerOffsetBL = x,
                new Vector3(0,0, 0), 0.1f));
                break;
            default:
                break;
        }
    }

}
