/*
 * Shows a back-facing webcam preview in a UI RawImage, captures one frame on request, sends it off
 * for segmentation and turns the reply into a repainted background plus one cut-out texture per
 * detected object. Init picks the camera, starts the preview and downloads two advert images.
 * OnDetectionClick pauses the camera, copies the frame into originalTex and records sourceRect,
 * then GetImgViaOss uploads a JPEG to object storage, registers the file name to get a pid and
 * polls for the result. GetMask fills maskRects, masksTexs, centerPoints, objType and bottleType
 * in that order, paints over each object in the background and hands every cut-out plus the
 * adverts to MyAnim. dt is reset at each stage so that text shows the elapsed time per step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Aliyun.OSS;
using DG.Tweening;
using SimpleJson;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class PhoneCamera : MonoBehaviour
{
    /// <summary>
    /// True only while the preview is playing; Update, StartCamera and PauseCamera all branch on
    /// it.
    /// </summary>
    bool camAvailable;
    /// <summary>
    /// Stays null when every device is front-facing, in which case StartCamera does nothing.
    /// </summary>
    WebCamTexture backCamera;

    [Header("[相机]")] public RawImage background;
    public AspectRatioFitter fitter;
    /// <summary>
    /// The captured frame; GetMask reads its pixels by x + y * width with y counted from the bottom
    /// row, as Texture2D.GetPixels orders them.
    /// </summary>
    Texture2D originalTex;
    public RectTransform canvas;
    Rect sourceRect;

    [Header("[Mask]")] public RawImage rawImgBg;
    public Transform animTrans;

    /// <summary>
    /// These five arrays run in parallel with one entry per detected object, indexed by mask label
    /// minus one.
    /// </summary>
    Texture2D[] masksTexs;
    /// <summary>
    /// Each object's centre as an offset from the image centre in source pixels; GetMask scales it
    /// to canvas units.
    /// </summary>
    Vector2[] centerPoints;
    int[] objType;
    int[] bottleType;
    Rect[] maskRects;

    public Text text;
    private string fileName;

    /// <summary>
    /// Seconds allowed for polling, measured from dt, which is reset just before the polling loop
    /// starts.
    /// </summary>
    float timeOut = 15;
    public void Init()
    {
        WebCamDevice[] devices = WebCamTexture.devices;
        if (devices.Length == 0)
        {
            camAvailable = false; 
            return;
        }

        for (int i = 0; i < devices.Length; i++)
        {
            if (!devices[i].isFrontFacing)
            {
                // 1280x720 is only a requested size; the device may deliver another, which is why
                // Update and DelayDetection read width and height at run time.
                backCamera = new WebCamTexture(devices[i].name, 1280, 720);
                break;
            }
        }
        StartCamera();

        // Runs alongside the preview; texAd_1 and texAd_2 are set only when it completes.
        StartCoroutine(DownLoad_OSS());
    }
    Texture2D texAd_1;
    Texture2D texAd_2;
    public void StartCamera()
    {
        // Starts only once, only when webcam permission is granted and a back camera was found.
        // The RawImage background is hidden during live preview and shown again after the fill.
        if (Application.HasUserAuthorization(UserAuthorization.WebCam) && !camAvailable && backCamera != null)
        {
            backCamera.Play();
            background.texture = backCamera;
            camAvailable = true;
            rawImgBg.enabled = false;
        }
    }

    /// <summary>
    /// Clearing camAvailable stops Update from adjusting the preview and lets a later StartCamera
    /// call play it again.
    /// </summary>
    public void PauseCamera()
    {
        if (camAvailable)
        {
            backCamera.Pause();
            camAvailable = false;
        }
    }

    public void StopCamera()
    {
        backCamera.Stop();
    }
    /// <summary>
    /// Each frame keeps the preview's aspect, flip and rotation in step with what the device
    /// reports.
    /// </summary>
    void Update()
    {
        if (!camAvailable)
        {
            return;
        }
        // For example 1280 by 720 gives an aspect ratio of about 1.78.
        float ratio = backCamera.width / (float) backCamera.height;
        fitter.aspectRatio = ratio;

        float scaleY = backCamera.videoVerticallyMirrored ? -1f : 1f;
        background.rectTransform.localScale = new Vector3(1f, scaleY, 1f);

        // The angle is negated to undo the device's rotation; a videoRotationAngle of 90 sets a z
        // rotation of -90 degrees.
        int orient = -backCamera.videoRotationAngle;
        background.rectTransform.localEulerAngles = new Vector3(0, 0, orient);

    }

    /// <summary>
    /// The action runs only after GetMask has built all objects; on each failure path
    /// GameManager.DetectError is called instead and the action is skipped.
    /// </summary>
    public void OnDetectionClick(Action action)
    {
        StartCoroutine(DelayDetection(action));
    }
    IEnumerator DelayDetection(Action action)
    {
        yield return new WaitForSeconds(0.2f);

        PauseCamera();
        // Copies the whole current frame into a Texture2D so it survives pausing and stopping the
        // camera.
        originalTex = TextureTools.CropWithRect(backCamera, new Rect(0, 0, backCamera.width, backCamera.height), TextureTools.RectOptions.Center);
        // sourceRect assumes every mask and roi has the camera's pixel size, and the masks are
        // indexed against it. It is read here, from the captured frame, because WebCamTexture
        // reports a placeholder size until it has produced frames.
        sourceRect = new Rect(0, 0, backCamera.width, backCamera.height);

        GetImgViaOss(action);
        // Stopping is put off while GetImgViaOss runs without being awaited; originalTex is
        // already copied, so the stop does not touch the upload.
        yield return new WaitForSeconds(1f);
        StopCamera();
    }

    /// <summary>
    /// Resamples to an imageSize by imageSize square, so non-square input is stretched rather than
    /// padded.
    /// </summary>
    Texture2D Scale(Texture2D texture, int imageSize)
    {
        return TextureTools.scaled(texture, imageSize, imageSize, FilterMode.Bilinear);
    }

    /// <summary>
    /// Pads the shorter side with black so the image sits centred in a maxSize square. For a
    /// 720x1280 input, maxSize is 1280 and s is 280, so destination column 280 reads source column
    /// 0 and columns left of 280 are black.
    /// </summary>
    Texture2D Square(Texture2D texture)
    {
        int maxSize = 0;
        if (texture.height > texture.width)
        {
            maxSize = texture.height;
        }
        else
        {
            maxSize = texture.width;
        }

        Texture2D texture2D = new Texture2D(maxSize, maxSize);
        if (texture.width < texture.height)
        {
            int s = (maxSize - texture.width) / 2;
            for (int i = 0; i < maxSize; i++)
            {
                for (int j = 0; j < maxSize; j++)
                {
                    if (i >= s && i <= (maxSize - s))
                    {
                        texture2D.SetPixel(i, j, texture.GetPixel(i - s, j));
                    }
                    else
                    {
                        texture2D.SetPixel(i, j, Color.black);
                    }
                }
            }
        }
        else
        {
            int s = (maxSize - texture.height) / 2;
            for (int i = 0; i < maxSize; i++)
            {
                for (int j = 0; j < maxSize; j++)
                {
                    if (j >= s && j <= maxSize - s)
                    {
                        texture2D.SetPixel(i, j, texture.GetPixel(i, j - s));
                    }
                    else
                    {
                        texture2D.SetPixel(i, j, Color.black);
                    }
                }
            }
        }
        texture2D.Apply();

        return texture2D;
    }

    /// <summary>
    /// Cuts a sourceRect-sized block from the middle of the longer axis, the inverse of Square's
    /// padding. For a 1280x1280 texture and a 1280x720 sourceRect, rows are read starting at (1280
    /// - 720) / 2 = 280.
    /// </summary>
    Texture2D SplitInpaintTex(Texture2D texture)
    {
        Texture2D inpaintTex = new Texture2D((int) sourceRect.width, (int) sourceRect.height, TextureFormat.ARGB32, false);
        if (sourceRect.width > sourceRect.height)
        {
            inpaintTex.SetPixels(texture.GetPixels(0, (texture.height - (int) sourceRect.height) / 2, inpaintTex.width, inpaintTex.height));
        }
        else
        {
            inpaintTex.SetPixels(texture.GetPixels((texture.width - (int) sourceRect.width) / 2, 0, inpaintTex.width, inpaintTex.height));
        }
        inpaintTex.Apply();
        return inpaintTex;
    }

    /// <summary>
    /// Runs the -90 degree rotation of the raw pixel array on the thread pool and returns the
    /// rotated array.
    /// </summary>
    private Task<Color32[]> RotateAsync(Color32[] pixels, int width, int height)
    {
        return Task.Run(() => TextureTools.RotateImageMatrix(pixels, width, height, -90));
    }

    /// <summary>
    /// Posts the JPEG straight to GameInfo's url instead of going through object storage. It is
    /// async void, so callers cannot await it and learn of failure only through DetectError.
    /// </summary>
    async public void GetImg(Action action)
    {
        dt = DateTime.Now;
        string uploadResult = await UploadAsync(originalTex);

        // TotalSeconds and Milliseconds are joined without a separator, so 1.234 seconds shows as
        // 1.234234.
        text.text = "时间1：" + (DateTime.Now - dt).TotalSeconds + (DateTime.Now - dt).Milliseconds;
        dt = DateTime.Now;

        Debug.LogError(uploadResult);

        if (uploadResult == "error")
        {
            GameManager.Instance.DetectError("网络不稳定！");
            return;
        }
        // Every backslash is removed, then the first two and last two characters are dropped, and
        // only what remains is parsed as a JSON object.
        uploadResult = uploadResult.Replace("\\", "");
        uploadResult = uploadResult.Remove(0, 2);
        uploadResult = uploadResult.Remove(uploadResult.Length - 2, 2);

        JsonObject jsonObject = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(uploadResult);
        // An empty rois array means nothing was detected and ends the attempt before GetMask runs.
        if (jsonObject["rois"].ToString() == "[]")
        {
            GameManager.Instance.DetectError("网络不稳定！");
            return;
        }

        GetMask(jsonObject);

        action?.Invoke();
    }

    /// <summary>
    /// Id returned by the upload endpoint and sent with every result poll.
    /// </summary>
    string pid;
    private DateTime dt;
    /// <summary>
    /// Async void like GetImg: the caller continues at once, and every failure is reported through
    /// GameManager.DetectError, never thrown.
    /// </summary>
    async public void GetImgViaOss(Action action)
    {
        dt = DateTime.Now;

        // The same fileName plus ".jpg" is used for the storage upload and read again by
        // UploadFileNameAsync, so the field must not change between the two calls.
        fileName = GameInfo.Instance().GenerateFileName();
        bool result = await AliyunOss.Instance.OssUploadObjectAsync(originalTex.EncodeToJPG(), fileName + ".jpg");

        if (!result)
        {
            GameManager.Instance.DetectError("网络不稳定！");
            return;
        }
        string uploadResult = await UploadFileNameAsync(); //上传oss完成后得到唯一ID。

        if (uploadResult == "error")
        {
            GameManager.Instance.DetectError("网络不稳定！");
            return;
        }
        text.text = "时间1_1：" + (DateTime.Now - dt).TotalSeconds + (DateTime.Now - dt).Milliseconds;
        dt = DateTime.Now;

        JsonObject jsonObject = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(uploadResult);
        // Starts empty, so a poll whose reply contains "error" counts as a reply without rois.
        JsonObject getResult = new JsonObject();
        if (jsonObject.ContainsKey("pid"))
        {
            pid = jsonObject["pid"].ToString();
            // Polling ends when a result with rois arrives, after 15 seconds, or when the third
            // reply has none, whichever comes first.
            int count = 0;
            while (true)
            {
                // dt was reset after the pid arrived, so the limit covers polling only, not the
                // upload.
                TimeSpan ts = DateTime.Now - dt;
                if (ts.TotalSeconds > timeOut)
                {
                    GameManager.Instance.DetectError("请求超时，请检查网络环境！");
                    return;
                }

                // Because of the one-second wait before each poll, the third empty reply comes
                // after at least three seconds, usually well before timeOut.
                await Task.Delay(1000); //休眠1秒 
                string temp = await GetResultAsync(pid); //请求结果

                count++;
                if (temp == "error")
                {
                    GameManager.Instance.DetectError("网络不稳定！");
                    return;
                }

                // A reply containing "error" anywhere is not parsed, and getResult keeps whatever
                // the previous poll left in it.
                if (!temp.Contains("error"))
                {
                    temp = temp.Replace("\\", "");
                    temp = temp.Remove(0, 2);
                    temp = temp.Remove(temp.Length - 2, 2);
                    getResult = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(temp);
                }

                if (!getResult.ContainsKey("rois"))
                {
                    if (count == 3)
                    {
                        GameManager.Instance.DetectError("请求超时！");
                        return;
                    }
                    continue;
                }

                // An empty rois array gets its own message, distinct from a reply that has no rois
                // key at all.
                if (getResult["rois"].ToString() == "[]")
                {
                    GameManager.Instance.DetectError("什么都没有......");
                    return;
                }

                text.text = "时间1_2：" + (DateTime.Now - dt).TotalSeconds + (DateTime.Now - dt).Milliseconds;
                dt = DateTime.Now;
                // After the awaits, Unity's synchronization context resumes this method on the
                // main thread, which the texture calls inside GetMask require.
                GetMask(getResult);

                action?.Invoke();

                break;
            }
        }
        else
        {
            GameManager.Instance.DetectError("网络不稳定！");
        }
    }

    /// <summary>
    /// Everything arrives as JSON arrays turned back into text; brackets and spaces are stripped
    /// and the rest is split on commas into flat string lists.
    /// </summary>
    void GetMask(JsonObject json)
    {
        // After flattening, masks holds one label per image pixel, listed row by row from the top
        // of the image; 0 is background and n marks object n - 1.
        string maskRes = json["masks"].ToString();
        maskRes = maskRes.Replace("[", string.Empty);
        maskRes = maskRes.Replace("]", string.Empty);
        maskRes = maskRes.Replace(" ", string.Empty);

        string[] all_points = maskRes.Split(',');

        // The number of comma-separated entries sets the object count; "[3, 40]" gives two
        // objects.
        string[] class_ids = json["class_ids"].ToString().Split(','); //这张图片遮罩的数量

        objType = new int[class_ids.Length];
        bottleType = new int[class_ids.Length];

        if (json.ContainsKey("class_ids"))
        {
            string temp = json["class_ids"].ToString();
            temp = temp.Replace("[", string.Empty);
            temp = temp.Replace("]", string.Empty);
            string[] class_idsArr = temp.Split(',');
            for (int i = 0; i < class_ids.Length; i++)
            {
                // Convert.ToInt32 accepts the leading spaces left after splitting, so " 40" parses
                // as 40.
                objType[i] = Convert.ToInt32(class_idsArr[i]);
            }
        }

        if (json.ContainsKey("labels"))
        {
            string temp = json["labels"].ToString();
            temp = temp.Replace("[", string.Empty);
            temp = temp.Replace("]", string.Empty);
            string[] labelsArr = temp.Split(',');
            for (int i = 0; i < class_ids.Length; i++)
            {
                bottleType[i] = Convert.ToInt32(labelsArr[i]);
            }
        }

        maskRects = new Rect[class_ids.Length];
        masksTexs = new Texture2D[class_ids.Length];
        centerPoints = new Vector2[class_ids.Length];

        // Maps each object index to its rect's y, sorted later to set drawing order.
        Dictionary<int, float> objectY = new Dictionary<int, float>();
        string roisText = json["rois"].ToString();
        roisText = roisText.Replace("[", string.Empty);
        roisText = roisText.Replace("]", string.Empty);
        roisText = roisText.Replace(" ", string.Empty);
        // Four numbers per object, read here as top, left, bottom and right in rows counted from
        // the top of the image.
        string[] rois = roisText.Split(',');
        for (int i = 0; i < rois.Length; i++)
        {
            if (i % 4 == 0)
            {
                // Bottom is flipped into bottom-up rows and five pixels of padding are added to
                // width and height. With a 720-high image, the roi 100,200,300,400 becomes
                // Rect(200, 419, 205, 205).
                maskRects[i / 4] = new Rect(Convert.ToInt32(rois[i + 1]),
                    sourceRect.height - 1 - Convert.ToInt32(rois[i + 2]),
                    Convert.ToInt32(rois[i + 3]) - Convert.ToInt32(rois[i + 1]) + 5,
                    Convert.ToInt32(rois[i + 2]) - Convert.ToInt32(rois[i]) + 5);

                masksTexs[i / 4] = new Texture2D((int) maskRects[i / 4].width, (int) maskRects[i / 4].height, TextureFormat.ARGB32, false);
                objectY.Add(i / 4, maskRects[i / 4].y);
                // For that Rect in a 1280x720 image, the centre offset is (200 + 102.5 - 640, 419
                // + 102.5 - 360) = (-337.5, 161.5).
                centerPoints[i / 4] = new Vector2(
                    maskRects[i / 4].x + maskRects[i / 4].width / 2 - sourceRect.width / 2,
                    maskRects[i / 4].y + maskRects[i / 4].height / 2 - sourceRect.height / 2);
            }
        }
        objectY = objectY.OrderBy(pair => pair.Value).ToDictionary(a => a.Key, b => b.Value);

        // One fully transparent colour per pixel of the source image.
        Color[] blackToTranPixels = new Color[(int) sourceRect.width * (int) sourceRect.height];
        for (int i = 0; i < blackToTranPixels.Length; i++)
        {
            blackToTranPixels[i] = new Color(0, 0, 0, 0);
        }

        for (int i = 0; i < class_ids.Length; i++)
        {
            masksTexs[i].SetPixels(blackToTranPixels);
            masksTexs[i].Apply();
        }

        //背景抠除
        text.text += ("\n时间2_1：" + (DateTime.Now - dt).TotalSeconds + (DateTime.Now - dt).Milliseconds);
        dt = DateTime.Now;

        // colorsArr stays as captured while fills go into colorsArr_new; edge colours are taken
        // from colorsArr_new when its alpha is non-zero, so earlier fills feed later rows and
        // objects.
        Color[] colorsArr = originalTex.GetPixels();
        Color[] colorsArr_new = new Color[colorsArr.Length]; //存储最后的颜色数组
        Texture2D texture = new Texture2D(originalTex.width, originalTex.height, TextureFormat.ARGB32, false);

        colorsArr.CopyTo(colorsArr_new, 0);

        // x1 and x2 are the current row's fill edges, -1 meaning none found yet; top and bottom
        // track the first and last rows in which the object appears; flag marks the extra rows
        // below as done; min_x and max_x keep the last row's edges.
        int x1 = -1, x2 = -1;
        bool flag = false;
        int top = -1, bottom = -1;
        int min_x = -1, max_x = -1;
        Color x1_color = new Color(), x2_color = new Color(), tempColor = new Color();
        int arrLength = class_ids.Length;

        // Each object's rect is scanned row by row from its lowest y upward, leaving out the five
        // padding pixels.
        for (int i = 0; i < arrLength; i++)
        {
            for (int y = (int) maskRects[i].y; y < maskRects[i].y + maskRects[i].height - 5; y++)
            {
                for (int x = (int) maskRects[i].x; x < maskRects[i].x + maskRects[i].width - 5; x++)
                {
                    //mask在数组越界
                    if (x + (originalTex.height - 1 - y) * originalTex.width >= all_points.Length)
                    {
                    }
                    else
                    {
                        // Converts bottom-up y into the top-down mask list; in a 1280x720 image, x
                        // = 10 and y = 719 give list index 10, the first row.
                        if (all_points[x + (originalTex.height - 1 - y) * originalTex.width] == (i + 1).ToString())
                        {
                            if ((x1 == -1))
                            {
                                // The left edge sits 14 pixels left of the row's first mask pixel,
                                // clamped at 0; x = 200 gives 186.
                                x1 = x - 1 - 13 < 0 ? 0 : x - 1 - 13;
                                x1_color = colorsArr_new[x1 + y * originalTex.width].a != 0 ? colorsArr_new[x1 + y * originalTex.width] : colorsArr[x1 + y * originalTex.width];
                                if (top == -1)
                                {
                                    top = y;
                                }

                                bottom = y;
                            }
                            else
                            {
                                // x2 keeps moving right with every later mask pixel on the row, so
                                // it ends 13 pixels past the last one, clamped to the last column.
                                x2 = x + 13 > originalTex.width - 1 ? originalTex.width - 1 : x + 13;
                                x2_color = colorsArr_new[x2 + y * originalTex.width].a != 0 ? colorsArr_new[x2 + y * originalTex.width] : colorsArr[x2 + y * originalTex.width];
                            }
                        }
                    }
                }
                // Per-pixel colour step for a straight blend from x1_color to x2_color; with x1 =
                // 186 and x2 = 413, pixel j gets x1_color plus the step times (j - 186).
                tempColor = (x2_color - x1_color) / (x2 - x1);
                for (int j = x1; j < x2; j++)
                {
                    colorsArr_new[j + y * originalTex.width] = x1_color + tempColor * (j - x1);
                }

                // On the first row with mask pixels, that row and the nine rows below it (smaller
                // y) are blended again between the same columns, covering what lies just outside
                // the mask.
                if (!flag)
                {
                    if (top != -1)
                    {
                        for (int k = 0; k < 10; k++)
                        {
                            if (y - k > 0)
                            {
                                x1_color = colorsArr_new[x1 + (y - k) * originalTex.width].a != 0 ? colorsArr_new[x1 + (y - k) * originalTex.width] : colorsArr[x1 + (y - k) * originalTex.width];
                                x2_color = colorsArr_new[x2 + (y - k) * originalTex.width].a != 0 ? colorsArr_new[x2 + (y - k) * originalTex.width] : colorsArr[x2 + (y - k) * originalTex.width];
                                tempColor = (x2_color - x1_color) / (x2 - x1);

                                for (int j = x1; j < x2; j++)
                                {
                                    colorsArr_new[j + (y - k) * originalTex.width] = x1_color + tempColor * (j - x1);
                                }
                            }
                        }
                        flag = true;
                    }
                }

                // Updated on every row where the mask was found, so after the scan these hold the
                // last such row's edges.
                if (x1 != -1)
                {
                    min_x = x1;
                    max_x = x2;

                }

                x1 = -1;
                x2 = -1;
                continue;
            }
            // After the object's rows, ten more rows above the last one found (larger y) are
            // blended between min_x and max_x, stopping before the image's last row.
            if (bottom != -1)
            {
                for (int k = 0; k < 10; k++)
                {
                    if (bottom + k < originalTex.height - 1)
                    {
                        x1_color = colorsArr_new[min_x + (bottom + k) * originalTex.width].a != 0 ? colorsArr_new[min_x + (bottom + k) * originalTex.width] :
                            colorsArr[min_x + (bottom + k) * originalTex.width];
                        x2_color = colorsArr_new[max_x + (bottom + k) * originalTex.width].a != 0 ? colorsArr_new[max_x + (bottom + k) * originalTex.width] :
                            colorsArr[max_x + (bottom + k) * originalTex.width];

                        tempColor = (x2_color - x1_color) / (max_x - min_x);

                        for (int j = min_x; j < max_x; j++)
                        {
                            colorsArr_new[j + (bottom + k) * originalTex.width] = x1_color + tempColor * (j - min_x);
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            top = -1;
            bottom = -1;
            flag = false;
        }

        // The repainted image replaces the hidden live preview as the background.
        texture.SetPixels(colorsArr_new);
        texture.Apply();
        rawImgBg.texture = texture;
        rawImgBg.enabled = true;

        //抠mask图
        text.text += ("\n时间2_2：" + (DateTime.Now - dt).TotalSeconds + (DateTime.Now - dt).Milliseconds);
        dt = DateTime.Now;

        // Second pass over every mask label. In a 1280x720 image, i = 1281 maps to x = 1 and y =
        // 718 in bottom-up rows.
        for (int i = 0; i < all_points.Length; i++)
        {
            int x = i - i / (int) sourceRect.width * (int) sourceRect.width;
            int y = (int) sourceRect.height - 1 - i / (int) sourceRect.width;
            if (all_points[i] != "0")
            {
                int index = Convert.ToInt32(all_points[i]) - 1;
                // Converts to coordinates inside the object's own texture by subtracting its rect
                // origin.
                masksTexs[index].SetPixel(x - (int) maskRects[index].x, y - (int) maskRects[index].y, originalTex.GetPixel(x, y));

                //从里往外描边
                for (int j = 0; j < 3; j++)
                {
                    //左
                    if (x - (int) maskRects[index].x - j > 0 && i - j > 0) //越界 -1
                    {
                        if (all_points[i - j] != (index + 1).ToString())
                        {
                            // Neighbour pixels outside the object get a copy whose alpha is
                            // lowered by 100/255 for each step j of outline.
                            masksTexs[index].SetPixel(x - (int) maskRects[index].x - j, y - (int) maskRects[index].y, originalTex.GetPixel(x, y) - new Color(0, 0, 0, 100 * j / 255f));
                        }
                    }
                    //右
                    if (x - (int) maskRects[index].x + j < maskRects[index].width && i + j < all_points.Length)
                    {
                        if (all_points[i + j] != (index + 1).ToString())
                        {
                            masksTexs[index].SetPixel(x - (int) maskRects[index].x + j, y - (int) maskRects[index].y, originalTex.GetPixel(x, y) - new Color(0, 0, 0, 100 * j / 255f));
                        }
                    }
                    //下
                    if (y - (int) maskRects[index].y - j > 0 && i - j * (int) sourceRect.width > 0 && i + j * (int) sourceRect.width < all_points.Length)
                    {
                        // Stepping by one image width in the top-down list moves one row down on
                        // screen, matching the write at y - j.
                        if (all_points[i + j * (int) sourceRect.width] != (index + 1).ToString())
                        {
                            masksTexs[index].SetPixel(x - (int) maskRects[index].x, y - (int) maskRects[index].y - j, originalTex.GetPixel(x, y) - new Color(0, 0, 0, 100 * j / 255f));
                        }
                    }
                    //上
                    if (y - (int) maskRects[index].y + j < maskRects[index].height &&
                        i + j * (int) sourceRect.width < all_points.Length && i - j * (int) sourceRect.width > 0 && i - j * (int) sourceRect.width < all_points.Length)
                    {
                        if (all_points[i - j * (int) sourceRect.width] != (index + 1).ToString())
                        {
                            masksTexs[index].SetPixel(x - (int) maskRects[index].x, y - (int) maskRects[index].y + j, originalTex.GetPixel(x, y) - new Color(0, 0, 0, 100 * j / 255f));
                        }
                    }
                }
            }
        }

        text.text += ("\n时间2_3：" + (DateTime.Now - dt).TotalSeconds + (DateTime.Now - dt).Milliseconds);
        dt = DateTime.Now;

        // The list is refilled with one object per mask in index order, then the two adverts, so
        // objectY's keys match list positions.
        GameInfo.Instance().allObj.Clear();
        for (int i = 0; i < masksTexs.Length; i++)
        {
            masksTexs[i].Apply();

            // Converts source pixels to canvas units; a 1920-wide canvas over a 1280-wide image
            // gives 1.5, so the offset (-337.5, 161.5) becomes (-506.25, 242.25).
            float scale = canvas.rect.width / sourceRect.width;
            GameObject Obj = MyAnim.Anim_Obj(animTrans, animTrans.GetComponent<AudioSource>(), "1,2,3,4", masksTexs[i], centerPoints[i] * scale, scale);
            GameInfo.Instance().allObj.Add(Obj);
            Obj.GetComponent<DanceContrl>().isBottle = BottleOrNot(i);
            Obj.GetComponent<DanceContrl>().bottleType = bottleType[i];
            Obj.GetComponent<DanceContrl>().objType = objType[i];
        }
        // The two adverts sit at fixed canvas positions mirrored left and right at scale 1, with
        // bottleType -1 and objType 40.
        GameObject obj_1 = MyAnim.Anim_Obj(animTrans, animTrans.GetComponent<AudioSource>(), "1,2,3,4",
            texAd_1, new Vector2(560, -270), 1);
        GameInfo.Instance().allObj.Add(obj_1);
        obj_1.GetComponent<DanceContrl>().isBottle = true;
        obj_1.GetComponent<DanceContrl>().bottleType = -1;
        obj_1.GetComponent<DanceContrl>().objType = 40;

        GameObject obj_2 = MyAnim.Anim_Obj(animTrans, animTrans.GetComponent<AudioSource>(), "1,2,3,4",
            texAd_2, new Vector2(-560, -270), 1);
        GameInfo.Instance().allObj.Add(obj_2);
        obj_2.GetComponent<DanceContrl>().isBottle = true;
        obj_2.GetComponent<DanceContrl>().bottleType = -1;
        obj_2.GetComponent<DanceContrl>().objType = 40;
        // Walking in ascending y and moving each to first sibling leaves the object with the
        // largest y first, so it is drawn behind the rest; the adverts keep their places after
        // them.
        foreach (var entry in objectY)
            GameInfo.Instance().allObj[entry.Key].transform.SetAsFirstSibling();
    }

    /// <summary>
    /// Counts the texture as a bottle when height over width exceeds 1.5; a 100x160 texture gives
    /// 1.6 and returns true.
    /// </summary>
    bool BottleOrNot(Texture2D texture)
    {
        var scale = texture.height / (float) texture.width;
        if (scale <= 1.5f)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// True only when the object's class id is 40.
    /// </summary>
    bool BottleOrNot(int num)
    {
        if (objType[num] == 40)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Synchronous post of the JPEG with the merge_mask entry passed as the dictionary argument; it
    /// blocks the calling thread until the reply arrives.
    /// </summary>
    string Upload(Texture2D texture)
    {
        byte[] data = texture.EncodeToJPG();

        Dictionary<string, string> headerDic = new Dictionary<string, string>();
        headerDic.Add("merge_mask", "1");

        return HttpUpload.PostFormData(GameInfo.Instance().url, data, headerDic);
    }

    /// <summary>
    /// The JPEG is encoded before Task.Run because Unity texture calls must run on the main thread;
    /// only the post runs on the thread pool.
    /// </summary>
    Task<string> UploadAsync(Texture2D texture)
    {
        byte[] data = texture.EncodeToJPG();

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("merge_mask", "1");
        dic.Add("token", "YOUR_API_TOKEN");
        dic.Add("need_label", "false");

        return Task.Run(() => HttpUpload.PostFormData(GameInfo.Instance().url, data, dic));
    }

    /// <summary>
    /// Sends only the file name and no image data, so the JPEG must already be in storage under
    /// fileName plus ".jpg".
    /// </summary>
    Task<string> UploadFileNameAsync()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("token", "YOUR_API_TOKEN");
        dic.Add("filename", fileName + ".jpg");

        return Task.Run(() => HttpUpload.PostFormData("https://api.demo-host.example/upload", null, dic));
    }

    /// <summary>
    /// One poll for the result of the job identified by pid.
    /// </summary>
    Task<string> GetResultAsync(string pid)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("pid", pid);
        dic.Add("token", "YOUR_API_TOKEN");

        return Task.Run(() => HttpUpload.PostFormData("https://api.demo-host.example/getResult", null, dic));
    }

    /// <summary>
    /// The two downloads run one after the other; LoadImage resizes each 100x100 texture to the
    /// decoded image's size.
    /// </summary>
    IEnumerator DownLoad_OSS()
    {
        string url_1 = "https://assets.demo-host.example/1.png";
        WWW www_1 = new WWW(url_1);
        yield return www_1;
        // A failed download is reported and leaves the advert texture unset.
        if (string.IsNullOrEmpty(www_1.error))
        {
            texAd_1 = new Texture2D(100, 100, TextureFormat.ARGB32, false);
            texAd_1.LoadImage(www_1.bytes);

        }
        else { Debug.LogError(www_1.error); }

        string url_2 = "https://assets.demo-host.example/2.png";
        WWW www_2 = new WWW(url_2);
        yield return www_2;
        if (string.IsNullOrEmpty(www_2.error))
        {
            texAd_2 = new Texture2D(100, 100, TextureFormat.ARGB32, false);
            texAd_2.LoadImage(www_2.bytes);
        }
        else { Debug.LogError(www_2.error); }


    }

}
