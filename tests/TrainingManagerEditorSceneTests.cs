// Training manager editor as the program builds it (TrainingManager mode, TM product): its scene service placing, moving and deleting items, its route panels and its outside-edited scripts.
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.TrainingManager;
using TMPro;
using UnityEngine;
using Xunit;

public class TrainingManagerEditorSceneTests
{
    /// <summary>
    /// The test's settings come first and these after. Simulation.Start replaces each key in turn,
    /// so these keys win over any the test gives.
    /// </summary>
    private static Simulation Editor(params (string, string)[] settings) => Simulation.Start(settings.Concat(new[] { ("Product_Key", "TM"), ("Configuration_SimulatorMode", "TrainingManager"),
        ("Configuration_TMBaseProduct", "Machinery"), ("Configuration_Country", "Default"),
        ("Orchestrator_Plugins", "TellaDor.Services.Orchestrator.Plugins.ITMLoaderPlugin,TellaDor.Services.Orchestrator.Plugins.IServicesLoaderPlugin") }).ToArray());

    /// <summary>Clicks the objects of these names, one a frame, as the input script's click lines do.</summary>
    private static void Click(params string[] names)
    {
        foreach (var name in names)
        {
            // Running one frame after each click lets it take effect before the next.
            GUIHost.Click(name);
            EngineHost.RunFrames(1);
        }
    }

    /// <summary>The mouse's left button goes down (or up) at the next frame's start.</summary>
    private static void Mouse(bool down)
    {
        // Set removes itself, so the key changes at a single frame start and then stays as set.
        void Set()
        {
            Input.SetKey(KeyCode.Mouse0, down);
            EngineHost.FrameStarted -= Set;
        }
        EngineHost.FrameStarted += Set;
        EngineHost.RunFrames(1);
    }

    /// <summary>Types the text into the active input field of that name and ends the edit, as the input script's type lines do.</summary>
    private static void Type(string name, string text)
    {
        var field = Object.FindObjectsOfType<TMP_InputField>().First(f => f.name == name);
        // Activating and then deactivating the field ends the edit, as a user leaving the field
        // would.
        field.ActivateInputField();
        field.text = text;
        field.DeactivateInputField();
    }

    /// <summary>
    /// 25 is the length of the prefix, so only the message after it is kept.
    /// </summary>
    private static string[] EditorLog(Simulation sim) => sim.Log.Where(l => l.StartsWith("Training manager editor: ")).Select(l => l.Substring(25)).ToArray();

    [Fact]
    public void TheEditorPlacesItemsFromItsMenuDeletesOneAndPlacesNoneWhereNoGroundIsUnderThePointer()
    {
        var sim = Editor();
        var exercise = sim.Resolve<TrainingManagerEditorGlobalService>().Exercise.TrainingManagerExercise;

        // Choosing Cone and then Indication from the menu places each one at the origin.
        // Indication stays chosen for the clicks that follow.
        Click("Assets", "Cone", "Indication");
        Input.mousePosition = new Vector3(960, 540, 0);
        // A click at screen center places a third item where the pointer meets the ground.
        Mouse(true);
        Mouse(false);
        // At y 2000 there is no ground under the pointer, so nothing is placed and the miss is
        // logged.
        Input.mousePosition = new Vector3(960, 2000, 0);
        Mouse(true);
        Mouse(false);
        // Closing the menu stops placing; Cone_1 is then selected and deleted.
        Click("Close", "Cone_1", "Delete");

        // Items of the asset kind share one counter: Cone_1, Indication_2, Indication_3.
        Assert.Equal(new[] { "Indication_2", "Indication_3" }, exercise.Assets.Select(a => a.Name));
        Assert.Null(GameObject.Find("Cone_1"));
        Assert.Equal(new[] { "new exercise", "placed Cone_1 (Asset) at (0.00, 0.00, 0.00)", "placed Indication_2 (Asset) at (0.00, 0.00, 0.00)",
            "placed Indication_3 (Asset) at (0.00, 1.50, -1.50)", "no ground under the pointer at (960.00, 2000.00): Indication not placed", "deleted Cone_1 (Asset)" }, EditorLog(sim));
    }

    [Fact]
    public void ALogSimAssetIsDeletedAsALogSimAsset()
    {
        var sim = Simulation.Start(("Product_Key", "TM"), ("Configuration_SimulatorMode", "TrainingManager"), ("Configuration_TMBaseProduct", "LogSim"), ("Configuration_Country", "Default"),
            ("Orchestrator_Plugins", "TellaDor.Services.Orchestrator.Plugins.ITMLoaderPlugin,TellaDor.Services.Orchestrator.Plugins.IServicesLoaderPlugin"));
        // The same flow on the LogSim base product places and deletes a LogSim asset.
        Click("LogSimAssets", "Crate", "Close", "Crate_1", "Delete");

        Assert.Empty(sim.Resolve<TrainingManagerEditorGlobalService>().Exercise.TrainingManagerExercise.LogSimAssets);
        // The first log line, the new exercise, is skipped.
        Assert.Equal(new[] { "placed Crate_1 (LogSimAsset) at (0.00, 0.00, 0.00)", "deleted Crate_1 (LogSimAsset)" }, EditorLog(sim).Skip(1));
    }

    [Fact]
    public void ItemsAreNumberedByKindAndTheGizmoDragsTheItemToThePointerAndStoresItsPoseWhenTheButtonIsReleased()
    {
        var sim = Editor();
        var exercise = sim.Resolve<TrainingManagerEditorGlobalService>().Exercise.TrainingManagerExercise;
        // The sequence adds two cones and a spawn point, deletes Cone_1, and then adds one more
        // cone.
        Click("Assets", "Cone", "Cone", "Close", "Add", "SpawnPoints", "SpawnPoint", "Close", "Cone_1", "Delete", "Add", "Assets", "Cone", "Close");
        // Numbers are not reused after a delete, so the new cone is Cone_3. Spawn points keep
        // their own count, starting from 1.
        Assert.Equal(new[] { "Cone_2", "Cone_3" }, exercise.Assets.Select(a => a.Name));
        Assert.Equal("SpawnPoint_1", exercise.SpawnPoints.Single().Name);

        var service = sim.Resolve<ITrainingManagerEditorSceneService>();
        // Selecting the spawn point and pressing Move shows the gizmo.
        Click("SpawnPoint_1", "Move");
        Assert.True(service.GizmoShowing);
        // The gizmo drags the item where the pointer's ray meets the road while the button is held.
        Input.mousePosition = new Vector3(960, 540, 0);
        Mouse(true);
        Input.mousePosition = new Vector3(1400, 200, 0);
        EngineHost.RunFrames(1);
        // While the button is held, the stored pose is unchanged.
        Assert.Equal(Vector3.zero, exercise.SpawnPoints[0].Position);
        Mouse(false);
        Assert.False(service.GizmoShowing);
        // On release the gizmo hides, and the pose where the ray met the road is stored.
        Assert.Equal("(14.64, 0.00, -16.00)", exercise.SpawnPoints[0].Position.ToString());

        // With nothing chosen to place, a click in the scene closes the open item panel.
        Assert.Same(GameObject.Find("SpawnPoint_1").GetComponent<SpawnPointController>(), service.ItemOptionsPanel);
        Mouse(true);
        Mouse(false);
        // The click clears the panel reference and hides the item's panel.
        Assert.Null(service.ItemOptionsPanel);
        Assert.False(GameObject.Find("SpawnPoint_1").GetComponent<SpawnPointController>().PanelEnabled());
    }

    [Fact]
    public void TheWizardsButtonsRefuseAnEmptyTitleAndTheSummaryShowsTheTitleGoalAndInfractionSet()
    {
        var sim = Editor();
        // The first check, with both fields empty, logs what is missing. The second, after typing,
        // logs that all fields are filled.
        Click("CheckRequiredFields");
        Type("Title", "Cone slalom");
        Type("Description", "To the finish");
        Click("CheckRequiredFields", "Goals");
        Type("GoalTitle", "reach_finish");
        Type("Repetitions", "2");
        Click("EditGoal", "Infractions");
        Type("Points", "3");
        Click("EditInfraction", "Summary");

        Assert.Equal(new[] { "required fields missing, locution_1586 Locution_1186, Locution_1188.", "required fields filled" }, EditorLog(sim).Skip(1));
        // This reads the text shown at a path under the wizard's summary page.
        string Shown(string path) => GameObject.Find("TrainingManagerEditor/Wizard/SummaryPage/" + path).GetComponent<TMP_Text>().text;
        Assert.Equal("Cone slalom", Shown("summaryTitleText"));
        Assert.Equal(("reach_finish", "2"), (Shown("GoalsSection/goalsParent/SummaryRow(Clone)/Title"), Shown("GoalsSection/goalsParent/SummaryRow(Clone)/Repetitions")));
        // The infraction row shows Collision with the 3 points typed.
        Assert.Equal(("Collision", "3"), (Shown("InfractionsSection/infractionsParent/SummaryRow(Clone)/Title"), Shown("InfractionsSection/infractionsParent/SummaryRow(Clone)/Repetitions")));
    }

    [Fact]
    public void TheMenusSaveWritesTheItemsGoalAndInfractionAndTheLocutionsAndRefusesAnEmptyDescription()
    {
        // The exercise folder does not exist until a save succeeds.
        var folder = System.IO.Directory.CreateTempSubdirectory().FullName + "/ConeSlalom";
        var sim = Editor(("Configuration_TMExercisePath", folder));
        Click("Assets", "Cone", "Indication", "Close");
        Type("Title", "Cone slalom");
        Click("Save");
        // Saving without a description writes nothing.
        Assert.False(System.IO.Directory.Exists(folder));
        Type("Description", "To the finish");
        Click("Goals");
        Type("GoalTitle", "reach_finish");
        Type("Repetitions", "2");
        Click("EditGoal", "Infractions");
        Type("Points", "3");
        Click("EditInfraction", "Save");

        // The first three lines are the new exercise and the two placements.
        Assert.Equal(new[] { "exercise not saved, required fields missing, locution_1586 Locution_1188.", "exercise saved at " + folder }, EditorLog(sim).Skip(3));
        var exercise = System.IO.File.ReadAllText(folder + "/exercise.xml");
        Assert.Contains("name=\"Cone_1\"", exercise);
        Assert.Contains("name=\"Indication_2\"", exercise);
        Assert.Contains("<goal alias=\"reach_finish\" repetitions=\"2\" />", exercise);
        // The infraction is written with id 1 and its points.
        Assert.Contains("<infraction id=\"1\" points=\"3\" />", exercise);
        // The description goes into the locutions file under main_desc.
        Assert.Contains("<locution alias=\"main_desc\" text=\"To the finish\" />", System.IO.File.ReadAllText(folder + "/locutions.xml"));
    }

    [Fact]
    public void TheUserRoutesPanelSetsWhatTheVehicleDoesAtItsEndAndDeletingItEmptiesIt()
    {
        var sim = Editor();
        var route = sim.Resolve<TrainingManagerEditorGlobalService>().Exercise.TrainingManagerExercise.Routes.UserVehicle;
        // The route gets a point so that deleting it has something to empty.
        route.Points.Add(new RouteCreator.RoutePoint { position = new Vector3(0, 0, 50) });
        Click("UserRoute", "Stay", "EditRoute");
        // Stay sets loop type 1, and EditRoute opens the route for editing.
        Assert.Equal(1, route.LoopType);
        Assert.True(route.EditionStatus);

        // Cancel in the confirmation keeps the point. Ok then clears the points and closes
        // editing.
        Click("DeleteRoute", "Cancel");
        Assert.Single(route.Points);
        Click("DeleteRoute", "Ok");
        Assert.Empty(route.Points);
        Assert.False(route.EditionStatus);
    }

    [Fact]
    public void AScriptOpenedOutsideIsReadBackIntoItsFieldWhenItsFileChanges()
    {
        var sim = Editor();
        var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "tm-script-" + System.Guid.NewGuid() + ".ms");
        // The file and the field start with the same text.
        System.IO.File.WriteAllText(path, "OnHit() {}");
        var field = new GameObject("Script").AddComponent<TMP_InputField>();
        field.text = "OnHit() {}";
        // From here on the service watches the file for the field.
        sim.Resolve<ITrainingManagerEditorSceneService>().StartCheckingHash(path, field);

        System.IO.File.WriteAllText(path, "OnHit() { Stop(); }");
        // Within 60 frames the changed file is seen and its text replaces the field's.
        EngineHost.RunFrames(60);
        Assert.Equal("OnHit() { Stop(); }", field.text);
        System.IO.File.Delete(path);
    }
}
