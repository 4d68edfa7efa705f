/*
 * Each LateUpdate, including in edit mode, sets each plane's x and y to the main camera's position
 * times that plane's factor and keeps its z. For example, factor (0.5, 1) with the camera at (10,
 * 4) gives (5, 4), so _parallaxValue needs an entry for every plane.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParallaxManager : MonoBehaviour
{
    [Header("Parameters")]
    [SerializeField] private Vector2 _startPosition;
    [SerializeField] private System.Collections.Generic.List<Vector2> _parallaxValue;
    [Header("Game Objects")]
    [SerializeField] private Camera _camera;
    [SerializeField] private System.Collections.Generic.List<GameObject> _parallaxPlans;

    // Update is called once per frame
    void LateUpdate()
    {
        for (int i = 0; i < _parallaxPlans.Count; i++)
        {
            Vector3 position = _parallaxPlans[i].transform.position;
            position.x = Camera.main.transform.position.x * _parallaxValue[i].x;
            position.y = Camera.main.transform.position.y * _parallaxValue[i].y;
            _parallaxPlans[i].transform.position = position;
        }
    }
}
