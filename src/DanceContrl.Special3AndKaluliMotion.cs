/*
 * Plays two scripted image effects built with DOTween. Anim_Special_3 spawns a prefab over the
 * bottle cap and builds one sequence, kept in the shared seq_special field, that wipes the cap
 * copy away while a character picture fills in. The picture then stretches, tilts and bobs before
 * the cap is wiped back and the real cap reappears. KaluliMotion resets an ImageWarp and bends its
 * Bezier handles in one of two patterns chosen by move. Both methods read RectTransform sizes when
 * they build their tweens, so size changes made later don't reach tweens already queued.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;
using System.Linq;
using LitJson;
using Aliyun.OSS;
using Fenderrio.ImageWarp;

public partial class DanceContrl : MonoBehaviour {

    private void Anim_Special_3()
    {
        // time is the length of each of the eleven fill steps, and time_scale is the length of
        // each stretch and tilt step.
        float time = 0.5f;
        float time_scale = 0.3f;

        // The real bottle cap is hidden while the effect's copy plays. It is shown again only when
        // the cap's refill at the end completes.
        image_bottle.gameObject.SetActive(false);

        // The instance is parented to this object and recorded in allEffects. That list is the
        // only handle this method keeps to it.
        GameObject effect = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Special/Anim_24"), this.transform);
        Debug.Log(effect);
        allEffects.Add(effect);

        // Find matches exact child names. If a child is missing, Find returns null and the chained
        // GetComponent call throws.
        Image peiqi = effect.transform.Find("Peiqi").GetComponent<Image>();
        Image bottle = effect.transform.Find("bottle").GetComponent<Image>();
        ImageWarp peiqi_Image = peiqi.transform.Find("peiqiImage").GetComponent<ImageWarp>();
        Image img_Bottle = bottle.transform.Find("Image").GetComponent<Image>();
        

        //瓶盖位置
        peiqi.transform.localPosition = Vector3.zero;
        bottle.transform.localPosition = Vector3.zero;

        //设置大小
        peiqi.GetComponent<RectTransform>().sizeDelta = image_bottle.GetComponent<RectTransform>().sizeDelta;
        bottle.GetComponent<RectTransform>().sizeDelta = image_bottle.GetComponent<RectTransform>().sizeDelta;

        // The fills start complementary, with the cap full and the character empty, and the loop
        // below keeps them complementary.
        peiqi.fillAmount = 0;
        bottle.fillAmount = 1;

        // The copy inside the effect shows the same sprite at the same size as the real cap, so
        // the swap isn't visible.
        img_Bottle.overrideSprite = image_bottle.overrideSprite;
        img_Bottle.GetComponent<RectTransform>().sizeDelta = image_bottle.GetComponent<RectTransform>().sizeDelta;
        effect.transform.localPosition = Vector3.zero;

        float widthRatio = img_Bottle.GetComponent<RectTransform>().rect.width / peiqi_Image.GetComponent<RectTransform>().rect.width;
        // The width ratio is truncated to one decimal: a ratio of 1.37 becomes 13.7, then 13, then
        // 1.3. heightScale is kept exact.
        float widthScale = (float)(Math.Truncate(widthRatio * 10)) / 10;
        float heightScale = img_Bottle.GetComponent<RectTransform>().rect.height / peiqi_Image.GetComponent<RectTransform>().rect.height;
        Debug.Log(widthScale + ":" + heightScale);
        // Scales the warp image so it fills the cap's rect. The same widthScale and heightScale
        // are restored when the cap's refill starts.
        peiqi_Image.transform.localScale = new Vector3(widthScale, heightScale, 0);

        // The sequence stays in seq_special until one of the completion callbacks sets the field
        // back to null.
        seq_special = DOTween.Sequence();

        //显示内容
        for (int i = 0; i < 11; i++)
        {
            // Join runs the four fills together with this Append. Step i=0 targets the starting
            // values 1 and 0, so the first 0.5 s is a pause. Step i=10 leaves the cap at about 0
            // and the character at 1. Eleven 0.5 s steps take 5.5 s in all.
            seq_special.Append(bottle.DOFillAmount(1 - 0.1f * i, time));
            seq_special.Join(img_Bottle.DOFillAmount(1 - 0.1f * i, time));
            seq_special.Join(peiqi.DOFillAmount(0.1f * i, time));
            seq_special.Join(peiqi_Image.DOFillAmount(0.1f * i, time));
        }

        // This first stretch targets an absolute 1.2 that is not multiplied by heightScale.
        // OnStart hides the Peiqi Image so only the warped picture shows during the sway.
        seq_special.Append(peiqi_Image.transform.DOScaleX(1.2f, time_scale).OnStart(() =>
        {
            peiqi.GetComponent<Image>().enabled = false;

        }));
        // The swings shrink around heightScale (0.6, 1.18, 0.8, 1.16, 0.9) and settle at exactly
        // heightScale. From here until the refill, X is scaled by the height ratio, not widthScale.
        seq_special.Append(peiqi_Image.transform.DOScaleX(0.6f * heightScale, time_scale));
        seq_special.Append(peiqi_Image.transform.DOScaleX(1.18f * heightScale, time_scale));
        seq_special.Append(peiqi_Image.transform.DOScaleX(0.8f * heightScale, time_scale));
        seq_special.Append(peiqi_Image.transform.DOScaleX(1.16f * heightScale, time_scale));
        seq_special.Append(peiqi_Image.transform.DOScaleX(0.9f * heightScale, time_scale));
        seq_special.Append(peiqi_Image.transform.DOScaleX(1 * heightScale, time_scale));
        // Tilts the picture 60 degrees around Z, clockwise on screen, before the bobbing starts.
        seq_special.Append(peiqi_Image.transform.DORotate(new Vector3(0, 0, -60), time_scale));

        for (int i = 0; i < 2; i++)
        {
            // Each round is two 0.2 s steps, to the offset (0, 60, 0) and back to zero, so the two
            // rounds take 0.8 s. What the vector does is defined by DoBezier_Top_A.
            seq_special.Append(peiqi_Image.DoBezier_Top_A(new Vector3(0, 60, 0), 0.2f));
            seq_special.Append(peiqi_Image.DoBezier_Top_A(new Vector3(0, 0, 0), 0.2f));
        }

        // Straightens the picture over 1.5 s and re-enables the Peiqi Image that was disabled at
        // the first stretch.
        seq_special.Append(peiqi_Image.transform.DORotate(Vector3.zero, 1.5f).OnComplete(()=> {

            peiqi.GetComponent<Image>().enabled = true;
        }));

        seq_special.Append(bottle.DOFillAmount(1, 1.5f).OnStart(() =>
        {
            
            peiqi_Image.transform.localScale = new Vector3(widthScale, heightScale, 0);
            

        }).OnComplete(()=> {
            seq_special = null;
            image_bottle.gameObject.SetActive(true);
        })
        );

        // Runs alongside the cap refill above, so the character empties as the cap fills and the
        // two always sum to one.
        seq_special.Join(peiqi.DOFillAmount(0, 1.5f));
        // The sequence's own OnComplete clears the field a second time, after the refill's
        // OnComplete has already run.
        seq_special.OnComplete(() =>
        {
            seq_special = null;
        });
    }

    /// <summary>
    /// Always starts with ResetAll. move 1 pulses all four handles and returns them to the bezier
    /// fields. move 2 sways two handles, and any other value stops after the reset. The sequence
    /// isn't stored, so nothing here can stop it.
    /// </summary>
    private void KaluliMotion(int move, ImageWarp obj)
    {

        obj.ResetAll();
        var time = 0.125f;//时间间隔
        var seq = DOTween.Sequence();

        switch (move)
        {
            case 1:

                // Each DOTween.To reads the handle's current value when its tween starts, so every
                // appended step continues from where the previous one ended. The targets come from
                // the rect height at build time: a height of 200 gives the A-side target at +100
                // and the B-side target at about −154.
                seq.Append(DOTween.To(() => obj.leftBezierHandleA,
             x =>
             {
                 obj.GetComponent<ImageWarp>().leftBezierHandleA = x;
             }, new Vector3(0, obj.GetComponent<RectTransform>().rect.height / 2, 0), .2f));

                seq.Join(DOTween.To(() => obj.leftBezierHandleB,
                    x =>
                    {
                        obj.GetComponent<ImageWarp>().leftBezierHandleB = x;
                    }, new Vector3(0, -obj.GetComponent<RectTransform>().rect.height / 1.3f, 0), .2f));



                seq.Join(DOTween.To(() => obj.rightBezierHandleA,
                    x =>
                    {
                        obj.GetComponent<ImageWarp>().rightBezierHandleA = x;
                    }, new Vector3(0, -obj.GetComponent<RectTransform>().rect.height / 1.3f, 0), .2f));

                seq.Join(DOTween.To(() => obj.rightBezierHandleB,
                    x =>
                    {
                        obj.GetComponent<ImageWarp>().rightBezierHandleB = x;
                    }, new Vector3(0, obj.GetComponent<RectTransform>().rect.height / 2, 0), .2f));


                // A second 0.2 s step returns the four handles to bezierLA, bezierLB, bezierRA and
                // bezierRB, so move 1 lasts 0.4 s in total.
                seq.Append(DOTween.To(() => obj.leftBezierHandleA,
  x =>
  {
      obj.GetComponent<ImageWarp>().leftBezierHandleA = x;
  }, bezierLA, .2f));

                seq.Join(DOTween.To(() => obj.leftBezierHandleB,
                    x =>
                    {
                        obj.GetComponent<ImageWarp>().leftBezierHandleB = x;
                    }, bezierLB, .2f));



                seq.Join(DOTween.To(() => obj.rightBezierHandleA,
                    x =>
                    {
                        obj.GetComponent<ImageWarp>().rightBezierHandleA = x;
                    }, bezierRA, .2f));

                seq.Join(DOTween.To(() => obj.rightBezierHandleB,
                    x =>
                    {
                        obj.GetComponent<ImageWarp>().rightBezierHandleB = x;
                    }, bezierRB, .2f));


                break;
            case 2:
                // Only leftBezierHandleA and rightBezierHandleB move, always together, in four
                // 0.125 s steps (0.5 s in all): left, centre, right, centre. For a 100 by 200
                // rect, x reaches about ±119 and y is about 69 at the sides and 87 at the centre.
                seq.Append(DOTween.To(() => obj.GetComponent<ImageWarp>().leftBezierHandleA,
             x =>
             {
                 obj.GetComponent<ImageWarp>().leftBezierHandleA = x;
             }, new Vector3(-obj.GetComponent<RectTransform>().rect.width/0.84f, obj.GetComponent<RectTransform>().rect.height / 2.9f, 0), time));

                seq.Join(DOTween.To(() => obj.GetComponent<ImageWarp>().rightBezierHandleB,
                    x =>
                    {
                        obj.GetComponent<ImageWarp>().rightBezierHandleB = x;
                    }, new Vector3(-obj.GetComponent<RectTransform>().rect.width / 0.84f, obj.GetComponent<RectTransform>().rect.height / 2.9f, 0), time));



                seq.Append(DOTween.To(() => obj.GetComponent<ImageWarp>().leftBezierHandleA,
                    x =>
                    {
                        obj.GetComponent<ImageWarp>().leftBezierHandleA = x;
                    }, new Vector3(0, obj.GetComponent<RectTransform>().rect.height / 2.3f, 0), time));

                seq.Join(DOTween.To(() => obj.GetComponent<ImageWarp>().rightBezierHandleB,
                    x =>
                    {
                        obj.GetComponent<ImageWarp>().rightBezierHandleB = x;
                    }, new Vector3(0, obj.GetComponent<RectTransform>().rect.height / 2.3f, 0), time));


                seq.Append(DOTween.To(() => obj.GetComponent<ImageWarp>().leftBezierHandleA,
                    x =>
                    {
                        obj.GetComponent<ImageWarp>().leftBezierHandleA = x;
                    }, new Vector3(obj.GetComponent<RectTransform>().rect.width / 0.84f, obj.GetComponent<RectTransform>().rect.height / 2.9f, 0), time));

                seq.Join(DOTween.To(() => obj.GetComponent<ImageWarp>().rightBezierHandleB,
                    x =>
                    {
                        obj.GetComponent<ImageWarp>().rightBezierHandleB = x;
                    }, new Vector3(obj.GetComponent<RectTransform>().rect.width / 0.84f, obj.GetComponent<RectTransform>().rect.height / 2.9f, 0), time));



                // The sway ends at (0, height / 2.3) and doesn't return to the bezier fields. The
                // other two handles keep whatever ResetAll gave them.
                seq.Append(DOTween.To(() => obj.GetComponent<ImageWarp>().leftBezierHandleA,
             x =>
             {
                 obj.GetComponent<ImageWarp>().leftBezierHandleA = x;
             }, new Vector3(0, obj.GetComponent<RectTransform>().rect.height / 2.3f, 0), time));

                seq.Join(DOTween.To(() => obj.GetComponent<ImageWarp>().rightBezierHandleB,
                    x =>
                    {
                        obj.GetComponent<ImageWarp>().rightBezierHandleB = x;
                    }, new Vector3(0, obj.GetComponent<RectTransform>().rect.height / 2.3f, 0), time));

                break;
            // For any other move value, obj stays exactly as ResetAll left it, and the empty
            // sequence plays no motion.
            default:
                break;
        }
    }
}
