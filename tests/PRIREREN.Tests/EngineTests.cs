/*
 * Checks that a hub transition loads the HUB scene first and keeps the destination. On the next
 * frame, the destination is built and no ShiftedSceneLoader is left.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in keeps static state: tests that run frames share this collection.
[Collection("Engine")]
public class EngineTests
{
    [Fact]
    public void HubTransitionLoadsTheHubThenItsDestination()
    {
        EngineHost.Reset();
        List<string> built = new List<string>();
        EngineHost.SceneBuilder = name =>
        {
            built.Add(name);
            // Only the HUB scene gets a loader, and the second frame's load of Menu depends on it.
            if (name == "HUB") new GameObject("Loader").AddComponent<ShiftedSceneLoader>();
        };

        HUBTransition.Instance.StartTransition("Menu");
        EngineHost.Frame();
        Assert.Equal("HUB", Application.loadedLevelName);
        Assert.Equal("Menu", HUBTransition.Instance.Destination);

        EngineHost.Frame();
        Assert.Equal(new[] { "HUB", "Menu" }, built);
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Null(Object.FindObjectOfType(typeof(ShiftedSceneLoader)));
        EngineHost.SceneBuilder = null;
    }
}
