// Screen helpers: the screen rectangle a BoxCollider2D covers through Camera.main.
using UnityEngine;

namespace BraroRa
{
    public static class Utils
    {
        public static Rect GetScreenRenderRect(BoxCollider2D collider)
        {
            // The collider's box in world space (its scale taken through the parents; no rotation).
            Transform t = collider.transform;
            float sx = 1f, sy = 1f;
            for (Transform p = t; p != null; p = p.parent)
            {
                sx *= p.localScale.x;
                sy *= p.localScale.y;
            }
            float cx = t.position.x + collider.center.x * sx;
            float cy = t.position.y + collider.center.y * sy;
            float hx = Mathf.Abs(collider.size.x * sx) / 2f;
            float hy = Mathf.Abs(collider.size.y * sy) / 2f;

            Vector3 a = Camera.main.WorldToScreenPoint(new Vector3(cx - hx, cy - hy, t.position.z));
            Vector3 b = Camera.main.WorldToScreenPoint(new Vector3(cx + hx, cy + hy, t.position.z));
            return new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y));
        }
    }
}
