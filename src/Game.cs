using RtsBattle;
using UnityEngine;

/// <summary>
/// The kept game object: creates every manager on itself and offers them to the battle.
/// </summary>
public class Game : DontDestroyObject<Game>
{
    public static UnitManager UnitManager { get; private set; }
    public static TroopManager TroopManager { get; private set; }
    public static CameraManager CameraManager { get; private set; }
    public static MonoEventManager MonoEventManager { get; private set; }
    public static SceneManager SceneManager { get; private set; }
    public static BattleManager BattleManager { get; private set; }

    void Awake()
    {
        UnitManager = gameObject.AddComponent<UnitManager>();
        TroopManager = gameObject.AddComponent<TroopManager>();
        CameraManager = gameObject.AddComponent<CameraManager>();
        MonoEventManager = gameObject.AddComponent<MonoEventManager>();
        SceneManager = gameObject.AddComponent<SceneManager>();
        // Last, so the battle starts with every other manager in place.
        BattleManager = gameObject.AddComponent<BattleManager>();
    }

    public void PauseGame()
    {
        Time.timeScale = 0;
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
    }
}
