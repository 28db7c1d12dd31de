// The training manager editor's circuit lines as the program builds them: lines clicked into the scene and edited from a node's panel.
using System.Linq;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks circuit lines drawn into the training manager editor: how they are closed, their node
/// panels, their deletion and their edit mode. Each test starts a fresh editor.
/// </summary>
public class CircuitLineEditorTests
{
    /// <summary>
    /// Starts the simulation in TrainingManager mode over the Machinery base product. The two
    /// orchestrator plugins are given as one comma-separated setting.
    /// </summary>
    private static Simulation Editor() => Simulation.Start(("Product_Key", "TM"), ("Configuration_SimulatorMode", "TrainingManager"),
        ("Configuration_TMBaseProduct", "Machinery"), ("Configuration_Country", "Default"),
        ("Orchestrator_Plugins", "TellaDor.Services.Orchestrator.Plugins.ITMLoaderPlugin,TellaDor.Services.Orchestrator.Plugins.IServicesLoaderPlugin"));

    private static void Click(string name)
    {
        GUIHost.Click(name);
        // One frame after the click lets the clicked element's handler take effect.
        EngineHost.RunFrames(1);
    }

    /// <summary>A left click in the scene at the pointer's place: the button down one frame, up the next.</summary>
    private static void SceneClick(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        foreach (var down in new[] { true, false })
        {
            void Set()
            {
                // Each pass hooks a handler that sets the mouse button at the start of the next
                // frame and then unhooks itself. The press is thus seen for exactly one frame and
                // the release in the following frame.
                Input.SetKey(KeyCode.Mouse0, down);
                EngineHost.FrameStarted -= Set;
            }
            EngineHost.FrameStarted += Set;
            EngineHost.RunFrames(1);
        }
    }

    /// <summary>A line of three nodes clicked on the road, closed by the menu's button.</summary>
    private static RouteCreator.CircuitLineController DrawLine(Simulation sim)
    {
        // The first CircuitLine click starts a line, each scene click adds a node, and the second
        // click closes the line.
        Click("CircuitLine");
        SceneClick(960, 540);
        SceneClick(1400, 540);
        SceneClick(1400, 300);
        Click("CircuitLine");
        return sim.Resolve<TrainingManagerEditorGlobalService>().Exercise.TrainingManagerExercise.CircuitLines.Single();
    }

    [Fact]
    public void ClicksInTheSceneDrawACircuitLineOnTheGroundThatTheExerciseKeeps()
    {
        var sim = Editor();
        var line = DrawLine(sim);

        Assert.Equal("CircuitLine_0", line.lineData.Name);
        Assert.Equal(new[] { 0, 1, 2 }, line.lineData.nodeSettingsSerializable.Select(node => node.Id));
        Assert.False(line.EditionStatus);
        // The close log gives the node count, the length in metres, the width and the alpha: 3
        // nodes, 32.87 m, width 1, alpha 1.
        Assert.Contains("Training manager editor: CircuitLine_0 closed with 3 nodes, 32.87 m, width 1, alpha 1", sim.Log);
        Assert.Contains("<node id=\"2\" line=\"0\" rendered=\"true\">", TrainingManager.TmExercise.ToXml(sim.Resolve<TrainingManagerEditorGlobalService>().Exercise.TrainingManagerExercise));
    }

    [Fact]
    public void ANodesPanelSetsTheLinesWidthAndDeletesTheNodeThenTheLine()
    {
        var sim = Editor();
        var line = DrawLine(sim);
        Click("Node_1_0");
        var width = GameObject.Find("LineWidth").GetComponent<TMPro.TMP_InputField>();
        width.ActivateInputField();
        // The text is set while the field is active, so deactivating it hands the width 0.5 to the
        // line.
        width.text = "0.5";
        width.DeactivateInputField();
        Click("DeleteNode");

        Assert.Equal(0.5f, line.lineData.LineWidth);
        // After node 1 is deleted, the two remaining nodes are named Node_0_0 and Node_1_0, and
        // the line length drops to 20.06 m.
        Assert.Equal(new[] { "Node_0_0", "Node_1_0" }, line.lineData.nodes.Select(node => node.name));
        Assert.Contains("Training manager editor: CircuitLine_0 closed with 2 nodes, 20.06 m, width 0.5, alpha 1", sim.Log);

        Click("Node_0_0");
        // With the last node's panel open, DeleteLine removes the whole line from the exercise.
        Click("DeleteLine");
        Assert.Empty(sim.Resolve<TrainingManagerEditorGlobalService>().Exercise.TrainingManagerExercise.CircuitLines);
    }

    [Fact]
    public void SettingALinesEditModePutsItIntoEditAndTakesItOut()
    {
        var sim = Editor();
        var line = DrawLine(sim);
        var manager = sim.Resolve<TrainingManagerEditorCircuitLinesManager>();

        // While edit mode is on, the manager reports this line as the one under edit. Turning it
        // off clears the line's EditionStatus.
        manager.SetRouteEditMode(line, true);
        Assert.Same(line, manager.GetUnderEditModeLine());
        manager.SetRouteEditMode(line, false);
        Assert.False(line.EditionStatus);
    }
}
