// Replaces Fenderrio's ImageWarp (Fenderrio.ImageWarp): an Image holding its warp values; it draws nothing.
using UnityEngine;
using UnityEngine.UI;

namespace Fenderrio.ImageWarp
{
    /// <summary>
    /// Corner offsets move the corners (zero at rest). Bezier handles are positions from the rect's
    /// centre, at rest one and two thirds along each edge, going round TL, BL, BR, TR: the left
    /// edge downwards, the bottom rightwards, the right upwards, the top leftwards.
    /// </summary>
    public class ImageWarp : Image
    {
        public Vector3 cornerOffsetTL, cornerOffsetTR, cornerOffsetBR, cornerOffsetBL;
        public Vector3 topBezierHandleA, topBezierHandleB, leftBezierHandleA, leftBezierHandleB;
        public Vector3 rightBezierHandleA, rightBezierHandleB, bottomBezierHandleA, bottomBezierHandleB;
        public bool bezierEdges;

        public ImageWarp() { SetRest(100, 100); }

        void Awake() { ResetAll(); }

        public void ResetAll()
        {
            var r = rectTransform.rect;
            SetRest(r.width, r.height);
        }

        void SetRest(float w, float h)
        {
            cornerOffsetTL = cornerOffsetTR = cornerOffsetBR = cornerOffsetBL = Vector3.zero;
            float x = w / 2, y = h / 2, x3 = w / 6, y3 = h / 6;
            leftBezierHandleA = new Vector3(-x, y3, 0);
            leftBezierHandleB = new Vector3(-x, -y3, 0);
            bottomBezierHandleA = new Vector3(-x3, -y, 0);
            bottomBezierHandleB = new Vector3(x3, -y, 0);
            rightBezierHandleA = new Vector3(x, -y3, 0);
            rightBezierHandleB = new Vector3(x, y3, 0);
            topBezierHandleA = new Vector3(x3, y, 0);
            topBezierHandleB = new Vector3(-x3, y, 0);
        }
    }
}
