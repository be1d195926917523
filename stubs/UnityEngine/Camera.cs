// Stand-in for Unity's Camera: an orthographic camera's settings and its conversions between world, viewport and screen.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public Rect rect = new Rect(0, 0, 1, 1);
        public float depth;
        public Color backgroundColor = Color.black;

        public static Camera main
        {
            get
            {
                return Engine.FindObjects(typeof(Camera), false).Cast<Camera>()
                    .FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
            }
        }

        float Aspect
        {
            get { return Screen.height == 0 ? 1f : (float)Screen.width * rect.width / (Screen.height * rect.height); }
        }

        /// <summary>
        /// These conversions ignore the camera's rotation and its orthographic flag, unlike Unity,
        /// which goes through the camera's full view and projection.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = position - transform.position;
            return new Vector3(0.5f + local.x / (2f * orthographicSize * Aspect), 0.5f + local.y / (2f * orthographicSize), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x - 0.5f) * 2f * orthographicSize * Aspect, p.y + (position.y - 0.5f) * 2f * orthographicSize, p.z + position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
        }

    }
}
