using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class DanceContrl : MonoBehaviour
{
    /// <summary>
    /// Builds the whole routine as one DOTween sequence stored in seq_special. Steps added with
    /// Append run one after another; steps added with Join start together with the step appended
    /// just before them. Each bend is followed by a step that tweens back to the captured rest
    /// values, so the image ends every phrase in its starting shape.
    /// </summary>
    private void Anim_Special_1_3()
	{
		// Width and height are read once here, so later size changes do not rescale the offsets.
		// Most offsets have the form num / (num3 / k), which equals num * k / 168. For example, at
		// width 336 and k = -120 that is -240, and at width 168 it is exactly k. The height terms
		// scale the same way: num2 * k / 462.
		float num = image_bottle.GetComponent<RectTransform>().rect.width;
		float num2 = image_bottle.GetComponent<RectTransform>().rect.height;
		float num3 = 168f;
		float num4 = 462f;
		// These locals capture the corner offsets and bezier handles as they are before any tween
		// runs. Every restore step tweens back to these saved copies, not to the live fields, so
		// the routine always settles on the shape the image had when it was built.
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
		// Global amplitude factor. At 1 it has no effect. Some lines multiply by it inside the
		// vector and again outside, so changing it scales those targets by its square.
		float num5 = 1f;
		seq_special = DOTween.Sequence();
		// Start delay for the whole sequence.
		seq_special.SetDelay(0.05f);
		// Step length for the bottom-corner bounces and for one of the handle loops. num7 below is
		// exactly half of this value: 0.19375 / 2 = 0.096875.
		float num6 = 0.19375f;
		for (int i = 0; i < 4; i++)
		{
			// One bounce lifts the bottom-right corner by height / 5.7, then returns it. At height
			// 462 the lift is about 81. Four loops of two 0.1875 s steps take 1.5 s.
			seq_special.Append(image_bottle.DoCorner_BR(new Vector3(0f, num2 / 5.7f, 0f), 0.1875f));
			seq_special.Append(image_bottle.DoCorner_BR(cornerOffsetBR, 0.1875f));
		}
		float num7 = 0.096875f;
		for (int j = 0; j < 4; j++)
		{
			seq_special.Append(image_bottle.DoCorner_TR(new Vector3(num / (num3 / -15f) * num5, num2 / (num4 / -70f) * num5, 0f), num7));
			// The y value of the live handle is read now, while the sequence is being built. It
			// therefore takes the handle's value at build time, not its value when this step
			// plays. The x offset is -120/168 of the width.
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector3(num / (num3 / -120f) * num5, image_bottle.leftBezierHandleA.y, 0f) * num5, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(num / (num3 / -120f) * num5, image_bottle.leftBezierHandleB.y, 0f) * num5, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(num / (num3 / -120f) * num5, image_bottle.rightBezierHandleA.y, 0f) * num5, num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector3(num / (num3 / -120f) * num5, image_bottle.rightBezierHandleB.y, 0f) * num5, num7));
			// The restore step is appended, so it begins only after the whole joined bend group
			// above has finished.
			seq_special.Append(image_bottle.DoCorner_TR(cornerOffsetTR, num7));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, num7));
			// The top-left corner moves up by 70/462 of the height.
			seq_special.Append(image_bottle.DoCorner_TL(new Vector3(0f, num2 / (num4 / 70f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoCorner_TR(new Vector3(0f, num2 / (num4 / 15f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector3(num / (num3 / 100f) * num5, image_bottle.leftBezierHandleA.y, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(num / (num3 / 100f) * num5, image_bottle.leftBezierHandleB.y, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(num / (num3 / 100f) * num5, image_bottle.rightBezierHandleA.y, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector3(num / (num3 / 100f) * num5, image_bottle.rightBezierHandleB.y, 0f), num7));
			seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, num7));
			seq_special.Join(image_bottle.DoCorner_TR(cornerOffsetTR, num7));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, num7));
		}
		for (int k = 0; k < 4; k++)
		{
			seq_special.Append(image_bottle.DoCorner_BL(new Vector3(0f, num2 / 5.7f, 0f), num6));
			seq_special.Append(image_bottle.DoCorner_BL(cornerOffsetBL, num6));
		}
		for (int l = 0; l < 4; l++)
		{
			seq_special.Append(image_bottle.DoCorner_TR(new Vector3(num / (num3 / -15f) * num5, num2 / (num4 / -70f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector3(num / (num3 / -120f) * num5, image_bottle.leftBezierHandleA.y, 0f) * num5, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(num / (num3 / -120f) * num5, image_bottle.leftBezierHandleB.y, 0f) * num5, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(num / (num3 / -120f) * num5, image_bottle.rightBezierHandleA.y, 0f) * num5, num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector3(num / (num3 / -120f) * num5, image_bottle.rightBezierHandleB.y, 0f) * num5, num7));
			seq_special.Append(image_bottle.DoCorner_TR(cornerOffsetTR, num7));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, num7));
			seq_special.Append(image_bottle.DoCorner_TL(new Vector3(0f, num2 / (num4 / 70f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoCorner_TR(new Vector3(0f, num2 / (num4 / 15f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector3(num / (num3 / 100f) * num5, image_bottle.leftBezierHandleA.y, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(num / (num3 / 100f) * num5, image_bottle.leftBezierHandleB.y, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(num / (num3 / 100f) * num5, image_bottle.rightBezierHandleA.y, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector3(num / (num3 / 100f) * num5, image_bottle.rightBezierHandleB.y, 0f), num7));
			seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, num7));
			seq_special.Join(image_bottle.DoCorner_TR(cornerOffsetTR, num7));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, num7));
		}
		// The bounce raises local y to half the height and then returns it to 0. It returns to 0,
		// not to the starting local y, so an image placed off zero ends at zero.
		float num8 = 0.3875f;
		for (int m = 0; m < 2; m++)
		{
			seq_special.Append(image_bottle.transform.DOLocalMoveY(num2 / 2f * num5, num8));
			seq_special.Append(image_bottle.transform.DOLocalMoveY(0f, num8));
		}
		for (int n = 0; n < 4; n++)
		{
			// The timing block matches the one above, but the offsets differ: the top-left corner
			// dips by 30/462 of the height, and the four handles move to mixed-sign x offsets.
			seq_special.Append(image_bottle.DoCorner_TL(new Vector2(0f, num2 / (num4 / -30f)), num7));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector2(num / (num3 / -120f) * num5, image_bottle.leftBezierHandleA.y) * num5, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector2(num / (num3 / 120f) * num5, image_bottle.leftBezierHandleB.y) * num5, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector2(num / (num3 / 175f) * num5, image_bottle.rightBezierHandleA.y) * num5, num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector2(num / (num3 / -175f) * num5, image_bottle.rightBezierHandleB.y) * num5, num7));
			seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, num7));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, num7));
			seq_special.Append(image_bottle.DoCorner_TR(new Vector2(0f, num2 / (num4 / -30f)), num7));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector2(num / (num3 / 100f) * num5, image_bottle.leftBezierHandleA.y) * num5, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector2(num / (num3 / -200f) * num5, image_bottle.leftBezierHandleB.y) * num5, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector2(num / (num3 / -175f) * num5, image_bottle.rightBezierHandleA.y) * num5, num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector2(num / (num3 / 70f) * num5, image_bottle.rightBezierHandleB.y) * num5, num7));
			seq_special.Append(image_bottle.DoCorner_TR(cornerOffsetTR, num7));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, num7));
		}
		// Eight loops of two 0.096875 s steps, about 1.55 s. Both top handles rise while the side
		// handles move only vertically, in opposite directions. The side handles' x is set to 0
		// during the bend.
		for (int num9 = 0; num9 < 8; num9++)
		{
			seq_special.Append(image_bottle.DoBezier_Top_A(new Vector3(num / (num3 / 60f) * num5, num2 / (num4 / 30f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Top_B(new Vector3(num / (num3 / -50f) * num5, num2 / (num4 / 30f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector3(0f, num2 / (num4 / 230f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(0f, num2 / (num4 / -90f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(0f, num2 / (num4 / -90f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector3(0f, num2 / (num4 / 230f) * num5, 0f), num7));
			seq_special.Append(image_bottle.DoBezier_Top_A(topBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Top_B(topBezierHandleB, num7));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, num7));
		}
		// A faster hop than the earlier ones: three ups and downs of 0.28333333 s each, about 1.7
		// s in total.
		float num10 = 0.28333333f;
		for (int num11 = 0; num11 < 3; num11++)
		{
			seq_special.Append(image_bottle.transform.DOLocalMoveY(num2 / 2f * num5, num10));
			seq_special.Append(image_bottle.transform.DOLocalMoveY(0f, num10));
		}
		for (int num12 = 0; num12 < 4; num12++)
		{
			seq_special.Append(image_bottle.DoCorner_BR(new Vector3(0f, num2 / 5.7f, 0f), num6));
			seq_special.Append(image_bottle.DoCorner_BR(cornerOffsetBR, num6));
		}
		for (int num13 = 0; num13 < 4; num13++)
		{
			seq_special.Append(image_bottle.DoCorner_TR(new Vector3(num / (num3 / -15f) * num5, num2 / (num4 / -70f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector3(num / (num3 / -120f) * num5, image_bottle.leftBezierHandleA.y, 0f) * num5, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(num / (num3 / -120f) * num5, image_bottle.leftBezierHandleB.y, 0f) * num5, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(num / (num3 / -120f) * num5, image_bottle.rightBezierHandleA.y, 0f) * num5, num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector3(num / (num3 / -120f) * num5, image_bottle.rightBezierHandleB.y, 0f) * num5, num7));
			seq_special.Append(image_bottle.DoCorner_TR(cornerOffsetTR, num7));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, num7));
			seq_special.Append(image_bottle.DoCorner_TL(new Vector3(0f, num2 / (num4 / 70f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoCorner_TR(new Vector3(0f, num2 / (num4 / 15f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector3(num / (num3 / 100f) * num5, image_bottle.leftBezierHandleA.y, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(num / (num3 / 100f) * num5, image_bottle.leftBezierHandleB.y, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(num / (num3 / 100f) * num5, image_bottle.rightBezierHandleA.y, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector3(num / (num3 / 100f) * num5, image_bottle.rightBezierHandleB.y, 0f), num7));
			seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, num7));
			seq_special.Join(image_bottle.DoCorner_TR(cornerOffsetTR, num7));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, num7));
		}
		// The same pattern as the loop at 99, except that the corner offset here is derived from
		// the width (num) rather than the height.
		for (int num14 = 0; num14 < 4; num14++)
		{
			seq_special.Append(image_bottle.DoCorner_TL(new Vector2(0f, num / (num3 / -30f)), num7));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector2(num / (num3 / -120f) * num5, image_bottle.leftBezierHandleA.y) * num5, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector2(num / (num3 / 120f) * num5, image_bottle.leftBezierHandleB.y) * num5, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector2(num / (num3 / 175f) * num5, image_bottle.rightBezierHandleA.y) * num5, num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector2(num / (num3 / -175f) * num5, image_bottle.rightBezierHandleB.y) * num5, num7));
			seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, num7));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, num7));
			seq_special.Append(image_bottle.DoCorner_TR(new Vector2(0f, num / (num3 / -30f)), num7));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector2(num / (num3 / 100f) * num5, image_bottle.leftBezierHandleA.y) * num5, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector2(num / (num3 / -200f) * num5, image_bottle.leftBezierHandleB.y) * num5, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector2(num / (num3 / -175f) * num5, image_bottle.rightBezierHandleA.y) * num5, num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector2(num / (num3 / 70f) * num5, image_bottle.rightBezierHandleB.y) * num5, num7));
			seq_special.Append(image_bottle.DoCorner_TR(cornerOffsetTR, num7));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, num7));
		}
		for (int num15 = 0; num15 < 4; num15++)
		{
			// Both top corners shift left together while the top handles dip. Only Left_B and
			// Right_A of the side handles are bent here, so Left_A and Right_B keep whatever
			// values they already hold.
			seq_special.Append(image_bottle.DoCorner_TL(new Vector3(num / (num3 / -40f) * num5, num2 / (num4 / 10f)) * num5, num7));
			seq_special.Join(image_bottle.DoCorner_TR(new Vector3(num / (num3 / -40f) * num5, 0f, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Top_A(new Vector3(num / (num3 / 30f) * num5, num2 / (num4 / -30f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Top_B(new Vector3(num / (num3 / -30f) * num5, num2 / (num4 / -30f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(num / (num3 / -100f) * num5, num2 / (num4 / -260f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(num / (num3 / -100f) * num5, num2 / (num4 / -260f) * num5, 0f), num7));
			seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, num7));
			seq_special.Join(image_bottle.DoCorner_TR(cornerOffsetTR, num7));
			seq_special.Join(image_bottle.DoBezier_Top_A(topBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Top_B(topBezierHandleB, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, num7));
			seq_special.Append(image_bottle.DoCorner_TL(new Vector3(0f, num2 / (num4 / 16f) * num5), num7));
			seq_special.Join(image_bottle.DoBezier_Top_A(new Vector3(num / (num3 / 70f) * num5, num2 / (num4 / -40f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Top_B(new Vector3(num / (num3 / -10f) * num5, num2 / (num4 / -10f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(num / (num3 / 140f) * num5, num2 / (num4 / -235f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(num / (num3 / 140f) * num5, num2 / (num4 / -200f) * num5, 0f), num7));
			seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, num7));
			seq_special.Join(image_bottle.DoBezier_Top_A(topBezierHandleA, num7));
			seq_special.Join(image_bottle.DoBezier_Top_B(topBezierHandleB, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, num7));
		}
		// This repeats the loop at 122 but at the slower num6 step, twice as long per step.
		for (int num16 = 0; num16 < 4; num16++)
		{
			seq_special.Append(image_bottle.DoBezier_Top_A(new Vector3(num / (num3 / 60f) * num5, num2 / (num4 / 30f) * num5, 0f), num6));
			seq_special.Join(image_bottle.DoBezier_Top_B(new Vector3(num / (num3 / -50f) * num5, num2 / (num4 / 30f) * num5, 0f), num6));
			seq_special.Join(image_bottle.DoBezier_Left_A(new Vector3(0f, num2 / (num4 / 230f) * num5, 0f), num6));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(0f, num2 / (num4 / -90f) * num5, 0f), num6));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(0f, num2 / (num4 / -90f) * num5, 0f), num6));
			seq_special.Join(image_bottle.DoBezier_Right_B(new Vector3(0f, num2 / (num4 / 230f) * num5, 0f), num6));
			seq_special.Append(image_bottle.DoBezier_Top_A(topBezierHandleA, num6));
			seq_special.Join(image_bottle.DoBezier_Top_B(topBezierHandleB, num6));
			seq_special.Join(image_bottle.DoBezier_Left_A(leftBezierHandleA, num6));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, num6));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, num6));
			seq_special.Join(image_bottle.DoBezier_Right_B(rightBezierHandleB, num6));
		}
		for (int num17 = 0; num17 < 4; num17++)
		{
			seq_special.Append(image_bottle.DoCorner_BL(new Vector3(0f, num2 / 5.7f, 0f), num6));
			seq_special.Append(image_bottle.DoCorner_BL(cornerOffsetBL, num6));
		}
		for (int num18 = 0; num18 < 4; num18++)
		{
			// A side-to-side sway. The top-left and top-right corners take turns leading, and each
			// half is restored before the next one starts.
			seq_special.Append(image_bottle.DoCorner_TL(new Vector3(num / (num3 / -130f) * num5, num2 / (num4 / -80f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoCorner_TR(new Vector3(num / (num3 / -140f) * num5, 0f, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(num / (num3 / 140f) * num5, num2 / (num4 / -130f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(num / (num3 / 140f) * num5, num2 / (num4 / -60f) * num5, 0f), num7));
			seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, num7));
			seq_special.Join(image_bottle.DoCorner_TR(cornerOffsetTR, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, num7));
			seq_special.Append(image_bottle.DoCorner_TL(new Vector3(num / (num3 / 130f) * num5, 0f, 0f), num7));
			seq_special.Join(image_bottle.DoCorner_TR(new Vector3(num / (num3 / 140f) * num5, num2 / (num4 / -80f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(new Vector3(num / (num3 / -140f) * num5, num2 / (num4 / -100f) * num5, 0f), num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(new Vector3(num / (num3 / -140f) * num5, num2 / (num4 / -154f) * num5, 0f), num7));
			seq_special.Append(image_bottle.DoCorner_TL(cornerOffsetTL, num7));
			seq_special.Join(image_bottle.DoCorner_TR(cornerOffsetTR, num7));
			seq_special.Join(image_bottle.DoBezier_Left_B(leftBezierHandleB, num7));
			seq_special.Join(image_bottle.DoBezier_Right_A(rightBezierHandleA, num7));
		}
		// The final bounce is the slowest: two ups and downs of 0.425 s each.
		float num19 = 0.425f;
		for (int num20 = 0; num20 < 2; num20++)
		{
			seq_special.Append(image_bottle.transform.DOLocalMoveY(num2 / 2f * num5, num19));
			seq_special.Append(image_bottle.transform.DOLocalMoveY(0f, num19));
		}
		// Clearing the field when the sequence finishes lets other code check seq_special for null
		// to tell whether the routine is still playing. This callback is added to the sequence
		// after all the steps above, but it still runs when the whole sequence completes.
		seq_special.OnComplete(delegate
		{
			seq_special = null;
		});
	}
}
