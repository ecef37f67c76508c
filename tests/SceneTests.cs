/*
 * Drives the example scene through Scene.Play with text commands and matches the printed state.
 * The checks cover camera follow, mouse look, camera pull-in, pausing, respawns with a death
 * count, the platform fade and the kill zone. The helper plays a sequence and keeps only the last
 * report.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so these run one after another, each on a fresh scene.
public class SceneTests
{
    private Dictionary<string, GameObject> objects = Scene.Build();

    // Plays the commands and returns the state that the start prints after the last.
    private string Play(params string[] commands) => commands.Select(command => Scene.Play(objects, command)).ToList().Last();

    [Fact]
    public void CameraFollowsPlayerWithCursorLocked()
    {
        // Cursor is static and another test may leave it Locked, so it is reset first and the
        // match then shows this scene locks it.
        Cursor.lockState = CursorLockMode.None;
        Assert.Matches(@"rig \(4.00, 1.00, 3.00\).* cursor Locked", Play("move player 4 1 3", "wait 0.1"));
    }

    [Fact]
    public void MouseTurnsCameraBySensitivityAndClampsPitch()
    {
        // At the 0.55 sensitivity restored below, mouse 10 and 4 give look 2.75 and pivot -1.10,
        // each 0.275 times the input, with positive Y lowering the pivot.
        Assert.Contains("look 2.75 pivot -1.10", Play("mouse 10 4"));
        Assert.Contains("pivot -70.00", Play("mouse 0 1000"));
        Assert.Contains("pivot 80.00", Play("mouse 0 -1000"));
        // The scene is rebuilt after the change so its scripts start with sensitivity 1, where
        // mouse 10 gives look 5.00.
        PlayerPrefs.SetFloat("Sensitivity", 1f);
        objects = Scene.Build();
        string state = Play("mouse 10 0");
        // The value is restored before the assert, so a failure cannot leave 1 in the static prefs
        // for later tests.
        PlayerPrefs.SetFloat("Sensitivity", 0.55f);
        Assert.Contains("look 5.00", state);
    }

    [Fact]
    public void WallBetweenPivotAndCameraPullsCameraIn()
    {
        Assert.Contains("camera z -3.00", Play("wait 0.2"));
        // Hits 1.5 and 0.3 from the pivot, less the 0.1 offset; -0.2 is too close, so 0.7 is taken off.
        Assert.Contains("camera z -1.40", Play("move wall 0 2.5 -2", "wait 1"));
        Assert.Contains("camera z -0.90", Play("move wall 0 2.5 -0.8", "wait 1"));
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        Assert.Matches("look 0.00 .* cursor None paused True", Play("key Escape", "mouse 10 0"));
        Assert.True(Cursor.visible);
        Assert.Matches("look 2.75 .* cursor Locked paused False", Play("key Escape", "mouse 10 0"));
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void FallSpikeAndRKeyRespawnAtLastCheckpointAndAreCounted()
    {
        Assert.Contains("player (0.00, 1.00, 0.00) deaths 1", Play("move player 0 -11 0"));
        Assert.Contains("player (0.00, 1.00, 0.00) deaths 2", Play("move player 10 0 0", "enter player spike"));
        Assert.Contains("deaths 3", Play("key R"));
        Assert.Contains("deaths 3", Play("enter player checkpoint"));
        // After the checkpoint, which adds no death, R brings the player back to the checkpoint's
        // (20, 1, 0) rather than the start.
        Assert.Contains("player (20.00, 1.00, 0.00) deaths 4", Play("move player 0 1 0", "key R"));
    }

    [Fact]
    public void PlatformFadesAwayAndReturnsForThePlayerOnly()
    {
        Assert.Contains("alpha 1.00 collider True", Play("enter rock platform", "wait 1.1"));
        Assert.Contains("alpha 0.46 collider True", Play("enter player platform", "wait 0.5"));
        Assert.Contains("alpha 0.00 collider False", Play("enter player platform", "wait 0.6"));
        Assert.Contains("alpha 0.00 collider False", Play("wait 1.5"));
        // The platform is fully back 3 s after it vanished, which is the 2 s respawn delay plus
        // the 1 s fade-in set in Build.
        Assert.Contains("alpha 1.00 collider True", Play("wait 1.5"));
    }

    [Fact]
    public void KillZoneRemovesOnlyDestroyingObjects()
    {
        // The rock, tagged Destroying, leaves the scene, while the player entering the same zone
        // stays.
        Assert.Contains("rock False", Play("enter rock killzone", "enter player killzone"));
        Assert.Contains(objects["player"], Engine.scene);
    }
}
