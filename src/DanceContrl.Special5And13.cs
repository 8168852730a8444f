/*
 * Two bounce-and-warp animations for image_bottle, built with DOTween. Anim_Special_5 builds one
 * long sequence up front and stores it in seq_special. It moves and scales the transform and bends
 * the bottom corners and bezier handles away from their stored rest values (cornerBR, bezierRB,
 * cornerBL, bezierLA) and back. Anim_Special_13 is a coroutine that starts separate tweens on a
 * timer between waits, then ends with a squash sequence that puts the scale and warp back to a
 * fixed state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using Fenderrio.ImageWarp;

public partial class DanceContrl: MonoBehaviour
{
	/// <summary>
	/// Only queues tweens into seq_special and returns at once; playback starts after the 2.8 s
	/// delay and runs without further calls.
	/// </summary>
	public void Anim_Special_5(){
		// The warp targets scale with the rect width, so a wider image bends further; for example,
		// width 240 gives corner offsets of ±100 and handle offsets of about ±218.2.
		float width = image_bottle.GetComponent<RectTransform> ().rect.width;
		float height = image_bottle.GetComponent<RectTransform> ().rect.height;

		// Every step of the first loop lasts timeSlow, and most steps of the second loop last
		// timeFast, so the same motion speeds up after six rounds.
		float timeSlow = 0.23f;
		float timeFast = 0.15f;

		// The sequence is kept in the field rather than a local, so code outside this method can
		// reach it while it plays.
		seq_special = DOTween.Sequence ();
		seq_special.SetDelay (2.8f);
		// Each round appends seven steps; at 0.23 s each that is 1.61 s per round, or 9.66 s for
		// all six. Joined tweens run alongside the step they join, and the step lasts as long as
		// its longest tween.
		for (int i = 0; i < 6; i++) {
			seq_special.Append (image_bottle.transform.DOLocalMoveY (60f, timeSlow));
			seq_special.Append (image_bottle.transform.DOLocalMoveY (0f, timeSlow));
			seq_special.Join (image_bottle.transform.DOScale (new Vector3 (1f, 1f, 1f), timeSlow));

			// Pulls the bottom-right corner outward and swings its handle the other way, while the
			// left side is held at rest, so only the right bottom edge bends.
			seq_special.Append (DOTween.To (() => image_bottle.cornerOffsetBR, x => image_bottle.cornerOffsetBR = x, new Vector3 (width / 2.4f, 0f, 0), timeSlow));
			seq_special.Join (DOTween.To (() => image_bottle.rightBezierHandleB, x => image_bottle.rightBezierHandleB = x, new Vector3 (-width / 1.1f, bezierRB.y, 0f), timeSlow));
			seq_special.Join (DOTween.To (() => image_bottle.cornerOffsetBL, x => image_bottle.cornerOffsetBL = x, cornerBL, timeSlow));
			seq_special.Join (DOTween.To (() => image_bottle.leftBezierHandleA, x => image_bottle.leftBezierHandleA = x, bezierLA, timeSlow));

			// Rises again while all four warp values go back to rest, so the bend unwinds during
			// the hop.
			seq_special.Append (image_bottle.transform.DOLocalMoveY (60f, timeSlow));
			seq_special.Join (DOTween.To (() => image_bottle.cornerOffsetBR, x => image_bottle.cornerOffsetBR = x, cornerBR, timeSlow));
			seq_special.Join (DOTween.To (() => image_bottle.rightBezierHandleB, x => image_bottle.rightBezierHandleB = x, bezierRB, timeSlow));
			seq_special.Join (DOTween.To (() => image_bottle.cornerOffsetBL, x => image_bottle.cornerOffsetBL = x, cornerBL, timeSlow));
			seq_special.Join (DOTween.To (() => image_bottle.leftBezierHandleA, x => image_bottle.leftBezierHandleA = x, bezierLA, timeSlow));

			seq_special.Append (image_bottle.transform.DOLocalMoveY (0f, timeSlow));
			seq_special.Join (image_bottle.transform.DOScale (new Vector3 (1.2f, 1.2f, 1.2f), timeSlow));
			// Mirror of the right-side bend: the bottom-left corner goes to -width/2.4 and its
			// handle to +width/1.1, keeping the stored y of the handle.
			seq_special.Append (DOTween.To (() => image_bottle.cornerOffsetBL, x => image_bottle.cornerOffsetBL = x, new Vector3 (-width / 2.4f, 0f, 0), timeSlow));
			seq_special.Join (DOTween.To (() => image_bottle.leftBezierHandleA, x => image_bottle.leftBezierHandleA = x, new Vector3 (width / 1.1f, bezierLA.y, 0f), timeSlow));
			seq_special.Join (DOTween.To (() => image_bottle.cornerOffsetBR, x => image_bottle.cornerOffsetBR = x, cornerBR, timeSlow));
			seq_special.Join (DOTween.To (() => image_bottle.rightBezierHandleB, x => image_bottle.rightBezierHandleB = x, bezierRB, timeSlow));
			// Returns every warp value to rest at the end of the round, so the next round starts
			// from the same shape.
			seq_special.Append (DOTween.To (() => image_bottle.cornerOffsetBR, x => image_bottle.cornerOffsetBR = x, cornerBR, timeSlow));
			seq_special.Join (DOTween.To (() => image_bottle.rightBezierHandleB, x => image_bottle.rightBezierHandleB = x, bezierRB, timeSlow));
			seq_special.Join (DOTween.To (() => image_bottle.cornerOffsetBL, x => image_bottle.cornerOffsetBL = x, cornerBL, timeSlow));
			seq_special.Join (DOTween.To (() => image_bottle.leftBezierHandleA, x => image_bottle.leftBezierHandleA = x, bezierLA, timeSlow));
		}
		// Same pattern as the first loop, run nine times with the shorter duration.
		for (int i = 0; i < 9; i++) {
			seq_special.Append (image_bottle.transform.DOLocalMoveY (60f, timeFast));
			seq_special.Append (image_bottle.transform.DOLocalMoveY (0f, timeFast));
			seq_special.Join (image_bottle.transform.DOScale (new Vector3 (1f, 1f, 1f), timeFast));

			seq_special.Append (DOTween.To (() => image_bottle.cornerOffsetBR, x => image_bottle.cornerOffsetBR = x, new Vector3 (width / 2.4f, 0f, 0), timeFast));
			seq_special.Join (DOTween.To (() => image_bottle.rightBezierHandleB, x => image_bottle.rightBezierHandleB = x, new Vector3 (-width / 1.1f, bezierRB.y, 0f), timeFast));
			seq_special.Join (DOTween.To (() => image_bottle.cornerOffsetBL, x => image_bottle.cornerOffsetBL = x, cornerBL, timeFast));
			seq_special.Join (DOTween.To (() => image_bottle.leftBezierHandleA, x => image_bottle.leftBezierHandleA = x, bezierLA, timeFast));

			seq_special.Append (image_bottle.transform.DOLocalMoveY (60f, timeFast));
			seq_special.Join (DOTween.To (() => image_bottle.cornerOffsetBR, x => image_bottle.cornerOffsetBR = x, cornerBR, timeFast));
			seq_special.Join (DOTween.To (() => image_bottle.rightBezierHandleB, x => image_bottle.rightBezierHandleB = x, bezierRB, timeFast));
			seq_special.Join (DOTween.To (() => image_bottle.cornerOffsetBL, x => image_bottle.cornerOffsetBL = x, cornerBL, timeFast));
			seq_special.Join (DOTween.To (() => image_bottle.leftBezierHandleA, x => image_bottle.leftBezierHandleA = x, bezierLA, timeFast));

			seq_special.Append (image_bottle.transform.DOLocalMoveY (0f, timeSlow));
			seq_special.Join (image_bottle.transform.DOScale (new Vector3 (1.2f, 1.2f, 1.2f), timeFast));
			seq_special.Append (DOTween.To (() => image_bottle.cornerOffsetBL, x => image_bottle.cornerOffsetBL = x, new Vector3 (-width / 2.4f, 0f, 0), timeFast));
			seq_special.Join (DOTween.To (() => image_bottle.leftBezierHandleA, x => image_bottle.leftBezierHandleA = x, new Vector3 (width / 1.1f, bezierLA.y, 0f), timeFast));
			seq_special.Join (DOTween.To (() => image_bottle.cornerOffsetBR, x => image_bottle.cornerOffsetBR = x, cornerBR, timeFast));
			seq_special.Join (DOTween.To (() => image_bottle.rightBezierHandleB, x => image_bottle.rightBezierHandleB = x, bezierRB, timeFast));
			seq_special.Append (DOTween.To (() => image_bottle.cornerOffsetBR, x => image_bottle.cornerOffsetBR = x, cornerBR, timeFast));
			seq_special.Join (DOTween.To (() => image_bottle.rightBezierHandleB, x => image_bottle.rightBezierHandleB = x, bezierRB, timeFast));
			seq_special.Join (DOTween.To (() => image_bottle.cornerOffsetBL, x => image_bottle.cornerOffsetBL = x, cornerBL, timeFast));
			seq_special.Join (DOTween.To (() => image_bottle.leftBezierHandleA, x => image_bottle.leftBezierHandleA = x, bezierLA, timeFast));
		}
		// The field is cleared only when the sequence completes. While the sequence is pending or
		// playing, seq_special stays non-null.
		seq_special.OnComplete (delegate() {
			seq_special = null;
		});
	}

	/// <summary>
	/// Runs only when driven as a coroutine. Each WaitForSeconds spaces out the tween starts in
	/// real play time.
	/// </summary>
	public IEnumerator Anim_Special_13(){
		KaluliMotion (1, image_bottle);
		// Fourteen waits of 0.3 s take about 4.2 s. Each round starts another 4 s scale tween on
		// the same transform, so several of these overlap.
		for (int i = 0; i < 14; i++) {
			yield return new WaitForSeconds (0.3f);
			KaluliMotion (1, image_bottle);
			// These tweens are not kept. The last one starts at about 4.2 s and ends at about 8.2
			// s, before the final sequence begins.
			image_bottle.transform.DOScale (new Vector3(1.2f, 0.8f, 0.8f), 4f);
		}
		// These are kept for the final callback: the last one starts at about 8.2 s and would run
		// until about 12.2 s, past the end of the sequence.
		List<Tween> scaleTweens = new List<Tween> ();
		for (int i = 0; i < 8; i++) {
			yield return new WaitForSeconds (0.5f);
			KaluliMotion (2, image_bottle);
			scaleTweens.Add (image_bottle.transform.DOScale (new Vector3(0.7f, 0.7f, 0.7f), 4.0f));
		}

		yield return new WaitForSeconds (0.5f);
		image_bottle.transform.DOLocalMoveY (50f, 0.5f);
		// Clears the warp before the drop, so the squash below starts from an unbent image.
		image_bottle.GetComponent<ImageWarp> ().ResetAll ();

		yield return new WaitForSeconds (0.5f);
		// Starts at about 9.2 s (4.2 + 4 + 0.5 + 0.5), and its steps add up to 0.6 s.
		Sequence mySequence = DOTween.Sequence (); 

		mySequence.Append (image_bottle.transform.DOLocalMoveY (0f, 0.3f));

		// The squash flattens the scale and sets all four handles from the rect size; for a 240 by
		// 270 rect, left A is (-10, 100), left B is about (-7.3, -100), right A is about (7.3,
		// -90) and right B is about (13.3, 90).
		mySequence.Append (image_bottle.transform.DOScale (new Vector3 (1.2f, 0.6f, 0f), 0.2f));
		mySequence.Join (DOTween.To (() => image_bottle.GetComponent<ImageWarp> ().leftBezierHandleA, x => image_bottle.GetComponent<ImageWarp> ().leftBezierHandleA = x, new Vector3 (-image_bottle.GetComponent<RectTransform> ().rect.width / 24f, image_bottle.GetComponent<RectTransform> ().rect.height / 2.7f, 0f), 0.2f));
		mySequence.Join (DOTween.To (() => image_bottle.GetComponent<ImageWarp> ().leftBezierHandleB, x => image_bottle.GetComponent<ImageWarp> ().leftBezierHandleB = x, new Vector3 (-image_bottle.GetComponent<RectTransform> ().rect.width / 33f, -image_bottle.GetComponent<RectTransform> ().rect.height / 2.7f, 0f), 0.2f));
		mySequence.Join (DOTween.To (() => image_bottle.GetComponent<ImageWarp> ().rightBezierHandleA, x => image_bottle.GetComponent<ImageWarp> ().rightBezierHandleA = x, new Vector3 (+image_bottle.GetComponent<RectTransform> ().rect.width / 33f, -image_bottle.GetComponent<RectTransform> ().rect.height / 3f, 0f), 0.2f));
		mySequence.Join (DOTween.To (() => image_bottle.GetComponent<ImageWarp> ().rightBezierHandleB, x => image_bottle.GetComponent<ImageWarp> ().rightBezierHandleB = x, new Vector3 (+image_bottle.GetComponent<RectTransform> ().rect.width / 18f, +image_bottle.GetComponent<RectTransform> ().rect.height / 3f, 0f), 0.2f));

		// The final callback stops the slower loop's 4 s scale tweens that are still running, then
		// sets originalScale and resets the warp, so the end state does not depend on them.
		mySequence.Append (image_bottle.transform.DOScale (new Vector3 (0.7f, 0.7f, 0.7f),0.1f).OnComplete(() => {
			scaleTweens.ForEach (t => t.Kill ());
			image_bottle.transform.localScale = originalScale;
			image_bottle.GetComponent<ImageWarp>().ResetAll();
		}));
	}
}
