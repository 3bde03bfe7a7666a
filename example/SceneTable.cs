// The host's part of what Unity's scene and prefab files would hold: which root components each scene
// has, which component a prefab path holds, and the few values the code selects by.
using System;
using UnityEngine;

public static class SceneTable
{
    public static void Register()
    {
        RegisterCore();
        RegisterWallet();
        RegisterStory();
        RegisterHidden();
        RegisterChallenge();
        RegisterOnline();
    }

    static void Scene(string name, params Type[] roots)
    {
        EngineHost.RegisterScene(name, () =>
        {
            foreach (var root in roots)
            {
                EngineHost.Build(root);
            }
        });
    }

    static void Prefab(string path, Type root, Action<GameObject> setup = null)
    {
        EngineHost.RegisterPrefab(path, root, setup);
    }

    static void Dialog(Type dialog)
    {
        Prefab("Dialogs/" + dialog.Name, dialog);
    }

    // Core: Home, Chapters/Levels navigation, common dialogs, the objects Unity creates before the first scene.
    static void RegisterCore()
    {
        EngineHost.RegisterScene("Home", () =>
        {
            // The Home scene holds the DontDestroyLoader: on the first load it clones its prefabs and
            // keeps them across scenes. Its one prefab is the story art manager, with a blank cover
            // for each of the two stories (StoryAssetsManager reads storyCovers by story id).
            GameObject story = EngineHost.Build(typeof(StoryAssetsManager), "StoryAssetsManager", true);
            story.GetComponent<StoryAssetsManager>().storyCovers = new[] { new Texture2D(2, 2), new Texture2D(2, 2) };
            GameObject loader = EngineHost.Build(typeof(DontDestroyLoader), "DontDestroyLoader", true);
            // Its other prefab is the tip bar of short messages; a tip is a text on a canvas group.
            GameObject tips = EngineHost.Build(typeof(TipController), "TipController", true);
            GameObject tip = EngineHost.Build(typeof(CanvasGroup), "tip", true);
            EngineHost.Build(typeof(UnityEngine.UI.Text), "tipText", true).transform.SetParent(tip.transform, false);
            tips.GetComponent<TipController>().tipPrefab = tip;
            // And the receiver of the phone's link-open calls.
            GameObject deepLink = EngineHost.Build(typeof(DeepLink), "DeepLink", true);
            loader.GetComponent<DontDestroyLoader>().prefabs = new[] { story, tips, deepLink };
            UnityEngine.Object.Instantiate(loader);

            // The buttons are wired as the scene wires them; the coin and heart buttons carry the
            // wallet groups, and the coin button opens the shop on Home.
            HomeController home = EngineHost.Build(typeof(HomeController)).GetComponent<HomeController>();
            home.playButton.onClick.AddListener(home.OnPlayButtonClicked);
            home.settingsButton.onClick.AddListener(home.OnSettingsClicked);
            home.challengeButton.onClick.AddListener(home.OnChallengeClick);

            WalletGroups(home, "coinGroupButton", "energyGroupButton");

            // The Animator stand-in plays nothing, so the end of the intro clip (its OnAnimEnd event,
            // 2 seconds in) is sent from here; later visits skip the intro, as HomeAnim.Awake does.
            HomeAnim anim = EngineHost.Build(typeof(HomeAnim)).GetComponent<HomeAnim>();
            if (!HomeAnim.isDisplayed)
            {
                Timer.Schedule(2f, anim.OnAnimEnd, anim);
            }
        });

        Dialog(typeof(QuitDialog));
        Dialog(typeof(SettingDialog));
        Dialog(typeof(RewardDialog));
        Dialog(typeof(GeneralDialog));
        Prefab("Dialogs/LoadingPanel", typeof(LoadingDialog));
    }

    // A scene's coin and heart buttons carry the wallet groups; the coin button opens the shop.
    static void WalletGroups(Component scene, string coinButton, string energyButton)
    {
        CoinGroup coinGroup = ReplaceButton(scene, coinButton, typeof(CoinGroup)).GetComponent<CoinGroup>();
        coinGroup.onClickEnabled = true;
        coinGroup.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(coinGroup.OnClick);
        EnergyGroup energyGroup = ReplaceButton(scene, energyButton, typeof(EnergyGroup)).GetComponent<EnergyGroup>();
        energyGroup.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(energyGroup.OnClick);
    }

    // A scene button that carries a component of the game's: a placeholder object holding that
    // component and a Button takes the place of the blank button under the same parent.
    static GameObject ReplaceButton(Component scene, string field, Type component)
    {
        var info = Field(scene, field);
        var button = (UnityEngine.UI.Button)info.GetValue(scene);
        GameObject go = EngineHost.Build(component, button.gameObject.name);
        go.transform.SetParent(button.transform.parent, false);
        UnityEngine.Object.Destroy(button.gameObject);
        info.SetValue(scene, go.AddComponent<UnityEngine.UI.Button>());
        return go;
    }

    // A scene reference, public or [SerializeField], the field declared on the type or a base.
    static System.Reflection.FieldInfo Field(object target, string name)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            var field = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            if (field != null)
            {
                return field;
            }
        }
        throw new ArgumentException(target.GetType().Name + " has no field " + name);
    }

    // Wallet, shop, ads.
    static void RegisterWallet()
    {
        Dialog(typeof(ShopDialog));
        Dialog(typeof(GetCoinsDialog));
        Dialog(typeof(GiftRemindDialog));
        // The wheel's spin, spin-again (a video) and close buttons.
        Prefab("Dialogs/SpinRewardDialog", typeof(SpinRewardDialog), go =>
        {
            SpinRewardDialog spin = go.GetComponent<SpinRewardDialog>();
            spin.spinButton.onClick.AddListener(spin.OnSpinClicked);
            spin.spinAgainButton.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(spin.OnSpinAgainClicked);
            spin.closeButton.onClick.AddListener(spin.OnCloseClicked);
        });
        Dialog(typeof(FeedbackDialog));
        Dialog(typeof(PreferDialog));
        Dialog(typeof(NotificationGuideGiftDialog));
        Dialog(typeof(InHouseAdDialog));

        // The hearts panel holds the refill countdown text and the refill button.
        Prefab("Dialogs/EnergyDialog", typeof(EnergyDialog), go =>
        {
            EnergyDialog energy = go.GetComponent<EnergyDialog>();
            GameObject countDown = EngineHost.Build(typeof(EnergyCountDown), "countDown", true);
            countDown.transform.SetParent(energy.panel.transform, false);
            energy.refillButton.onClick.AddListener(energy.OnRefillClicked);
        });

        // Five star buttons in the stars row, and the star's two looks: empty and picked.
        Prefab("Dialogs/RateUsDialog", typeof(RateUsDialog), go =>
        {
            RateUsDialog rateUs = go.GetComponent<RateUsDialog>();
            rateUs.stars = new UnityEngine.UI.Button[5];
            for (int i = 0; i < rateUs.stars.Length; i++)
            {
                GameObject star = EngineHost.Build(typeof(UnityEngine.UI.Button), "Star" + (i + 1), true);
                star.transform.SetParent(rateUs.rectStars, false);
                rateUs.stars[i] = star.GetComponent<UnityEngine.UI.Button>();
            }
            rateUs.sprites = new[] { Resources.Load<Sprite>("Dialogs/RateUs/star_empty"), Resources.Load<Sprite>("Dialogs/RateUs/star_full") };
            // Submit sits in the under-five panel; the five-star panel, hidden until five stars are
            // picked, holds the store rating button.
            rateUs.submit.transform.SetParent(rateUs.fourPanel.transform, false);
            rateUs.fivePanel.SetActive(false);
            GameObject rate = EngineHost.Build(typeof(UnityEngine.UI.Button), "rate", true);
            rate.transform.SetParent(rateUs.fivePanel.transform, false);
            rate.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(rateUs.RateUsFiveStar);
            rateUs.close.onClick.AddListener(rateUs.OnCloseClick);
        });

        Prefab("Dialogs/AddCoinsAnimation", typeof(AddCoinsAnimation));
        Prefab("Dialogs/AddHeartsAnimation", typeof(AddHeartsAnimation));
        Prefab("Prefabs/FloatVideoAd", typeof(FloatVideoAd));
    }

    // Story levels: Chapters, Levels, Game scenes, level prefabs.
    static void RegisterStory()
    {
        EngineHost.RegisterScene("Chapters", () =>
        {
            WalletGroups(EngineHost.Build(typeof(ChaptersController)).GetComponent<ChaptersController>(), "coinGroupButton", "energyGroupButton");
        });
        EngineHost.RegisterScene("Levels", () =>
        {
            WalletGroups(EngineHost.Build(typeof(LevelsController)).GetComponent<LevelsController>(), "coinGroupBtn", "energyGroupBtn");
        });
        // The game screen holds a chapter's story ending for each chapter of chapters.json.
        EngineHost.RegisterScene("Game", () =>
        {
            var game = EngineHost.Build(typeof(GameController)).GetComponent<GameController>();
            game.endings = new StoryEnding[LevelManager.Instance.ChapterCount];
            for (int i = 0; i < game.endings.Length; i++)
            {
                game.endings[i] = EngineHost.Build(typeof(StoryEnding), string.Format("Ending_{0:000}", i + 1), true).GetComponent<StoryEnding>();
            }
        });

        // The win dialog's row of clue slots, as many as a chapter has clues at most.
        Prefab("Dialogs/WinDialog", typeof(WinDialog), go =>
        {
            var win = go.GetComponent<WinDialog>();
            win.clues = new UnityEngine.UI.Image[3];
            for (int i = 0; i < win.clues.Length; i++)
            {
                win.clues[i] = EngineHost.Build(typeof(UnityEngine.UI.Image), "Clue_" + (i + 1), true).GetComponent<UnityEngine.UI.Image>();
                win.clues[i].transform.SetParent(win.panel.transform, false);
            }
        });
        Dialog(typeof(PauseDialog));
        Dialog(typeof(TimeOutDialog));
        Dialog(typeof(FailureDialog));
        Dialog(typeof(ReliveTimerDialog));
        Dialog(typeof(QuitGameDialog));
        Dialog(typeof(LevelTransitionDialog));
        Dialog(typeof(CaseInfoDialog));
        Dialog(typeof(PreferDialog));

        Prefab("Prefabs/AddTime", typeof(AddTimeAnim));
        Prefab("Prefabs/CorrectParticle", typeof(ParticleSystem));
        Prefab("Prefabs/Effects/AutoHint", typeof(AutoHintAnim));
        Prefab("Prefabs/Effects/ClueFireworks", typeof(ClueFireworksAnim));
        Prefab("Prefabs/Effects/ClueCollection", typeof(ClueCollection));
        Prefab("Prefabs/Hint/FloatHint", typeof(FloatHint));
        Prefab("Prefabs/Hint/HintMagnifier", typeof(HintMagnifier));
        Prefab("Prefabs/Openings/Opening_001", typeof(Opening));
        Prefab("Prefabs/Openings/Opening_002", typeof(Opening));

        // One picture prefab per level of levels.json (ids 1 to 12). The picture is 1000 x 700 with
        // its centre at (0, 0); the differences stand at the same five points in every level (the
        // picture's centre-based local coordinates), and a tap within 80 of one finds it.
        Vector2[] differences =
        {
            new Vector2(-300, 200),
            new Vector2(250, 150),
            new Vector2(0, -50),
            new Vector2(-200, -250),
            new Vector2(350, -200),
        };
        for (int id = 1; id <= 12; id++)
        {
            Prefab(string.Format("Levels/Level_{0:000}", id), typeof(PictureArea), go =>
            {
                var area = go.GetComponent<PictureArea>();
                area.rawImage.rectTransform.sizeDelta = new Vector2(1000, 700);
                area.diffItems = new DiffItem[differences.Length];
                for (int i = 0; i < differences.Length; i++)
                {
                    var item = EngineHost.Build(typeof(DiffItem), "Diff" + (i + 1), true);
                    item.transform.SetParent(area.rawImage.transform, false);
                    item.GetComponent<RectTransform>().anchoredPosition = differences[i];
                    area.diffItems[i] = item.GetComponent<DiffItem>();
                }
            });
        }
    }


    // Hidden levels: NewModeGame scene, mode prefabs, hidden level prefabs.
    static void RegisterHidden()
    {
        // The game screen; its mode prefabs go with the level types they play.
        EngineHost.RegisterScene("NewModeGame", () =>
        {
            var controller = EngineHost.Build(typeof(NewModeGameController)).GetComponent<NewModeGameController>();
            controller.gameModePrefabs = new[]
            {
                new GameModePair { GameType = LevelGameType.Find, GamePrefab = EngineHost.Build(typeof(GameFindMode), null, true).GetComponent<GameBaseMode>() },
                new GameModePair { GameType = LevelGameType.Memory, GamePrefab = EngineHost.Build(typeof(GameMemoryMode), null, true).GetComponent<GameBaseMode>() },
                new GameModePair { GameType = LevelGameType.Selection, GamePrefab = EngineHost.Build(typeof(GameSelectionMode), null, true).GetComponent<GameBaseMode>() },
            };
        });

        // A hidden level's picture: its choices are 200x200 rects on the picture at fixed points.
        void Level(int id, Type area, params Vector2[] points)
        {
            Prefab(string.Format("NewModeLevels/Level_{0:000}", id), area, go =>
            {
                var levelArea = go.GetComponent<NewModePictureArea>();
                levelArea.choices = new RectTransform[points.Length];
                for (int i = 0; i < points.Length; i++)
                {
                    var choice = EngineHost.Build(typeof(UnityEngine.UI.Image), "Choice_" + (i + 1), true).GetComponent<RectTransform>();
                    choice.SetParent(levelArea.rawImage.transform, false);
                    choice.anchoredPosition = points[i];
                    choice.sizeDelta = new Vector2(200, 200);
                    levelArea.choices[i] = choice;
                }
            });
        }

        // A hidden level's answer: one page for each step of its answer text.
        void Answer(int id, int steps)
        {
            Prefab(string.Format("NewModeAnswers/Answer_{0:000}", id), typeof(AnswerController), go =>
            {
                var answerController = go.GetComponent<AnswerController>();
                answerController.answers = new GameObject[steps];
                for (int i = 0; i < steps; i++)
                {
                    var page = EngineHost.Build(typeof(UnityEngine.UI.Image), "Answer_" + (i + 1), true);
                    page.transform.SetParent(go.transform, false);
                    answerController.answers[i] = page;
                }
            });
        }

        // The levels of LevelManager.NEW_MODE_LEVELS, as newmode_levels types them.
        Level(48, typeof(PictureFindArea), new Vector2(150, -100));
        Level(50, typeof(NewModePictureArea), new Vector2(-300, 0), new Vector2(0, 0), new Vector2(300, 0));
        Level(66, typeof(SelectionModeGameArea), new Vector2(-300, 0), new Vector2(0, 0), new Vector2(300, 0));
        Level(49, typeof(PictureFindArea), new Vector2(-200, 250));
        Answer(48, 1);
        Answer(50, 1);
        Answer(66, 1);
        Answer(49, 1);

        Dialog(typeof(NewModeReminderDialog));
        // The result's buttons: retry after a win or a fail, next, the answer, and give up.
        Prefab("Dialogs/NewModeResultDialog", typeof(NewModeResultDialog), go =>
        {
            var result = go.GetComponent<NewModeResultDialog>();
            result.topRetryBtn.onClick.AddListener(result.OnTopRetryBtnClicked);
            result.retryBtn.onClick.AddListener(result.OnRertyBtnClicked);
            result.largeRetryBtn.onClick.AddListener(result.OnRertyBtnClicked);
            result.continueBtn.onClick.AddListener(result.OnContinueClicked);
            result.answerBtn.onClick.AddListener(result.OnAnswerClick);
            result.cancleBtn.onClick.AddListener(result.OnGiveupBtnClicked);
        });
        Dialog(typeof(NewModeAnswerDialog));
    }

    // Daily challenge: Challenge scene and its prefabs.
    static void RegisterChallenge()
    {
        Scene("Challenge", typeof(ChallengeController));
        // A round's grid: its content area is what a phone screen gives it, 1000x1400.
        Prefab("Challenge/Challenge", typeof(ChallengeInitItems), go =>
        {
            ((RectTransform)go.transform.Find("content")).sizeDelta = new Vector2(1000, 1400);
        });
        Prefab("Challenge/ChallengeItem", typeof(UnityEngine.UI.Image));

        // The challenge pauses with the game's pause dialog.
        Prefab("Dialogs/" + DialogConst.ChallengePauseDialog, typeof(PauseDialog));
        Dialog(typeof(ChallengeTimeOutDialog));
        Dialog(typeof(UnlockHintDialog));
        Dialog(typeof(ChallengeWinDialog));
    }

    // Online: BattleMain, PhotoBattle, PhotoEditor scenes and their prefabs.
    static void RegisterOnline()
    {
        // The feed screen. Its photo page holds the feed list and the top bar (the profile button
        // signs in, or once signed in opens the user page; the refresh button reloads the feed);
        // its user page holds the user's top bar (back, log out), the tab bar and the posts and
        // played lists, the posts list shown first. The scene's lists are the three list kinds the
        // controller and the tab bar point at.
        EngineHost.RegisterScene("BattleMain", () =>
        {
            var main = EngineHost.Build(typeof(BattleMainController)).GetComponent<BattleMainController>();
            Transform photoPage = Get<Canvas>(main, "photoListBar").transform;
            Transform userPage = Get<Canvas>(main, "userListBar").transform;

            var photoList = List(typeof(PhotoLevelList), "photoLevelList", photoPage);
            var postsList = List(typeof(UserPostsList), "postsList", userPage);
            var historyList = List(typeof(UserPlayHistoryList), "historyList", userPage);
            historyList.gameObject.SetActive(false);
            Set(main, "photoLevelList", photoList);
            Set(main, "postsList", postsList);
            Set(main, "historyList", historyList);

            var photoTopBar = Get<BaseFeedTopBar>(main, "photoTopBar");
            photoTopBar.transform.SetParent(photoPage, false);
            Button(photoTopBar.transform, "profileBtn", photoTopBar.OnProfileClick);
            Button(photoTopBar.transform, "refreshBtn", photoList.OnRefreshClick);
            Button(photoPage, "challengeBtn", main.OnChallengeClick);
            Button(main.transform, "backBtn", main.OnBackClicked);

            UnityEngine.Object.DestroyImmediate(Get<BaseFeedTopBar>(main, "userTopBar").gameObject);
            var userTopBar = EngineHost.Build(typeof(UserInfoTopBar), "userTopBar").GetComponent<UserInfoTopBar>();
            userTopBar.transform.SetParent(userPage, false);
            Set(main, "userTopBar", userTopBar);
            Button(userTopBar.transform, "logoutBtn", userTopBar.OnLogoutClick);

            var userInfoBar = Get<UserInfoBar>(main, "userInfoBar");
            userInfoBar.transform.SetParent(userPage, false);
            Set(userInfoBar, "postsList", postsList);
            Set(userInfoBar, "playedList", historyList);
            Get<GameObject>(userInfoBar, "loading").SetActive(false);
            Get<GameObject>(userInfoBar, "nullHint").SetActive(false);
            Get<UnityEngine.UI.Button>(userInfoBar, "retry").gameObject.SetActive(false);
        });

        // The battle screen: the two pictures are 1024x700, the frame a level's difference points
        // are measured in.
        EngineHost.RegisterScene("PhotoBattle", () =>
        {
            var battle = EngineHost.Build(typeof(PhotoBattleController)).GetComponent<PhotoBattleController>();
            Get<UnityEngine.UI.Button>(battle, "backBtn").onClick.AddListener(battle.OnBackClick);
            var area = Get<PhotoGameArea>(battle, "gameArea");
            foreach (string picture in new[] { "upPicArea", "downPicArea", "picAreaPrefab" })
            {
                Get<PhotoPictureArea>(area, picture).GetComponent<RectTransform>().sizeDelta = new Vector2(1024, 700);
            }
        });

        // The level editor: the marking layer over the pictures is 1024x700 too.
        EngineHost.RegisterScene("PhotoEditor", () =>
        {
            var editor = EngineHost.Build(typeof(PhotoEditorController)).GetComponent<PhotoEditorController>();
            Button(editor.transform, "backBtn", editor.OnBackClick);
            Get<VELDAVEL.PhotoEditor.AnswerBuild>(editor, "answerBuild").GetComponent<RectTransform>().sizeDelta = new Vector2(1024, 700);
        });

        Dialog(typeof(PhotoBattleWinDialog));
        Dialog(typeof(PhotoBattleFailDialog));
        Dialog(typeof(SeekLevelDialog));
        Dialog(typeof(SearchFailureDialog));
        Dialog(typeof(AffirmSendDialog));
        // The upload result's share and retry buttons.
        Prefab("Dialogs/UploadResultDialog", typeof(UploadResultDialog), go =>
        {
            var result = go.GetComponent<UploadResultDialog>();
            result.btnShare.onClick.AddListener(result.OnShareClick);
            result.btnRetry.onClick.AddListener(result.OnRetryClick);
        });
        Dialog(typeof(CutPicDialog));
        Dialog(typeof(PicSelectDialog));
        Dialog(typeof(ErrorMsgDialog));

        // A feed list on a phone screen: two columns of 500x600 cells 20 apart in a 1080x1500
        // view; the scroll view's content is the list's content, its grid sized to its rows; its
        // empty hint and retry button start hidden.
        BasePhotoList List(Type type, string name, Transform page)
        {
            var list = (BasePhotoList)EngineHost.Build(type, name).GetComponent(type);
            list.transform.SetParent(page, false);
            list.scrollRect.content = (RectTransform)list.scrollContent;
            UnityEngine.Object.DestroyImmediate(list.gridLayoutGroup.gameObject);
            list.gridLayoutGroup = list.scrollContent.gameObject.AddComponent<UnityEngine.UI.GridLayoutGroup>();
            list.scrollContent.gameObject.AddComponent<UnityEngine.UI.ContentSizeFitter>().verticalFit = UnityEngine.UI.ContentSizeFitter.FitMode.PreferredSize;
            list.gridLayoutGroup.cellSize = new Vector2(500, 600);
            list.gridLayoutGroup.spacing = new Vector2(20, 20);
            list.gridLayoutGroup.constraint = UnityEngine.UI.GridLayoutGroup.Constraint.FixedColumnCount;
            list.gridLayoutGroup.constraintCount = 2;
            list.scrollRect.viewport.sizeDelta = new Vector2(1080, 1500);
            var nullHint = Get<GameObject>(list, "nullHint");
            nullHint.AddComponent<UnityEngine.UI.Text>().text = "NO LEVELS YET";
            nullHint.SetActive(false);
            list.retryBtn.gameObject.SetActive(false);
            return list;
        }

        // A scene button wired to its handler.
        void Button(Transform parent, string name, UnityEngine.Events.UnityAction onClick)
        {
            var button = EngineHost.Build(typeof(UnityEngine.UI.Button), name).GetComponent<UnityEngine.UI.Button>();
            button.transform.SetParent(parent, false);
            button.onClick.AddListener(onClick);
        }

        T Get<T>(object target, string name)
        {
            return (T)Field(target, name).GetValue(target);
        }

        void Set(object target, string name, object value)
        {
            Field(target, name).SetValue(target, value);
        }
    }
}
