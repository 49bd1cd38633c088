/*
 * Scales the orthographic size to the screen aspect and widens the vertical bounds to match. Each
 * frame it then eases the camera toward the target position, clamped to those bounds.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{

    public Transform target;

    public float minSpeed = 0.0f;

    public float minX = -5.0f;
    public float maxX = 5.0f;

    public float minY = -5.0f;
    public float maxY = 5.0f;

    public float m_xSpeedModifier = 20.0f;
    public float m_ySpeedModifier = 20.0f;

    void Awake()
    {
        float height = 6.35f;
        float ratio = Screen.height / (float)Screen.width;
        // On a 1920x1080 screen the ratio is 0.5625 / 0.75 = 0.75, which gives a size of 4.7625.
        ratio /= 0.75f; // we were at 1.333 for aspect earlier (4:3)

        height = height * ratio;
        GetComponent<Camera>().orthographicSize = height;

        // With that size the bounds grow by 1.5875, so minY becomes -6.5875 and maxY becomes
        // 6.5875.
        minY -= 6.35f - height;
        maxY += 6.35f - height;
        // check for limits
        if (transform.position.x < minX)
            transform.Translate(minX - transform.position.x, 0, 0);

        if (transform.position.x > maxX)
            transform.Translate(maxX - transform.position.x, 0, 0);

        if (transform.position.y < minY)
            transform.Translate(0, minY - transform.position.y, 0);

        if (transform.position.y > maxY)
            transform.Translate(0, maxY - transform.position.y, 0);
    }

    void Update()
    {
        float x = target.position.x;
        float y = target.position.y;

        if (x < minX)
            x = minX;
        else if (x > maxX)
            x = maxX;

        if (y < minY)
            y = minY;
        else if (y > maxY)
            y = maxY;

        float diffX = x - transform.position.x;
        float diffY = y - transform.position.y;

        if (diffX != 0.0f || diffY != 0.0f)
        {
            // Each frame the camera closes a fraction speed·deltaTime of the gap. At 60 fps with a
            // speed of 20, that is one third of the remaining distance.
            this.transform.Translate(m_xSpeedModifier * diffX * Time.deltaTime, m_ySpeedModifier * diffY * Time.deltaTime, 0.0f);
        }
    }
}
