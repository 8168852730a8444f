/*
 * Drives the whole app flow as a scene singleton: a logo, a login screen, a main screen that waits
 * for the phone to be held upright before camera detection, a dance screen that plays music for
 * the detected objects in GameInfo.allObj, an end panel, and a mode-setting panel that edits four
 * beat actions plus eye, mouth and expression decorations. Start runs Init first, which finds
 * every UI piece by path, fills the lists, sets the default panel states and wires all listeners,
 * and only then starts the logo coroutine and the user-id request. The state that several handlers
 * share is curBeatType, which selects the slot in actions, ranges and times that the sliders and
 * action lists write, and the decoration ids, which are both shown and saved. GetAllMode must run
 * before GetLocalAction, because GetActionData finds action toggles by child index. The music
 * dropdowns are filled only when the config download coroutine finishes.
 */
using System;
using System.Text;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using System.Collections;
using SimpleJson;
using Aliyun.OSS;
using System.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 游戏流程管理脚本
/// </summary>
public class GameManager : MonoBehaviour
{
    #region 字段

    /// <summary>
    /// Assigned in the Inspector; Init switches all of them off except panel_initial, and Anim_Logo
    /// later hands over to the login panel.
    /// </summary>
    [Header("【所有面板】")]
    public GameObject arCamera; // AR相机
    public GameObject panel_initial; //初始面板
    public GameObject panel_login; // 登录面板
    public GameObject panel_main; // 主面板
    public GameObject panel_dance; // 跳舞面板
    public GameObject panel_end; // 结束面板
    public GameObject panel_more; // 网页跳转面板
    /// <summary>
    /// The Inspector value is replaced in Init by one of two child panels, chosen by the canvas
    /// height.
    /// </summary>
    public GameObject panel_setMode; // 自动模式面板
    public GameObject panel_version; // 版本更新面板

    [Header("【相机音乐】")]
    public PhoneCamera phoneCamera; // 手机相机脚本
    public AudioSource audioSource; // 音频组件

    /// <summary>
    /// The preview object inside the mode panel. It is not in GameInfo.allObj, so it is reset and
    /// decorated on its own by the preview and decoration handlers.
    /// </summary>
    private DanceContrl curDanceContrl; // 模式设定面板上的瓶子
    public GameObject exitTip; // 退出游戏提示
    private Transform anim_detect; // 正在检测动画物体  
    private Transform anim_error; // 错误提示动画物体
    private Dropdown dropDown_music_1; // 跳舞音乐下拉菜单_炫技
    private Dropdown dropDown_music_2; // 跳舞音乐下拉菜单_高亮
    private Button btn_detect; // 检测按钮
    private Button btn_backHome; // 返回按钮
    private Button btn_setMode; // 模式设定按钮 
    private GameObject cameraTip; // 相机方向提示
    private Slider slider_range; // 范围滑动条
    private Slider slider_time; // 速度滑动条
    // 各拍点的动作ID
    private int[] actions = new int[4] { 1, 1, 1, 1 };
    [HideInInspector]
    public Toggle toggle_filter; // 视效滤镜开关
    /// <summary>
    /// Index 0 to 3 of the beat being edited. It is set only by the four beat toggles and starts at
    /// 0, and it decides which slot of actions, ranges and times the sliders and action lists write
    /// into.
    /// </summary>
    private int curBeatType; // 当前设置的拍点
    [HideInInspector]
    public Toggle toggle_isCustom; // 水滴模式
    private Toggle toggle_isNotCustom; // 宠儿模式
    private ScrollRect scrollRect_eye; // 眼睛滚动区域
    private ScrollRect scrollRect_mouth; // 口唇滚动区域
    private ScrollRect scrollRect_glasses; // 表情滚动区域
    /// <summary>
    /// Filled in Init from the children of the eye scroll content. GetActionData uses a decoration
    /// id as an index here, so child order must follow id order.
    /// </summary>
    private MyToggle[] toggle_allEye; // 所有眼睛Toggle
    private MyToggle[] toggle_allMouth; // 所有口唇Toggle
    private MyToggle[] toggle_allGlasses; // 所有表情Toggle
    private Toggle toggle_eye; // 眨眼睛开关
    private Toggle toggle_mouth; // 张口型开关
    private Toggle toggle_glasses; //表情开关
    private Button btn_eyeAnim; // 眨眼睛按钮

    private Dropdown dropDown_action; //动作下拉菜单
    /// <summary>
    /// Non-null while a preview is playing; OnPreviewBtnClick ignores clicks until the sequence's
    /// OnComplete clears it.
    /// </summary>
    private Sequence seq_preview; //预览序列
    /// <summary>
    /// A looping sweep created by PlayDetectAnim; StopDetectAnim kills it and sets it to null.
    /// </summary>
    private Sequence seq_detect; // 正在检测序列
    /// <summary>
    /// True for about two seconds after a first Escape; a second Escape inside that window quits
    /// the app.
    /// </summary>
    private bool exit; //退出游戏  
    /// <summary>
    /// One list per beat. GetAllMode puts one Action prefab per ModeList line into each content, so
    /// a child's index equals its line index.
    /// </summary>
    private ScrollRect[] scrollRect_actions = new ScrollRect[4]; // 动作滚动区域
    /// <summary>
    /// Per-beat slider values, copied into and out of the sliders when the beat selection changes;
    /// the slider labels name only -1, 0 and 1.
    /// </summary>
    private float[] ranges = new float[4]; //范围
    private float[] times = new float[4]; //速度
    /// <summary>
    /// True while the mode panel is open; it is exposed through IsAuto and cleared by closing the
    /// panel or by ResetToMain.
    /// </summary>
    private bool isAuto; //是否正在设置动作
    /// <summary>
    /// Set when detection starts and cleared by going back home or by DetectError; while it is
    /// true, Update skips the orientation check.
    /// </summary>
    private bool isDetect; //是否已经检测
    /// <summary>
    /// Taken from the config's "url" field, so it stays unset if the download fails.
    /// </summary>
    private string downLoadUrl;
    /// <summary>
    /// Compared as a plain string with the config "version", so any difference, not only a newer
    /// value, opens the update panel.
    /// </summary>
    private string version = "1.0.1";
    /// <summary>
    /// Loaded from PlayerPrefs "UserID" ("0" when absent) and replaced by the id the server
    /// returns.
    /// </summary>
    public string userId;
    /// <summary>
    /// Set in Awake, so Instance is usable from other scripts' Start onward; a second GameManager
    /// would overwrite it.
    /// </summary>
    private static GameManager _instance;
    /// <summary>
    /// Decoration ids kept as strings. "0" means no decoration for the visibility toggles, and each
    /// id is also used as an index into its toggle array.
    /// </summary>
    private string eyeId = "0", mouthId = "0", glassesId = "0";

    /// <summary>
    /// 是否自动设定
    /// </summary>
    public bool IsAuto { get { return isAuto; } }

    /// <summary>
    /// GameManager的唯一实例
    /// </summary>
    public static GameManager Instance { get { return _instance; } }
    #endregion

    #region 方法

    /// <summary>
    /// 初始化单例
    /// </summary>
    private void Awake() { _instance = this; }

    /// <summary>
    /// 执行初始化方法
    /// </summary>
    private void Start() { Init(); StartCoroutine(Anim_Logo()); GetUserId(); }

    /// <summary>
    /// （开始瓶子）执行初始化logo动画
    /// </summary>
    private IEnumerator Anim_Logo()
    {
        // Plays from normalized time 0 on layer 0, so the logo always starts from its first frame;
        // the switch to login follows after a fixed delay.
        panel_initial.GetComponent<Animator>().Play("Anim_Logo", 0, 0);
        // A fixed two seconds, not tied to the clip's length.
        yield return new WaitForSeconds(2);
        panel_initial.SetActive(false); panel_login.SetActive(true);
        // The AR camera is turned on only now, because Init turned it off before the logo.
        arCamera.SetActive(true);
        // The login text pulses between scale 1 and 1.2 for ever (yoyo loops of -1); nothing in
        // this class kills the tween.
        panel_login.transform.Find("Bg/Text").DOScale(1.2f, 0.6f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        // Camera set-up runs once, after the AR camera object has been activated.
        phoneCamera.Init();
    }

    /// <summary>
    /// 初始化所有组件及内容
    /// </summary>
    private void Init()
    {
        // 容错性：检查设定模式面板分辨率
        if (GetComponent<RectTransform>().rect.height < 720) { panel_setMode = transform.Find("Panel_SetMode_1").gameObject; }
        else { panel_setMode = transform.Find("Panel_SetMode").gameObject; }
        // 检测按钮与返回按钮
        btn_detect = panel_main.transform.Find("Bg/Btn_detect").GetComponent<Button>();
        btn_backHome = panel_dance.transform.Find("Bg/Up/Btn_back").GetComponent<Button>();

        // 检测动画物体
        anim_detect = panel_main.transform.Find("Bg/Anim_detect");
        anim_error = panel_main.transform.Find("Bg/Anim_error");

        // 跳舞音乐下拉菜单
        dropDown_music_1 = panel_dance.transform.Find("Bg/Up/Dropdown_music_1").GetComponent<Dropdown>();
        dropDown_music_2 = panel_dance.transform.Find("Bg/Up/Dropdown_music_2").GetComponent<Dropdown>();

        // 动作滚动区域
        scrollRect_actions[0] = panel_setMode.transform.Find("Bg/Left/Image_0/Scroll View_action").GetComponent<ScrollRect>();
        // panel_setMode was chosen above by canvas height (under 720 units tall uses
        // Panel_SetMode_1, otherwise Panel_SetMode), so both variants need the same child paths
        // used here and below.
        scrollRect_actions[1] = panel_setMode.transform.Find("Bg/Left/Image_1/Scroll View_action").GetComponent<ScrollRect>();
        scrollRect_actions[2] = panel_setMode.transform.Find("Bg/Left/Image_2/Scroll View_action").GetComponent<ScrollRect>();
        scrollRect_actions[3] = panel_setMode.transform.Find("Bg/Left/Image_3/Scroll View_action").GetComponent<ScrollRect>();

        // 拍点参数滑动条
        slider_range = panel_setMode.transform.Find("Bg/Left/Slider_range/Slider").GetComponent<Slider>();
        slider_time = panel_setMode.transform.Find("Bg/Left/Slider_time/Slider").GetComponent<Slider>();

        // 拍摄提示
        cameraTip = panel_main.transform.Find("Bg/Tip").gameObject;

        // 三个开关
        toggle_eye = panel_dance.transform.Find("Bg/Toggle_eye").GetComponent<Toggle>();
        toggle_glasses = panel_dance.transform.Find("Bg/Toggle_glasses").GetComponent<Toggle>();
        toggle_mouth = panel_dance.transform.Find("Bg/Toggle_mouth").GetComponent<Toggle>();
        btn_eyeAnim = panel_dance.transform.Find("Bg/Btn_anim").GetComponent<Button>();

        // 场景中的瓶子及下拉菜单
        curDanceContrl = panel_setMode.transform.Find("Bg/Middle/UI_DanceAnim").GetComponent<DanceContrl>();
        // The dropdown selects one of the five presets that GetLocalAction keeps in
        // GameInfo.localAction.
        dropDown_action = panel_setMode.transform.Find("Bg/Middle/Dropdown_Action").GetComponent<Dropdown>();
        // 滚动区域
        scrollRect_eye = panel_setMode.transform.Find("Bg/Right/Eye/Scroll View").GetComponent<ScrollRect>();
        scrollRect_mouth = panel_setMode.transform.Find("Bg/Right/Mouth/Scroll View").GetComponent<ScrollRect>();
        scrollRect_glasses = panel_setMode.transform.Find("Bg/Right/Glasses/Scroll View").GetComponent<ScrollRect>();

        // 视效开关
        toggle_filter = panel_dance.transform.Find("Bg/Up/Mode_1/Toggle_filter").GetComponent<Toggle>();

        // 音乐类型Toggle
        toggle_isCustom = panel_dance.transform.Find("Bg/Up/Mode_2/Toggle_1").GetComponent<Toggle>();
        toggle_isNotCustom = panel_dance.transform.Find("Bg/Up/Mode_2/Toggle_2").GetComponent<Toggle>();

        // 模式设定按钮
        btn_setMode = panel_dance.transform.Find("Bg/Btn_setMode").GetComponent<Button>();

        // 所有眼睛Toggle、
        toggle_allEye = scrollRect_eye.content.GetComponentsInChildren<MyToggle>();
        // 所有口唇Toggle
        toggle_allMouth = scrollRect_mouth.content.GetComponentsInChildren<MyToggle>();
        // 所有表情Toggle
        toggle_allGlasses = scrollRect_glasses.content.GetComponentsInChildren<MyToggle>();

        // 下载配置文件
        StartCoroutine(DownLoad_OSS());
        // 添加所有动作及动作集合
        GetAllMode();
        // 加载本地动作
        GetLocalAction();
        // 获得初始值
        curDanceContrl.GetInitValue();

        // 开启音乐动画
        Anim_music();

        // 设定默认物体状态
        arCamera.SetActive(false);
        // Only the initial panel is left visible; Start runs Init before the logo coroutine, so
        // these states are in place when the logo plays.
        panel_initial.SetActive(true);
        panel_login.SetActive(false);
        panel_main.SetActive(false);
        panel_dance.SetActive(false);
        panel_end.SetActive(false);
        panel_more.SetActive(false);
        panel_setMode.SetActive(false);
        panel_version.SetActive(false);
        cameraTip.gameObject.SetActive(false);
        exitTip.SetActive(false);
        anim_detect.gameObject.SetActive(false);
        anim_error.gameObject.SetActive(false);
        // ChangeFilterMode treats an alpha of 0 as meaning no tip fade is running, so the tip has
        // to start at 0.
        panel_dance.transform.Find("Bg/Tip").GetComponent<CanvasGroup>().alpha = 0;

        // 设置Toggle的isOn状态
        toggle_isCustom.isOn = true;
        // These values are set before the listeners are added further down, so ChangeDanceMode and
        // ChangeFilterMode do not run during start-up.
        toggle_isNotCustom.isOn = false;
        toggle_filter.isOn = false;

        // This matches toggle_isCustom being on: the first list is shown, and the mode button
        // belongs only to the other mode.
        dropDown_music_1.gameObject.SetActive(true);
        dropDown_music_2.gameObject.SetActive(false);
        btn_setMode.gameObject.SetActive(false);

        // 设定视效开关的状态
        toggle_filter.transform.Find("Image").localScale = Vector3.one * 0.25f;
        // The switch knob starts in its off pose; ChangeFilterMode then moves it between x = 20 at
        // scale 1 and x = -20 at scale 0.3.
        toggle_filter.transform.Find("Image").GetComponent<RectTransform>().anchoredPosition = new Vector2(-20f, 0);

        // 版本更新添加按钮事件监听
        panel_version.transform.Find("Bg/Btn_web").GetComponent<Button>().onClick.AddListener(OnOpenVersionWebBtnClick);

        // 登录界面按钮事件监听
        panel_login.transform.Find("Bg").GetComponent<Button>().onClick.AddListener(EnterGame);
        // 返回、检测按钮事件监听
        btn_detect.onClick.AddListener(OnDetectBtnClick);
        // Back home tears down the detected objects through ResetToMain; detection starts the
        // camera flow.
        btn_backHome.onClick.AddListener(OnBackHomeBtnClick);
        // 音乐下拉菜单按钮值改变事件监听
        dropDown_music_1.onValueChanged.AddListener(ChangeMusic);
        // Both dropdowns share ChangeMusic. It does not check which one fired: toggle_isCustom
        // decides which list is read.
        dropDown_music_2.onValueChanged.AddListener(ChangeMusic);
        // 三个开关事件监听
        toggle_eye.onValueChanged.AddListener(ToggleChanged_eye);
        // These three toggles only show or hide the decorations on detected objects; ids are
        // chosen in the mode panel.
        toggle_mouth.onValueChanged.AddListener(ToggleChanged_mouth);
        toggle_glasses.onValueChanged.AddListener(ToggleChanged_glasses);
        // 眨眼睛按钮事件监听
        btn_eyeAnim.onClick.AddListener(OnEyeAnimBtnClick);
        // 视效功能事件监听
        toggle_filter.onValueChanged.AddListener(ChangeFilterMode);
        // 音乐类型事件监听
        toggle_isCustom.onValueChanged.AddListener(ChangeDanceMode);
        // 模式设定按钮事件监听
        btn_setMode.onClick.AddListener(OpenAutoSetPanel);
        // 结束面板按钮事件监听
        panel_end.transform.Find("Bg/Btn_close").GetComponent<Button>().onClick.AddListener(OnCloseBtnClick);
        // The end panel offers close, a jump to the web panel, and a replay that locks the
        // controls until the song ends.
        panel_end.transform.Find("Bg/Btn_more").GetComponent<Button>().onClick.AddListener(OnMoreBtnClick);
        panel_end.transform.Find("Bg/Btn_rePlay").GetComponent<Button>().onClick.AddListener(OnRePlayBtnClick);
        // 更多面板按钮事件监听
        panel_more.transform.Find("Bg/Text_4/Btn_web").GetComponent<Button>().onClick.AddListener(OnOpenWebBtnClick);
        // CloseMorePanel and OnOpenWebBtnClick are public, so they may also be wired in the scene.
        panel_more.transform.Find("Bg/Btn_ok").GetComponent<Button>().onClick.AddListener(CloseMorePanel);
        // 自动模式面板按钮事件监听
        panel_setMode.transform.Find("Bg/Left/Btn_play").GetComponent<Button>().onClick.AddListener(OnPlayModeBtnClick);
        // The save button writes the current beats and decorations into the selected preset slot.
        panel_setMode.transform.Find("Bg/Left/Btn_save").GetComponent<Button>().onClick.AddListener(Save2LocalAction);
        panel_setMode.transform.Find("Bg/Left/Btn_preview").GetComponent<Button>().onClick.AddListener(OnPreviewBtnClick);
        panel_setMode.transform.Find("Bg/Left/Btn_close").GetComponent<Button>().onClick.AddListener(OnCloseSetBtnClick);
        // 滑动条事件监听
        slider_range.onValueChanged.AddListener(OnSliderValueChange_range);
        // Both slider callbacks write into the slot chosen by curBeatType. Because they are added
        // after GetLocalAction has set the sliders, start-up fills ranges and times directly
        // instead.
        slider_time.onValueChanged.AddListener(OnSliderValueChange_time);
        // 四个拍点选择Toggle值改变事件监听
        panel_setMode.transform.Find("Bg/Left/Toggle_0").GetComponent<Toggle>().onValueChanged.AddListener(OnToggleValueChanged_0);
        // Each beat toggle shows its own action list and loads that beat's slider values.
        panel_setMode.transform.Find("Bg/Left/Toggle_1").GetComponent<Toggle>().onValueChanged.AddListener(OnToggleValueChanged_1);
        panel_setMode.transform.Find("Bg/Left/Toggle_2").GetComponent<Toggle>().onValueChanged.AddListener(OnToggleValueChanged_2);
        panel_setMode.transform.Find("Bg/Left/Toggle_3").GetComponent<Toggle>().onValueChanged.AddListener(OnToggleValueChanged_3);
        // 所有眼睛Toggle，
        for (int i = 0; i < toggle_allEye.Length; i++)
        {
            // 设置Toggle所在的Group
            toggle_allEye[i].group = scrollRect_eye.content.GetComponent<MyToggleGroup>();
            // 把Toggle中Check Image也添加到List中，切换颜色
            toggle_allEye[i].m_ChangeImage = toggle_allEye[i].transform.Find("Image_checkMark").GetComponent<Image>();
            // 添加按键事件监听
            toggle_allEye[i].onValueChanged.AddListener(OnToggleValueChanged_eye);
            // 获得指定精灵并赋值
            toggle_allEye[i].transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Decorate/Eye/" + i + "_1");
        }
        // 所有口唇Toggle 
        for (int i = 0; i < toggle_allMouth.Length; i++)
        {
            // Same set-up as for the eyes: shared group, check image, the shared listener, and a
            // sprite loaded by index from "Textures/Decorate/Mouth/{i}_1".
            toggle_allMouth[i].group = scrollRect_mouth.content.GetComponent<MyToggleGroup>();
            toggle_allMouth[i].m_ChangeImage = toggle_allMouth[i].transform.Find("Image_checkMark").GetComponent<Image>();
            toggle_allMouth[i].onValueChanged.AddListener(OnToggleValueChanged_mouth);
            toggle_allMouth[i].transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Decorate/Mouth/" + i + "_1");
        }
        // 所有表情Toggle 
        for (int i = 0; i < toggle_allGlasses.Length; i++)
        {
            // Same set-up for expressions, except that the sprite path has no "_1" suffix:
            // "Textures/Decorate/Glasses/{i}".
            toggle_allGlasses[i].group = scrollRect_glasses.content.GetComponent<MyToggleGroup>();
            toggle_allGlasses[i].m_ChangeImage = toggle_allGlasses[i].transform.Find("Image_checkMark").GetComponent<Image>();
            toggle_allGlasses[i].onValueChanged.AddListener(OnToggleValueChanged_glasses);
            toggle_allGlasses[i].transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Textures/Decorate/Glasses/" + i);
        }
        // 下拉菜单按钮值改变监听
        dropDown_action.onValueChanged.AddListener(OnDropDownActionValueChange);
    }

    /// <summary>
    /// 更新检测方法（检测手机方向 & 监听退出游戏按钮按下）
    /// </summary>
    private void Update()
    {
        // 音乐播放结束
        if (audioSource != null && audioSource.clip != null && Mathf.Abs(audioSource.clip.length - audioSource.time) < 0.1f)
        {
            // The end of the song is found by polling: the playback position must be within 0.1 s
            // of the clip length, for example 179.95 s of a 180 s clip.
            audioSource.Stop();
            // Objects without a DanceContrl are skipped; each of the others has its dance data
            // reset.
            for (int i = 0; i < GameInfo.Instance().allObj.Count; i++)
            {
                if (GameInfo.Instance().allObj[i].GetComponent<DanceContrl>() != null)
                {
                    GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().ResetAllData();
                }
                audioSource.time = 0;
            }
            // Turns back on the controls that OnRePlayBtnClick disabled for the length of a
            // replay.
            btn_backHome.gameObject.SetActive(true);
            dropDown_music_1.interactable = true;
            dropDown_music_2.interactable = true;
            btn_setMode.interactable = true;
            // 视效开关
            toggle_filter.interactable = true;
            toggle_isCustom.interactable = true;
            toggle_isNotCustom.interactable = true;

            // The end panel pops in from scale 0 to 1 over 0.3 s.
            panel_end.gameObject.SetActive(true);
            panel_end.transform.Find("Bg").localScale = Vector3.zero;
            panel_end.transform.Find("Bg").DOScale(Vector3.one, 0.3f);
            // 隐藏两个Dropdown
            dropDown_music_1.Hide();
            dropDown_music_2.Hide();
        }
        // 退出游戏
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // A second Escape while exit is still true quits; otherwise a tip is shown and the
            // flag is armed.
            if (exit) { Application.Quit(); }
            else
            {
                // 第一次键
                exit = true;
                // 设定退出面板状态
                exitTip.GetComponent<CanvasGroup>().alpha = 0;
                // The tip starts at alpha 0, fades in over 0.5 s, holds for 1 s and fades out over
                // 0.5 s. That gives about a two-second window, after which exit is reset.
                exitTip.SetActive(true);
                // 淡入淡出，两秒消失
                exitTip.GetComponent<CanvasGroup>().DOFade(1, 0.5f).OnComplete(() =>
                {
                    exitTip.GetComponent<CanvasGroup>().DOFade(0, 0.5f).SetDelay(1f).OnComplete(() =>
                    {
                        exitTip.SetActive(false);
                        exit = false;
                    });
                });
            }
        }
        // 在主场景不同状态下检测手机方向,当手机竖直，则开启相机检测，否则给出提示信息。
        if (isDetect) { return; }
        // The orientation check runs only on Android and iOS; on other platforms the tip and the
        // detect button are left as they are.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Gravity is read in units of g and needs the gyro enabled, which EnterGame does. An
            // upright phone passes: for example (0.1, -0.95, 0.3) passes all three tests, while
            // (0.5, -0.8, 0.1) fails the x test and shows the tip.
            if (Mathf.Abs(Input.gyro.gravity.x) <= 0.2f)
            {
                if (Mathf.Abs(Input.gyro.gravity.y) >= 0.8f)
                {
                    if (Mathf.Abs(Input.gyro.gravity.z) <= 0.6f)
                    {
                        cameraTip.gameObject.SetActive(false);
                        btn_detect.gameObject.SetActive(true);
                        return;
                    }
                }
            }
            // Any failed test shows the hold-upright tip and hides the detect button.
            cameraTip.gameObject.SetActive(true);
            btn_detect.gameObject.SetActive(false);
            return;
        }
    }

    /// <summary>
    /// 进入游戏方法
    /// </summary>
    private void EnterGame()
    {
        // 相关物体淡入淡出切换
        panel_login.GetComponent<CanvasGroup>().DOFade(0, 0.3f).OnComplete(() =>
            {
                // The panels swap only after the login fade completes, 0.3 s after the tap.
                panel_login.SetActive(false);
                panel_main.SetActive(true);
                panel_main.GetComponent<CanvasGroup>().alpha = 0;
                panel_main.GetComponent<CanvasGroup>().DOFade(1, 0.3f);
                // Turning the gyro on here is what gives Update's orientation check its readings.
                Input.gyro.enabled = true;
                if (Application.platform == RuntimePlatform.Android)
                {
                    // The banner call is made only on Android.
                    AndroidADHelper.ShowBannerAd();
                }
            });
    }

    /// <summary>
    /// 检测按钮点击方法
    /// </summary>
    private void OnDetectBtnClick()
    {
        // Setting isDetect stops Update from showing the detect button again while detection runs,
        // and the gyro is turned off until back home or an error.
        isDetect = true;
        Input.gyro.enabled = false;
        PlayDetectAnim();
        btn_detect.gameObject.SetActive(false);
        // The callback plays the song of whichever dropdown is active, swaps main for dance, and
        // stops the sweep that PlayDetectAnim started.
        phoneCamera.OnDetectionClick(() =>
        {
            if (toggle_isCustom.isOn == true) { ChangeMusic(dropDown_music_1.value); }
            else { ChangeMusic(dropDown_music_2.value); }
            panel_main.SetActive(false);
            panel_dance.SetActive(true);
            StopDetectAnim();
        });
    }

    /// <summary>
    /// 返回主场景按钮方法
    /// </summary>
    public void OnBackHomeBtnClick()
    {
        // Objects are torn down first, then the panels swap, and orientation checking resumes
        // because isDetect is cleared and the gyro is turned back on.
        ResetToMain();
        panel_dance.SetActive(false);
        panel_main.SetActive(true);
        isDetect = false;
        Input.gyro.enabled = true;
    }

    /// <summary>
    /// 关闭结束面板按钮方法
    /// </summary>
    private void OnCloseBtnClick()
    {
        // The panel is deactivated only after its Bg has shrunk to zero over 0.3 s.
        panel_end.transform.Find("Bg").DOScale(Vector3.zero, 0.3f).OnComplete(() =>
            panel_end.gameObject.SetActive(false));
    }

    /// <summary>
    /// 关闭网页跳转面板按钮方法
    /// </summary>
    public void CloseMorePanel()
    {
        panel_more.transform.Find("Bg").DOScale(Vector3.zero, 0.3f).OnComplete(() =>
            panel_more.gameObject.SetActive(false));
    }

    /// <summary>
    /// 网页跳转按钮方法
    /// </summary>
    public void OnMoreBtnClick()
    {
        // Shrinks the end panel, then pops the web panel in from scale 0 to 1; each step takes 0.3
        // s.
        panel_end.transform.Find("Bg").DOScale(0, 0.3f).OnComplete(() =>
        {
            panel_end.SetActive(false);
            panel_more.SetActive(true);
            panel_more.transform.Find("Bg").localScale = Vector3.zero;
            panel_more.transform.Find("Bg").DOScale(1, 0.3f);
        });
    }

    /// <summary>
    /// 跳转浏览器下载新版本方法
    /// </summary>
    public void OnOpenVersionWebBtnClick()
    {
        // The link opens in the completion callback, 0.3 s after the click, using downLoadUrl from
        // the config.
        panel_end.transform.Find("Bg").DOScale(Vector3.zero, 0.3f).OnComplete(() =>
        {
            Application.OpenURL(downLoadUrl);
        });
    }

    /// <summary>
    /// 跳转浏览器方法
    /// </summary>
    public void OnOpenWebBtnClick()
    {
        panel_end.transform.Find("Bg").DOScale(Vector3.zero, 0.3f).OnComplete(() =>
        {
            string url = "http://portal.example/";
            Application.OpenURL(url);
        });
    }

    /// <summary>
    /// 点击重新按钮方法
    /// </summary>
    public void OnRePlayBtnClick()
    {
        // During a replay the back button is hidden and the music, mode and filter controls are
        // locked. Update unlocks them when the song ends.
        btn_backHome.gameObject.SetActive(false);
        // 禁止使用下拉菜单,设置模式按钮及视效开关
        dropDown_music_1.interactable = false;
        dropDown_music_2.interactable = false;
        btn_setMode.interactable = false;
        toggle_filter.interactable = false;
        toggle_isCustom.interactable = false;
        toggle_isNotCustom.interactable = false;

        panel_end.transform.Find("Bg").DOScale(Vector3.zero, 0.3f).OnComplete(() =>
        {
            panel_end.gameObject.SetActive(false);
            // The replay starts only once the end panel has finished shrinking.
            AllBottlesPlay();
        });
    }

    /// <summary>
    /// 所有瓶子重新播放方法
    /// </summary>
    public void AllBottlesPlay()
    {
        // Used for the first play, for song changes and for replays. Entries without a DanceContrl
        // are skipped.
        for (int i = 0; i < GameInfo.Instance().allObj.Count; i++)
        {
            if (GameInfo.Instance().allObj[i].GetComponent<DanceContrl>() != null)
            {
                // Stop, reset and then play, so each object restarts from a clean state, not from
                // where it left off.
                GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().StopDance();
                GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().ResetAllData();
                GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().PlayDance();
            }
        }
    }

    /// <summary>
    /// 启动正在检测动画
    /// </summary>
    private void PlayDetectAnim()
    {
        anim_detect.gameObject.SetActive(true);
        // The offset is half the image width plus half the canvas width, so the image starts just
        // off the left edge and ends just off the right. For example, a 1280-wide canvas and a
        // 200-wide image give an offset of 740, and the image moves from -740 to 740 in 3.5 s,
        // repeating.
        var offset = anim_detect.Find("Image").GetComponent<RectTransform>().rect.width / 2 + GetComponent<RectTransform>().rect.width / 2;
        anim_detect.Find("Image").GetComponent<RectTransform>().anchoredPosition = new Vector2(-offset, 0f);
        seq_detect = DOTween.Sequence();
        seq_detect.Append(anim_detect.Find("Image").GetComponent<RectTransform>()
                .DOAnchorPos(new Vector2(offset, 0), 3.5f, false).SetEase(Ease.Linear));
        seq_detect.SetLoops(-1);
    }

    /// <summary>
    /// 暂停正在检测动画
    /// </summary>
    public void StopDetectAnim()
    {
        anim_detect.gameObject.SetActive(false);
        // Kill stops the endless loop; the field is set to null so no stale sequence is kept.
        // Callers must have run PlayDetectAnim first.
        seq_detect.Kill();
        seq_detect = null;
    }

    /// <summary>
    /// 重置主场景方法
    /// </summary>
    private void ResetToMain()
    {
        // Leaves set-up mode and rewinds and stops the music before the camera restarts.
        isAuto = false;
        audioSource.time = 0;
        audioSource.Stop();
        btn_detect.gameObject.SetActive(true);
        phoneCamera.StartCamera();
        // Assigning null removes every handler from the beat detector, including any that
        // ChangeFilterMode added.
        phoneCamera.animTrans.GetComponent<BeatDetection>().CallBackFunction = null;
        // Unlike AllBottlesPlay, this loop reads DanceContrl with no check, so every entry is
        // expected to have one.
        for (int i = 0; i < GameInfo.Instance().allObj.Count; i++)
        {
            for (int j = 0; j < GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().AllEffects.Count; j++)
            {
                if (GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().AllEffects[j] != null)
                {
                    Destroy(GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().AllEffects[j]);
                }
            }
            if (GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().anim_money != null)
            {
                Destroy(GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().anim_money);
            }
            // Destroy is deferred to the end of the frame, so the component can still be written
            // after its object has been queued for destruction.
            GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().anim_money = null;
            Destroy(GameInfo.Instance().allObj[i]);
        }
        // Destroyed objects stay in the list until it is cleared, so this Clear is what empties
        // GameInfo.allObj.
        GameInfo.Instance().allObj.Clear();
    }

    /// <summary>
    /// 错误提示方法
    /// </summary>
    /// <param name="msg"></param>
    public void DetectError(string msg)
    {
        // Outside a detection (the user-id request at start) only the message is shown.
        bool detecting = isDetect;
        if (detecting) { StopDetectAnim(); }
        isDetect = false;
        Input.gyro.enabled = true;
        // The message goes into the error text while the image pulses.
        anim_error.gameObject.SetActive(true);
        anim_error.Find("Text").GetComponent<Text>().text = msg;
        // Two pulses to 1.1 and back take 1 s, followed by a 0.5 s hold, so the error shows for
        // about 1.5 s before it is hidden.
        Sequence seq = DOTween.Sequence();
        seq.Append(anim_error.Find("Image").transform.DOScale(1.1f, 0.25f));
        seq.Append(anim_error.Find("Image").transform.DOScale(1f, 0.25f));
        seq.Append(anim_error.Find("Image").transform.DOScale(1.1f, 0.25f));
        seq.Append(anim_error.Find("Image").transform.DOScale(1f, 0.25f));
        seq.AppendInterval(0.5f);
        seq.OnComplete(() =>
        {
            anim_error.gameObject.SetActive(false);
            if (detecting) { ResetToMain(); }
        });
    }
    #endregion

    #region 协同程序

    /// <summary>
    /// 从OSS上下载数据方法
    /// </summary>
    private IEnumerator DownLoad_OSS()
    {
        // 该URL用于下载配置文件
        string url = "https://config-bucket.example/Config.txt";
        // The request is awaited by yielding the WWW object; Init starts this coroutine before the
        // lists are built, and it finishes on a later frame.
        WWW www = new WWW(url);
        yield return www;
        // A failed download keeps the defaults: no update panel and no songs left out.
        if (string.IsNullOrEmpty(www.error))
        {
            // byte数组转换成UTF8编码的string，转换成Json字典
            string res = Encoding.UTF8.GetString(www.bytes);
            // The config is expected to be a JSON object with "url", "version" and "music" fields.
            JsonObject dic = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(res);
            downLoadUrl = dic["url"].ToString();
            // A version mismatch pops the update panel in from scale 0 over 0.3 s.
            if (dic["version"].ToString() != version)
            {
                panel_version.gameObject.SetActive(true);
                panel_version.transform.Find("Bg").transform.localScale = Vector3.zero;
                panel_version.transform.Find("Bg").DOScale(Vector3.one, 0.3f);
            }
            // "music" is a comma-separated list of song ids to leave out. For example "3,7"
            // becomes ["3", "7"], and these are compared with the id part of each music list line.
            GameInfo.Instance().forbiddenMusicList = dic["music"].ToString().Split(',').ToList();
        }
        // Runs after both success and failure, so the dropdowns always get filled, with no songs
        // left out when the download failed.
        GetAllMusic();
    }

    /// <summary>
    /// 获得本地所有最新音乐并添加到下拉菜单
    /// </summary>
    private void GetAllMusic()
    {
        // Runs once per launch; a second run would add duplicate keys to the music dictionaries,
        // which Dictionary.Add rejects.
        dropDown_music_1.options.Clear();
        dropDown_music_2.options.Clear();
        // 1.歌曲：ID，歌曲名称
        string[] list1 = Resources.Load<TextAsset>("Configures/MusicList_1").text.Split('\n');
        // Each line is "id:name". The dictionary maps the name to the id, for example "5:Song"
        // gives musicList_1["Song"] = "5", and every line needs a colon and a unique name.
        for (int i = 0; i < list1.Length; i++)
        {
            GameInfo.Instance().musicList_1.Add(list1[i].Split(':')[1], list1[i].Split(':')[0]);
            // Left-out songs still enter the dictionary, but they get no dropdown option.
            if (GameInfo.Instance().forbiddenMusicList.Contains(list1[i].Split(':')[0])) { continue; }
            Dropdown.OptionData op = new Dropdown.OptionData();
            op.text = list1[i].Split(':')[1];
            dropDown_music_1.options.Add(op);
        }
        // The caption is set to the first remaining option, so at least one song in each list must
        // be allowed.
        dropDown_music_1.captionText.text = dropDown_music_1.options[0].text;

        string[] list2 = Resources.Load<TextAsset>("Configures/MusicList_2").text.Split('\n');
        for (int i = 0; i < list2.Length; i++)
        {
            GameInfo.Instance().musicList_2.Add(list2[i].Split(':')[1], list2[i].Split(':')[0]);
            if (GameInfo.Instance().forbiddenMusicList.Contains(list2[i].Split(':')[0])) { continue; }
            Dropdown.OptionData op = new Dropdown.OptionData();
            op.text = list2[i].Split(':')[1];
            dropDown_music_2.options.Add(op);
        }
        dropDown_music_2.captionText.text = dropDown_music_2.options[0].text;
    }

    /// <summary>
    /// 获得本地所有运动模式的组合
    /// </summary>
    private void GetAllMode()
    {
        // 获得动作组合列表
        string[] list = Resources.Load<TextAsset>("Configures/ModeList").text.Split('\n');
        // Each ModeList line is "id:name", and modeDic maps the name to the id; its Count is also
        // used to scroll the action lists.
        for (int i = 0; i < list.Length; i++)
        {
            // The split line gives the id at index 0 and the name at index 1.
            string[] single = list[i].Split(':');
            GameInfo.Instance().modeDic.Add(single[1], Convert.ToInt32(single[0]));
            // 有4个滚动区域
            for (int j = 0; j < 4; j++)
            {
                // 加载预制体动作
                GameObject action = Instantiate(Resources.Load<GameObject>("Prefabs/Action"), scrollRect_actions[j].content);
                // The prefab is named by its line index i, not by the id in the file. The listener
                // below turns this name back into the action number, so a line's position is what
                // ends up stored.
                action.name = i.ToString();
                action.transform.Find("Text").GetComponent<Text>().text = single[1];
                action.GetComponent<MyToggle>().isOn = false;
                // 默认ID为1的动作
                if (i == 1) { action.GetComponent<MyToggle>().isOn = true; }
                // Sharing one group per list keeps a single action selected in each beat's list.
                action.GetComponent<MyToggle>().group = scrollRect_actions[j].content.GetComponent<MyToggleGroup>();
                // 添加事件监听（执行动作）
                action.GetComponent<MyToggle>().onValueChanged.AddListener((isOn) =>
                {
                    // The id comes from the clicked object's name, and it goes into the slot of
                    // the beat being edited, whose list is the only one shown.
                    if (isOn)
                    {
                        // When IsOn is changed in code with nothing selected, actions is left
                        // untouched.
                        if (EventSystem.current.currentSelectedGameObject != null)
                            actions[curBeatType] = Convert.ToInt32(EventSystem.current.currentSelectedGameObject.name);
                    }
                });
            }
        }
    }

    /// <summary>
    /// 获得本地可更改的动作集合
    /// </summary>
    private void GetLocalAction()
    {
        // A preset holds four "action,range,time" beats followed by "eye,mouth,glasses", all
        // separated by ':'. For example m1 gives beat 0 action 23 with range 0 and time 0, and
        // decorations eye 9, mouth 8, expression 0.
        string m1 = "23,0,0:17,0,0:9,0,0:11,0,0:9,8,0";
        string m2 = "21,0,0:22,0,0:18,0,0:16,0,0:2,6,0";
        string m3 = "15,0,0:16,0,0:12,0,0:11,0,0:4,3,0";
        string m4 = "12,0,0:9,0,0:19,0,0:20,0,0:4,1,0";
        string m5 = "9,0,0:24,0,0:18,0,0:12,0,0:1,2,0";
        // The five presets are joined with newlines, one preset per line.
        string m = m1 + "\n" + m2 + "\n" + m3 + "\n" + m4 + "\n" + m5;
        // A saved string wins; on first launch the defaults are stored, so the key always holds a
        // value afterwards.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("LocalAction"))) { PlayerPrefs.SetString("LocalAction", m); } else { m = PlayerPrefs.GetString("LocalAction"); }
        string[] list = m.Split('\n');
        // Keys are 0 up to the line count minus 1, and the dropdown below always offers five, so
        // the stored string must have five lines.
        for (int i = 0; i < list.Length; i++) { GameInfo.Instance().localAction.Add(i, list[i]); }
        dropDown_action.options.Clear();
        for (int i = 0; i < 5; i++)
        {
            Dropdown.OptionData op = new Dropdown.OptionData();
            op.text = "动作" + (i + 1);
            dropDown_action.options.Add(op);
        }
        dropDown_action.captionText.text = dropDown_action.options[0].text;
        // Loads the preset selected in the dropdown, which is preset 0 at start-up.
        GetActionData(GameInfo.Instance().localAction[dropDown_action.value]);
    }

    /// <summary>
    /// 根据传递过来的数据执行动作
    /// </summary>
    private void GetActionData(string data)
    {
        // a[0] to a[3] are the beats and a[4] holds the decoration ids.
        string[] a = data.Split(':');
        for (int i = 0; i < 4; i++)
        {
            // The old action toggle is found by child index actions[i] and turned off before the
            // new one is turned on. This relies on child index matching action number, as
            // GetAllMode sets up.
            scrollRect_actions[i].content.GetChild(actions[i]).GetComponent<MyToggle>().IsOn = false;
            actions[i] = Convert.ToInt32(a[i].Split(',')[0]);
            scrollRect_actions[i].content.GetChild(actions[i]).GetComponent<MyToggle>().IsOn = true;
            // Range and time are the second and third fields of the beat.
            float range = Convert.ToSingle(a[i].Split(',')[1]);
            float time = Convert.ToSingle(a[i].Split(',')[2]);
            // Setting the sliders calls their callbacks, which write into ranges/times at
            // curBeatType, so they are set only for the beat being edited.
            if (i == curBeatType) { slider_range.value = range; slider_time.value = time; }
            // Every beat slot is stored directly, whether or not its slider was touched.
            ranges[i] = range;
            times[i] = time;
        }
        // The same off-then-on swap is done for the decorations, using each id string as an index
        // into its toggle array.
        toggle_allEye[Convert.ToInt32(eyeId)].IsOn = false;
        eyeId = a[4].Split(',')[0];
        toggle_allEye[Convert.ToInt32(eyeId)].IsOn = true;
        toggle_allMouth[Convert.ToInt32(mouthId)].IsOn = false;
        mouthId = a[4].Split(',')[1];
        toggle_allMouth[Convert.ToInt32(mouthId)].IsOn = true;
        toggle_allGlasses[Convert.ToInt32(glassesId)].IsOn = false;
        glassesId = a[4].Split(',')[2];
        toggle_allGlasses[Convert.ToInt32(glassesId)].IsOn = true;
        // Only the preview object is decorated here; detected objects get the ids in
        // OnPlayModeBtnClick.
        StartCoroutine(curDanceContrl.SetDecorate(eyeId, mouthId, glassesId));
    }

    /// <summary>
    /// 切换滤镜开关方法
    /// </summary>
    private void ChangeFilterMode(bool isOn)
    {
        // 所有物体滤镜相关逻辑
        for (int i = 0; i < GameInfo.Instance().allObj.Count; i++)
        {
            // Only entries that are not bottles are affected. With the filter on, their handler is
            // taken off the beat callback; with it off, the handler is added again.
            if (!GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().isBottle)
            {
                // 开启滤镜时移除节拍回调，关闭时重新添加
                if (isOn) { GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().MyBeatDetection.CallBackFunction -= GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().MyCallbackEventHandler; }
                else { GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().MyBeatDetection.CallBackFunction += GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().MyCallbackEventHandler; }
            }
        }
        // On moves the knob to x = 20 at scale 1; off moves it to x = -20 at scale 0.3, each over
        // 0.25 s.
        float offset = 0; float scale = 1;
        if (isOn) { offset = 20; scale = 1f; } else { offset = -20; scale = 0.3f; }
        // 滤镜动画，拨动开关
        toggle_filter.transform.Find("Image").GetComponent<RectTransform>().DOAnchorPosX(offset, 0.25f);
        toggle_filter.transform.Find("Image").DOScale(scale, 0.25f);
        // 当前正在动画则不再重复提示
        if (isOn && panel_dance.transform.Find("Bg/Tip").GetComponent<CanvasGroup>().alpha == 0)
        {
            // 淡入淡出视效提示
            panel_dance.transform.Find("Bg/Tip").GetComponent<CanvasGroup>().alpha = 1;
            // The tip shows at full opacity, waits 2 s, then fades out over 2 s.
            panel_dance.transform.Find("Bg/Tip").GetComponent<CanvasGroup>().DOFade(0, 2f).SetDelay(2f);
        }
        // In the first music mode the current song is restarted, which replays every object and
        // turns the decoration toggles off.
        if (toggle_isCustom.isOn) { ChangeMusic(dropDown_music_1.value); }
    }

    /// <summary>
    /// 切换音乐集合，音乐集合的切换方法
    /// </summary>
    private void ChangeDanceMode(bool isOn)
    {
        // Each mode shows its own dropdown, and the mode-setting button belongs only to the second
        // mode.
        dropDown_music_1.gameObject.SetActive(isOn);
        dropDown_music_2.gameObject.SetActive(!isOn);
        btn_setMode.gameObject.SetActive(!isOn);
        // Switching mode restarts playback with the selected song of the new mode.
        if (isOn) { ChangeMusic(dropDown_music_1.value); }
        else { ChangeMusic(dropDown_music_2.value); }
    }

    /// <summary>
    /// 音乐下拉菜单改变触发事件方法
    /// </summary>
    private void ChangeMusic(int index)
    {
        // 如果炫技歌曲ID为3或4，则眼睛开关、口唇开关、表情开关均不可用
        if (toggle_isCustom.isOn)
        {
            // The displayed name is turned back into its id. Ids "3" and "4" lock the decoration
            // controls; any other id, or the second mode, unlocks them.
            string value = GameInfo.Instance().musicList_1[dropDown_music_1.options[index].text];
            if (value == "3" || value == "4")
            {
                toggle_eye.interactable = false;
                toggle_mouth.interactable = false;
                toggle_glasses.interactable = false;
                btn_eyeAnim.interactable = false;
            }
            else
            {
                toggle_eye.interactable = true;
                toggle_mouth.interactable = true;
                toggle_glasses.interactable = true;
                btn_eyeAnim.interactable = true;
            }
        }
        else
        {
            toggle_eye.interactable = true;
            toggle_mouth.interactable = true;
            toggle_glasses.interactable = true;
            btn_eyeAnim.interactable = true;
        }
        // RePlayDance picks the clip from the caption text, not from index.
        RePlayDance();
    }

    /// <summary>
    /// 使所有瓶子重新播放新歌曲
    /// </summary>
    private void RePlayDance()
    {
        // The clip is loaded by id from Resources, for example id "5" loads "Music/5".
        if (toggle_isCustom.isOn) { audioSource.clip = Resources.Load<AudioClip>("Music/" + GameInfo.Instance().musicList_1[dropDown_music_1.captionText.text]); }
        else { audioSource.clip = Resources.Load<AudioClip>("Music/" + GameInfo.Instance().musicList_2[dropDown_music_2.captionText.text]); }
        // Objects restart with the new clip in place.
        AllBottlesPlay();

        // 取消其他视效效果
        toggle_eye.isOn = false;
        toggle_mouth.isOn = false;
        toggle_glasses.isOn = false;
        // Each call with false hides that decoration on every object.
        ToggleChanged_eye(false);
        ToggleChanged_glasses(false);
        ToggleChanged_mouth(false);
    }
    #endregion

    #region UI方法及UI动画方法
    /// <summary>
    /// 音乐动画
    /// </summary>
    private void Anim_music()
    {
        // The circle loop fades out while growing to 1.3 over 1 s, snaps back to scale 1, then
        // fades in over 0.2 s, for ever.
        panel_dance.transform.Find("Bg/Up/Anim_music/Image_circle").GetComponent<CanvasGroup>().alpha = 1;
        Image image_music_1 = panel_dance.transform.Find("Bg/Up/Anim_music/Image_music/Image_1").GetComponent<Image>();
        // Subtracting an alpha of 1 makes both notes fully transparent before their fade-ins.
        image_music_1.color -= new Color(0, 0, 0, 1);
        Image image_music_2 = panel_dance.transform.Find("Bg/Up/Anim_music/Image_music/Image_2").GetComponent<Image>();
        image_music_2.color -= new Color(0, 0, 0, 1);
        // Image_1 starts at scale 0.2, which is what its loop grows from.
        panel_dance.transform.Find("Bg/Up/Anim_music/Image_music/Image_1").localScale = Vector3.one * 0.2f;

        Sequence seq_1 = DOTween.Sequence();
        seq_1.Append(panel_dance.transform.Find("Bg/Up/Anim_music/Image_circle").GetComponent<CanvasGroup>().DOFade(0, 1));
        seq_1.Join(panel_dance.transform.Find("Bg/Up/Anim_music/Image_circle").DOScale(1.3f, 1).OnComplete(() =>
            panel_dance.transform.Find("Bg/Up/Anim_music/Image_circle").transform.localScale = Vector3.one));
        seq_1.Append(panel_dance.transform.Find("Bg/Up/Anim_music/Image_circle").GetComponent<CanvasGroup>().DOFade(1, 0.2f).OnComplete(() =>
            panel_dance.transform.Find("Bg/Up/Anim_music/Image_circle").GetComponent<CanvasGroup>().alpha = 1));
        seq_1.SetLoops(-1);

        // Image_1 grows to scale 1 and fades in over 1.2 s, repeating.
        Sequence seq_2 = DOTween.Sequence();
        seq_2.Append(panel_dance.transform.Find("Bg/Up/Anim_music/Image_music/Image_1").DOScale(1f, 1.2f));
        seq_2.Join(panel_dance.transform.Find("Bg/Up/Anim_music/Image_music/Image_1").GetComponent<Image>().DOFade(1, 1.2f));
        seq_2.SetLoops(-1);

        // Image_2 appears almost at once, then over 1.19 s shrinks to 0.2, fades out and drifts.
        // The drift target is drawn once when this is built (x from 50 to 79, y from 20 to 49), so
        // every loop drifts to the same point.
        Sequence seq_3 = DOTween.Sequence();
        seq_3.Append(panel_dance.transform.Find("Bg/Up/Anim_music/Image_music/Image_2").GetComponent<Image>().DOFade(1, 0.01f));
        seq_3.Append(panel_dance.transform.Find("Bg/Up/Anim_music/Image_music/Image_2").DOScale(0.2f, 1.19f));
        seq_3.Join(panel_dance.transform.Find("Bg/Up/Anim_music/Image_music/Image_2").GetComponent<Image>().DOFade(0, 1.19f));
        seq_3.Join(panel_dance.transform.Find("Bg/Up/Anim_music/Image_music/Image_2").GetComponent<RectTransform>()
            .DOAnchorPosX(UnityEngine.Random.Range(50, 80), 1.19f, false).SetEase(Ease.InOutCubic));
        seq_3.Join(panel_dance.transform.Find("Bg/Up/Anim_music/Image_music/Image_2").GetComponent<RectTransform>()
            .DOAnchorPosY(UnityEngine.Random.Range(20, 50), 1.19f, false).SetEase(Ease.Linear));
        seq_3.SetLoops(-1);

        Sequence seq_4 = DOTween.Sequence();
        // Each caption scrolls from x = 300 to 0 over 2.5 s, pauses for 1 s, then scrolls to -300,
        // and the whole run repeats.
        dropDown_music_1.captionText.GetComponent<RectTransform>().anchoredPosition = new Vector2(300, 0);
        seq_4.Append(dropDown_music_1.captionText.GetComponent<RectTransform>()
            .DOAnchorPosX(0, 2.5f, false).SetLoops(-1).SetEase(Ease.Linear));
        seq_4.AppendInterval(1f);
        seq_4.Append(dropDown_music_1.captionText.GetComponent<RectTransform>()
            .DOAnchorPosX(-300, 2.5f, false).SetLoops(-1).SetEase(Ease.Linear));
        seq_4.SetLoops(-1);

        Sequence seq_5 = DOTween.Sequence();
        // The same marquee is used for the second dropdown's caption.
        dropDown_music_2.captionText.GetComponent<RectTransform>().anchoredPosition = new Vector2(300, 0);
        seq_5.Append(dropDown_music_2.captionText.GetComponent<RectTransform>()
            .DOAnchorPosX(0, 2.5f, false).SetLoops(-1).SetEase(Ease.Linear));
        seq_5.AppendInterval(1f);
        seq_5.Append(dropDown_music_2.captionText.GetComponent<RectTransform>()
            .DOAnchorPosX(-300, 2.5f, false).SetLoops(-1).SetEase(Ease.Linear));
        seq_5.SetLoops(-1);
    }

    /// <summary>
    /// 眼睛开关触发事件方法
    /// </summary>
    private void ToggleChanged_eye(bool isOn)
    {
        // An eye image is shown only when a sprite is set and eyeId is not "0"; with the filter
        // on, objects that are not bottles keep it hidden whatever isOn is.
        for (int i = 0; i < GameInfo.Instance().allObj.Count; i++)
        {
            // 若场景中物体的眼睛Id不为0
            if (GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().image_eye.sprite != null &&
                    GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().eyeId != "0")
            {
                GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().image_eye.enabled = isOn;
                if (toggle_filter.isOn && !GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().isBottle)
                    GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().image_eye.enabled = false;
            }
            else { GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().image_eye.enabled = false; }
        }
    }

    /// <summary>
    /// 表情开关触发事件方法
    /// </summary>
    private void ToggleChanged_glasses(bool isOn)
    {
        // Same rule for expressions, using glassesId and image_glasses.
        for (int i = 0; i < GameInfo.Instance().allObj.Count; i++)
        {
            if (GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().image_glasses.sprite != null &&
               GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().glassesId != "0")
            {
                GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().image_glasses.enabled = isOn;
                if (toggle_filter.isOn && !GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().isBottle)
                    GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().image_glasses.enabled = false;
            }
            else { GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().image_glasses.enabled = false; }
        }
    }

    /// <summary>
    /// 口唇开关触发事件方法
    /// </summary>
    private void ToggleChanged_mouth(bool isOn)
    {
        // Same rule for mouths, using mouthId and image_mouth.
        for (int i = 0; i < GameInfo.Instance().allObj.Count; i++)
        {
            if (GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().image_mouth.sprite != null &&
                GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().mouthId != "0")
            {
                GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().image_mouth.enabled = isOn;
                if (toggle_filter.isOn && !GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().isBottle)
                    GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().image_mouth.enabled = false;
            }
            else { GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().image_mouth.enabled = false; }
        }
    }

    /// <summary>
    /// 眨眼睛按钮方法
    /// </summary>
    private void OnEyeAnimBtnClick()
    {
        // Every entry needs a DanceContrl, since it is read with no check.
        for (int i = 0; i < GameInfo.Instance().allObj.Count; i++)
        {
            GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().StartEyeAnim();
        }
    }

    /// <summary>
    /// 切换到模式设定面板
    /// </summary>
    public void OpenAutoSetPanel()
    {
        // 移除所有瓶子的动作
        for (int i = 0; i < GameInfo.Instance().allObj.Count; i++)
        {
            // Objects stop and reset so that set-up starts from rest; closing the panel without
            // playing leaves them stopped.
            if (GameInfo.Instance().allObj[i].GetComponent<DanceContrl>() != null)
            {
                GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().StopDance();
                GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().ResetAllData();
            }
        }
        // 重置模式设定面板中的动画
        curDanceContrl.ResetAllData();
        // isAuto表示当前设定的模式
        isAuto = true;
        // The panel opens once isAuto is set, so IsAuto reads true while it is shown.
        panel_setMode.SetActive(true);
        // 隐藏横幅广告
        if (Application.platform == RuntimePlatform.Android) { AndroidADHelper.HideBannerAd(); }
    }

    /// <summary>
    /// 拍点0的回调方法
    /// </summary>
    /// <param name="isOn"></param>
    public void OnToggleValueChanged_0(bool isOn)
    {
        // Each beat toggle shows or hides its own action list, so only the selected beat's list is
        // visible.
        panel_setMode.transform.Find("Bg/Left/Image_0").gameObject.SetActive(isOn);
        if (isOn)
        {
            // curBeatType is set before the sliders so their callbacks write this beat's own
            // values back into its slot and refresh the labels.
            curBeatType = 0;
            slider_range.value = ranges[curBeatType];
            slider_time.value = times[curBeatType];
            // 滚动到当前选中的动作
            scrollRect_actions[0].verticalNormalizedPosition = 1 - actions[0] * 1f / GameInfo.Instance().modeDic.Count;
        }
    }

    /// <summary>
    /// 拍点1的回调方法
    /// </summary>
    /// <param name="isOn"></param>
    public void OnToggleValueChanged_1(bool isOn)
    {
        panel_setMode.transform.Find("Bg/Left/Image_1").gameObject.SetActive(isOn);
        if (isOn)
        {
            curBeatType = 1;
            slider_range.value = ranges[curBeatType];
            slider_time.value = times[curBeatType];
            // Scrolls so that the selected action is in view: 1 minus action over the mode count.
            // For example, action 5 of 20 modes gives 0.75, where 1 is the top.
            scrollRect_actions[1].verticalNormalizedPosition = 1 - actions[1] * 1f / GameInfo.Instance().modeDic.Count;
        }
    }

    /// <summary>
    /// 拍点2的回调方法
    /// </summary>
    /// <param name="isOn"></param>
    public void OnToggleValueChanged_2(bool isOn)
    {
        panel_setMode.transform.Find("Bg/Left/Image_2").gameObject.SetActive(isOn);
        if (isOn)
        {
            curBeatType = 2;
            slider_range.value = ranges[curBeatType];
            slider_time.value = times[curBeatType];
            scrollRect_actions[2].verticalNormalizedPosition = 1 - actions[2] * 1f / GameInfo.Instance().modeDic.Count;
        }
    }

    /// <summary>
    /// 拍点3的回调方法
    /// </summary>
    /// <param name="isOn"></param>
    public void OnToggleValueChanged_3(bool isOn)
    {
        panel_setMode.transform.Find("Bg/Left/Image_3").gameObject.SetActive(isOn);
        if (isOn)
        {
            curBeatType = 3;
            slider_range.value = ranges[curBeatType];
            slider_time.value = times[curBeatType];
            scrollRect_actions[3].verticalNormalizedPosition = 1 - actions[3] * 1f / GameInfo.Instance().modeDic.Count;
        }
    }

    /// <summary>
    /// 播放当前模式的方法
    /// </summary>
    public void OnPlayModeBtnClick()
    {
        // 获得当前选择的动作
        BasicAnim mode_0 = (BasicAnim)actions[0];
        // The stored numbers are line indexes from GetAllMode, cast straight to BasicAnim, so the
        // enum values must follow ModeList line order.
        BasicAnim mode_1 = (BasicAnim)actions[1];
        BasicAnim mode_2 = (BasicAnim)actions[2];
        BasicAnim mode_3 = (BasicAnim)actions[3];
        // 视效开关赋值
        toggle_eye.isOn = eyeId != "0" ? true : false;
        // Each decoration toggle is on exactly when its id is not "0".
        toggle_mouth.isOn = mouthId != "0" ? true : false;
        toggle_glasses.isOn = glassesId != "0" ? true : false;
        // Called directly too, because setting isOn fires the listener only when the value
        // changes.
        ToggleChanged_eye(eyeId != "0" ? true : false);
        ToggleChanged_mouth(mouthId != "0" ? true : false);
        ToggleChanged_glasses(glassesId != "0" ? true : false);
        // 遍历所有瓶子集合
        for (int i = 0; i < GameInfo.Instance().allObj.Count; i++)
        {
            // 给瓶子赋予装饰ID
            StartCoroutine(GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().SetDecorate(eyeId, mouthId, glassesId));
            // 给瓶子赋予动作特征ID（即BasicAnim枚举）
            GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().SetAnimMode(0, mode_0, ranges[0], times[0]);
            // 给瓶子赋予动作特征ID（即BasicAnim枚举）
            GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().SetAnimMode(1, mode_1, ranges[1], times[1]);
            // 给瓶子赋予动作特征ID（即BasicAnim枚举）
            GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().SetAnimMode(2, mode_2, ranges[2], times[2]);
            // 给瓶子赋予动作特征ID（即BasicAnim枚举）
            GameInfo.Instance().allObj[i].GetComponent<DanceContrl>().SetAnimMode(3, mode_3, ranges[3], times[3]);
        }
        // 重新播放瓶子的动作
        AllBottlesPlay();
        // 关闭设置面板
        panel_setMode.SetActive(false);
        // 关闭结束面板
        panel_end.SetActive(false);
        // The banner call is made only on Android, matching the hide in OpenAutoSetPanel.
        if (Application.platform == RuntimePlatform.Android) { AndroidADHelper.ShowBannerAd(); }
    }

    /// <summary>
    /// 保存当前模式到本地方法
    /// </summary>
    private void Save2LocalAction()
    {
        // Builds the same format that GetActionData parses. For example, actions {3,1,1,1}, ranges
        // {1,0,0,0}, times {-1,0,0,0} and ids 2, 0, 1 give "3,1,-1:1,0,0:1,0,0:1,0,0:2,0,1".
        string value = string.Empty;
        for (int i = 0; i < 4; i++)
        {
            value += actions[i] + "," + ranges[i] + "," + times[i]; value += ":";
        }
        value += eyeId + "," + mouthId + "," + glassesId;
        string allActions = string.Empty;
        for (int i = 0; i < 5; i++)
        {
            // Only the selected preset is replaced, and the other four are kept. The in-memory
            // localAction is updated too, so going back to this preset loads the saved values.
            if (i == dropDown_action.value) { GameInfo.Instance().localAction[i] = value; allActions += value; }
            else { allActions += GameInfo.Instance().localAction[i]; }
            // Newlines go between the five presets but not after the last one, so splitting gives
            // exactly five lines again.
            if (i != 4) { allActions += "\n"; }
        }
        // The whole five-line string replaces the stored value, which GetLocalAction reads on the
        // next launch.
        PlayerPrefs.SetString("LocalAction", allActions);
    }

    /// <summary>
    /// 预览指定动作方法
    /// </summary>
    public void OnPreviewBtnClick()
    {
        // A click while a preview is still playing is ignored.
        if (seq_preview != null) { return; }
        // BasicAnim为枚举，所有动作配置集合
        seq_preview = curDanceContrl.AllBasicAnim((BasicAnim)actions[curBeatType], slider_range.value, slider_time.value);
        // The 0.25 s pause lets the last pose stay visible before the reset.
        seq_preview.AppendInterval(0.25f);
        seq_preview.OnComplete(() =>
        {
            // The preview object is reset and the guard is cleared, so the next click can start a
            // new preview.
            curDanceContrl.ResetAllData();
            seq_preview = null;
        });
    }

    /// <summary>
    /// 关闭模式设定面板方法
    /// </summary>
    private void OnCloseSetBtnClick()
    {
        // Closing without playing leaves the objects stopped, as OpenAutoSetPanel left them.
        panel_setMode.SetActive(false);
        isAuto = false;
        if (Application.platform == RuntimePlatform.Android) { AndroidADHelper.ShowBannerAd(); }
    }

    /// <summary>
    /// 范围滑动条回调方法
    /// </summary>
    /// <param name="value"></param>
    private void OnSliderValueChange_range(float value)
    {
        // The value is cast to int, which cuts toward zero (for example -0.5 becomes 0 and shows
        // "普通"), and it is stored in the slot of the beat being edited.
        slider_range.value = value;
        string text = "普通";
        // Only -1 and 1 get their own labels; every other value keeps "普通".
        switch ((int)value)
        {
            case -1:
                text = "小"; break;
            case 0:
                text = "普通"; break;
            case 1:
                text = "大"; break;
        }
        slider_range.transform.Find("Text").GetComponent<Text>().text = text;
        // The edited beat's range is what preview, save and play read later.
        ranges[curBeatType] = value;
    }

    /// <summary>
    /// 时间滑动条回调方法
    /// </summary>
    /// <param name="value"></param>
    private void OnSliderValueChange_time(float value)
    {
        // Same handling as the range slider, with -1 labelled fast and 1 slow.
        slider_time.value = value;
        string text = "普通";
        switch ((int)value)
        {
            case -1:
                text = "快"; break;
            case 0:
                text = "普通"; break;
            case 1:
                text = "慢"; break;
        }
        slider_time.transform.Find("Text").GetComponent<Text>().text = text;
        // The edited beat's time is what preview, save and play read later.
        times[curBeatType] = value;
    }

    /// <summary>
    /// 眼睛的回调方法
    /// </summary>
    /// <param name="isOn"></param>
    private void OnToggleValueChanged_eye(bool isOn)
    {
        if (isOn)
        {
            // The id is the clicked toggle's name with its first five characters removed. Because
            // it is read from the selected object, this needs a user click.
            eyeId = EventSystem.current.currentSelectedGameObject.name;
            eyeId = eyeId.Substring(5);
            // The preview object is redecorated at once with all three current ids.
            StartCoroutine(curDanceContrl.SetDecorate(eyeId, mouthId, glassesId));
        }
    }

    /// <summary>
    /// 口唇的回调方法
    /// </summary>
    /// <param name="isOn"></param>
    private void OnToggleValueChanged_mouth(bool isOn)
    {
        if (isOn)
        {
            // The mouth id is taken from the clicked toggle's name in the same way.
            mouthId = EventSystem.current.currentSelectedGameObject.name;
            mouthId = mouthId.Substring(5);
            StartCoroutine(curDanceContrl.SetDecorate(eyeId, mouthId, glassesId));
        }
    }

    /// <summary>
    /// 表情的回调方法
    /// </summary>
    /// <param name="isOn"></param>
    private void OnToggleValueChanged_glasses(bool isOn)
    {
        if (isOn)
        {
            // The expression id is taken from the clicked toggle's name in the same way.
            glassesId = EventSystem.current.currentSelectedGameObject.name;
            glassesId = glassesId.Substring(5);
            StartCoroutine(curDanceContrl.SetDecorate(eyeId, mouthId, glassesId));
        }
    }

    /// <summary>
    /// 预设动作下拉菜单回调方法
    /// </summary>
    /// <param name="index"></param>
    private void OnDropDownActionValueChange(int index)
    {
        // Loads the chosen preset into the lists, sliders and decorations.
        GetActionData(GameInfo.Instance().localAction[index]);
    }

    /// <summary>
    /// Started from Start and not awaited. The await resumes through Unity's synchronization
    /// context, so the UI calls that follow it run on the main thread.
    /// </summary>
    private async void GetUserId()
    {
        string data = await GetUserIdAsync();

        // A response of "error" is shown as a detection error; with no detection running the
        // scene is not reset.
        if (data == "error") { GameManager.Instance.DetectError("网络错误！"); return; }

        // The reply is expected to be a JSON object with an "id" field.
        JsonObject dic = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(data);
        userId = dic["id"].ToString();
        // Stored so that the next launch sends this id, not "0".
        PlayerPrefs.SetString("UserID", userId);
    }

    /// <summary>
    /// The id is read on the main thread before the task starts, so the background work touches
    /// only the local values.
    /// </summary>
    private Task<string> GetUserIdAsync()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        // Falls back to "0" when nothing has been stored yet.
        userId = PlayerPrefs.GetString("UserID");
        if (string.IsNullOrEmpty(userId)) userId = "0";
        // Task.Run puts the blocking post on a thread-pool thread so frames keep rendering. The id
        // is appended to the request path, and the form dictionary is sent empty.
        return Task.Run(() =>
        {
            return HttpUpload.PostFormData("https://api.example/getUserId/" + userId, null, dic);
        });
    }

    #endregion
}
