using UnityEngine;

/// <summary>
/// The start: does the host's part (the scene as Unity's scene would hold it, the frames and the
/// input device) and prints what the game did.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var ground = new GameObject("ground");
        ground.layer = 8;
        var box = ground.AddComponent<BoxCollider>();
        box.size = new Vector3(100, 1, 100);
        box.center = new Vector3(0, -0.5f, 0);
        var camera_go = new GameObject("scene_camera");
        camera_go.transform.position = new Vector3(0, 20, -20);
        camera_go.transform.rotation = Quaternion.Euler(45, 0, 0);
        camera_go.AddComponent<Camera>();
        camera_go.AddComponent<SceneCamera>();
        camera_go.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
        AstarPath.CreateGrid(Vector3.zero, 40, 40, 1);
        var game = DontDestroyObject<Game>.Instance;
        Host.Frame();

        var hero = Game.UnitManager.GetAttackerHeros()[0];
        var enemy = Game.UnitManager.GetDefenderHeros()[0];
        System.Console.WriteLine("battle started: " + Game.UnitManager.GetUnits().Count + " units in " + Game.TroopManager.GetTroops().Count + " troops; hero " + hero.Id + " at " + hero.Trans.position + ", enemy hero " + enemy.Id + " at " + enemy.Trans.position);

        var button = new GameObject("skill_button");
        button.AddComponent<UIButton>();
        var skill_button = button.AddComponent<SkillButton>();
        skill_button.InitWithUnit(hero.Id);
        Host.Frame();

        Host.SetMousePosition(ScreenPoint(camera_go.GetComponent<Camera>(), enemy.Trans.position));
        button.SendMessage("OnPress", true);
        System.Console.WriteLine("press: time scale " + Time.timeScale);
        for (int i = 0; i < 30; i++)
        {
            Host.Frame();
            if (i == 0 || i == 29) System.Console.WriteLine("  holding " + (i + 1) * 20 + " ms: hero plays " + hero.Animator.CurrentState + ", zone preview shown " + hero.LineRenderer.enabled);
        }
        button.SendMessage("OnPress", false);
        System.Console.WriteLine("release: time scale " + Time.timeScale);
        for (int i = 0; i < 50; i++)
        {
            Host.Frame();
        }
        System.Console.WriteLine("after the cast: hero plays " + hero.Animator.CurrentState + ", enemy hero health " + enemy.Health + " of " + enemy.MaxHealth + ", skill cooldown " + hero.CDController.GetSkillCd(hero.SkillList[0].Id).ToString("F1") + " s");

        var camera = camera_go.transform;
        System.Console.WriteLine("camera after the skill's close-up (its clip is blank art) at " + camera.position);
        Host.SetMousePosition(new Vector3(640, 360, 0));
        Host.SetMouseButton(0, true);
        Host.Frame();
        for (int i = 0; i < 10; i++)
        {
            Host.SetMousePosition(new Vector3(640 - 20 * i, 360 - 20 * i, 0));
            Host.Frame();
        }
        Host.SetMouseButton(0, false);
        Host.Frame();
        System.Console.WriteLine("after dragging the map: camera at " + camera.position);
    }

    // Where a world point shows on the screen, to put the pointer over it.
    static Vector3 ScreenPoint(Camera camera, Vector3 world)
    {
        var local = Quaternion.Inverse(camera.transform.rotation) * (world - camera.transform.position);
        float tan = Mathf.Sin(camera.fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(camera.fieldOfView * Mathf.Deg2Rad / 2);
        return new Vector3((local.x / local.z / tan * Screen.height / Screen.width + 1) / 2 * Screen.width, (local.y / local.z / tan + 1) / 2 * Screen.height, 0);
    }
}
