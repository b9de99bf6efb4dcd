using UnityEngine;

/// <summary>
/// The start: does the host's part (the scene as Unity's scene would hold it, the frames and the
/// input device) and prints what the game did.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var camera = BattleScene.Build();

        var hero = Game.UnitManager.GetAttackerHeros()[0];
        var enemy = Game.UnitManager.GetDefenderHeros()[0];
        System.Console.WriteLine("battle started: " + Game.UnitManager.GetUnits().Count + " units in " + Game.TroopManager.GetTroops().Count + " troops; hero " + hero.Id + " at " + hero.Trans.position + ", enemy hero " + enemy.Id + " at " + enemy.Trans.position);

        var button = new GameObject("skill_button");
        button.AddComponent<UIButton>();
        var skill_button = button.AddComponent<SkillButton>();
        skill_button.InitWithUnit(hero.Id);
        Host.Frame();

        Host.SetMousePosition(BattleScene.ScreenPoint(camera, enemy.Trans.position));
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

        System.Console.WriteLine("camera after the cast at " + camera.transform.position);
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
        System.Console.WriteLine("after dragging the map: camera at " + camera.transform.position);
    }
}
