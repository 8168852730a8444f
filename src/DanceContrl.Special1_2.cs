/*
 * Builds one DOTween sequence that makes the bottle image dance by tweening its corner offsets,
 * Bezier handles, local Y position and scale in a fixed order. ResetAllData runs first, and the
 * resting offsets and handles are then copied into locals so that each push step can be followed
 * by a step that tweens back to them. Append starts a step after everything before it, and Join
 * starts a step together with the last appended one, so each group of joined lines plays as one
 * beat. The sequence is kept in the shared seq_special field, which is set back to null when it
 * completes.
 */
using UnityEngine;
using DG.Tweening;

public partial class DanceContrl : MonoBehaviour
{
	/// <summary>
	/// The timeline has 88 beats of 0.125 seconds plus four moves of 0.25 seconds, so it runs for
	/// 12 seconds in all.
	/// </summary>
	void Anim_Special_1_2()
	{
		ResetAllData();
		
		// The offsets below scale with the rect size, so the same motion works at any bottle size.
		// For example, with sizeY = 462 and refHeight = 462, sizeY / (refHeight / 70f) is 70.
		float sizeX = image_bottle.GetComponent<RectTransform>().rect.width;
		float sizeY = image_bottle.GetComponent<RectTransform>().rect.height;
		// refWidth and refHeight act only as reference divisors: sizeX / (refWidth / n) equals
		// n * sizeX / refWidth. For example, with sizeX = 168, sizeX / (refWidth / 120f) is
		// 120.
		float refWidth = 168f;
		float refHeight = 462f;

		// These are the resting values, read right after ResetAllData. Every push step below is
		// paired with a step back to them, so each pair ends on the shape it started from.
		Vector3 cof_tl = image_bottle.cornerOffsetTL;
		Vector3 cof_tr = image_bottle.cornerOffsetTR;
		Vector3 cof_br = image_bottle.cornerOffsetBR;
		Vector3 cof_bl = image_bottle.cornerOffsetBL;
		Vector3 topBezierHandleA = image_bottle.topBezierHandleA;
		Vector3 topBezierHandleB = image_bottle.topBezierHandleB;
		Vector3 leftBezierHandleA = image_bottle.leftBezierHandleA;
		Vector3 leftBezierHandleB = image_bottle.leftBezierHandleB;
		Vector3 rightBezierHandleA = image_bottle.rightBezierHandleA;
		Vector3 rightBezierHandleB = image_bottle.rightBezierHandleB;
		Vector3 bottomBezierHandleA = image_bottle.bottomBezierHandleA;
		Vector3 bottomBezierHandleB = image_bottle.bottomBezierHandleB;

		// time is one beat. time2 is used only for the four larger jumps that move the bottle and
		// change its scale.
		float time = 0.125f;
		float time2 = time * 2f;
		float rate = 1f;

		seq_special = DOTween.Sequence();
		
		// The bottom-right corner taps four times, out to y = sizeY / 5.7 (about 81 for sizeY =
		// 462) and back. That is eight beats, or one second. This offset uses 5.7 directly rather
		// than the reference divisors.
		for(int k=0; k<4; k++)
		{
			seq_special.Append(image_bottle.DoCorner_BR(new Vector3(0, sizeY / 5.7f, 0), time));
			seq_special.Append(image_bottle.DoCorner_BR(cof_br, time));
		}
		
		// Each pass has four beats. The top-right corner dips and the side handles swing left,
		// then everything returns. Next both top corners rise while the handles swing right, then
		// everything returns again.
		for(int k=0; k<2; k++)
		{
			// At the reference size the top-right corner target is (-15, -70).
			seq_special.Append(image_bottle.DoCorner_TR(new Vector3(sizeX / (refWidth / -15f) * rate, (sizeY / (refHeight / 70f)*-1) * rate, 0), time));
			// Only x changes here: y is read from the handle while the sequence is built, not when
			// the step plays. At the reference size x is -120.
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector3(sizeX / (refWidth / 120f) * -1f * rate, image_bottle.leftBezierHandleA.y, 0) * rate, time));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(sizeX / (refWidth / 120f) * -1f * rate, image_bottle.leftBezierHandleB.y, 0) * rate, time));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(sizeX / (refWidth / 120f) * -1f * rate, image_bottle.rightBezierHandleA.y, 0) * rate, time));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector3(sizeX / (refWidth / 120f) * -1f * rate, image_bottle.rightBezierHandleB.y, 0) * rate, time));
			
			seq_special.Append(image_bottle.DoCorner_TR(cof_tr, time));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, time));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, time));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, time));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, time));
			
			// At the reference size the top-left corner rises by 70, the top-right by 15, and the
			// handles move to x = 100.
			seq_special.Append(image_bottle.DoCorner_TL(new Vector3(0, sizeY / (refHeight / 70f) * rate, 0), time));
			seq_special.Join(image_bottle.DoCorner_TR(new Vector3(0, sizeY / (refHeight / 15f) * rate, 0), time));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector3(sizeX / (refWidth / 100f) * rate, image_bottle.leftBezierHandleA.y, 0), time));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(sizeX / (refWidth / 100f) * rate, image_bottle.leftBezierHandleB.y, 0), time));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(sizeX / (refWidth / 100f) * rate, image_bottle.rightBezierHandleA.y, 0), time));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector3(sizeX / (refWidth / 100f) * rate, image_bottle.rightBezierHandleB.y, 0), time));
			
			seq_special.Append(image_bottle.DoCorner_TL(cof_tl, time));
			seq_special.Join(image_bottle.DoCorner_TR(cof_tr, time));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, time));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, time));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, time));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, time));
		}

		// The two top corners and two inner handles lean one way, return, lean the other way and
		// return again. That is four beats per pass over two passes.
		for(int k=0; k<2; k++)
		{
			seq_special.Append(image_bottle.DoCorner_TL(new Vector3(sizeX / (refWidth / -130f) * rate, (sizeY / (refHeight / 80f)*-1) * rate, 0), time));
			seq_special.Join(image_bottle.DoCorner_TR(new Vector3(sizeX / (refWidth / 140f) * -1f * rate, 0, 0), time));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(sizeX / (refWidth / 140f) * rate, (sizeY / (refHeight / 130f)*-1) * rate, 0), time));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(sizeX / (refWidth / 140f) * rate, (sizeY / (refHeight / 60f)*-1) * rate, 0), time));

			seq_special.Append(image_bottle.DoCorner_TL(cof_tl, time));
			seq_special.Join(image_bottle.DoCorner_TR(cof_tr, time));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, time));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, time));
			
			// At the reference size the lean mirrors to the right: the top-left corner goes to x =
			// 130 and the top-right to (100, -80). The handles move to (-200, -100) and (-140,
			// -154).
			seq_special.Append(image_bottle.DoCorner_TL(new Vector3(sizeX / (refWidth / 130f) * rate, 0, 0), time));
			seq_special.Join(image_bottle.DoCorner_TR(new Vector3(sizeX / (refWidth / 100f) * rate, sizeY / (refHeight / -80f) * rate, 0), time));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(sizeX / (refWidth / -200f) * rate, sizeY / (refHeight / 100f)*-1f * rate, 0), time));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(sizeX / (refWidth / -140) * rate, sizeY / (refHeight / 154f)*-1f * rate, 0), time));

			seq_special.Append(image_bottle.DoCorner_TL(cof_tl, time));
			seq_special.Join(image_bottle.DoCorner_TR(cof_tr, time));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, time));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, time));
		}

		// This is a jump: the bottle rises by half its height, for example 231 units when sizeY is
		// 462. DOLocalMoveY(0) then lands it at local y 0, not at whatever y it had before.
		seq_special.Append(image_bottle.transform.DOLocalMoveY(sizeY/2f*rate, time2));
		seq_special.Append(image_bottle.transform.DOLocalMoveY(0, time2));
		seq_special.Join(image_bottle.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), time2));


		// This loop runs eight passes of four beats, which is four seconds. It alternates a
		// squash, where both top corners shift left and the top and inner handles pull down, with
		// a stretch of the top-left corner. Each is followed by a return to the resting values.
		for (int k = 0; k < 8; k++)
		{
			seq_special.Append(image_bottle.DoCorner_TL(new Vector3(sizeX / (refWidth / -40f) * rate, sizeY / (refHeight / 10f), 0)*rate, time));
			seq_special.Join(image_bottle.DoCorner_TR(new Vector3(sizeX / (refWidth / -40f) * rate, 0, 0), time));
			seq_special.Join(image_bottle.DoBezier_Top_A(new Vector3(sizeX / (refWidth / 30f) * rate, sizeY / (refHeight / -30f) * rate, 0), time));
			seq_special.Join(image_bottle.DoBezier_Top_B(new Vector3(sizeX / (refWidth / -30f) * rate, sizeY / (refHeight / -30f) * rate, 0), time));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(sizeX / (refWidth / -100f) * rate, sizeY / (refHeight / -260f) * rate, 0), time));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(sizeX / (refWidth / -100f) * rate, sizeY / (refHeight / -260f) * rate, 0), time));

			seq_special.Append(image_bottle.DoCorner_TL(cof_tl, time));
			seq_special.Join(image_bottle.DoCorner_TR(cof_tr, time));
			seq_special.Join(image_bottle.DoBezier_Top_A(topBezierHandleA, time));
			seq_special.Join(image_bottle.DoBezier_Top_B(topBezierHandleB, time));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, time));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, time));
			
			// At the reference size the top-left corner rises by 16. The top handles move to (70,
			// -40) and (-10, -10), and the inner handles move to (140, -235) and (140, -200).
			seq_special.Append(image_bottle.DoCorner_TL(new Vector3(0, sizeY / (refHeight / 16f) * rate, 0), time));
			seq_special.Join(image_bottle.DoBezier_Top_A(new Vector3(sizeX / (refWidth / 70f) * rate, sizeY / (refHeight / -40f) * rate, 0), time));
			seq_special.Join(image_bottle.DoBezier_Top_B(new Vector3(sizeX / (refWidth / -10f) * rate, sizeY / (refHeight / -10f) * rate, 0), time));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(sizeX / (refWidth / 140f) * rate, sizeY / (refHeight / -235f) * rate, 0), time));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(sizeX / (refWidth / 140f) * rate, sizeY / (refHeight / -200f) * rate, 0), time));

			seq_special.Append(image_bottle.DoCorner_TL(cof_tl, time));
			seq_special.Join(image_bottle.DoBezier_Top_A(topBezierHandleA, time));
			seq_special.Join(image_bottle.DoBezier_Top_B(topBezierHandleB, time));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, time));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, time));
		}

		// These are two quick hops of one beat up and one beat down each, half a second in total.
		for (int k = 0; k < 2; k++)
		{
			seq_special.Append(image_bottle.transform.DOLocalMoveY(sizeY/2f*rate, time));
			seq_special.Append(image_bottle.transform.DOLocalMoveY(0, time));
		}


		// The last big jump: the rise is joined with a scale back to 1. The fall that follows runs
		// at normal size.
		seq_special.Append(image_bottle.transform.DOLocalMoveY(sizeY/2f*rate, time2));
		seq_special.Join(image_bottle.transform.DOScale(Vector3.one, time2));
		seq_special.Append(image_bottle.transform.DOLocalMoveY(0, time2));


		for (int k = 0; k < 6; k++)
		{
			seq_special.Append(image_bottle.DoCorner_TL(new Vector3(sizeX / (refWidth / -40) * rate, sizeY / (refHeight / 10f),0)*rate, time));
			seq_special.Join(image_bottle.DoCorner_TR(new Vector3(sizeX / (refWidth / -40f) * rate, 0, 0), time));
			seq_special.Join(image_bottle.DoBezier_Top_A(new Vector3(sizeX / (refWidth / 30f) * rate, sizeY / (refHeight / -30f) * rate, 0), time));
			seq_special.Join(image_bottle.DoBezier_Top_B(new Vector3(sizeX / (refWidth / -30f) * rate, sizeY / (refHeight / -30f) * rate, 0), time));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(sizeX / (refWidth / -100f) * rate, sizeY / (refHeight / -260f), 0)*rate, time));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(sizeX / (refWidth / -100f) * rate, sizeY / (refHeight / -260f), 0)*rate, time));

			seq_special.Append(image_bottle.DoCorner_TL(cof_tl, time));
			seq_special.Join(image_bottle.DoCorner_TR(cof_tr, time));
			seq_special.Join(image_bottle.DoBezier_Top_A(topBezierHandleA, time));
			seq_special.Join(image_bottle.DoBezier_Top_B(topBezierHandleB, time));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, time));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, time));
			
			seq_special.Append(image_bottle.DoCorner_TL(new Vector3(0, sizeY / (refHeight / 16f) * rate, 0), time));
			seq_special.Join(image_bottle.DoBezier_Top_A(new Vector3(sizeX / (refWidth / 70f) * rate, sizeY / (refHeight / -40f) * rate, 0), time));
			seq_special.Join(image_bottle.DoBezier_Top_B(new Vector3(sizeX / (refWidth / -10f) * rate, sizeY / (refHeight / -10f) * rate, 0), time));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(sizeX / (refWidth / 140f) * rate, sizeY / (refHeight / -235f) * rate, 0), time));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(sizeX / (refWidth / 140f) * rate, sizeY / (refHeight / -200f) * rate, 0), time));

			seq_special.Append(image_bottle.DoCorner_TL(cof_tl, time));
			seq_special.Join(image_bottle.DoBezier_Top_A(topBezierHandleA, time));
			seq_special.Join(image_bottle.DoBezier_Top_B(topBezierHandleB, time));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, time));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, time));
		}

		for (int k = 0; k < 2; k++)
		{
			seq_special.Append(image_bottle.transform.DOLocalMoveY(sizeY/2f*rate, time));
			seq_special.Append(image_bottle.transform.DOLocalMoveY(0, time));
		}

		// When the whole timeline has played, the shared field is cleared. It is not null only
		// while this sequence exists.
		seq_special.OnComplete(()=>{seq_special = null;});
	}
}
