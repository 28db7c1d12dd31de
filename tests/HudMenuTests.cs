// Exercise menus, teaching plans, results, login and the session browsers.
using System.Collections.Generic;
using System.Reflection;
using HutongGames.PlayMaker;
using TellaDor;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using TellaDor.ZMS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudMenuTests
{
    /// <summary>
    /// Adds a child holding a Text and returns that Text. Most labels in these tests are built this
    /// way.
    /// </summary>
    private static Text Label(GameObject parent, string name) => HudScreenTests.Child(parent, name).AddComponent<Text>();

    [Fact]
    public void TheStudentInfoShowsTheLoggedInStudentWithTheirPhotoAndTokens()
    {
        var sim = HudScreenTests.StartHud();
        var prefab = HudScreenTests.ScreenPrefab<HSCR_Empty>("Student");
        var panel = HudScreenTests.Child(prefab, "Info");
        panel.AddComponent<RectTransform>();
        var d = panel.AddComponent<HDES_StudentInfo>();
        // The fields are set by reflection from their names. Each name must match a public field
        // exactly; otherwise GetField returns null and the SetValue call throws.
        foreach (var f in new[] { "studentName", "age", "gender", "CS", "CIP", "zip", "ppuTokens" })
            typeof(HDES_StudentInfo).GetField(f).SetValue(d, Label(panel, f));
        d.texturePhoto = HudScreenTests.Child(panel, "Photo").AddComponent<Image>();
        d.background = HudScreenTests.Child(panel, "Background").AddComponent<Image>();
        d.ppuGO = HudScreenTests.Child(panel, "Tokens");
        // The cast to Student lets the test set the properties that the info panel reads.
        var student = (Student)sim.Resolve<IStudent>();
        student.Name = "Ana";
        student.Age = 31;
        student.Gender = 1;
        student.Email = "ana@example.com";
        // The photo is given as base64 of these bytes, and the last assertions read back the
        // texture built from it.
        student.Photo = System.Convert.ToBase64String(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 4, 0, 0, 0, 2 });
        // A token value of -1 leads to the tokens object being hidden, as checked below.
        sim.Resolve<IContextService>().SetVariableValue("Tokens", "-1");
        var data = ScriptableObject.CreateInstance<HUDInfoScreenData>();
        data.position = new Vector3(5, 0, 0);

        sim.Resolve<IGUIService>().ChangeScreen("Student", data);
        var shown = sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_StudentInfo>();

        Assert.NotNull(shown.GetComponent<HCOM_StudentInfo>());
        // The arrays are compared pair by pair. Gender 1 shows the key "menu_female", CIP shows
        // the email, and CS and zip show "-" because no value was set for them.
        Assert.Equal(new[] { "Ana", "31", "menu_female", "ana@example.com", "-", "-" }, new[] { shown.studentName.text, shown.age.text, shown.gender.text, shown.CIP.text, shown.CS.text, shown.zip.text });
        Assert.False(shown.ppuGO.activeSelf);
        Assert.False(shown.background.gameObject.activeSelf);
        Assert.Equal(5f, shown.GetComponent<RectTransform>().localPosition.x);
        // Showing the screen again with the same data leaves x at 5, so the position is assigned,
        // not added to.
        sim.Resolve<IGUIService>().ChangeScreen("Student", data);
        Assert.Equal(5f, shown.GetComponent<RectTransform>().localPosition.x);
        Assert.Equal(4, shown.texturePhoto.overrideSprite.texture.width);
        // The sprite uses the student's own PhotoTexture object, which is 4 pixels wide.
        Assert.Same(student.PhotoTexture, shown.texturePhoto.overrideSprite.texture);
    }

    [Fact]
    public void ACourseButtonShowsItsCourseAnnouncesItOnSelectAndHandsItToTheFsmOnClick()
    {
        var sim = HudScreenTests.StartHud();
        var prefab = new GameObject("Course");
        prefab.AddComponent<Button>();
        var info = new CourseInfo { Name = Label(prefab, "Name") };
        var action = prefab.AddComponent<HButtonCourseAction>();
        action.fsmEvent = "gOnError";
        // courseData is private, so reflection gives the action the CourseInfo whose Name label
        // ApplyData fills.
        typeof(HButtonCourseAction).GetField("courseData", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(action, info);
        EngineHost.MakeAsset(prefab);
        // The prefab is registered under the same key that CreateHUDElement is called with below.
        Resources.Register(HButtonCourseAction.ToString(), prefab);
        // Reuses the gCourseInfo global if it exists and adds it otherwise, so the test can read
        // what the click stores.
        var global = FsmVariables.GlobalVariables.GetFsmObject("gCourseInfo") ?? FsmVariables.GlobalVariables.Add<FsmObject>("gCourseInfo");
        var gui = sim.Resolve<IGUIService>();
        var announced = new System.Collections.Generic.List<string>();
        sim.Resolve<IEventHUB>().Subscribe<CourseInfo>(c => announced.Add(c.ID));
        var exercises = new[] { new Exercises.Exercise { ID = "E1", Name = "Start" } };

        var button = (HButtonCourseAction)gui.CreateHUDElement(HButtonCourseAction.ToString(), gui.GetUIRoot());
        button.ApplyData(new Teaching.Course { ID = "C2", Name = "Urban", Description = "City driving", Exercise = exercises });
        // Selecting publishes the course info once, with ID "C2". Clicking stores a
        // HUDTeachingPlanScreenData in gCourseInfo and sends fsmEvent, which moves the simulator
        // FSM to "Error".
        button.ProcessOnSelect();
        button.ProcessOnClick();

        Assert.Equal("Urban", button.GetComponentInChildren<Text>().text);
        Assert.Equal(new[] { "C2" }, announced);
        var course = ((HUDTeachingPlanScreenData)global.Value).course;
        Assert.Equal(("C2", "Urban", "City driving"), (course.ID, course.Name, course.Description));
        // The stored course holds the same Exercise array that was passed to ApplyData, not a
        // copy.
        Assert.Same(exercises, course.Exercise);
        Assert.Equal("Error", sim.Resolve<FsmFactory>().GetSimulatorFsm().GetComponent<PlayMakerFSM>().ActiveStateName);
    }

    [Fact]
    public void TheIdNumberEntryBuildsOneLinkedBoxPerConfiguredDigitAndShowsItsHelpLater()
    {
        var sim = HudScreenTests.StartHud(("Product_CPFDigits", "3"));
        // An EventSystem has to exist so the first box can become the selected object checked
        // later.
        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        var digit = new GameObject("CPFDigit");
        // HUD_E_CPFDigit sits on the child "Button", so each box's parent is the per-digit object
        // named Digit_n.
        var box = HudScreenTests.Child(digit, "Button");
        box.AddComponent<Button>();
        box.AddComponent<HFsmEventButton>();
        box.AddComponent<HUD_E_CPFDigit>();
        EngineHost.MakeAsset(digit);
        Resources.Register("CPFDigit", digit);
        var prefab = HudScreenTests.ScreenPrefab<HSCR_Empty>("Login");
        var panel = HudScreenTests.Child(prefab, "Cpf");
        var d = panel.AddComponent<HDES_CPFDigits>();
        d.grid = HudScreenTests.Child(panel, "Grid").AddComponent<HorizontalLayoutGroup>();
        HudScreenTests.Child(d.grid.gameObject, "Old");
        d.infoHelpGroup = HudScreenTests.Child(panel, "Help");
        d.infoHelpGroup.AddComponent<CanvasGroup>();
        d.CPFConfirmReadEventName = "CpfRead";

        sim.Resolve<IGUIService>().ChangeScreen("Login");
        var shown = sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_CPFDigits>();
        // Six frames give the entry time to build and link its boxes.
        EngineHost.RunFrames(6);

        var boxes = shown.grid.GetComponentsInChildren<HUD_E_CPFDigit>();
        Assert.Equal(new[] { "Digit_1", "Digit_2", "Digit_3" }, System.Array.ConvertAll(boxes, b => b.transform.parent.name));
        // Each box's rightButton is the next box's object, and the last box has none.
        Assert.Same(boxes[1].gameObject, boxes[0].rightButton);
        Assert.Null(boxes[2].rightButton);
        Assert.Same(boxes[0].gameObject, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        // _fsmCpfReadEvent is private and declared on HCOM_CPFDigits, but it is read from the
        // HCOM_DinamicCpfDigits component. It holds the event name copied from the descriptor.
        Assert.Equal("CpfRead", typeof(HCOM_CPFDigits).GetField("_fsmCpfReadEvent", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(shown.GetComponent<HCOM_DinamicCpfDigits>()));
        Assert.Equal(0f, shown.infoHelpGroup.GetComponent<CanvasGroup>().alpha);
        // The help group starts fully transparent and is fully shown 320 frames later.
        EngineHost.RunFrames(320);
        Assert.Equal(1f, shown.infoHelpGroup.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void TheTeachingPlanConfirmationShowsTheChosenExerciseOfTheCourseAndItsGoals()
    {
        var sim = HudScreenTests.StartHud();
        var plan = sim.Resolve<IContextService>().CurrentExerciseConfiguration.TrainingManagerExercise;
        plan.AddGoal(new TrainingManager.TMGoal("goal_park", 3));
        // ExerciseID chooses which of the course's exercises the screen describes.
        sim.Resolve<IContextService>().SetVariableValue("ExerciseID", "E2");
        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        var row = new GameObject("XMLParamsInfoButton");
        var info = row.AddComponent<HDES_InfoParam>();
        info.m_Title = Label(row, "Title");
        info.m_Value = Label(row, "Value");
        EngineHost.MakeAsset(row);
        // The goal rows are instantiated from this prefab, registered as "XMLParamsInfoButton".
        Resources.Register("XMLParamsInfoButton", row);
        var prefab = HudScreenTests.ScreenPrefab<HSCR_Empty>("Plan");
        var d = HudScreenTests.Child(prefab, "Plan").AddComponent<HDES_TeachingPlanConfirm>();
        foreach (var f in new[] { "courseText", "exerciseText", "descriptionText" })
            typeof(HDES_TeachingPlanConfirm).GetField(f).SetValue(d, Label(d.gameObject, f));
        d.goalsInfo = HudScreenTests.Child(d.gameObject, "Goals");
        d.gridGoals = HudScreenTests.Child(d.goalsInfo, "Grid").AddComponent<VerticalLayoutGroup>();
        d.acceptSelectable = HudScreenTests.Child(d.gameObject, "Accept").AddComponent<Button>();
        var data = ScriptableObject.CreateInstance<HUDTeachingPlanScreenData>();
        // The course has two exercises, so the screen must pick E2 by its ID rather than take the
        // first one.
        data.course = new Teaching.Course { Name = "Urban", Exercise = new[] { new Exercises.Exercise { ID = "E1", Name = "Start" }, new Exercises.Exercise { ID = "E2", Name = "Parking", Description = "Park in reverse" } } };

        sim.Resolve<IGUIService>().ChangeScreen("Plan", data);
        var shown = sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_TeachingPlanConfirm>();

        Assert.Equal(new[] { "Urban", "Parking", "Park in reverse" }, new[] { shown.courseText.text, shown.exerciseText.text, shown.descriptionText.text });
        var goal = Assert.Single(shown.gridGoals.GetComponentsInChildren<HDES_InfoParam>());
        // The goal row's title is the goal name, and its value is the number 3 as text.
        Assert.Equal(("goal_park", "3"), (goal.m_Title.text, goal.m_Value.text));
        Assert.Same(shown.acceptSelectable.gameObject, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);

        // With ShowGoalsAtStart off, showing the screen again hides the goals block.
        plan.Options.ShowGoalsAtStart = false;
        sim.Resolve<IGUIService>().ChangeScreen("Plan", data);
        Assert.False(sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_TeachingPlanConfirm>().goalsInfo.activeSelf);
    }

    private class RemoteFiles : IRemoteFileService
    {
        public List<SessionInfo> Replays = new List<SessionInfo>();
        public System.Action Reloaded;
        /// <summary>
        /// Only the address stored in Remote_IP gets the replays; any other address gets an empty
        /// list. The browser must therefore ask using that context variable.
        /// </summary>
        public List<SessionInfo> GetAllRemoteReplays(string address) => address == "10.0.0.7" ? Replays : new List<SessionInfo>();
        /// <summary>
        /// Keeps the callback instead of calling it, so the test decides when the reload finishes.
        /// </summary>
        public void ReloadRemoteFolderInfo(string address, System.Action onReloaded) => Reloaded = onReloaded;
        public TellaDor.Services.RemoteFile.RemoteFileDownloadPaths DownloadRemoteReplay(string address, string sessionId)
        {
            var paths = new TellaDor.Services.RemoteFile.RemoteFileDownloadPaths();
            paths.AddPath(address + "/" + sessionId + "/replay_1.smkrz");
            return paths;
        }
    }

    /// <summary>
    /// Builds a row holding widget T, lets fill wire its children, turns it into an asset and
    /// registers it under key for the HUD to instantiate. Returns the prefab's widget, not a shown
    /// copy.
    /// </summary>
    private static T Row<T>(string key, System.Action<T, GameObject> fill) where T : HWidget
    {
        var row = new GameObject("Row");
        var widget = row.AddComponent<T>();
        fill(widget, row);
        EngineHost.MakeAsset(row);
        Resources.Register(key, row);
        return widget;
    }

    [Fact]
    public void TheReplayBrowserListsTheSimulatorsReplaysNewestFirstAndLoadsTheChosenOne()
    {
        var sim = HudScreenTests.StartHud(("Configuration_SimulatorMode", "Instructor"));
        var files = new RemoteFiles();
        files.Replays.Add(new SessionInfo("01/02/2026", "09:00", "Ana", "-", "-") { SessionId = "S1" });
        files.Replays.Add(new SessionInfo("03/02/2026", "08:30", "Luis", "-", "-") { SessionId = "S2" });
        sim.Container.Bind<IRemoteFileService>().FromInstance(files);
        var context = sim.Resolve<IContextService>();
        context.SetVariableValue("Remote_IP", "10.0.0.7");
        context.SetVariableValue("Remote_Serial_Number", "SN-4");
        // The rows are registered under SessionInfo's type name, which is the key the replay list
        // uses for each session.
        Row<HFsmPIReplays>(typeof(SessionInfo).ToString(), (r, go) =>
        {
            foreach (var f in new[] { "dateText", "hourText", "studentNameText", "sceneText", "vehicleText" })
                typeof(HFsmPIReplays).GetField(f).SetValue(r, Label(go, f));
            r.loadReplayButton = HudScreenTests.Child(go, "Load").AddComponent<Button>();
            r.backgroundImage = go.AddComponent<Image>();
        });
        var prefab = HudScreenTests.ScreenPrefab<HSCR_Empty>("Replays");
        var d = HudScreenTests.Child(prefab, "List").AddComponent<HDES_SimulatorReplays>();
        d.Grid = HudScreenTests.Child(d.gameObject, "Grid").AddComponent<VerticalLayoutGroup>();
        d.BackButton = HudScreenTests.Child(d.gameObject, "Back").AddComponent<Button>();
        d.UpdateButton = HudScreenTests.Child(d.gameObject, "Update").AddComponent<Button>();
        d.SerialNumberText = Label(d.gameObject, "Serial");
        d.SimulatorPIText = Label(d.gameObject, "Ip");

        sim.Resolve<IGUIService>().ChangeScreen("Replays");
        var shown = sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HDES_SimulatorReplays>();
        // One frame lets the list fill its rows.
        EngineHost.RunFrames(1);
        var rows = shown.Grid.GetComponentsInChildren<HFsmPIReplays>();

        Assert.Equal(("SN-4", "10.0.0.7"), (shown.SerialNumberText.text, shown.SimulatorPIText.text));
        // The later-dated session comes first even though it was added second, so the list is
        // ordered newest first.
        Assert.Equal(new[] { "Luis", "Ana" }, System.Array.ConvertAll(rows, r => r.studentNameText.text));
        Assert.Equal(Color.white, rows[1].backgroundImage.color);
        // The simulator FSM's states for the replay list's events.
        var fsm = sim.Resolve<FsmFactory>().GetSimulatorFsm().GetComponent<PlayMakerFSM>();
        foreach (var name in new[] { "Connect", "Update", "Continue" })
        {
            fsm.Fsm.AddState(name);
            // The global transitions send each named event to the state of the same name, so
            // ActiveStateName shows which event the list sent.
            fsm.Fsm.GlobalTransitions.Add(new FsmTransition { EventName = name, ToState = name });
        }
        // Loading the older replay, S1, writes its download path to ReplayFilePath and sends
        // "Connect".
        rows[1].loadReplayButton.onClick.Invoke();
        Assert.Equal("10.0.0.7/S1/replay_1.smkrz", context.GetVariableValue<string>("ReplayFilePath"));
        Assert.Equal("Connect", fsm.Fsm.ActiveStateName);

        files.Replays.Add(new SessionInfo("04/02/2026", "10:00", "Eva", "-", "-") { SessionId = "S3" });
        // The session added above only appears after the reload. Update sends "Update"; calling
        // the stored callback then sends "Continue" and rebuilds the list with the newest session
        // first.
        shown.UpdateButton.onClick.Invoke();
        Assert.Equal("Update", fsm.Fsm.ActiveStateName);
        files.Reloaded();
        Assert.Equal("Continue", fsm.Fsm.ActiveStateName);
        Assert.Equal(new[] { "Eva", "Luis", "Ana" }, System.Array.ConvertAll(shown.Grid.GetComponentsInChildren<HFsmPIReplays>(), r => r.studentNameText.text));
    }

    /// <summary>
    /// Builds a title and value row asset, used here for ParamsScreen's three row prefabs.
    /// </summary>
    private static GameObject InfoRow(string name)
    {
        var row = new GameObject(name);
        var info = row.AddComponent<HDES_InfoParam>();
        info.m_Title = Label(row, "Title");
        info.m_Value = Label(row, "Value");
        EngineHost.MakeAsset(row);
        return row;
    }

    [Fact]
    public void TheResultsScreenRevealsItsRowsOneByOneAndPutsTheTotalFirst()
    {
        var sim = HudScreenTests.StartHud();
        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        var prefab = new GameObject("Results");
        var screen = prefab.AddComponent<ParamsScreen>();
        var menu = HudScreenTests.Child(prefab, "Menu");
        var bottom = HudScreenTests.Child(prefab, "Bottom");
        var exit = HudScreenTests.Child(prefab, "Exit").AddComponent<Button>();
        // These private fields are set by reflection, so each name must be spelled exactly as
        // declared, bottonMenu included.
        foreach (var (field, value) in new (string, object)[] { ("exitButton", exit), ("menuRoot", menu), ("bottonMenu", bottom), ("genericParamPrefab", InfoRow("Generic")), ("totalResultParamPrefab", InfoRow("Total")), ("enterParamPrefab", InfoRow("Enter")) })
            typeof(ParamsScreen).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(screen, value);
        EngineHost.MakeAsset(prefab);
        // The prefab is instantiated through the container so that ParamsScreen gets its
        // dependencies injected.
        var shown = sim.Container.InstantiatePrefab(prefab).GetComponent<ParamsScreen>();
        // Lists a parent's info rows as title=value pairs, joined by commas in hierarchy order.
        string Rows(GameObject parent) => string.Join(",", System.Array.ConvertAll(parent.GetComponentsInChildren<HDES_InfoParam>(), r => r.m_Title.text + "=" + r.m_Value.text));

        shown.SetParams(new[] { new KeyValuePair<string, string>("total", "80"), new KeyValuePair<string, string>("speed", null), new KeyValuePair<string, string>("signals", "2"), new KeyValuePair<string, string>("time", "05:00") });
        var shownMenu = shown.transform.Find("Menu").gameObject;
        EngineHost.RunFrames(1);
        // After one frame only the total row exists, with its value still empty, and the Exit
        // button is selected.
        Assert.Equal("total=", Rows(shownMenu));
        Assert.Same(shown.transform.Find("Exit").gameObject, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        EngineHost.RunFrames(130);
        // 130 frames later the speed row is added, and its null value is shown as "-".
        Assert.Equal("total=,speed=-", Rows(shownMenu));
        EngineHost.RunFrames(130);
        // After another 130 frames the signals row is added and the total's value of 80 is filled
        // in, so the rows appear one at a time.
        Assert.Equal("total=80,speed=-,signals=2", Rows(shownMenu));
        // The time entry goes to the Bottom object, not to Menu.
        Assert.Equal("time=05:00", Rows(shown.transform.Find("Bottom").gameObject));
    }

    [Fact]
    public void TheVisualSummaryShowsTheAnnouncedCourseWithItsAtlasSprites()
    {
        var sim = HudScreenTests.StartHud();
        var atlas = new UnityEngine.U2D.SpriteAtlas();
        var icon = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        icon.name = "GP_Course";
        atlas.Add(icon);
        // The atlas is registered under the name the course gives as its Atlas, and the icon's
        // name matches the course's Icon.
        Resources.Register("HUD_GP_CommonAtlas.spriteatlas", atlas);
        var prefab = HudScreenTests.ScreenPrefab<HSCR_Empty>("Courses");
        var summary = HudScreenTests.Child(prefab, "Summary").AddComponent<HCOM_VisualSummaryPanel>();
        summary.DescriptionRowHeaderLabel = Label(summary.gameObject, "Header");
        summary.ParamTitle = Label(summary.gameObject, "Title");
        summary.ParamDescription = Label(summary.gameObject, "Description");
        foreach (var f in new[] { "ParamSprite", "ParamMiniSprite", "HeadBackground", "TitleSeparator", "FootBackground", "CategoryImage" })
            typeof(HCOM_VisualSummaryPanel).GetField(f).SetValue(summary, HudScreenTests.Child(summary.gameObject, f).AddComponent<Image>());
        sim.Resolve<IGUIService>().ChangeScreen("Courses");
        var shown = sim.Resolve<IGUIService>().GetUIRoot().GetComponentInChildren<HCOM_VisualSummaryPanel>();

        var course = new CourseInfo { Name = Label(new GameObject("Course"), "Name"), Description = "City driving", Atlas = "HUD_GP_CommonAtlas.spriteatlas", Icon = "GP_Course", FootBackground = "" };
        course.Name.text = "Urban";
        sim.Resolve<IEventHUB>().Publish(course);
        // Publishing does not set the sprite at once. Two frames later it holds the atlas sprite,
        // which SpriteAtlas returns as a clone, hence the "(Clone)" suffix.
        Assert.Null(shown.ParamSprite.sprite);
        EngineHost.RunFrames(2);
        Assert.Equal("GP_Course(Clone)", shown.ParamSprite.sprite?.name);
        // A second publish with the sprite already loaded leaves the same sprite in place.
        sim.Resolve<IEventHUB>().Publish(course);

        // The header shows the course name in upper case, while the title keeps the name as given.
        Assert.Equal(new[] { "URBAN", "Urban", "City driving" }, new[] { shown.DescriptionRowHeaderLabel.text, shown.ParamTitle.text, shown.ParamDescription.text });
        Assert.Equal("GP_Course(Clone)", shown.ParamSprite.sprite.name);
        // The mini sprite and the category image stay fully transparent.
        Assert.Equal(0f, shown.ParamMiniSprite.canvasRenderer.GetAlpha());
        Assert.Equal(0f, shown.CategoryImage.canvasRenderer.GetAlpha());
    }
}
