using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : GameTest
{
    [Fact]
    public void StartUpLoadsTheMenuOverSceneZeroAndKeepsTheOptionsAcrossScenes()
    {
        Assert.Equal(1, SceneManager.sceneCount);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        var music = Object.FindObjectsOfType<AudioSource>().Single(s => s.name == "Background AudioSource");
        Assert.True(music.isPlaying);
        Assert.Equal("music 0", music.clip.name);
        var options = GameOptions.Instance;
        var blocks = BlocksController.Instance;

        Run("click biome 1", "wait 1", "click 0", "wait 1", "click Pause", "click Menu", "wait 1");

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Same(options, GameOptions.Instance);
        Assert.Same(blocks, BlocksController.Instance);
        Assert.True(options && blocks);
        Assert.Single(Object.FindObjectsOfType<GameOptions>());
        NoExceptions();
    }
}
