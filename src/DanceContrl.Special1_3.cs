/*
 * Builds one long DOTween sequence that deforms the bottle image and makes it hop, then stores it
 * in seq_special. Corner offsets, the twelve Bezier handles and the local Y position are each
 * pushed to a target and then tweened back to the rest values captured at the start. Append places
 * a step after everything already queued. Join starts a tween together with the step before it, so
 * each group of corner and handle moves plays at once. Offsets scale with the bottle's size, and
 * the field is cleared when the whole sequence completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class DanceContrl : MonoBehaviour
{
    /// <summary>
    /// Only builds the timeline and returns at once. Adding up the Append durations gives 1.5 + 13
    /// × 1.55 + 1.7 + 1.7 = 25.05 seconds of tweens after the 0.05 start delay.
    /// </summary>
    private void Anim_Special_1_3()
	{
		// Width and height are read once here, so later size changes do not rescale the offsets.
		// Most offsets have the form width / (refWidth / k), which equals width * k / 168. For
		// example, at width 336 and k = -120 that is -240, and at width 168 it is exactly k. The
		// height terms scale the same way: height * k / 462.
		float width = image_bottle.GetComponent<RectTransform>().rect.width;
		float height = image_bottle.GetComponent<RectTransform>().rect.height;
		// Reference size at which each offset equals its literal k: at width 168 and height 462,
		// width / (refWidth / k) and height / (refHeight / k) both give k.
		float refWidth = 168f;
		float refHeight = 462f;
		// Rest values are captured before any tween is built. Every excursion below is undone by
		// tweening back to these copies, so later edits to the image_bottle fields do not change
		// where the shape returns.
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
		// rate is 1, so each "* rate" leaves its value unchanged, including where a whole vector
		// is scaled by it a second time.
		float rate = 1f;
		// Join places a tween at the start time of the previous Append, so each Append-plus-Joins
		// group lasts as long as its longest member. Here all members of a group share one
		// duration.
		seq_special = DOTween.Sequence();
		// Delays the first step by 0.05 seconds. It does not add gaps between steps.
		seq_special.SetDelay(0.05f);
		// Step length for the bottom-corner bounces and for one of the handle loops. halfStepTime
		// below is exactly half of this value: 0.19375 / 2 = 0.096875.
		float stepTime = 0.19375f;
		// Bottom-right corner bounce: it rises to height / 5.7 and returns, four times at 0.1875
		// each, 1.5 seconds in all. At height 462 the lift is about 81.05. This loop uses 0.1875,
		// not stepTime.
		for (int i = 0; i < 4; i++)
		{
			seq_special.Append(image_bottle.DoCorner_BR(new Vector3(0f, height / 5.7f, 0f), 0.1875f));
			seq_special.Append(image_bottle.DoCorner_BR(cornerOffsetBR, 0.1875f));
		}
		// Each loop below that uses this value has four Appends per pass, so four passes take 16 ×
		// 0.096875 = 1.55 seconds.
		float halfStepTime = 0.096875f;
		for (int i = 0; i < 4; i++)
		{
			// The top-right corner pulls in and down to (-15, -70) at the reference size, while
			// all four side handles swing to x = -120. At width 336 the corner target x is -30.
			seq_special.Append(image_bottle.DoCorner_TR(new Vector3(width / (refWidth / -15f) * rate, height / (refHeight / -70f) * rate, 0f), halfStepTime));
			// The y part is read from image_bottle while the sequence is being built, not during
			// playback, so these handles keep the y they had when this line ran.
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector3(width / (refWidth / -120f) * rate, image_bottle.leftBezierHandleA.y, 0f) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(width / (refWidth / -120f) * rate, image_bottle.leftBezierHandleB.y, 0f) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(width / (refWidth / -120f) * rate, image_bottle.rightBezierHandleA.y, 0f) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector3(width / (refWidth / -120f) * rate, image_bottle.rightBezierHandleB.y, 0f) * rate, halfStepTime));
			// Undoes the previous group: the corner and the four side handles tween back to their
			// captured rest values over the same halfStepTime.
			seq_special.Append(image_bottle.DoCorner_TR(cornerOffsetTR, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, halfStepTime));
			// The top-left corner moves up by 70/462 of the height.
			seq_special.Append(image_bottle.DoCorner_TL(new Vector3(0f, height / (refHeight / 70f) * rate, 0f), halfStepTime));
			// Runs with the top-left lift, so both top corners rise, left by 70 and right by 15
			// units at height 462, while the side handles swing the other way to x = +100.
			seq_special.Join(image_bottle.DoCorner_TR(new Vector3(0f, height / (refHeight / 15f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector3(width / (refWidth / 100f) * rate, image_bottle.leftBezierHandleA.y, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(width / (refWidth / 100f) * rate, image_bottle.leftBezierHandleB.y, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(width / (refWidth / 100f) * rate, image_bottle.rightBezierHandleA.y, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector3(width / (refWidth / 100f) * rate, image_bottle.rightBezierHandleB.y, 0f), halfStepTime));
			// Both top corners return here, because both moved in the previous group.
			seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, halfStepTime));
			seq_special.Join(image_bottle.DoCorner_TR(cornerOffsetTR, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, halfStepTime));
		}
		// Mirrors the opening bounce on the bottom-left corner at stepTime: 8 × 0.19375 = 1.55
		// seconds.
		for (int i = 0; i < 4; i++)
		{
			seq_special.Append(image_bottle.DoCorner_BL(new Vector3(0f, height / 5.7f, 0f), stepTime));
			seq_special.Append(image_bottle.DoCorner_BL(cornerOffsetBL, stepTime));
		}
		// Repeats the top-corner and side-handle loop above with identical targets and timing.
		for (int i = 0; i < 4; i++)
		{
			seq_special.Append(image_bottle.DoCorner_TR(new Vector3(width / (refWidth / -15f) * rate, height / (refHeight / -70f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector3(width / (refWidth / -120f) * rate, image_bottle.leftBezierHandleA.y, 0f) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(width / (refWidth / -120f) * rate, image_bottle.leftBezierHandleB.y, 0f) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(width / (refWidth / -120f) * rate, image_bottle.rightBezierHandleA.y, 0f) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector3(width / (refWidth / -120f) * rate, image_bottle.rightBezierHandleB.y, 0f) * rate, halfStepTime));
			seq_special.Append(image_bottle.DoCorner_TR(cornerOffsetTR, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, halfStepTime));
			seq_special.Append(image_bottle.DoCorner_TL(new Vector3(0f, height / (refHeight / 70f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoCorner_TR(new Vector3(0f, height / (refHeight / 15f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector3(width / (refWidth / 100f) * rate, image_bottle.leftBezierHandleA.y, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(width / (refWidth / 100f) * rate, image_bottle.leftBezierHandleB.y, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(width / (refWidth / 100f) * rate, image_bottle.rightBezierHandleA.y, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector3(width / (refWidth / 100f) * rate, image_bottle.rightBezierHandleB.y, 0f), halfStepTime));
			seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, halfStepTime));
			seq_special.Join(image_bottle.DoCorner_TR(cornerOffsetTR, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, halfStepTime));
		}
		// Each hop tweens local Y to the absolute value height / 2 and then to 0, e.g. 231 and 0
		// at height 462. The bottle therefore ends at local Y 0 whatever Y it started from. Two
		// hops take 4 × 0.3875 = 1.55 seconds.
		float hopTime = 0.3875f;
		for (int i = 0; i < 2; i++)
		{
			seq_special.Append(image_bottle.transform.DOLocalMoveY(height / 2f * rate, hopTime));
			seq_special.Append(image_bottle.transform.DOLocalMoveY(0f, hopTime));
		}
		// Top-corner dip: the top-left corner drops by 30/462 of the height while the side handles
		// spread with mixed signs. The top-right corner then does the same with the handle signs
		// changed. Vector2 arguments convert to Vector3 with z = 0.
		for (int i = 0; i < 4; i++)
		{
			seq_special.Append(image_bottle.DoCorner_TL(new Vector2(0f, height / (refHeight / -30f)), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector2(width / (refWidth / -120f) * rate, image_bottle.leftBezierHandleA.y) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector2(width / (refWidth / 120f) * rate, image_bottle.leftBezierHandleB.y) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector2(width / (refWidth / 175f) * rate, image_bottle.rightBezierHandleA.y) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector2(width / (refWidth / -175f) * rate, image_bottle.rightBezierHandleB.y) * rate, halfStepTime));
			seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, halfStepTime));
			// The second half of the dip moves the top-right corner instead. Here Left_A goes to
			// +100 and Left_B to -200, the opposite signs of the first half.
			seq_special.Append(image_bottle.DoCorner_TR(new Vector2(0f, height / (refHeight / -30f)), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector2(width / (refWidth / 100f) * rate, image_bottle.leftBezierHandleA.y) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector2(width / (refWidth / -200f) * rate, image_bottle.leftBezierHandleB.y) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector2(width / (refWidth / -175f) * rate, image_bottle.rightBezierHandleA.y) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector2(width / (refWidth / 70f) * rate, image_bottle.rightBezierHandleB.y) * rate, halfStepTime));
			seq_special.Append(image_bottle.DoCorner_TR(cornerOffsetTR, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, halfStepTime));
		}
		// Top-handle bend: Top_A and Top_B move in x (+60 and -50) and both rise 30. Left_A and
		// Right_B get y +230, while Left_B and Right_A get y -90, all with x = 0. Eight passes of
		// two steps take 1.55 seconds.
		for (int i = 0; i < 8; i++)
		{
			seq_special.Append(image_bottle.DoBezier_Top_A(new Vector3(width / (refWidth / 60f) * rate, height / (refHeight / 30f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Top_B(new Vector3(width / (refWidth / -50f) * rate, height / (refHeight / 30f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector3(0f, height / (refHeight / 230f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(0f, height / (refHeight / -90f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(0f, height / (refHeight / -90f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector3(0f, height / (refHeight / 230f) * rate, 0f), halfStepTime));
			seq_special.Append(image_bottle.DoBezier_Top_A(topBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Top_B(topBezierHandleB, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, halfStepTime));
		}
		// Three faster hops: 6 × 0.28333333 ≈ 1.7 seconds, slightly longer in total than the two
		// 0.3875 hops.
		float quickHopTime = 0.28333333f;
		for (int i = 0; i < 3; i++)
		{
			seq_special.Append(image_bottle.transform.DOLocalMoveY(height / 2f * rate, quickHopTime));
			seq_special.Append(image_bottle.transform.DOLocalMoveY(0f, quickHopTime));
		}
		// Repeats the bottom-right bounce but at stepTime, so it takes 1.55 seconds instead of the
		// opening 1.5.
		for (int i = 0; i < 4; i++)
		{
			seq_special.Append(image_bottle.DoCorner_BR(new Vector3(0f, height / 5.7f, 0f), stepTime));
			seq_special.Append(image_bottle.DoCorner_BR(cornerOffsetBR, stepTime));
		}
		// A third copy of the top-corner and side-handle loop, unchanged.
		for (int i = 0; i < 4; i++)
		{
			seq_special.Append(image_bottle.DoCorner_TR(new Vector3(width / (refWidth / -15f) * rate, height / (refHeight / -70f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector3(width / (refWidth / -120f) * rate, image_bottle.leftBezierHandleA.y, 0f) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(width / (refWidth / -120f) * rate, image_bottle.leftBezierHandleB.y, 0f) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(width / (refWidth / -120f) * rate, image_bottle.rightBezierHandleA.y, 0f) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector3(width / (refWidth / -120f) * rate, image_bottle.rightBezierHandleB.y, 0f) * rate, halfStepTime));
			seq_special.Append(image_bottle.DoCorner_TR(cornerOffsetTR, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, halfStepTime));
			seq_special.Append(image_bottle.DoCorner_TL(new Vector3(0f, height / (refHeight / 70f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoCorner_TR(new Vector3(0f, height / (refHeight / 15f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector3(width / (refWidth / 100f) * rate, image_bottle.leftBezierHandleA.y, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(width / (refWidth / 100f) * rate, image_bottle.leftBezierHandleB.y, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(width / (refWidth / 100f) * rate, image_bottle.rightBezierHandleA.y, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector3(width / (refWidth / 100f) * rate, image_bottle.rightBezierHandleB.y, 0f), halfStepTime));
			seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, halfStepTime));
			seq_special.Join(image_bottle.DoCorner_TR(cornerOffsetTR, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, halfStepTime));
		}
		// The same pattern as the corner-dip loop after the first hops, except that the corner
		// offset here is derived from the width rather than the height.
		for (int i = 0; i < 4; i++)
		{
			seq_special.Append(image_bottle.DoCorner_TL(new Vector2(0f, width / (refWidth / -30f)), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector2(width / (refWidth / -120f) * rate, image_bottle.leftBezierHandleA.y) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector2(width / (refWidth / 120f) * rate, image_bottle.leftBezierHandleB.y) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector2(width / (refWidth / 175f) * rate, image_bottle.rightBezierHandleA.y) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector2(width / (refWidth / -175f) * rate, image_bottle.rightBezierHandleB.y) * rate, halfStepTime));
			seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, halfStepTime));
			seq_special.Append(image_bottle.DoCorner_TR(new Vector2(0f, width / (refWidth / -30f)), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector2(width / (refWidth / 100f) * rate, image_bottle.leftBezierHandleA.y) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector2(width / (refWidth / -200f) * rate, image_bottle.leftBezierHandleB.y) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector2(width / (refWidth / -175f) * rate, image_bottle.rightBezierHandleA.y) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector2(width / (refWidth / 70f) * rate, image_bottle.rightBezierHandleB.y) * rate, halfStepTime));
			seq_special.Append(image_bottle.DoCorner_TR(cornerOffsetTR, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, halfStepTime));
		}
		// Both top corners shift left by 40/168 of the width, the top handles sink 30, and only
		// Left_B and Right_A move. Left_A and Right_B are never touched in this loop and stay
		// wherever the last return put them.
		for (int i = 0; i < 4; i++)
		{
			// The two-argument Vector3 constructor sets z to 0. The whole vector is then scaled by
			// rate.
			seq_special.Append(image_bottle.DoCorner_TL(new Vector3(width / (refWidth / -40f) * rate, height / (refHeight / 10f)) * rate, halfStepTime));
			seq_special.Join(image_bottle.DoCorner_TR(new Vector3(width / (refWidth / -40f) * rate, 0f, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Top_A(new Vector3(width / (refWidth / 30f) * rate, height / (refHeight / -30f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Top_B(new Vector3(width / (refWidth / -30f) * rate, height / (refHeight / -30f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(width / (refWidth / -100f) * rate, height / (refHeight / -260f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(width / (refWidth / -100f) * rate, height / (refHeight / -260f) * rate, 0f), halfStepTime));
			seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, halfStepTime));
			seq_special.Join(image_bottle.DoCorner_TR(cornerOffsetTR, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Top_A(topBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Top_B(topBezierHandleB, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, halfStepTime));
			// Only the top-left corner rises here, by 16/462 of the height. The top-right corner
			// holds the rest value it was just returned to.
			seq_special.Append(image_bottle.DoCorner_TL(new Vector3(0f, height / (refHeight / 16f) * rate), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Top_A(new Vector3(width / (refWidth / 70f) * rate, height / (refHeight / -40f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Top_B(new Vector3(width / (refWidth / -10f) * rate, height / (refHeight / -10f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(width / (refWidth / 140f) * rate, height / (refHeight / -235f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(width / (refWidth / 140f) * rate, height / (refHeight / -200f) * rate, 0f), halfStepTime));
			seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Top_A(topBezierHandleA, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Top_B(topBezierHandleB, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, halfStepTime));
		}
		// This repeats the eight-loop top-handle bend above at the slower stepTime, twice as long per
		// step.
		for (int i = 0; i < 4; i++)
		{
			seq_special.Append(image_bottle.DoBezier_Top_A(new Vector3(width / (refWidth / 60f) * rate, height / (refHeight / 30f) * rate, 0f), stepTime));
			seq_special.Join(image_bottle.DoBezier_Top_B(new Vector3(width / (refWidth / -50f) * rate, height / (refHeight / 30f) * rate, 0f), stepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector3(0f, height / (refHeight / 230f) * rate, 0f), stepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(0f, height / (refHeight / -90f) * rate, 0f), stepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(0f, height / (refHeight / -90f) * rate, 0f), stepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector3(0f, height / (refHeight / 230f) * rate, 0f), stepTime));
			seq_special.Append(image_bottle.DoBezier_Top_A(topBezierHandleA, stepTime));
			seq_special.Join(image_bottle.DoBezier_Top_B(topBezierHandleB, stepTime));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, stepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, stepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, stepTime));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, stepTime));
		}
		// Repeats the bottom-left bounce, four times at stepTime for 1.55 seconds.
		for (int i = 0; i < 4; i++)
		{
			seq_special.Append(image_bottle.DoCorner_BL(new Vector3(0f, height / 5.7f, 0f), stepTime));
			seq_special.Append(image_bottle.DoCorner_BL(cornerOffsetBL, stepTime));
		}
		// Sway: in the first half the top-left corner goes left and down while the top-right
		// corner goes left. In the second half the signs flip, so the top-left corner goes right
		// and the top-right corner goes right and down. At width 168 the top-left x is -130, then
		// +130.
		for (int i = 0; i < 4; i++)
		{
			seq_special.Append(image_bottle.DoCorner_TL(new Vector3(width / (refWidth / -130f) * rate, height / (refHeight / -80f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoCorner_TR(new Vector3(width / (refWidth / -140f) * rate, 0f, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(width / (refWidth / 140f) * rate, height / (refHeight / -130f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(width / (refWidth / 140f) * rate, height / (refHeight / -60f) * rate, 0f), halfStepTime));
			seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, halfStepTime));
			seq_special.Join(image_bottle.DoCorner_TR(cornerOffsetTR, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, halfStepTime));
			seq_special.Append(image_bottle.DoCorner_TL(new Vector3(width / (refWidth / 130f) * rate, 0f, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoCorner_TR(new Vector3(width / (refWidth / 140f) * rate, height / (refHeight / -80f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(width / (refWidth / -140f) * rate, height / (refHeight / -100f) * rate, 0f), halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(width / (refWidth / -140f) * rate, height / (refHeight / -154f) * rate, 0f), halfStepTime));
			seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, halfStepTime));
			seq_special.Join(image_bottle.DoCorner_TR(cornerOffsetTR, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, halfStepTime));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, halfStepTime));
		}
		// Final hops at the slowest pace: 4 × 0.425 = 1.7 seconds.
		float slowHopTime = 0.425f;
		for (int i = 0; i < 2; i++)
		{
			seq_special.Append(image_bottle.transform.DOLocalMoveY(height / 2f * rate, slowHopTime));
			seq_special.Append(image_bottle.transform.DOLocalMoveY(0f, slowHopTime));
		}
		// Runs only when the whole sequence reaches its end, so seq_special stays set for the full
		// 25.1 seconds, delay included, and is cleared afterwards.
		seq_special.OnComplete(delegate
		{
			seq_special = null;
		});
	}
}
