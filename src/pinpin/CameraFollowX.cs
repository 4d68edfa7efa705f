using UnityEngine;

namespace pinpin
{
    /// <summary>
    /// The camera follows its target along x, kept between minX and maxX so the view stays on the
    /// area.
    /// </summary>
    public class CameraFollowX : MonoBehaviour
    {
        [SerializeField] private Transform target;
        [SerializeField] private float minX;
        [SerializeField] private float maxX;

        private void LateUpdate()
        {
            Vector3 position = transform.position;
            position.x = Mathf.Clamp(target.position.x, minX, maxX);
            transform.position = position;
        }

        /// <summary>
        /// Puts the target back inside the limits, after a drag or an edge pan has moved it.
        /// </summary>
        public void targetPositionReplace()
        {
            Vector3 position = target.position;
            position.x = Mathf.Clamp(position.x, minX, maxX);
            target.position = position;
        }
    }
}
