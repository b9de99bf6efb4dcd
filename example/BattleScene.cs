using UnityEngine;

/// <summary>
/// The battle scene as Unity's scene holds it: ground, scene camera, grid graph and the Game
/// object; one frame starts the battle.
/// </summary>
public static class BattleScene
{
    public static Camera Build()
    {
        Host.Reset();
        var ground = new GameObject("ground");
        ground.layer = 8;
        var box = ground.AddComponent<BoxCollider>();
        box.size = new Vector3(100, 1, 100);
        box.center = new Vector3(0, -0.5f, 0);

        var camera = new GameObject("scene_camera");
        camera.transform.position = new Vector3(0, 20, -20);
        camera.transform.rotation = Quaternion.Euler(45, 0, 0);
        var main = camera.AddComponent<Camera>();
        camera.AddComponent<SceneCamera>();
        camera.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();

        AstarPath.CreateGrid(Vector3.zero, 40, 40, 1);
        var game = DontDestroyObject<Game>.Instance;
        Host.Frame();
        return main;
    }

    /// <summary>Where a world point shows on the screen, for pointing the mouse at it.</summary>
    public static Vector3 ScreenPoint(Camera camera, Vector3 world)
    {
        var local = Quaternion.Inverse(camera.transform.rotation) * (world - camera.transform.position);
        float tan = Mathf.Sin(camera.fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(camera.fieldOfView * Mathf.Deg2Rad / 2);
        return new Vector3((local.x / local.z / tan * Screen.height / Screen.width + 1) / 2 * Screen.width, (local.y / local.z / tan + 1) / 2 * Screen.height, 0);
    }
}
