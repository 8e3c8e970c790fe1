/*
 * Draws the outline of the object's 2D collider as a Scene-view gizmo in m_Color, which is red by
 * default. OnEnable looks for a BoxCollider2D first and then a CircleCollider2D, caches the one it
 * finds and records which kind it is. OnDrawGizmos calls OnEnable again while nothing is cached.
 * Drawing happens in the object's local space by swapping in localToWorldMatrix, and the previous
 * gizmo matrix and color are put back afterwards so gizmos drawn later are unaffected.
 */
using UnityEngine;

/// <summary>
/// 辅助绘制物体，仅在Scene视图显示，方便设计
/// </summary>
public class DamageBoxGizmo : MonoBehaviour
{
    private BoxCollider2D boxCollider2D;

    private CircleCollider2D circleCollider2D;

    private bool isBoxCollider;

    // 缓存碰撞盒的长宽和偏移量
    private Vector2 size;

    private Vector2 offset;

    // 缓存碰撞盒起始点
    private Vector3 beginPoint;

    // 缓存碰撞盒终点
    private Vector3 endPoint;

    // 指定未选中时的颜色
    public Color m_Color = Color.red;

    void OnEnable()
    {
        // When the object has both kinds of collider, the box wins and the circle is never drawn.
        if (transform.HasComponent<BoxCollider2D>())
        {
            boxCollider2D = GetComponent<BoxCollider2D>();
            isBoxCollider = true;
        }
        else if (transform.HasComponent<CircleCollider2D>())
        {
            circleCollider2D = GetComponent<CircleCollider2D>();
            isBoxCollider = false;
        }
    }

    void OnDrawGizmos()
    {
        // OnEnable does not run in edit mode, so the collider is looked up here when none is cached.
        if (boxCollider2D == null && circleCollider2D == null)
        {
            // An object with neither collider repeats this lookup on every gizmo pass.
            OnEnable();
        }

        Matrix4x4 temp = Gizmos.matrix;

        // With this matrix set, offset and size are in collider-local units, so the drawing
        // follows the object's position, rotation and scale.
        Gizmos.matrix = this.transform.localToWorldMatrix;

        Color temp2 = Gizmos.color;

        Gizmos.color = m_Color;

        // With neither collider found, nothing is drawn.
        if (isBoxCollider)
        {
            size = boxCollider2D.size;
            offset = boxCollider2D.offset;

            // 绘制四条线，即绘制出物体的编辑范围
            beginPoint = new Vector3(offset.x - size.x / 2f, offset.y - size.y / 2f, 0f);
            // For size (2, 1) and offset (0, 0), the four edges join (-1, -0.5), (1, -0.5), (1,
            // 0.5) and (-1, 0.5) and go round counter-clockwise.
            endPoint = new Vector3(offset.x + size.x / 2f, offset.y - size.y / 2f, 0f);
            Gizmos.DrawLine(beginPoint, endPoint);

            beginPoint = new Vector3(offset.x + size.x / 2f, offset.y - size.y / 2f, 0f);
            endPoint = new Vector3(offset.x + size.x / 2f, offset.y + size.y / 2f, 0f);
            Gizmos.DrawLine(beginPoint, endPoint);

            beginPoint = new Vector3(offset.x + size.x / 2f, offset.y + size.y / 2f, 0f);
            endPoint = new Vector3(offset.x - size.x / 2f, offset.y + size.y / 2f, 0f);
            Gizmos.DrawLine(beginPoint, endPoint);

            beginPoint = new Vector3(offset.x - size.x / 2f, offset.y + size.y / 2f, 0f);
            endPoint = new Vector3(offset.x - size.x / 2f, offset.y - size.y / 2f, 0f);
            Gizmos.DrawLine(beginPoint, endPoint);
        }
        else if (circleCollider2D != null)
        {
            offset = circleCollider2D.offset;

            // DrawSphere draws a filled sphere of the collider's radius, centred on its offset.
            Gizmos.DrawSphere(offset, circleCollider2D.radius);
        }

        Gizmos.color = temp2;

        Gizmos.matrix = temp;
    }
}
