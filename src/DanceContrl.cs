/*
 * Makes a warped image dance to music, with eye, mouth and glasses overlays on top of it. Init
 * reads four BasicAnim values from a comma-separated code and builds one beat action for each. A
 * two-frame deferred setup then records the image's rest pose and warp offsets for BasicAnimation.
 * PlayDance runs a short scale bounce, then starts the audio and subscribes beat handlers to the
 * parent's BeatDetection. Each beat type invokes one action, which builds a DOTween sequence
 * through AllBasicAnim unless that slot's previous sequence is still running, and ResetAllData
 * restores everything when it ends. StopDance stops the audio, unsubscribes the handlers, kills
 * the intro and special tweens and destroys spawned effects.
 */
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Fenderrio.ImageWarp;
using System.Linq;
using System;

public partial class DanceContrl : MonoBehaviour
{
    /// <summary>
    /// The main warped image. Its pose and offsets, captured in GetInitValue, are the rest state
    /// that ResetAllData restores.
    /// </summary>
    [HideInInspector]
    public ImageWarp image_bottle;//造型
    public ImageWarp image_glasses;//装饰眼镜
    public ImageWarp image_eye;//装饰眼睛
    public ImageWarp image_mouth;//装饰嘴巴

    /// <summary>
    /// Read in PlayAnim: when false and the filter toggle is on, only the mouth handler stays
    /// subscribed.
    /// </summary>
    [HideInInspector]
    public bool isBottle;//瓶子形
    [HideInInspector]
    public int bottleType;//类型
    /// <summary>
    /// In custom mode with clip "1", the value 46 selects Anim_Special_1_4 instead of
    /// Anim_Special_1_3.
    /// </summary>
    [HideInInspector]
    public int objType;//物品形状
    /// <summary>
    /// Kept outside allEffects. StopDance destroys it separately and sets it to null.
    /// </summary>
    [HideInInspector]
    public GameObject anim_money;//特殊动画 元宝
    /// <summary>
    /// Taken from the parent in Init, so PlayDance and StopDance need Init to have run first.
    /// </summary>
    private AudioSource audioSource;
    private BeatDetection beatDetection;

    /// <summary>
    /// Objects spawned during a dance. ResetAllData and StopDance destroy every non-null entry and
    /// then clear the list.
    /// </summary>
    private List<GameObject> allEffects = new List<GameObject>();
    public List<GameObject> AllEffects
    {
        get
        {
            return allEffects;
        }

        set
        {
            allEffects = value;
        }
    }

    /// <summary>
    /// Read-only here; only Init assigns the underlying field.
    /// </summary>
    public AudioSource MyAudioSource
    {
        get
        {
            return audioSource;
        }
    }

    public BeatDetection MyBeatDetection
    {
        get
        {
            return beatDetection;
        }

        set
        {
            beatDetection = value;
        }
    }

    /// <summary>
    /// Rest pose captured by GetInitValue and written back by ResetAllData; these defaults apply
    /// only before the capture happens.
    /// </summary>
    Vector3 originalRotation = Vector3.zero;
    Vector3 originalPos = Vector3.zero;
    Vector3 originalScale = Vector3.one;

    /// <summary>
    /// One action per beat type, in order LowPassDown, SpectrumDown, HighPassDown, RandomBeatDown.
    /// InitAnimMode builds them and SetAnimMode can replace any one.
    /// </summary>
    Action action_0;
    Action action_1;
    Action action_2;
    Action action_3;

    /// <summary>
    /// Snapshot of the image's warp corner offsets, taken in GetInitValue after layout has settled.
    /// </summary>
    private Vector3 cornerTL = Vector3.zero;
    private Vector3 cornerTR = Vector3.zero;
    private Vector3 cornerBR = Vector3.zero;
    private Vector3 cornerBL = Vector3.zero;

    private Vector3 bezierTA = Vector3.zero;
    private Vector3 bezierTB = Vector3.zero;
    private Vector3 bezierLA = Vector3.zero;
    private Vector3 bezierLB = Vector3.zero;
    private Vector3 bezierRA = Vector3.zero;
    private Vector3 bezierRB = Vector3.zero;
    private Vector3 bezierBA = Vector3.zero;
    private Vector3 bezierBB = Vector3.zero;

    /// <summary>
    /// Running sequence for each action slot. A non-null value marks the slot busy, so beats of
    /// that type are ignored until its OnComplete clears it.
    /// </summary>
    Sequence seq_1;
    Sequence seq_2;
    Sequence seq_3;
    Sequence seq_4;

    /// <summary>
    /// seq_initial is the intro bounce. Both it and seq_special are killed by StopDance.
    /// </summary>
    Sequence seq_initial;
    Sequence seq_special;

    /// <summary>
    /// Coroutine started for clip "2" in custom mode, held so StopDance can stop it.
    /// </summary>
    Coroutine cor_special;

    private float Objwidth;
    private float Objheight;

    BasicAnimation basic;

    /// <summary>
    /// Filled by SetDecorate in getPictures order. Index 0 is used for glasses, 2 and 3 for eye
    /// frames, 4 and 5 for mouth frames. Anim_eye and Anim_mouth index into it, so they need
    /// SetDecorate to have filled it.
    /// </summary>
    private List<Sprite> allSprite = new List<Sprite>();

    /// <summary>
    /// The id "0" means no decoration: SetDecorate disables the matching image.
    /// </summary>
    [HideInInspector]
    public string eyeId = "0";
    [HideInInspector]
    public string mouthId = "0";
    [HideInInspector]
    public string glassesId = "0";

    /// <summary>
    /// Non-null while a frame loop runs, which makes StartEyeAnim or StartMouthAnim ignore repeat
    /// calls until the loop ends.
    /// </summary>
    private Coroutine coroutine_eyeAnim;
    private Coroutine coroutine_mouthAnim;

    /// <summary>
    /// Positions returned by getPictures. Only location_glasses feeds layout, through the glasses
    /// offset in SetDecorate.
    /// </summary>
    private int location_eye;
    private int location_mouth;
    private int location_glasses;

    /// <summary>
    /// Size multiplier from Init, applied to the texture size and to location_glasses.
    /// </summary>
    private float scale = 1;
    /// <summary>
    /// Copies the current transform, rect size and every warp corner and bezier handle of
    /// image_bottle. It then builds BasicAnimation from the rest pose. DelayInit calls it only
    /// after two frames, so the stored values are the post-reset layout that ResetAllData later
    /// restores.
    /// </summary>
    public void GetInitValue()
    {
        originalScale = image_bottle.transform.localScale;
        originalPos = image_bottle.GetComponent<RectTransform>().anchoredPosition;
        originalRotation = image_bottle.transform.localEulerAngles;
        cornerTL = image_bottle.cornerOffsetTL;
        cornerTR = image_bottle.cornerOffsetTR;
        cornerBR = image_bottle.cornerOffsetBR;
        cornerBL = image_bottle.cornerOffsetBL;
        bezierTA = image_bottle.topBezierHandleA;
        bezierTB = image_bottle.topBezierHandleB;
        bezierLA = image_bottle.leftBezierHandleA;
        bezierLB = image_bottle.leftBezierHandleB;
        bezierRA = image_bottle.rightBezierHandleA;
        bezierRB = image_bottle.rightBezierHandleB;
        bezierBA = image_bottle.bottomBezierHandleA;
        bezierBB = image_bottle.bottomBezierHandleB;
        Objwidth = image_bottle.GetComponent<RectTransform>().rect.width;
        Objheight = image_bottle.GetComponent<RectTransform>().rect.height;
        basic = new BasicAnimation(originalRotation, originalPos, originalScale, image_bottle);
    }

    /// <summary>
    /// Each of the first four comma-separated fields must be an integer, cast to BasicAnim for the
    /// four beat actions in order. Fewer than four fields throws IndexOutOfRangeException, and
    /// non-numeric text makes Convert.ToInt32 throw FormatException. The parent must carry
    /// AudioSource and BeatDetection components.
    /// </summary>
    public void Init(Transform parent, Texture2D tex, string code, float scale = 1f)//页面初始化
    {
        this.scale = scale;

        audioSource = parent.GetComponent<AudioSource>();
        beatDetection = parent.GetComponent<BeatDetection>();

        string[] code_array = code.Split(',');
        InitAnimMode((BasicAnim)Convert.ToInt32(code_array[0]), (BasicAnim)Convert.ToInt32(code_array[1]), (BasicAnim)Convert.ToInt32(code_array[2]), (BasicAnim)Convert.ToInt32(code_array[3]));

        // The rest of the setup is deferred to a coroutine so the new sprite and size can settle
        // before the rest pose is captured.
        StartCoroutine(DelayInit(tex, scale));
    }

    /// <summary>
    /// With a null tex the current sprite and size are kept, and only the reset, capture and
    /// decoration steps run.
    /// </summary>
    IEnumerator DelayInit(Texture2D tex, float scale)
    {
        if (tex != null)
        {
            image_bottle.overrideSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            // Size follows the texture times scale: a 200x300 texture with scale 1.5 becomes
            // 300x450.
            image_bottle.GetComponent<RectTransform>().sizeDelta = new Vector2(tex.width, tex.height) * scale;
        }
        // Wait one frame so the new size applies before ResetAll, then another so the reset state
        // is what GetInitValue stores.
        yield return null;
        image_bottle.ResetAll();
        yield return null;
        GetInitValue();
        // SetDecorate runs straight through to its only yield, so the three lines below override
        // the enabled states it sets and the decorations start hidden.
        StartCoroutine(SetDecorate("8", "4", "6"));
        image_eye.enabled = false;
        image_mouth.enabled = false;
        image_glasses.enabled = false;
    }


    /// <summary>
    /// Ignores the call while a loop is running, so overlapping beats never start a second loop.
    /// </summary>
    public void StartEyeAnim()
    {
        if (coroutine_eyeAnim != null)
            return;
        coroutine_eyeAnim = StartCoroutine(Anim_eye());
    }
    /// <summary>
    /// Alternates eye frames 2 and 3 twice, 0.1 s each, for 0.4 s in total, ending on frame 3, the
    /// resting sprite set by SetDecorate. A null frame is skipped and the previous sprite stays.
    /// With id "0" the image is disabled but the loop still runs.
    /// </summary>
    IEnumerator Anim_eye()
    {
        if (eyeId == "0")
        {
            image_eye.enabled = false;
        }

        for (int i = 0; i < 2; i++)
        {

            if (allSprite[2] != null)
            {
                image_eye.sprite = allSprite[2];
            }

            yield return new WaitForSeconds(0.1f);

            if (allSprite[3] != null)
            {
                image_eye.sprite = allSprite[3];
            }

            yield return new WaitForSeconds(0.1f);


        }

        // Clearing the handle lets the next StartEyeAnim start a new loop.
        coroutine_eyeAnim = null;
    }

    public void StartMouthAnim()
    {
        if (coroutine_mouthAnim != null)
            return;
        coroutine_mouthAnim = StartCoroutine(Anim_mouth());
    }
    /// <summary>
    /// Same pattern as Anim_eye, with mouth frames 4 and 5, ending on frame 5, the resting mouth
    /// sprite.
    /// </summary>
    IEnumerator Anim_mouth()
    {
        if (mouthId == "0")
        {
            image_mouth.enabled = false;
        }

        for (int i = 0; i < 2; i++)
        {

            if (allSprite[4] != null)
            {
                image_mouth.sprite = allSprite[4];
            }

            yield return new WaitForSeconds(0.1f);

            if (allSprite[5] != null)
            {
                image_mouth.sprite = allSprite[5];
            }

            yield return new WaitForSeconds(0.1f);
        }

        coroutine_mouthAnim = null;
    }

    /// <summary>
    /// Runs the intro bounce first; audio start, handler subscription and custom special animations
    /// happen only in its completion callback.
    /// </summary>
    private void PlayAnim()
    {
        PlayInitAnim(() =>
        {

            if (!audioSource.isPlaying)
            {
                audioSource.Play();
            }
            // Both handlers are added only after the intro bounce ends, so beats never warp the
            // shape while seq_initial is scaling it. Any copies left by an earlier PlayDance are
            // removed first, so each beat reaches a handler once.
            beatDetection.CallBackFunction -= MyCallbackEventHandler;
            beatDetection.CallBackFunction -= MyCallbackEventHandler_1;
            beatDetection.CallBackFunction += MyCallbackEventHandler;
            beatDetection.CallBackFunction += MyCallbackEventHandler_1;

            // Without a GameManager both toggles count as off. With the filter on and a non-bottle
            // shape, the warp handler is removed and the custom effects are skipped, so only the
            // mouth reacts to beats.
            if (!isBottle && GameManager.Instance != null && GameManager.Instance.toggle_filter.isOn)
            {
                beatDetection.CallBackFunction -= MyCallbackEventHandler;
                return;
            }

            // In custom mode, clips "1" to "5" drop the warp handler so the basic beat actions
            // don't overlap the special animation; the mouth handler stays. Any other clip name
            // keeps both handlers.
            if (GameManager.Instance != null && GameManager.Instance.toggle_isCustom.isOn)
            {
                switch (audioSource.clip.name)
                {
                    case "1":
                        beatDetection.CallBackFunction -= MyCallbackEventHandler;
                        if (objType != 46)
                        {
                            Anim_Special_1_3();
                        }
                        else
                        {
                            Anim_Special_1_4();
                        }
                        // The integer Random.Range excludes its upper bound, so this picks 0 or 1
                        // with equal chance.
                        switch (UnityEngine.Random.Range(0, 2))
                        {
                            case 0:
                                MyAnim.Anim_Yanhua(this);
                                break;
                            case 1:
                                MyAnim.Anim_Chunlian(this);
                                break;
                        }
                        break;
                    case "2":
                        beatDetection.CallBackFunction -= MyCallbackEventHandler;
                        cor_special = StartCoroutine(Anim_Special_2());
                        break;
                    case "3":
                        beatDetection.CallBackFunction -= MyCallbackEventHandler;
                        Anim_Special_3();
                        break;
                    case "4":
                        beatDetection.CallBackFunction -= MyCallbackEventHandler;
                        Anim_Special_4();
                        break;
                    case "5":
                        beatDetection.CallBackFunction -= MyCallbackEventHandler;
                        Anim_Special_5();
                        break;
                }
            }

        });
    }

    /// <summary>
    /// Resets the warp data of all four images and restores the bottle's pivot, position, scale and
    /// rotation. It also destroys the tracked effects. Because each beat sequence's OnComplete
    /// calls this, the finished sequence's shape and any effects in allEffects are cleared whenever
    /// one ends.
    /// </summary>
    public void ResetAllData()
    {
        image_bottle.ResetAll();
        image_eye.ResetAll();
        image_glasses.ResetAll();
        image_mouth.ResetAll();
        image_bottle.gameObject.SetActive(true);
        // The pivot goes back to centre before the position is set, because anchoredPosition is
        // measured at the pivot.
        image_bottle.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
        image_bottle.GetComponent<RectTransform>().anchoredPosition = originalPos;
        image_bottle.transform.localScale = originalScale;
        image_bottle.transform.localEulerAngles = originalRotation;

        for (int i = 0; i < allEffects.Count; i++)
        {
            if (allEffects[i] != null)
            {
                GameObject.Destroy(allEffects[i]);
            }
        }
        allEffects.Clear();
    }

    /// <summary>
    /// The audio time is set back to 0 so the next play starts from the beginning. Kill(false)
    /// skips OnComplete, so a killed intro never starts the audio or subscribes handlers.
    /// </summary>
    public void StopDance()
    {
        audioSource.Stop();
        audioSource.time = 0f;
        beatDetection.CallBackFunction -= MyCallbackEventHandler;
        beatDetection.CallBackFunction -= MyCallbackEventHandler_1;

        if (seq_initial != null)
        {
            seq_initial.Kill(false);
            seq_initial = null;
        }
        if (seq_special != null)
        {
            seq_special.Kill(false);
            seq_special = null;
        }
        if (cor_special != null)
        {
            StopCoroutine(cor_special);
            cor_special = null;
        }

        for (int i = 0; i < allEffects.Count; i++)
        {
            if (allEffects[i] != null)
            {
                GameObject.Destroy(allEffects[i]);
            }
        }
        allEffects.Clear();
        if (anim_money != null)
        {
            GameObject.Destroy(anim_money);
        }
        anim_money = null;
    }

    /// <summary>
    /// Rewinds the clip, then starts the intro; playback itself begins in PlayAnim's completion
    /// callback.
    /// </summary>
    public void PlayDance()
    {
        audioSource.time = 0f;
        PlayAnim();
    }

    /// <summary>
    /// Timeline: 0.5 s delay, then a bounce through 0.9, 1.2, 1, 1.1 and 1 times the rest scale
    /// over 0.6 s, then a 0.5 s pause. The action runs about 1.6 s after the call.
    /// </summary>
    private void PlayInitAnim(Action action)
    {

        ResetAllData();
        seq_initial = DOTween.Sequence();
        seq_initial.SetDelay(0.5f);
        seq_initial.Append(image_bottle.transform.DOScale(originalScale * 0.9f, 0.1f));
        seq_initial.Append(image_bottle.transform.DOScale(originalScale * 1.2f, 0.2f));
        seq_initial.Append(image_bottle.transform.DOScale(originalScale * 1f, 0.1f));
        seq_initial.Append(image_bottle.transform.DOScale(originalScale * 1.1f, 0.1f));
        seq_initial.Append(image_bottle.transform.DOScale(originalScale * 1f, 0.1f));
        seq_initial.AppendInterval(0.5f);
        seq_initial.OnComplete(() =>
        {
            // Unity's overloaded == reports a destroyed component as null, so a callback arriving
            // after destruction does nothing.
            if (this == null || gameObject == null)
                return;
            seq_initial = null;
            action?.Invoke();
        });
    }

    /// <summary>
    /// Routes each beat type to its action slot; other event types are ignored.
    /// </summary>
    public void MyCallbackEventHandler(BeatDetection.EventInfo eventInfo)
    {

        switch (eventInfo.messageInfo)
        {
            case BeatDetection.EventType.LowPassDown:
                action_0?.Invoke();

                break;
            case BeatDetection.EventType.SpectrumDown:
                action_1?.Invoke();
                break;
            case BeatDetection.EventType.HighPassDown:
                action_2?.Invoke();

                break;
            case BeatDetection.EventType.RandomBeatDown:
                action_3?.Invoke();
                break;
        }
    }

    /// <summary>
    /// Only LowPassDown does anything here: it flips the mouth frames, except while clip "3" or "4"
    /// plays.
    /// </summary>
    public void MyCallbackEventHandler_1(BeatDetection.EventInfo eventInfo)
    {

        switch (eventInfo.messageInfo)
        {
            case BeatDetection.EventType.LowPassDown:

                if (audioSource.clip.name != "3" && audioSource.clip.name != "4")
                {
                    StartMouthAnim();
                }

                break;
            case BeatDetection.EventType.SpectrumDown:

                break;
            case BeatDetection.EventType.HighPassDown:

                break;
            case BeatDetection.EventType.RandomBeatDown:

                break;
        }
    }

    /// <summary>
    /// Each closure captures its anim argument and builds a sequence at range and time 1. It skips
    /// beats while its slot is busy, then clears the slot and resets all data on completion.
    /// </summary>
    public void InitAnimMode(BasicAnim anim_1, BasicAnim anim_2, BasicAnim anim_3, BasicAnim anim_4)
    {
        action_0 = () =>
        {
            if (seq_1 != null)
                return;

            seq_1 = AllBasicAnim(anim_1, 1, 1);
            // The reset restores the whole shape, including changes made by other slots' sequences
            // that may still be running.
            seq_1.OnComplete(() =>
            {
                seq_1 = null;
                ResetAllData();
            });
        };

        action_1 = () =>
        {
            if (seq_2 != null)
                return;

            seq_2 = AllBasicAnim(anim_2, 1, 1);
            seq_2.OnComplete(() =>
            {
                seq_2 = null;
                ResetAllData();
            });
        };

        action_2 = () =>
        {
            if (seq_3 != null)
                return;

            seq_3 = AllBasicAnim(anim_3, 1, 1);
            seq_3.OnComplete(() =>
            {
                seq_3 = null;
                ResetAllData();
            });
        };
        action_3 = () =>
        {
            if (seq_4 != null)
                return;

            seq_4 = AllBasicAnim(anim_4, 1, 1);
            seq_4.OnComplete(() =>
            {
                seq_4 = null;
                ResetAllData();
            });
        };
    }

    /// <summary>
    /// Loads the decoration textures by id from Resources; a missing path yields null. getPictures
    /// gets the bottle texture plus these, with glasses passed twice. Its results map one-to-one
    /// into sprites with nulls kept, so the indices stay aligned. At least six entries are needed
    /// for indices 0 to 5.
    /// </summary>
    public IEnumerator SetDecorate(string eyeId, string mouthId, string glassesId)
    {
        this.eyeId = eyeId;
        this.mouthId = mouthId;
        this.glassesId = glassesId;


        Texture2D tex_glasses = null;
        Texture2D tex_eye_0 = null;
        Texture2D tex_eye_1 = null;
        Texture2D tex_mouth_0 = null;
        Texture2D tex_mouth_1 = null;

        tex_glasses = Resources.Load<Texture2D>("Textures/Decorate/Glasses/" + glassesId);
        tex_eye_0 = Resources.Load<Texture2D>("Textures/Decorate/Eye/" + eyeId + "_0");
        tex_eye_1 = Resources.Load<Texture2D>("Textures/Decorate/Eye/" + eyeId + "_1");
        tex_mouth_0 = Resources.Load<Texture2D>("Textures/Decorate/Mouth/" + mouthId + "_0");
        tex_mouth_1 = Resources.Load<Texture2D>("Textures/Decorate/Mouth/" + mouthId + "_1");


        allSprite.Clear();
        allSprite = new List<Sprite>();


        List<TextureInfo> allTex = InclineTest.getPictures(image_bottle.mainTexture as Texture2D, tex_glasses, tex_glasses, tex_eye_0, tex_eye_1, tex_mouth_0, tex_mouth_1);

        for (int i = 0; i < allTex.Count; i++)
        {
            if (allTex[i].tex == null)
            {
                allSprite.Add(null);
            }
            else
            {
                allSprite.Add(Sprite.Create(allTex[i].tex, new Rect(0, 0, allTex[i].tex.width, allTex[i].tex.height), new Vector2(0.5f, 0.5f)));
            }
        }

        location_glasses = allTex[0].location;
        location_eye = allTex[2].location;
        location_mouth = allTex[4].location;


        // Resting frames: eye 3, mouth 5, glasses 0. The frame loops end on the same eye and mouth
        // frames.
        image_eye.sprite = allSprite[3];
        image_mouth.sprite = allSprite[5];
        image_glasses.sprite = allSprite[0];

        // Each overlay shows only when its id isn't "0" and its resting sprite exists.
        if (eyeId == "0")
        {
            image_eye.enabled = false;
        }
        else
        {
            image_eye.enabled = allSprite[3] != null ? true : false;
        }
        if (mouthId == "0")
        {
            image_mouth.enabled = false;
        }
        else
        {
            image_mouth.enabled = allSprite[5] != null ? true : false;
        }
        if (glassesId == "0")
        {
            image_glasses.enabled = false;
        }
        else
        {
            image_glasses.enabled = allSprite[0] != null ? true : false;
        }

        // Overlays take the bottle's size and a zero position, so their textures line up with the
        // bottle.
        image_mouth.GetComponent<RectTransform>().sizeDelta = image_bottle.GetComponent<RectTransform>().sizeDelta;
        image_mouth.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        image_eye.GetComponent<RectTransform>().sizeDelta = image_bottle.GetComponent<RectTransform>().sizeDelta;
        image_eye.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        image_glasses.GetComponent<RectTransform>().sizeDelta = image_bottle.GetComponent<RectTransform>().sizeDelta;
        image_glasses.transform.localScale = Vector3.one * 1.4f;
        // For example, location 300, scale 1 and height 400 give 0.4 × (300 − 200) = 40, so y is
        // −40. Location 100 gives −40, and Abs still makes it −40, so the glasses never move
        // upward.
        float offset = 0.4f * (location_glasses * scale - image_bottle.GetComponent<RectTransform>().sizeDelta.y / 2);
        image_glasses.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -Mathf.Abs(offset));

        image_eye.ResetAll();
        image_glasses.ResetAll();
        image_mouth.ResetAll();

        // This is the only yield, so all the work happens during the StartCoroutine call.
        yield return null;
    }

    /// <summary>
    /// Replaces one slot's action with a custom range and time scale; an index outside 0 to 3
    /// changes nothing. A sequence already running in that slot continues, and the new closure
    /// applies from the next beat once the slot is free.
    /// </summary>
    public void SetAnimMode(int index, BasicAnim basicAnim, float range, float time)
    {
        switch (index)
        {
            case 0:
                action_0 = () =>
                {
                    if (seq_1 != null)
                        return;

                    seq_1 = AllBasicAnim(basicAnim, range, time);
                    seq_1.OnComplete(() =>
                    {
                        seq_1 = null;
                        ResetAllData();
                    });
                };
                break;
            case 1:
                action_1 = () =>
                {
                    if (seq_2 != null)
                        return;

                    seq_2 = AllBasicAnim(basicAnim, range, time);
                    seq_2.OnComplete(() =>
                    {
                        seq_2 = null;
                        ResetAllData();
                    });
                };
                break;
            case 2:
                action_2 = () =>
                {
                    if (seq_3 != null)
                        return;

                    seq_3 = AllBasicAnim(basicAnim, range, time);
                    seq_3.OnComplete(() =>
                    {
                        seq_3 = null;
                        ResetAllData();
                    });
                };
                break;
            case 3:
                action_3 = () =>
                {
                    if (seq_4 != null)
                        return;

                    seq_4 = AllBasicAnim(basicAnim, range, time);
                    seq_4.OnComplete(() =>
                    {
                        seq_4 = null;
                        ResetAllData();
                    });
                };
                break;
        }
    }
    /// <summary>
    /// Uses basic, so GetInitValue must have run first. Each case hands the new sequence to the
    /// matching BasicAnimation method and returns its result. None and unmatched values return the
    /// empty sequence unchanged.
    /// </summary>
    public Sequence AllBasicAnim(BasicAnim basicAnim, float rangeScale = 1, float timeScale = 1)
    {
        Sequence seq = DOTween.Sequence();


        
        switch (basicAnim)
        {
            case BasicAnim.None:
                break;
            case BasicAnim.Corner_TL:
                seq = basic.BasicAnim_Corner_TL(seq, rangeScale, timeScale);
                break;
            case BasicAnim.Corner_TR:
                seq = basic.BasicAnim_Corner_TR(seq, rangeScale, timeScale);
                break;
            case BasicAnim.Corner_BL:
                seq = basic.BasicAnim_Corner_BL(seq, rangeScale, timeScale);
                break;
            case BasicAnim.Corner_BR:
                seq = basic.BasicAnim_Corner_BR(seq, rangeScale, timeScale);
                break;

            case BasicAnim.Bezier_Left_A:
                seq = basic.BasicAnim_Bezier_Left_A(seq, rangeScale, timeScale);
                break;
            case BasicAnim.Bezier_Left_B:
                seq = basic.BasicAnim_Bezier_Left_B(seq, rangeScale, timeScale);
                break;
            case BasicAnim.Bezier_Right_A:
                seq = basic.BasicAnim_Bezier_Right_A(seq, rangeScale, timeScale);
                break;
            case BasicAnim.Bezier_Right_B:
                seq = basic.BasicAnim_Bezier_Right_B(seq, rangeScale, timeScale);
                break;
            case BasicAnim.Down:
                seq = basic.BasicAnim_Down(seq, rangeScale, timeScale);
                break;
            case BasicAnim.BigFace:
                seq = basic.BasicAnim_BigFace(seq, rangeScale, timeScale);
                break;
            case BasicAnim.SmallFace:
                seq = basic.BasicAnim_SmallFace(seq, rangeScale, timeScale);
                break;
            case BasicAnim.Up:
                seq = basic.BasicAnim_Up(seq, rangeScale, timeScale);
                break;
            case BasicAnim.LeftBend:
                seq = basic.BasicAnim_LeftBend(seq, rangeScale, timeScale);
                break;
            case BasicAnim.RightBend:
                seq = basic.BasicAnim_RightBend(seq, rangeScale, timeScale);
                break;
            case BasicAnim.LeftBendS:
                seq = basic.BasicAnim_LeftBendS(seq, rangeScale, timeScale);
                break;
            case BasicAnim.RightBendS:
                seq = basic.BasicAnim_RightBendS(seq, rangeScale, timeScale);
                break;
            case BasicAnim.SMove:
                seq = basic.BasicAnim_Bend_S(seq, rangeScale, timeScale);
                break;
            case BasicAnim.UpDownMove:
                seq = basic.BasicAnim_UpDownMove(seq, rangeScale, timeScale);
                break;
            case BasicAnim.LeftBendHead:
                seq = basic.BasicAnim_LeftBendHead(seq, rangeScale, timeScale);
                break;
            case BasicAnim.RightBendHead:
                seq = basic.BasicAnim_RightBendHead(seq, rangeScale, timeScale);
                break;
            case BasicAnim.LeftHipLifting:
                seq = basic.BasicAnim_LeftHipLift(seq, rangeScale, timeScale);
                break;
            case BasicAnim.RightHipLifting:
                seq = basic.BasicAnim_RightHipLift(seq, rangeScale, timeScale);
                break;
            case BasicAnim.Fat:
                seq = basic.BasicAnim_Fat(seq, rangeScale, timeScale);
                break;
            case BasicAnim.Heart:
                seq = basic.BasicAnim_Heart(seq, rangeScale, timeScale);
                break;
            default:
                break;
        }

        return seq;
    }


}
