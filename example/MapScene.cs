using Pathfinding;
using UnityEngine;

/// <summary>
/// The map scene as Unity's scene holds it: a 40 x 40 grid of 1-unit nodes around the origin, the
/// ground on the layer that Character clicks, the "road_root" line beside the character's parent,
/// the character on node (20, 20) and its camera; one frame starts the character.
/// </summary>
public static class MapScene
{
    public static Character Build()
    {
        Host.Reset();
        AstarPath.CreateGrid(Vector3.zero, 40, 40, 1f);
        var ground = new GameObject("ground") { layer = 31 };
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
        var root = new GameObject("root").transform;
        var mid = new GameObject("mid").transform;
        mid.parent = root;
        new GameObject("road_root").AddComponent<LineRenderer>().transform.parent = root;
        var go = new GameObject("character");
        go.transform.parent = mid;
        go.transform.position = new Vector3(0.5f, 0, 0.5f);
        go.AddComponent<Seeker>();
        go.AddComponent<CharacterController>();
        go.AddComponent<Animator>();
        var character = go.AddComponent<Character>();
        var camera = new GameObject("camera").AddComponent<Camera>();
        camera.transform.position = new Vector3(0.5f, 20, -19.5f);
        camera.transform.LookAt(go.transform.position);
        Host.Frame();
        character.SetCamera(camera);
        return character;
    }
}
