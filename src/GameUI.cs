/*
 * Draws the in-game immediate-mode GUI on top of BaseGameUI and picks what to show on each OnGUI
 * call from GameManager.GameState: the score HUD and pause menu during play, the continue screen
 * after a death, the game-over screen, and a loading image. Button actions go through the base
 * class's click helpers and reach the game mostly by SendMessage to gameManager or by scene loads
 * through ViewManager. Leaving the game-over screen first waits two frames, then hands the score
 * and a scene loader to Configuration.checkAndSubmitScores. The hearts store is a separate StoreUI
 * component whose callbacks are wired in Init, and the showHeartsStore flag keeps the continue
 * screen hidden while that store is open.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameUI : BaseGameUI
{
    internal Texture bt_continue;

    internal Texture bt_quit;

    internal Texture bt_pause;

    internal Texture bg_bestscore;

    internal Texture bg_score;

    internal Texture bg_gameover;

    internal Texture bg_gameover_text;

    internal Texture bt_editname;

    internal Texture bt_loading;

    internal Texture bt_menu;

    internal Texture bt_playagain;

    internal Texture bt_challenge;

    internal Texture bg_mono;

    internal Texture shareScore;

    internal Texture submitFacebook;

    internal Texture submitHeyzap;

    internal Texture bt_menu_small;

    internal Texture continue_sad;

    internal Texture continue_happy;

    internal Texture continue_tear;

    internal Texture continue_bubble;

    internal Texture bt_game_over;

    internal Texture bt_continue_game2;

    internal Texture bt_get_hearts2;

    internal Texture bg_livescount;

    internal Texture txr_heart;

    internal Texture bt_play_tutorial;

    internal Texture total_score_bg;

    private GUIStyle textBlackBig;

    private GUIStyle textBlackMedium;

    private GUIStyle textBlackSmall;

    private GUIStyle textBlackSmallRight;

    private GUIStyle textWhiteSmall;

    private GUIStyle textNormalBlack;

    private GUIStyle textNormalWhite;

    private GUIStyle textHighScore;

    private GUIStyle continueHeartsPriceStyle;

    private GUIStyle continueBubbleStyle;

    private GUIStyle continueStatsStyle;

    public StoreUI storeUI;

    /// <summary>
    /// Set only by openHeartsStore and cleared only by closeStoreDelegate; while it is true the
    /// continue screen is not drawn, and Escape/Menu in the Continue state closes the store
    /// instead.
    /// </summary>
    private bool showHeartsStore;

    private bool didReportSignificantEvent = false;

    /// <summary>
    /// Native keyboard opened by the edit-name button; renderGameOver reads its text on every draw
    /// while it is non-null, and nothing here sets it back to null.
    /// </summary>
    private TouchScreenKeyboard keyboard;

    /// <summary>
    /// One-shot latch so the 20000-score action is reported once; Init resets it, so a new Init
    /// allows one more report.
    /// </summary>
    private bool didReportTapjoyAction;

    /// <summary>
    /// Vertical position of the tear sprite: it starts at 175, grows by 0.3 on each continue-screen
    /// draw and wraps back once it passes 205, so one loop takes about 100 draws (30 / 0.3).
    /// </summary>
    private float _tearY = _tearYini;

    private const float _tearYini = 175f;

    private const float _tearYend = 205f;

    /// <summary>
    /// Each texture comes from Resources under uiAssetsPath; a missing asset leaves its field null,
    /// and code that reads .width from it (such as continue_bubble or bt_game_over) would then
    /// throw.
    /// </summary>
    public override void LoadTextures()
    {
        base.LoadTextures();
        bt_continue = (Texture)Resources.Load(uiAssetsPath + "/bt_continue");
        bt_quit = (Texture)Resources.Load(uiAssetsPath + "/bt_quit");
        bt_pause = (Texture)Resources.Load(uiAssetsPath + "/bt_pause");
        bg_bestscore = (Texture)Resources.Load(uiAssetsPath + "/bg_bestscore");
        bg_score = (Texture)Resources.Load(uiAssetsPath + "/bg_score");
        bg_gameover = (Texture)Resources.Load(uiAssetsPath + "/bg_gameover");
        bg_gameover_text = (Texture)Resources.Load(uiAssetsPath + "/bg_gameover_text");
        bt_editname = (Texture)Resources.Load(uiAssetsPath + "/bt_editname");
        bt_loading = (Texture)Resources.Load(uiAssetsPath + "/bt_loading");
        // The field name and the asset name differ here and for bt_challenge, so look up the asset
        // by the path string, not by the field.
        bt_menu = (Texture)Resources.Load(uiAssetsPath + "/bt_go_menu");
        bt_playagain = (Texture)Resources.Load(uiAssetsPath + "/bt_playagain");
        bt_challenge = (Texture)Resources.Load(uiAssetsPath + "/bt_challenge_a_friend");
        continue_sad = (Texture)Resources.Load(uiAssetsPath + "/continue_sad");
        continue_happy = (Texture)Resources.Load(uiAssetsPath + "/continue_happy");
        continue_tear = (Texture)Resources.Load(uiAssetsPath + "/continue_tear");
        continue_bubble = (Texture)Resources.Load(uiAssetsPath + "/continue_bubble");
        bt_game_over = (Texture)Resources.Load(uiAssetsPath + "/bt_game_over");
        bt_continue_game2 = (Texture)Resources.Load(uiAssetsPath + "/bt_continue_game2");
        bt_get_hearts2 = (Texture)Resources.Load(uiAssetsPath + "/bt_get_hearts2");
        bg_livescount = (Texture)Resources.Load(uiAssetsPath + "/bg_livescount");
        txr_heart = (Texture)Resources.Load(uiAssetsPath + "/txr_heart");
        submitFacebook = (Texture)Resources.Load(uiAssetsPath + "/submitFacebook");
        shareScore = (Texture)Resources.Load(uiAssetsPath + "/shareScore");
        submitHeyzap = (Texture)Resources.Load(uiAssetsPath + "/submitHeyzap");
        bt_menu_small = (Texture)Resources.Load(uiAssetsPath + "/bt_menu_small");
        bt_play_tutorial = (Texture)Resources.Load(uiAssetsPath + "/bt_play_tutorial");
        total_score_bg = (Texture)Resources.Load(uiAssetsPath + "/total_score_bg");
    }

    /// <summary>
    /// Builds every text style from a Configuration preset plus a base-class font, then points
    /// StoreUI's callbacks at this class before base.Init runs.
    /// </summary>
    public override void Init()
    {
        textBlackBig = Configuration.style_whiteCentered();
        textBlackBig.font = font15;
        textBlackBig = Configuration.style_blackNormal();
        textBlackBig.font = fontBig;
        textBlackMedium = Configuration.style_blackNormal();
        textBlackMedium.font = fontMedium;
        textBlackSmall = Configuration.style_blackNormal();
        textBlackSmall.font = fontSmall;
        textBlackSmallRight = Configuration.style_blackRight();
        textBlackSmallRight.font = fontSmall;
        textWhiteSmall = Configuration.style_whiteNormal();
        textWhiteSmall.font = fontSmall;
        textNormalWhite = Configuration.style_whiteNormal();
        textNormalWhite.font = font15;
        textNormalBlack = Configuration.style_blackNormal();
        textNormalBlack.font = font15;
        textHighScore = Configuration.style_whiteCentered();
        textHighScore.font = font15;
        continueHeartsPriceStyle = Configuration.style_whiteNormal();
        continueHeartsPriceStyle.font = fontVerySmall;
        continueBubbleStyle = Configuration.style_blackCentered();
        continueBubbleStyle.font = fontMedium;
        continueStatsStyle = Configuration.style_blackCentered();
        continueStatsStyle.font = fontMedium;
        // Needs a StoreUI on the same GameObject; if there is none, GetComponent returns null and
        // the delegate assignments below throw.
        storeUI = (StoreUI)GetComponent(typeof(StoreUI));
        storeUI.storeUICloseStoreDelegate = closeStoreDelegate;
        storeUI.storeUIWillPurchaseDelegate = storeWillPurchase;
        storeUI.storeUIPurchaseHeartSuccessDelegate = storePurchaseHeartSuccess;
        storeUI.storeUIPurchaseHeartFailedDelegate = storePurchaseHeartFailed;
        storeUI.storeUIEarnFreeHeartsClickDelegate = storeEarnFreeHearts;
        base.Init();
        didReportTapjoyAction = false;
    }

    private void Update()
    {
        // GetKeyDown is true only in the frame of the press, so a held key acts once.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
        {
            if (GameManager.GameState == State.Playing)
            {
                Debug.Log("Sending pause");
                gameManager.SendMessage("OnPauseGameButton", SendMessageOptions.DontRequireReceiver);
            }
            if (GameManager.GameState == State.Continue && showHeartsStore)
            {
                storeUI.closeHeartsStore();
            }
            // Back on the game-over screen does the same as its Menu button: it locks the UI,
            // shows loading, submits the score and then loads the main menu.
            if (GameManager.GameState == State.GameOver)
            {
                disableUI();
                showLoading();
                StartCoroutine(manageScoresAnd(ViewManager.getInstance().LoadMainMenu));
                AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_MENU);
            }
        }
        // Checked every frame in every state; the latch makes it fire once, e.g. a score going
        // from 19990 to 20010 reports on that frame and later frames skip.
        if (ScoreManager.Instance.currentScore >= 20000 && !didReportTapjoyAction)
        {
            didReportTapjoyAction = true;
            TapJoy.getInstance().actionComplete(TapjoyActions.REACH_20K_SCORE);
        }
    }

    /// <summary>
    /// Unity calls OnGUI several times per frame (layout, repaint and input events), and GUI.Button
    /// returns true only on the event that carries the click, so each branch below both draws and
    /// handles input.
    /// </summary>
    public override void OnGUI()
    {
        BeginUIResizing();
        if (!isInit)
        {
            return;
        }
        GUI.skin = guiSkin;
        State gameState = GameManager.GameState;
        // The score HUD stays visible behind the pause buttons.
        if (gameState == State.Playing || gameState == State.Pause)
        {
            GUI.Box(new Rect(15f, 10f, 83f, 49f), bg_bestscore);
            GUI.Box(new Rect(372f, 10f, 98f, 44f), bg_score);
            GUI.Label(new Rect(22f, 30f, 70f, 20f), StatsManager.BestScoreString, textHighScore);
            GUI.Label(new Rect(382f, 23f, 80f, 20f), scoreManager.currentScore.ToString(), textScore);
            GUI.Box(new Rect(5f, 280f, 80f, 33f), bg_livescount);
            GUI.Box(new Rect(13f, 285f, 23f, 23f), txr_heart);
            GUI.Label(new Rect(20f, 286f, 55f, 25f), "x " + TapJoy.getInstance().totalHearts, textHighScore);
        }
        // The pause button exists only in Playing; once the message moves the game to Pause, the
        // pause menu below replaces it.
        if (gameState == State.Playing && GUI.Button(new Rect(409f, 275f, 67f, 41f), bt_pause))
        {
            UIClickManaged(delegate
            {
                gameManager.SendMessage("OnPauseGameButton", SendMessageOptions.DontRequireReceiver);
            });
        }
        if (gameState == State.Pause)
        {
            if (GUI.Button(new Rect(141f, 84f, 193f, 77f), bt_continue))
            {
                UIClickManaged(delegate
                {
                    gameManager.SendMessage("OnUnpauseGameButton", State.Playing, SendMessageOptions.DontRequireReceiver);
                });
            }
            // The UI is locked and loading shown at once; the deferred action sends the game back
            // to Playing before the main menu scene loads.
            if (GUI.Button(new Rect(141f, 160f, 193f, 76f), bt_quit))
            {
                disableUI();
                showLoading();
                UIClickForcedLater(delegate
                {
                    gameManager.SendMessage("OnUnpauseGameButton", State.Playing, SendMessageOptions.DontRequireReceiver);
                    ViewManager.getInstance().LoadMainMenu();
                });
            }
            // Tutorial replay is offered only outside the tutorial and in Normal mode; it sets the
            // replay flag and the show-tutorial pref to 1 before reloading the main game scene.
            if (!gameManager.isTutorial && GameManager.GameMode == PigrushMode.Normal && GUI.Button(new Rect(141f, 260f, 185f, 52f), bt_play_tutorial))
            {
                disableUI();
                showLoading();
                UIClickForcedLater(delegate
                {
                    gameManager.SendMessage("OnUnpauseGameButton", State.Playing, SendMessageOptions.DontRequireReceiver);
                    GameManager.IsReplayingTutorial = true;
                    PlayerPrefs.SetInt(Configuration.PrefsShowTutorial, 1);
                    ViewManager.getInstance().LoadMain();
                });
            }
        }
        // The continue screen is also hidden while the base class's prompt is up, so its buttons
        // can't be clicked behind the "need more hearts" prompt.
        if (gameState == State.Continue && !showHeartsStore && !_showPromptMessage)
        {
            renderContinue();
        }
        if (gameState == State.GameOver)
        {
            renderGameOver();
        }
        if (gameState == State.Loading)
        {
            // Centered in the resized native coordinates; it is drawn as a button so it takes
            // clicks while loading.
            GUI.Button(new Rect(Configuration.NativeResolution.x / 2 - bt_loading.width / 2, Configuration.NativeResolution.y / 2 - bt_loading.height / 2, bt_loading.width, bt_loading.height), bt_loading);
        }
        EndUIResizing();
        base.OnGUI();
    }

    /// <summary>
    /// When the app goes to the background, the pause message is sent whatever the current state
    /// is; DontRequireReceiver means no error is raised if nothing handles it.
    /// </summary>
    public override void OnApplicationPause(bool pause)
    {
        base.OnApplicationPause(pause);
        if (pause)
        {
            gameManager.SendMessage("OnPauseGameButton", SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// willContinue chooses what is drawn: a sad face with a falling tear and the two choice
    /// buttons until a continue is bought, then a happy face with no buttons.
    /// </summary>
    private void renderContinue()
    {
        GUI.Box(new Rect(0f, 0f, notification_bg.width, notification_bg.height), notification_bg);
        renderHeartsStatus(TapJoy.getInstance().totalHearts, openHeartsStore);
        GUI.Label(new Rect(0f, 230f, 480f, 30f), "Level: " + gameManager.currentLevel + "   Score: " + scoreManager.currentScore, continueStatsStyle);
        GUI.Box(new Rect(0f, 80f, continue_bubble.width, continue_bubble.height), continue_bubble);
        // "..." stays as the bubble text when the death type is neither fire nor ravine.
        string bubbleText = "...";
        if (!gameManager.willContinue)
        {
            if (gameManager.mainCharacter.typeOfDeath == PigTypeOfDeath.FellFire)
            {
                bubbleText = Strings.JUMPY_FELL_FIRE;
            }
            else if (gameManager.mainCharacter.typeOfDeath == PigTypeOfDeath.FellRavine)
            {
                bubbleText = "Jumpy Fell into a Ravine!";
            }
            GUI.Box(new Rect(0f, 125f, continue_sad.width, continue_sad.height), continue_sad);
            GUI.Box(new Rect(Configuration.NativeResolution.x / 2f + 30f, _tearY, continue_tear.width, continue_tear.height), continue_tear);
            // The tear moves per OnGUI call, not per second, so its speed depends on how many GUI
            // events arrive each frame.
            _tearY += 0.3f;
            if (_tearY > _tearYend)
            {
                _tearY = _tearYini;
            }
        }
        else
        {
            bubbleText = "Hooooorray!!";
            GUI.Box(new Rect(0f, 125f, continue_happy.width, continue_happy.height), continue_happy);
        }
        GUI.Label(new Rect(5f, 80f, 480f, 60f), bubbleText, continueBubbleStyle);
        if (!gameManager.willContinue)
        {
            // The two buttons sit on either side of screen center: game-over ends at the center
            // line and continue starts there.
            if (GUI.Button(new Rect(Configuration.NativeResolution.x / 2f - bt_game_over.width, 260f, bt_game_over.width, bt_game_over.height), bt_game_over))
            {
                UIClickManaged(delegate
                {
                    gameManager.gameOver();
                    AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_RESTART(GameManager.GameMode));
                });
            }
            if (GUI.Button(new Rect(Configuration.NativeResolution.x / 2f, 260f, bt_continue_game2.width, bt_continue_game2.height), bt_continue_game2))
            {
                UIClickManaged(delegate
                {
                    // Off-device (e.g. in the editor), a continue is always allowed without
                    // hearts; setting willContinue removes these buttons on the next draw, so a
                    // second click cannot start another continueWithLifeIn during the 1.5 s delay.
                    if (TapJoy.getInstance().canSpendHearts(1) || !Configuration.isDevice())
                    {
                        gameManager.willContinue = true;
                        gameManager.SendMessage("OnContinue", SendMessageOptions.DontRequireReceiver);
                        StartCoroutine(gameManager.continueWithLifeIn(1.5f));
                    }
                    else
                    {
                        // Confirming the prompt opens the hearts store, whose flag then keeps the
                        // continue screen hidden.
                        showPromptMessage("You need more hearts to buy a continue. Do you want get more?", true, delegate
                        {
                            openHeartsStore();
                        });
                    }
                    // Logged whether the continue went ahead or the prompt was shown.
                    AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_CONTINUE);
                });
            }
            GUI.Box(new Rect(320f, 272f, icon_hearts.width, icon_hearts.height), icon_hearts);
            GUI.Label(new Rect(340f, 274f, 60f, 30f), "x1", continueHeartsPriceStyle);
        }
    }

    /// <summary>
    /// Shows the offer wall only on a device; elsewhere it does nothing.
    /// </summary>
    private void openOfferWall()
    {
        if (Configuration.isDevice())
        {
            TapJoy.getInstance().showOffers();
        }
    }

    /// <summary>
    /// The flag is set after the store opens and stays set until StoreUI calls closeStoreDelegate.
    /// </summary>
    private void openHeartsStore()
    {
        storeUI.openHeartStore();
        showHeartsStore = true;
        AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_HEARTS);
    }

    /// <summary>
    /// yOffset is negative, so every "y - yOffset" moves the game-over layout 15 units down, e.g.
    /// 200 - (-15) = 215.
    /// </summary>
    private void renderGameOver()
    {
        int yOffset = -15;
        // Draw order matters in IMGUI: the background and its text go first, then bg_mono over the
        // whole area, and the labels and buttons after it stay on top.
        GUI.Box(new Rect(0f, 0 - yOffset, 480f, 320f), bg_gameover);
        GUI.Box(new Rect(30f, 200 - yOffset, bg_gameover_text.width, bg_gameover_text.height), bg_gameover_text);
        GUI.Box(new Rect(0f, 0 - yOffset, 480f, 320f), bg_mono);
        GUI.Label(new Rect(200f, 40 - yOffset, 50f, 20f), "Name:", textNormalBlack);
        GUI.Label(new Rect(200f, 55 - yOffset, 120f, 31f), Configuration.playerName, textWhiteSmall);
        if (GUI.Button(new Rect(190f, 90 - yOffset, 76f, 27f), bt_editname))
        {
            // The keyboard opens through the deferred click helper, and the name is read from it
            // on later draws.
            UIClickManagedLater(delegate
            {
                keyboard = TouchScreenKeyboard.Open(Configuration.playerName, TouchScreenKeyboardType.ASCIICapable);
            });
        }
        // The name is copied on every draw while the text fits within MaxNameCharacters; once the
        // typed text grows longer, the name stays at the last text that fit.
        if (keyboard != null && keyboard.text.Length <= Configuration.MaxNameCharacters)
        {
            Configuration.playerName = keyboard.text;
        }
        if (GUI.Button(new Rect(213f, 182 - yOffset, 123f, 47f), shareScore))
        {
            UIClickManaged(delegate
            {
                shareScoreEng();
            });
        }
        if (GUI.Button(new Rect(336f, 182 - yOffset, 47f, 47f), submitHeyzap))
        {
            UIClickManaged(delegate
            {
                HeyzapLib.checkin("I just scored {SCORE} in Pig Rush. Think you can beat it?".Replace("{SCORE}", ScoreManager.Instance.currentScore.ToString()));
            });
        }
        if (GUI.Button(new Rect(380f, 182 - yOffset, 47f, 47f), submitFacebook))
        {
            // The UI stays locked with loading shown until fbTemplateSuccess or fbTemplateFailure
            // answers.
            UIClickManaged(delegate
            {
                disableUI();
                showLoading();
                submitHighScoreWithFBConnect();
            });
        }
        // Menu and Play again both pass a scene loader to manageScoresAnd, which gives it to
        // checkAndSubmitScores as its callback.
        if (GUI.Button(new Rect(186f, 231 - yOffset, 124f, 54f), bt_menu))
        {
            disableUI();
            showLoading();
            StartCoroutine(manageScoresAnd(ViewManager.getInstance().LoadMainMenu));
            AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_MENU);
        }
        // Drawn with DrawTexture, not Box, so this backdrop is drawn before the total-points
        // labels placed on top of it.
        GUI.DrawTexture(new Rect(210f, 130 - yOffset, 238f, 43f), total_score_bg);
        GUI.Label(new Rect(319f, 40 - yOffset, 100f, 20f), "You scored:", textNormalBlack);
        GUI.Label(new Rect(321f, 52 - yOffset, 145f, 31f), scoreManager.currentScore.ToString(), textBlackBig);
        GUI.Label(new Rect(319f, 86 - yOffset, 76f, 20f), "Best score:", textNormalBlack);
        GUI.Label(new Rect(321f, 100 - yOffset, 100f, 31f), StatsManager.BestScoreString, textBlackMedium);
        GUI.Label(new Rect(225f, 140 - yOffset, 120f, 20f), "Total points:", textNormalBlack);
        GUI.Label(new Rect(326f, 140 - yOffset, 100f, 20f), StatsManager.CumulativeScoreString, textBlackSmallRight);
        if (GUI.Button(new Rect(309f, 231 - yOffset, 146f, 55f), bt_playagain))
        {
            disableUI();
            showLoading();
            StartCoroutine(manageScoresAnd(ViewManager.getInstance().LoadMain));
            AndroidNativeInterface.FlurryLogEventCall(FlurryEvent.BTN_PLAY_AGAIN(GameManager.GameMode));
        }
    }

    /// <summary>
    /// Must be started with StartCoroutine; after two end-of-frame waits it reloads the main game
    /// scene.
    /// </summary>
    public IEnumerator restartNow()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        ViewManager.getInstance().LoadMain();
    }

    /// <summary>
    /// The two end-of-frame waits let at least one frame finish with the loading image the caller
    /// set, before the score check and the scene load run.
    /// </summary>
    private IEnumerator manageScoresAnd(Configuration.CheckAndSubmitScoreDelegate del)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Configuration.checkAndSubmitScores(scoreManager.currentScore, del);
    }

    /// <summary>
    /// Builds the share text from the live current score and hands it to the native share call.
    /// </summary>
    private void shareScoreEng()
    {
        AndroidNativeInterface.ShareItCall("I just scored " + ScoreManager.Instance.currentScore + " in #PigRush for #iPhone #iPod #iPad and #Android. Think you can beat it? http://www.game-site.example @samplegame");
    }

    private void shareScoreChinese()
    {
        string text = "我在 #iPhone# #iPod# #iPad# #Android# 上玩 #PigRush# 时得了" + ScoreManager.Instance.currentScore + "分，你觉得你能超过我吗？http://www.game-site.example @sample_studio";
    }

    /// <summary>
    /// The result comes back only through the two callbacks; fbTemplateSuccess and
    /// fbTemplateFailure undo the lock set by the Facebook button.
    /// </summary>
    private void submitHighScoreWithFBConnect()
    {
        SocialManager.getInstance().GetFacebookTemplate(scoreManager.currentScore, fbTemplateSuccess, fbTemplateFailure);
    }

    /// <summary>
    /// Publishes the template that was received, then unlocks the UI and removes the loading image
    /// and any alert.
    /// </summary>
    private void fbTemplateSuccess(string template)
    {
        Debugger.Log("template: " + template);
        AndroidNativeInterface.FBStreamPublishCall(template);
        enableUI();
        hideLoading();
        hideAlert();
    }

    /// <summary>
    /// The UI stays disabled under the alert; its OK button enables it again.
    /// </summary>
    private void fbTemplateFailure(string message)
    {
        Debugger.Log("error: " + message);
        hideLoading();
        showAlert("oops! No internet connection. Please try again later.");
    }

    /// <summary>
    /// Undoes the lock and the loading image without showing an alert.
    /// </summary>
    public void userCancel(string msg)
    {
        hideLoading();
        enableUI();
    }

    /// <summary>
    /// Like userCancel, but then shows the given message as an alert.
    /// </summary>
    public void returnWithMessage(string msg)
    {
        hideLoading();
        enableUI();
        showAlert(msg);
    }

    /// <summary>
    /// StoreUI calls this when the store closes; clearing the flag lets the continue screen draw
    /// again.
    /// </summary>
    private void closeStoreDelegate()
    {
        showHeartsStore = false;
        enableUI();
    }

    /// <summary>
    /// Locks the store's own UI during a purchase; storePurchaseHeartSuccess or
    /// storePurchaseHeartFailed unlocks it.
    /// </summary>
    private void storeWillPurchase()
    {
        storeUI.disableUI();
        storeUI.showLoading();
    }

    /// <summary>
    /// The store is unlocked before the error alert is shown from this class.
    /// </summary>
    private void storePurchaseHeartFailed(string error)
    {
        storeUI.hideLoading();
        storeUI.enableUI();
        showAlert(error);
    }

    private void storePurchaseHeartSuccess(string heartpack_id)
    {
        storeUI.hideLoading();
        storeUI.enableUI();
        // SendMessage here targets the components on this GameObject, not gameManager, before
        // StoreUI shows the dialog for the purchased pack id.
        SendMessage("OnPickCoin", SendMessageOptions.DontRequireReceiver);
        storeUI.showNativeDialogForId(heartpack_id);
    }

    private void storeEarnFreeHearts()
    {
        // Opens the offer wall directly, without the device check that openOfferWall makes.
        TapJoy.getInstance().showOffers();
    }
}
