/*
 * Controls the battle's scene camera. InitSceneCamera finds it, hooks its SceneCamera input events
 * and stores a listener that is told whether input is idle. Scroll and pinch change the field of
 * view within configured bounds, and drags pan the camera over the ground within x/z bounds. Shake
 * runs a DOTween position shake, and PlayAnimation drives the camera from an Animator on temporary
 * helper objects for a set time, one animation at a time. Shake, StopShake, PlayAnimation and the
 * input handlers all need InitSceneCamera to have run first.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RtsBattle
{
    public class CameraManager : BaseManager
    {

        private Camera m_main_camera;
        private Camera m_scene_camera;
        /// <summary>
        /// Non-null while PlayAnimationInternal runs; PlayAnimation uses it to refuse overlapping
        /// camera animations.
        /// </summary>
        private Coroutine m_anim_coroutine = null;

        public Camera MainCamera
        {
            get
            {
                // Unity's overloaded null check also makes this fetch Camera.main again after the
                // cached camera is destroyed.
                if (m_main_camera == null)
                    m_main_camera = Camera.main;
                return m_main_camera;
            }
        }

        public Camera SceneCamera
        {
            get
            {
                return m_scene_camera;
            }
        }

        private System.Action<bool> m_on_dragging;
        /// <summary>
        /// These pan and zoom bounds are read by OnDrag and DoScale and default to zero, so they
        /// must be set before input arrives or the FOV clamps to zero.
        /// </summary>
        public Vector3 SceneCameraMin { get; set; }
        public Vector3 SceneCameraMax { get; set; }
        public float SceneCameraMinFov { get; set; }
        public float SceneCameraMaxFov { get; set; }


        protected override void Init()
        {
           
        }

        public void InitSceneCamera(System.Action<bool> on_dragging = null)
        {
            // Requires a GameObject named scene_camera carrying both a Camera and a SceneCamera
            // component.
            m_scene_camera = GameObject.Find("scene_camera").GetComponent<Camera>();
            var sceneCameraControl = m_scene_camera.GetComponent<SceneCamera>();
            sceneCameraControl.onScroll += OnScroll;
            sceneCameraControl.onScale += OnScale;
            sceneCameraControl.onScaleStart += OnScaleStart;
            sceneCameraControl.onScaleEnd += OnScaleEnd;
            sceneCameraControl.onDragStart += OnDragStart;
            sceneCameraControl.onDrag += OnDrag;
            sceneCameraControl.onDragEnd += OnDragEnd;

            m_on_dragging = on_dragging;
        }

        public void Shake(float duration, Vector3 strength, int vibrato, System.Action on_complete = null)
        {
            // Kills any running tween on the camera transform without completing it, so a new
            // shake does not stack on an old one's offset.
            StopShake();
            var tweener = m_scene_camera.transform.DOShakePosition(duration, strength, vibrato).OnComplete(() =>
            {
                if (on_complete != null)
                    on_complete();
            });
            // Runs in LateUpdate and follows Time.timeScale, because independentUpdate is false.
            tweener.SetUpdate(UpdateType.Late, false);
        }

        public void StopShake()
        {
            m_scene_camera.transform.DOKill(false);
        }

        public bool PlayAnimation(string name, float duration)
        {
            if (m_anim_coroutine != null)
            {
                return false;
            }
            m_anim_coroutine = StartCoroutine(PlayAnimationInternal(name, duration));
            return true;
        }

        private IEnumerator PlayAnimationInternal(string name,float duration)
        {
            // The parent sits at the camera's current position, so the clip's animated local
            // motion on the child plays relative to where the camera starts.
            Transform parent = new GameObject("cam_anim_target").transform;
            parent.parent = transform;
            parent.position = m_scene_camera.transform.position;
            Transform target = new GameObject("cam_anim_target_").transform;
            target.parent = parent;
            Animator anim = target.gameObject.AddComponent<Animator>();
            // Copies the camera's own controller so the helper can play its states; CrossFade with
            // zero duration jumps straight to the named state.
            anim.runtimeAnimatorController = Instantiate(m_scene_camera.GetComponent<Animator>().runtimeAnimatorController);
            anim.CrossFade(name, 0);

            float elapsed = 0;
            // Each frame copies the child's world pose onto the camera. Example: with a duration
            // of 1.5, the loop ends on the first frame where the summed deltaTime reaches 1.5.
            while (elapsed < duration)
            {
                m_scene_camera.transform.position = target.position;
                m_scene_camera.transform.rotation = target.rotation;
                yield return null;
                elapsed += Time.deltaTime;
            }
            // Clearing the handle lets a new PlayAnimation start; destroying the parent also
            // removes the child and its Animator.
            m_anim_coroutine = null;
            Destroy(parent.gameObject);
        }

        public void SetMapDraggable(bool draggable)
        {
            // Does nothing before InitSceneCamera has assigned the camera.
            if (m_scene_camera)
                m_scene_camera.GetComponent<SceneCamera>().enabled = draggable;
        }

        #region scene camera event

        private void OnScroll(GameObject obj, float delta)
        {
            DoScale(delta);
        }

        private void OnScale(GameObject obj, float delta)
        {
            // Pinch deltas are divided by 20 before they share DoScale with scroll. Example: a
            // pinch of 2 becomes 0.1, which lowers the FOV by 1.5.
            DoScale(delta / 20);
        }

        private void OnScaleStart(GameObject obj, Vector2 vec)
        {
            // Drag and scale starts report false to the listener, and their ends report true.
            if (m_on_dragging != null)
                m_on_dragging(false);
        }

        private void OnScaleEnd(GameObject obj)
        {
            if (m_on_dragging != null)
                m_on_dragging(true);
        }

        private void OnDragStart(GameObject obj)
        {
            if (m_on_dragging != null)
                m_on_dragging(false);
        }

        private void OnDragEnd(GameObject obj)
        {
            if (m_on_dragging != null)
                m_on_dragging(true);
        }

        /// <summary>
        /// The delta is quartered, then scaled by FOV over max FOV so zoomed-in drags move less. It
        /// is then turned by the camera's yaw, divided by 8 and applied negated, so the camera
        /// moves opposite the drag; x and z are clamped and y is kept. Example: delta (40,0) with
        /// FOV 30 and max 60 gives 10, then 5, then 0.625 units against the camera's right.
        /// </summary>
        private void OnDrag(GameObject obj, Vector2 delta)
        {
            delta /= 4f;
            delta *= m_scene_camera.fieldOfView / SceneCameraMaxFov;
            Vector3 move = (Quaternion.Euler(0, m_scene_camera.transform.eulerAngles.y, 0) * new Vector3(delta.x, 0, delta.y))/8;
            m_scene_camera.transform.Translate(-move, Space.World);
            var pos = m_scene_camera.transform.position;
            var clampPos = new Vector3(Mathf.Clamp(pos.x, SceneCameraMin.x, SceneCameraMax.x), pos.y, Mathf.Clamp(pos.z, SceneCameraMin.z, SceneCameraMax.z));
            m_scene_camera.transform.position = clampPos;
        }

        private void DoScale(float delta)
        {
            // A positive delta narrows the FOV and zooms in; a scroll of 0.1 lowers it by 1.5
            // before the clamp.
            m_scene_camera.fieldOfView -= delta * 15f;
            m_scene_camera.fieldOfView = Mathf.Clamp(m_scene_camera.fieldOfView, SceneCameraMinFov, SceneCameraMaxFov);
        }

        #endregion
    }
}
