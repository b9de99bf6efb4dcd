/*
 * Moves a character along A* pathfinding paths using a CharacterController, while a camera follows
 * at a fixed offset along its own forward axis. SetCamera must run before any path request or
 * fixed step, because it records the camera transform and the distance the camera keeps. A request
 * goes through the Seeker to OnPathComplete, which first tweens the camera over the character and
 * only then adopts and draws the path. FixedUpdate then walks the waypoints and reports walking or
 * idle through move_call_back. A failed request draws a straight line to the target instead, which
 * ResetLinear clears three seconds later.
 */
using UnityEngine;
using DG.Tweening;
using Pathfinding;
using System;

public class Character : MonoBehaviour
{
    public Vector3 targetPosition;
    Seeker seeker;
    CharacterController controller;
    Animator animator;
    Camera camera;
    Transform camera_trans;

    LineRenderer lineRenderer;

    public Path path;

    public float moveSpeed = 20f;
    public float turnSpeed = 10f;
    public float nextWaypointDistance = 1f;

    /// <summary>
    /// Index into path.vectorPath of the waypoint being steered toward; it is reset to 0 whenever a
    /// new path is adopted.
    /// </summary>
    int currentWaypoint = 0;

    Vector3 forward = Vector3.zero;
    bool is_moving = false;

    public Action<bool> move_call_back;

    const string Walk = "Walk";
    const string Idle = "Idle";

    /// <summary>
    /// Camera-to-character distance captured in SetCamera, so the camera can later be placed this
    /// far back along its forward axis.
    /// </summary>
    float distance = 0f;

    public float camera_move_speed = 50f;

    /// <summary>
    /// False while a failure line is shown, so the idle branch of FixedUpdate does not erase that
    /// line before ResetLinear runs.
    /// </summary>
    bool dismiss_line = true;
    void Start()
    {
        moveSpeed = 20f;

        turnSpeed = 10f;

        seeker = GetComponent<Seeker>();
        controller = GetComponent<CharacterController>();
        animator = GetComponent<Animator>();
        animator.Play(Idle);
        // Requires a sibling named "road_root" with a LineRenderer under the grandparent of this
        // object.
        lineRenderer =transform.parent.parent.Find("road_root").GetComponent< LineRenderer>();
        lineRenderer.startWidth = 1f;
        lineRenderer.endWidth = 1f;
        lineRenderer.startColor = Color.green;
        lineRenderer.endColor = Color.green;
    }

    /// <summary>Called when a path has completed</summary>
    public void OnPathComplete(Path _p)
    {
        Debug.Log("Yay, we got a path back. Did it have an error? " + _p.error);
        ABPath p = _p as ABPath;
        if (p == null) throw new System.Exception("This function only handles ABPaths, do not use special path types");

        // Path pooling. To avoid unnecessary allocations paths are reference counted.
        // Calling Claim will increase the reference count by 1 and Release will reduce
        // it by one, when it reaches zero the path will be pooled and then it may be used
        // by other scripts.
        p.Claim(this);
        // A failed path is released at once and never stored. The line drawn instead runs from the
        // character to the target, both raised by 1 unit.
        if (p.error)
        {
            p.Release(this);
            lineRenderer.positionCount = 0;
            lineRenderer.positionCount = 2;
            Vector3 start = transform.position + new Vector3(0f, 1f, 0f);
            Vector3 end = targetPosition+ new Vector3(0f, 1f, 0f);
            var pos = new Vector3[]{start,end };
            lineRenderer.SetPositions(pos);
            dismiss_line = false;
        
            Invoke("ResetLinear",3);

            return;
        }


        // Camera destination: the character position minus distance along the camera forward. The
        // tween lasts distance2 / camera_move_speed, so 25 units at 50 takes 0.5 s.
        var player_pos = transform.position + distance * camera_trans.forward * -1f;

        var distance2 = Vector3.Distance(player_pos, camera_trans.position);

        // The new path is adopted only when the tween completes, so FixedUpdate keeps following
        // the previous path until then.
        camera_trans.DOMove(player_pos, distance2 / camera_move_speed).OnComplete(() =>
        {
            is_moving = true;
            if (move_call_back != null)
                move_call_back(is_moving);
            // Release the previous path (if any) and replace it with the new one
            if (path != null) path.Release(this);
            path = p;
            // Reset some variables
            currentWaypoint = 0;

            lineRenderer.positionCount = path.vectorPath.Count ;
            lineRenderer.SetPositions(path.vectorPath.ToArray());
        });
    }

    public void SetCamera(Camera cam)
    {
        camera = cam;
        camera_trans = camera.transform;
        distance = Vector3.Distance(camera_trans.position, transform.position);
        forward =camera_trans.forward;
    }

    public Vector3 GetCameraPos()
    {
        return transform.position + distance * forward * -1f;
    }

    public void UpdateTargetPositon(Action<bool> call_back, Vector3 new_pos)
    {
        // A zero vector keeps the existing targetPosition, for example one set by a click in
        // Update or by ChcekPositionValid.
        if (!Vector3.Equals(new_pos, Vector3.zero))
            targetPosition = new_pos;

        seeker.StartPath(transform.position, targetPosition, OnPathComplete);

        move_call_back = call_back;
    }
    public void ChcekPositionValid(Action<bool> call_back, Vector3 pos)
    {
        // Only tests reachability. On success it stores pos as targetPosition without moving; on
        // failure it draws a line raised by 3 units.
        seeker.StartPath(transform.position, pos, (_p)=> {

            Debug.Log("Yay, we got a path back. Did it have an error? " + _p.error);
            ABPath p = _p as ABPath;
            if (p == null) throw new System.Exception("This function only handles ABPaths, do not use special path types");
            if (p.error)
            {
                if (call_back != null)
                    call_back(false);
            lineRenderer.positionCount = 0;
            lineRenderer.positionCount = 2;
            Vector3 start = transform.position + new Vector3(0f, 3f, 0f);
            Vector3 end = pos + new Vector3(0f, 3f, 0f);
            var positions = new Vector3[]{start,end };
            lineRenderer.SetPositions(positions);
                dismiss_line = false;

                Invoke("ResetLinear", 3);

                return;
            }
            targetPosition = pos;
            if (call_back != null)
                call_back(true);
        });
    }

    public void ResetLinear()
    {
        dismiss_line = true;
        lineRenderer.positionCount = 0;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            // The mask int.MinValue has only bit 31 set, so the ray hits only layer 31, within
            // 10000 units.
            if (!Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, 10000, int.MinValue)) return;
            if (!hit.transform)
            {
                return;
            }
            targetPosition = hit.point;
        }
    }

    public void FixedUpdate()
    {
        if (path == null)
            return;

        // Past the last waypoint, the character goes idle and reports false on every fixed step
        // for as long as the path stays set.
        if (currentWaypoint >= path.vectorPath.Count)
        {
            animator.Play(Idle);
            is_moving = false;
            if (move_call_back != null)
                move_call_back(is_moving);
            if (dismiss_line)
            lineRenderer.positionCount = 0;
            return;
        }

        //Direction to the next waypoint

        Vector3 dir = (path.vectorPath[currentWaypoint] - transform.position).normalized;

        // Step length is moveSpeed * fixedDeltaTime; 20 * 0.02 moves 0.4 units per step.
        dir *= moveSpeed * Time.fixedDeltaTime;

        controller.Move(dir);
        animator.Play(Walk);
        Quaternion newRotation = Quaternion.LookRotation(dir);

        // Turns a fraction of the remaining angle each step; 0.02 * 10 covers 20% of it.
        transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.fixedDeltaTime * turnSpeed);
       
        // Keeps the camera locked at the recorded distance behind the character on every step.
        camera_trans.position = transform.position + distance * camera_trans.forward * -1f;
        //If you are close enough to the current waypoint, jump to the next one
        if (Vector3.Distance(transform.position, path.vectorPath[currentWaypoint]) < nextWaypointDistance)
        {
            currentWaypoint++;

                return;
        }
    }

    /// <summary>
    /// Pans only the camera: it reports true at once and false when the tween finishes.
    /// </summary>
    public void MoveToTargetCenter(Vector3 pos, Action<bool> call_back)
    {

        var player_pos = pos + distance * camera_trans.forward * -1f;

        var distance2 = Vector3.Distance(player_pos, camera_trans.position);
        call_back(true);
        camera_trans.DOMove(player_pos, distance2 / camera_move_speed).OnComplete(() =>
        {
            call_back(false);
        });
    }

}
