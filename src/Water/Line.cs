/*
 * Holds a drawn line's physics body and renderer.
 */
using UnityEngine;

namespace Water
{
    public class Line : MonoBehaviour
    {
        public Rigidbody2D rb;
        public LineRenderer lineRenderer;
    }
}
