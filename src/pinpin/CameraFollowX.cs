using UnityEngine;

namespace pinpin
{
    /// <summary>
    /// The camera follows its target along x and y, kept between minX and maxX and between minY and
    /// maxY so the view stays on the area (equal y limits keep it level).
    /// </summary>
    public class CameraFollowX : MonoBehaviour
    {
        [SerializeField] private Transform target;
        [SerializeField] private float minX;
        [SerializeField] private float maxX;
        [SerializeField] private float minY;
        [SerializeField] private float maxY;

        private void LateUpdate()
        {
            Vector3 position = transform.position;
            position.x = Mathf.Clamp(target.position.x, minX, maxX);
            position.y = Mathf.Clamp(target.position.y, minY, maxY);
            transform.position = position;
        }

        /// <summary>
        /// Puts the target back inside the limits, after a drag or an edge pan has moved it.
        /// </summary>
        public void targetPositionReplace()
        {
            Vector3 position = target.position;
            position.x = Mathf.Clamp(position.x, minX, maxX);
            position.y = Mathf.Clamp(position.y, minY, maxY);
            target.position = position;
        }
    }
}
