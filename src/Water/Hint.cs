/*
 * Sets a hint's shape: the LineRenderer draws the points, and the same points become its edge
 * collider.
 */
using UnityEngine;

namespace Water
{
    public class Hint : MonoBehaviour
    {
        public LineRenderer lineRenderer;

        public void SetData(Vector2[] points)
        {
            lineRenderer.positionCount = points.Length;
            for (int i = 0; i < points.Length; i++)
            {
                lineRenderer.SetPosition(i, points[i]);
            }
            GetComponent<EdgeCollider2D>().points = points;
        }
    }
}
