// Small data holders and UI helpers.
using TellaDor;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ScreenDataTests
{
    [Fact]
    public void ScreenDataNeedsAConfigurationAndTheLoadButtonSwitchesScene()
    {
        Simulation.Start();
        // A null configuration throws NullReferenceException, so the constructor uses the
        // configuration without a guard; a configuration built from null is enough to get the
        // title key.
        Assert.Throws<System.NullReferenceException>(() => new FreePracticeScreenData(null));
        Assert.Equal("free_practice_title", new FreePracticeScreenData(new TellaDor.Configuration.ExerciseConfiguration(null)).Title);
        var test = new AlcoholTest { _State = 3 };
        test.Reset();
        Assert.Equal("0", test.State);

        var button = new GameObject("Back").AddComponent<LoadScene>();
        button.sceneName = "MainMenu";
        button.Load();
        // The active scene changes only after a frame has run, so the assertion must come after
        // RunFrames.
        EngineHost.RunFrames(1);

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
