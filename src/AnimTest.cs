/*
 * Two UI handlers play audio and start animations. The first hands the object's transform and
 * AudioSource to MyAnim.Anim_Obj. The second builds one DOTween sequence that cross-fills image2
 * into image1, then pulses, rotates and moves image1.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Fenderrio.ImageWarp;
public class AnimTest : MonoBehaviour
{
    public Texture2D texture;
    public ImageWarp image1;
    public ImageWarp image2;

    public AudioSource audio;
    public void OnButtonClick()
    {

        MyAnim.Anim_Obj(transform, GetComponent<AudioSource>(), "21,23,23,23", Resources.Load<Texture2D>("1"), Vector2.zero,1);
        GetComponent<AudioSource>().Play();
    }
    public void Onkadian()
    {
        audio.Play();
        float time = 0.15f;
        image1.fillAmount = 0;
        // The ratio makes image1 start at image2's size. For example, 200/100 gives a scale of 2,
        // and the later DOScale to one shrinks it back.
        float scaleChangeX = 1.0f * image2.overrideSprite.texture.width / image1.overrideSprite.texture.width;
        float scaleChangeY = 1.0f * image2.overrideSprite.texture.height / image1.overrideSprite.texture.height;
        image1.transform.localScale = new Vector3(scaleChangeX, scaleChangeY, 0);
        Sequence m_Sequence = DOTween.Sequence();
        // Eleven steps run from i = 0 to 10, and each step is joined so both fills move together.
        // image2 goes from 1 to 0 and image1 from 0 to 1 in tenths, taking 2.2 seconds in total.
        for (int i = 0; i < 11; i++)
        {
            m_Sequence.Append(image2.DOFillAmount(1 - i * 0.1f, 0.2f));
            m_Sequence.Join(image1.DOFillAmount(i * 0.1f, 0.2f));
        }
        
        m_Sequence.Append(image1.transform.DOScale(Vector3.one, time));
        m_Sequence.Append(image1.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), time));
        m_Sequence.Append(image1.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), time));
        m_Sequence.Append(image1.transform.DOScale(Vector3.one, time));
        m_Sequence.Append(image1.transform.DORotate(new Vector3(0, 0, -60), time));
        for (int i = 0; i < 2; i++)
        {
            m_Sequence.Append(image1.DoBezier_Top_A(new Vector3(0, 60, 0), 0.2f));
            m_Sequence.Append(image1.DoBezier_Top_A(Vector3.zero, 0.2f));
        }

    }

}
