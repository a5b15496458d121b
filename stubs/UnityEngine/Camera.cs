// Stand-in of the Unity engine: Camera, mapping screen pixels to the world orthographically (nothing renders).
using System.Collections.Generic;

namespace UnityEngine {
    public sealed class Camera : Behaviour {
        private float size = 5f;

        /// <summary>The stand-in projects orthographically whatever this says.</summary>
        public bool orthographic { get; set; }

        public float orthographicSize {
            get { return size; }
            set { size = value; }
        }

        public float aspect {
            get { return (float)Screen.width / Screen.height; }
        }

        /// <summary>The enabled cameras of active objects.</summary>
        public static Camera[] allCameras {
            get {
                List<Camera> cameras = new List<Camera>();
                foreach (GameObject o in EngineLoop.objects) {
                    if (!o.destroyed && o.live) {
                        foreach (Component c in o.components) {
                            Camera camera = c as Camera;
                            if (camera != null && camera.enabledFlag) {
                                cameras.Add(camera);
                            }
                        }
                    }
                }
                return cameras.ToArray();
            }
        }

        /// <summary>Screen pixels (z: distance in front of the camera) to a world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) {
            Vector3 local = new Vector3(
                (position.x / Screen.width * 2f - 1f) * orthographicSize * aspect,
                (position.y / Screen.height * 2f - 1f) * orthographicSize,
                position.z);
            return transform.position + transform.rotation * local;
        }
    }
}
