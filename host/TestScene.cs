// The sample scene (TestScene, `dotnet run --project host -- test-scene`): the object holding
// TestSceneController, which sends one Fun request at its start and logs the answer.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class TestScene
    {
        [Scene("TestScene")]
        private static void Build(Dictionary<string, Action<string>> buttons)
        {
            new GameObject("TestSceneController").AddComponent<TestSceneController>();
        }
    }
}
