using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void LevelCheckReachesTheScenesLevelManager()
    {
        LevelManager manager = new GameObject("LevelManager").AddComponent<LevelManager>();
        manager.SFX_Elements = new SFX_Objects { FXAudioSource = new GameObject("FX").AddComponent<AudioSource>(), Background_SFX = new GameObject("Background") };
        GameManager.Instance.GameStatus = "Loose";
        GameManager.Instance.LevelCheck();
        Assert.False(manager.SFX_Elements.Background_SFX.activeSelf);
        Assert.False(manager.SFX_Elements.FXAudioSource.enabled);
    }
}
