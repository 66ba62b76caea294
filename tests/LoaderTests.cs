/*
 * Checks that the Loader scene shows its loading circle for just under two seconds and then
 * switches to MainMenu. Program.Setup gets a new Guid-named folder under the temp path on each
 * run.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LoaderTests
{
    [Fact]
    public void LoaderGoesOnToMainMenuAfterTwoSeconds()
    {
        Program.Setup(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString()));
        SceneManager.LoadScene("Loader");

        // At 1.9 s the scene is still Loader; 0.2 s more passes the two-second mark.
        Engine.Run(1.9f);
        Assert.Equal("Loader", SceneManager.GetActiveScene().name);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<LoadingCircle>());

        Engine.Run(0.2f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
