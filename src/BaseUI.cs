/*
 * Base MonoBehaviour for screens drawn with Unity's immediate-mode GUI. Awake loads textures and
 * fonts from Resources, builds the message styles, clears any alert or prompt and registers the
 * object as the static Instance. Each OnGUI pass draws overlay layers in a fixed order (input
 * blocker, loading spinner, alert, prompt, modal), driven by flags that the show and hide methods
 * set. Alerts and prompts also disable the UI, and the click helpers refuse to run actions while
 * it is disabled or a modal is showing. BeginUIResizing and EndUIResizing scale layouts authored
 * at Configuration.NativeResolution to the screen through a static matrix stack, so their calls
 * must be paired.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BaseUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDisable; being static, it holds whichever BaseUI or subclass
    /// woke most recently.
    /// </summary>
    public static BaseUI Instance;
    /// <summary>
    /// Left as string.Empty until uiAssetsPath is first read.
    /// </summary>
    private string _uiAssetsPath = string.Empty;
    internal Texture loadingTexture;
    internal Texture bgUIMessage;
    internal Texture bgUIDisabled;
    internal Texture btOk;
    internal Texture btCancel;
    internal Texture backgroundTexture;
    internal Texture icon_hearts_big;
    internal Texture icon_hearts;
    internal Texture bg_hearts_status;
    internal Texture bg_hearts_status2;
    internal Texture bt_get_hearts;
    internal Texture notification_title;
    internal Texture bt_close;
    internal Texture notification_bg;
    internal Texture icon_hearts_frame1;
    internal Texture icon_hearts_frame2;
    /// <summary>
    /// Current frame of the animated heart, swapped between the two frame textures by
    /// renderHeartsStatus.
    /// </summary>
    internal Texture heart_icon;
    public GUISkin guiSkin;
    public GUISkin clickSkin;
    public GUIStyle UIMessageStyle;
    public Font UIMessageFont;
    private string _uiMessageString;
    private bool _promptWithCancel;
    private bool _didBeginCenter;
    /// <summary>
    /// Size of the group opened by BeginCenterBox; renderLoading centres the spinner inside it
    /// while _didBeginCenter is set.
    /// </summary>
    internal Vector2 _centerBoxSize;
    /// <summary>
    /// Cached scale from native to screen pixels, shared by all instances; -1 marks it as not yet
    /// computed, and BeginUIResizing recomputes it on every call.
    /// </summary>
    private static float _guiScaleFactor = -1f;
    private bool _didResizeUI;
    /// <summary>
    /// GUI matrices pushed by BeginUIResizing and popped by EndUIResizing; it is static, so nested
    /// resizing in different instances shares one stack.
    /// </summary>
    private static List<Matrix4x4> stack = new List<Matrix4x4>();
    internal Font fontBig;
    internal Font fontMedium;
    internal Font fontSmall;
    internal Font fontVerySmall;
    internal Font fontTiny;
    internal Font font15;
    internal Font font19;
    private GUIStyle heartsStatusStyle;
    internal bool _showLoading;
    internal bool _showAlert;
    internal bool _showPromptMessage;
    internal PromtpMessageOkAction _promptMessageOkDelegate;
    internal PromtpMessageCancelAction _promptMessageCancelDelegate;
    /// <summary>
    /// Time.time after which the heart icon may flip frames; it starts at 0, so the first draw with
    /// Time.time above 0 flips.
    /// </summary>
    private float continue_heart_next_frame;
    internal bool _uiDisabled;
    private ModalViewDelegate _modalViewDelegate;
    private bool _showModal;
    private static ModalViewDelegate bt;

    /// <summary>
    /// Every texture path goes through uiAssetsPath, whose first read may compute guiScaleFactor
    /// from the current screen size. Awake calls this before building styles, because those styles
    /// use fonts set here.
    /// </summary>
    public virtual void LoadTextures()
    {
        loadingTexture = (Texture)(Resources.Load(uiAssetsPath + "/bt_loading"));
        bgUIMessage = (Texture)(Resources.Load(uiAssetsPath + "/bg_ui_message"));
        bgUIDisabled = (Texture)(Resources.Load(uiAssetsPath + "/bg_UIDisabled"));
        btOk = (Texture)(Resources.Load(uiAssetsPath + "/bt_ok"));
        btCancel = (Texture)(Resources.Load(uiAssetsPath + "/bt_cancel"));
        backgroundTexture = (Texture)(Resources.Load(uiAssetsPath + "/scenebg"));
        icon_hearts_big = (Texture)(Resources.Load(uiAssetsPath + "/icon_hearts_big"));
        icon_hearts = (Texture)(Resources.Load(uiAssetsPath + "/icon_hearts"));
        bg_hearts_status = (Texture)(Resources.Load(uiAssetsPath + "/bg_hearts_status"));
        bg_hearts_status2 = (Texture)(Resources.Load(uiAssetsPath + "/bg_hearts_status2"));
        bt_get_hearts = (Texture)(Resources.Load(uiAssetsPath + "/bt_get_hearts"));
        notification_title = (Texture)(Resources.Load(uiAssetsPath + "/notification_title"));
        bt_close = (Texture)(Resources.Load(uiAssetsPath + "/bt_close"));
        notification_bg = (Texture)(Resources.Load(uiAssetsPath + "/notification_bg"));
        icon_hearts_frame1 = (Texture)(Resources.Load(uiAssetsPath + "/icon_hearts_frame1"));
        icon_hearts_frame2 = (Texture)(Resources.Load(uiAssetsPath + "/icon_hearts_frame2"));
        // The animation starts on frame one, and renderHeartsStatus compares against frame one to
        // choose the next frame.
        heart_icon = icon_hearts_frame1;
        fontBig = (Font)(Resources.Load("Font/fontBig"));
        fontMedium = (Font)(Resources.Load("Font/fontMedium"));
        fontSmall = (Font)(Resources.Load("Font/fontSmall"));
        fontVerySmall = (Font)(Resources.Load("Font/fontVerySmall"));
        fontTiny = (Font)(Resources.Load("Font/fontTiny"));
        font19 = (Font)(Resources.Load("Font/font19"));
        font15 = (Font)(Resources.Load("Font/font15"));
        // Awake assigns this font to UIMessageStyle, so it has to be set before that style is
        // built.
        UIMessageFont = fontMedium;
    }

    /// <summary>
    /// Only device builds tell the TapJoy singleton to quit, but every build resets
    /// canShowFeaturedApp.
    /// </summary>
    public virtual void OnApplicationQuit()
    {
        if (Configuration.isDevice())
        {
            TapJoy.getInstance().quit();
        }
        TapJoy.getInstance().canShowFeaturedApp = true;
    }

    /// <summary>
    /// Runs on both pausing and resuming because pause is not checked; device builds re-query
    /// hearts each time.
    /// </summary>
    public virtual void OnApplicationPause(bool pause)
    {
        if (Configuration.isDevice())
        {
            TapJoy.getInstance().queryHearts();
        }
        TapJoy.getInstance().canShowFeaturedApp = true;
    }

    /// <summary>
    /// LoadTextures runs first because UIMessageStyle needs UIMessageFont and heartsStatusStyle
    /// needs fontMedium, both of which it sets.
    /// </summary>
    public virtual void Awake()
    {
        LoadTextures();
        Instance = this;
        UIMessageStyle = Configuration.style_blackCentered();
        UIMessageStyle.font = UIMessageFont;
        UIMessageStyle.wordWrap = true;
        heartsStatusStyle = Configuration.style_blackNormal();
        heartsStatusStyle.font = fontMedium;
        // Hiding both overlays also calls enableUI, so the UI starts enabled with no message and
        // no prompt delegates.
        hideAlert();
        hidePromptMessage();
    }

    /// <summary>
    /// Instance is static, so disabling this object clears it even if another BaseUI registered
    /// after this one.
    /// </summary>
    public virtual void OnDisable()
    {
        Instance = null;
    }

    public virtual void OnEnable()
    {
    }
    public virtual void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            Debug.Log("back to app!");
            
        }
    }

    /// <summary>
    /// The layers are drawn in this order on every GUI event; the input blocker comes first so it
    /// lies beneath the overlays drawn after it.
    /// </summary>
    public virtual void OnGUI()
    {
        if (_uiDisabled)
            renderUIDisabler();
        if (_showLoading)
            renderLoading();
        if (_showAlert)
            renderAlert();
        if (_showPromptMessage)
            renderPromptMessage();
        if (_showModal)
            renderModal();

        if (Configuration.isDebugging)
        {
            GUI.Label(new Rect(5, 5, 470, 310), Configuration.DebugString, Configuration.style_blackNormal());
        }
        // Polling runs on every OnGUI call, which Unity makes more than once per frame (at least
        // for layout and repaint events).
        TapJoy.getInstance().handlePolling();
    }

    /// <summary>
    /// Opens a GUI group of boxSize centred on the screen, so later drawing uses coordinates local
    /// to the box. For example, 400x300 on a 1024x768 screen puts the group origin at (312, 234).
    /// EndCenterBox must close it.
    /// </summary>
    public void BeginCenterBox(Vector2 boxSize)
    {
        _didBeginCenter = true;
        _centerBoxSize = boxSize;
        GUI.BeginGroup(new Rect(Screen.width / 2 - boxSize.x / 2, Screen.height / 2 - boxSize.y / 2, boxSize.x, boxSize.y));
    }

    public void EndCenterBox()
    {
        GUI.EndGroup();
        _didBeginCenter = false;
    }

    /// <summary>
    /// Fits the native layout inside the screen without distortion: it scales by the limiting
    /// dimension and centres along the other. For a native size of 480x320 on a 1024x768 screen,
    /// 1.333 is below 1.5, so the scale is 1024/480 ≈ 2.133 and the y offset is (768 − 320 × 2.133)
    /// / 2 ≈ 42.7.
    /// </summary>
    public void BeginUIResizing()
    {
        Vector2 nativeResolution = Configuration.NativeResolution;
        _didResizeUI = true;
        // The current matrix is saved for EndUIResizing and the new scale is multiplied onto it,
        // so nested calls compound their scales.
        stack.Add(GUI.matrix);
        Matrix4x4 guiMatrix;
        guiMatrix = new Matrix4x4();
        float newWidth = Screen.width;
        float newHeight = Screen.height;
        float aspectRatio = newWidth / newHeight;
        Vector3 offset = Vector3.zero;
        if (aspectRatio < nativeResolution.x / nativeResolution.y)
        {
            _guiScaleFactor = Screen.width / nativeResolution.x;
            // Once the field has just been set to a positive value, the guiScaleFactor getter
            // returns it unchanged.
            offset.y += (Screen.height - nativeResolution.y * guiScaleFactor) * 0.5f;
        }
        else
        {
            _guiScaleFactor = Screen.height / nativeResolution.y;
            offset.x += (Screen.width - nativeResolution.x * guiScaleFactor) * 0.5f;
        }
        guiMatrix.SetTRS(offset, Quaternion.identity, Vector3.one * guiScaleFactor);
        GUI.matrix *= guiMatrix;
    }

    /// <summary>
    /// Restores the matrix pushed by the matching BeginUIResizing. Calling it with an empty stack
    /// indexes at -1 and throws.
    /// </summary>
    public void EndUIResizing()
    {
        GUI.matrix = stack[stack.Count - 1];
        stack.RemoveAt(stack.Count - 1);
        _didResizeUI = false;
    }
    /// <summary>
    /// On the first read a scale above 1 selects the hd folder and anything else selects normal;
    /// that read may compute guiScaleFactor.
    /// </summary>
    public string uiAssetsPath {
	    get {
	        if (_uiAssetsPath == string.Empty)
	        {
				if (guiScaleFactor > 1)
	            {
	                _uiAssetsPath = "Textures/UI/hd";
	            }
	            else
	            {
	                _uiAssetsPath = "Textures/UI/normal";
	            }
	        }
            // Whichever branch ran, the path returned is the Textures/UI folder.
            _uiAssetsPath = "Textures/UI";
	        return _uiAssetsPath;
	    }
    }
    /// <summary>
    /// Returns the cached factor when it is positive. Otherwise it computes the same aspect-fit
    /// scale as BeginUIResizing, without offsets, and caches it; only BeginUIResizing refreshes it
    /// after a screen change.
    /// </summary>
    public static float guiScaleFactor {
	    get {
	        if (_guiScaleFactor > 0)
	            return _guiScaleFactor;
                Vector2 nativeResolution = Configuration.NativeResolution;
                float newWidth = Screen.width;
                float newHeight = Screen.height;
                float aspectRatio = newWidth / newHeight;
                float resGUIScaleFactor;
                if (aspectRatio < nativeResolution.x / nativeResolution.y)
                {
                    resGUIScaleFactor = Screen.width / nativeResolution.x;
                }
                else
                {
                    resGUIScaleFactor = Screen.height / nativeResolution.y;
                }
                _guiScaleFactor = resGUIScaleFactor;
            Debugger.Log("GUI Scale Factor: "+_guiScaleFactor);
            
	        return _guiScaleFactor;
	    }
    }
    /// <summary>
    /// Gives half the screen height in native units. For example, 768 px at scale 2 gives 768 / 2 /
    /// 2 = 192.
    /// </summary>
    public float orthoSize(Vector2 nativeSize)
    {
        return (Screen.height / guiScaleFactor) / 2.0f;
    }
    internal void showLoading()
    {
        _showLoading = true;
    }

    internal void hideLoading()
    {
        _showLoading = false;
    }

    /// <summary>
    /// Also disables the UI, so managed clicks are ignored until hideAlert re-enables it.
    /// </summary>
    internal void showAlert(string value)
    {
        _uiMessageString = value;
        disableUI();
        _showAlert = true;
    }

    /// <summary>
    /// Re-enables the UI without conditions, even if a prompt or another caller had disabled it.
    /// </summary>
    internal void hideAlert()
    {
        _uiMessageString = string.Empty;
        _showAlert = false;
        enableUI();
    }

    /// <summary>
    /// Does not set the cancel delegate. With withCancel true, Cancel only closes the prompt unless
    /// a delegate is left over from an earlier call that was never hidden.
    /// </summary>
    internal void showPromptMessage(string value, bool withCancel, PromtpMessageOkAction del)
    {
        _promptWithCancel = withCancel;
        _uiMessageString = value;
        _promptMessageOkDelegate = del;
        disableUI();
        _showPromptMessage = true;
    }

    /// <summary>
    /// Always shows both OK and Cancel.
    /// </summary>
    internal void showPromptMessage(string value, PromtpMessageOkAction okDel, PromtpMessageCancelAction cDel)
    {
        _promptWithCancel = true;
        _uiMessageString = value;
        _promptMessageOkDelegate = okDel;
        _promptMessageCancelDelegate = cDel;
        disableUI();
        _showPromptMessage = true;
    }

    /// <summary>
    /// Clears both delegates and re-enables the UI; drawPromptMessageWindow calls it after running
    /// the chosen action.
    /// </summary>
    internal void hidePromptMessage()
    {
        _uiMessageString = string.Empty;
        _promptMessageOkDelegate = null;
        _promptMessageCancelDelegate = null;
        _showPromptMessage = false;
        enableUI();
    }

    /// <summary>
    /// Positions are in native-resolution units, which match the screen only inside
    /// BeginUIResizing. The background ends at the horizontal centre and the get-more button starts
    /// there.
    /// </summary>
    public void renderHeartsStatus(int hearts, GetMoreHeartsDelegate getMoreHearts)
    {
        GUI.Box(new Rect(Configuration.NativeResolution.x / 2 - bg_hearts_status.width, 8, bg_hearts_status.width, bg_hearts_status.height), bg_hearts_status);
        GUI.Box(new Rect(135, 30, icon_hearts.width, icon_hearts.height), icon_hearts);
        GUI.Label(new Rect(155, 28, 60, 30), hearts.ToString(), heartsStatusStyle);

        if (GUI.Button(new Rect(Configuration.NativeResolution.x / 2, 8, bt_get_hearts.width, bt_get_hearts.height), bt_get_hearts))
        {
            // Going through UIClickManaged means the callback is dropped while the UI is disabled
            // or a modal is open.
            UIClickManaged(delegate()
            {
                getMoreHearts();
            });
        }
        GUI.Box(new Rect(346, 25, heart_icon.width, heart_icon.height), heart_icon);

        // The frame flips at most once every 0.5 s; for example, a flip at t=3.2 allows the next
        // one only after 3.7.
        float time = Time.time;
        if (time > continue_heart_next_frame)
        {
            if (heart_icon == icon_hearts_frame1)
                heart_icon = icon_hearts_frame2;
            else
                heart_icon = icon_hearts_frame1;
            continue_heart_next_frame = (time + 0.5f);
        }
    }

    /// <summary>
    /// Compact variant that centres the second background and draws no button and no animation.
    /// </summary>
    public void renderHeartsStatus(int hearts)
    {
        GUI.Box(new Rect(Configuration.NativeResolution.x / 2 - bg_hearts_status2.width / 2, 8, bg_hearts_status2.width, bg_hearts_status2.height), bg_hearts_status2);
        GUI.Box(new Rect(150, 18, 25, 25), icon_hearts_big);
        GUI.Label(new Rect(180, 20, 60, 30), hearts.ToString(), heartsStatusStyle);
    }

    internal void disableUI()
    {
        _uiDisabled = true;
    }

    internal void enableUI()
    {
        _uiDisabled = false;
    }
    /// <summary>
    /// The delegate draws the modal's content on every GUI event until hideModal is called.
    /// </summary>
    internal void showModal(ModalViewDelegate modalDelegate)
    {
        _modalViewDelegate = modalDelegate;
        _showModal = true;
    }
    /// <summary>
    /// The delegate is replaced with an empty one rather than null; renderModal is only reached
    /// while _showModal is set.
    /// </summary>
    internal void hideModal()
    {
        _modalViewDelegate = delegate()
        {
        };
        _showModal = false;
    }
    /// <summary>
    /// Covers the whole screen with bgUIDisabled before the modal draws itself; a null delegate
    /// draws nothing at all.
    /// </summary>
    private void renderModal()
    {
        if (_modalViewDelegate != null)
        {
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), bgUIDisabled);
            _modalViewDelegate();
        }
    }
    /// <summary>
    /// Ignored while the UI is disabled or a modal is showing; otherwise runs the delegate after
    /// two end-of-frame waits.
    /// </summary>
    internal void UIClickManagedLater(CallLaterDelegate del)
    {
        if (!_uiDisabled && !_showModal)
        {
			StartCoroutine(startCallLater(del));
        }
    }

    /// <summary>
    /// Runs the delegate immediately, inside the current GUI event, or not at all.
    /// </summary>
    internal void UIClickManaged(ClickManagedDelegate del)
    {
        if (!_uiDisabled && !_showModal)
        {
            del();
        }
    }

    /// <summary>
    /// Uses the same delay as UIClickManagedLater but skips the disabled and modal checks.
    /// </summary>
    internal void UIClickForcedLater(CallLaterDelegate del)
    {
		StartCoroutine(startCallLater(del));
    }

    /// <summary>
    /// Between BeginCenterBox and EndCenterBox the coordinates are local to the group, so centring
    /// uses the box size; otherwise it uses the screen size.
    /// </summary>
    private void renderLoading()
    {
        if (_didBeginCenter)
        {
            GUI.Box(new Rect(_centerBoxSize.x / 2 - loadingTexture.width / 2, _centerBoxSize.y / 2 - loadingTexture.height / 2, loadingTexture.width, loadingTexture.height), loadingTexture);
        }
        else
        {
            GUI.Box(new Rect(Screen.width / 2 - loadingTexture.width / 2, Screen.height / 2 - loadingTexture.height / 2, loadingTexture.width, loadingTexture.height), loadingTexture);
        }
    }

    /// <summary>
    /// The window spans the whole native area and is scaled by BeginUIResizing; the alert and the
    /// prompt both use window id 0.
    /// </summary>
    private void renderAlert()
    {
        BeginUIResizing();
        GUI.Window(0, new Rect(0, 0, Configuration.NativeResolution.x, Configuration.NativeResolution.y), drawAlertWindow, bgUIMessage);
        EndUIResizing();
    }

    private void renderPromptMessage()
    {
        BeginUIResizing();
        GUI.Window(0, new Rect(0, 0, Configuration.NativeResolution.x, Configuration.NativeResolution.y), drawPromptMessageWindow, bgUIMessage);
        EndUIResizing();
    }

    /// <summary>
    /// The full-screen empty button takes clicks that reach it, and the texture is stretched over
    /// the same area.
    /// </summary>
    private void renderUIDisabler()
    {
        GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), bgUIDisabled, ScaleMode.StretchToFill);
    }

    /// <summary>
    /// Coordinates are relative to the native-size window; OK closes the alert, which also
    /// re-enables the UI.
    /// </summary>
    private void drawAlertWindow(int windowId)
    {
        GUI.Label(new Rect(124, 90, 264, 100), _uiMessageString, UIMessageStyle);
        if (GUI.Button(new Rect(215, 215, 74, 33), btOk))
        {
            hideAlert();
            
        }
    }

    private void drawPromptMessageWindow(int windowId)
    {
        GUI.Label(new Rect(124, 90, 264, 100), _uiMessageString, UIMessageStyle);
        Rect okRect;
        Rect cancelRect;
        // With Cancel, OK and Cancel sit side by side. Without it, OK is centred at x 215 and the
        // cancel rectangle is empty and never drawn.
        if (_promptWithCancel)
        {
            okRect = new Rect(160, 215, 74, 33);
            cancelRect = new Rect(265, 215, 74, 33);
        }
        else
        {
            okRect = new Rect(215, 215, 74, 33);
            cancelRect = new Rect(0, 0, 0, 0);
        }

        if (GUI.Button(okRect, btOk))
        {
            // The OK delegate is called without a null check, so prompts must be shown with one.
            // It runs before hidePromptMessage, so a prompt it opens is cleared straight away.
            _promptMessageOkDelegate();
            hidePromptMessage();
        }

        if (_promptWithCancel)
        {
            if (GUI.Button(cancelRect, btCancel))
            {
                if (_promptMessageCancelDelegate != null)
                    _promptMessageCancelDelegate();
                hidePromptMessage();
            }
        }
    }
    /// <summary>
    /// The two end-of-frame waits put the call two frames later, outside the GUI event that
    /// requested it.
    /// </summary>
    private System.Collections.IEnumerator startCallLater(CallLaterDelegate del)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        del();
    }
    public delegate void GetMoreHeartsDelegate();

    internal delegate void PromtpMessageOkAction();

    internal delegate void PromtpMessageCancelAction();

    public delegate void CallLaterDelegate();

    public delegate void ClickManagedDelegate();

    internal delegate void ModalViewDelegate();
}
