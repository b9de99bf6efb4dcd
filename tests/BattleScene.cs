using UnityEngine;

namespace Tests
{
    /// <summary>
    /// The battle scene as Unity's scene holds it: ground, scene camera, grid graph and the Game
    /// object; one frame starts the battle.
    /// </summary>
    static class BattleScene
    {
        public const int GROUND_LAYER_INDEX = 8;

        public static Camera Build()
        {
            Host.Reset();
            var ground = new GameObject("ground");
            ground.layer = GROUND_LAYER_INDEX;
            var box = ground.AddComponent<BoxCollider>();
            box.size = new Vector3(100, 1, 100);
            box.center = new Vector3(0, -0.5f, 0);

            var camera = new GameObject("scene_camera");
            camera.transform.position = new Vector3(0, 20, -20);
            camera.transform.rotation = Quaternion.Euler(45, 0, 0);
            camera.AddComponent<SceneCamera>();
            camera.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();

            AstarPath.CreateGrid(Vector3.zero, 40, 40, 1);
            var game = DontDestroyObject<Game>.Instance;
            Host.Frame();
            return camera.AddComponent<Camera>();
        }
    }
}
