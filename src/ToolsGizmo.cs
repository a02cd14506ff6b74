/*
 * Editor gizmo helpers. A circle is drawn as straight chords around a centre in the XY plane. An
 * arrow is a shaft with a triangular head at B and a cross bar at A. The Text overloads pass their
 * defaults down to the position-based one.
 */
using UnityEngine;

public class ToolsGizmo
{
    public static void DrawCircle(Vector3 pos, float radius) => DrawCircle(pos, radius, 16);
    public static void DrawCircle(Vector3 pos, float radius, int steps)
    {
        // With the default 16 steps each chord spans 22.5 degrees, and the last chord ends at 2π,
        // which closes the ring; zero or negative steps draw nothing.
        for (int i = 0; i < steps; i++)
        {
            float angle0 = (float)(i + 0) / steps * Mathf.PI * 2f;
            float angle1 = (float)(i + 1) / steps * Mathf.PI * 2f;
            Vector3 pointr0 = pos + new Vector3(Mathf.Cos(angle0) * radius, Mathf.Sin(angle0) * radius);
            Vector3 pointr1 = pos + new Vector3(Mathf.Cos(angle1) * radius, Mathf.Sin(angle1) * radius);
            Gizmos.DrawLine(pointr0, pointr1);
        }
    }

    public static void DrawArrow(Vector3 A, Vector3 B, bool skipTip = true)
    {
        float size = 48f;
        float width = 24f;
        float offset = skipTip ? 16f : 0f;

        size *= 0.5f;
        width *= 0.5f;

        // With skipTip the end is pulled 16 units back toward A, so the head stops short of the
        // target point.
        B += (A - B).normalized * offset;


        Gizmos.DrawLine(A, B);

        Vector3 Right = (B - A).normalized;
        // Crossing with the same vector plus 8 on z gives a perpendicular: for Right (1,0,0) the
        // result is (0,-1,0), so the head spreads within the XY plane.
        Vector3 Up = Vector3.Cross(Right, new Vector3(Right.x, Right.y, Right.z + 8)).normalized;

        // The head reaches 24 units back from B and 12 units to either side.
        Vector3 Left = B + Right * -size + Up * width;
        Vector3 Down = B + Right * -size - Up * width;

        Gizmos.DrawLine(B, Left);
        Gizmos.DrawLine(Left, Down);
        Gizmos.DrawLine(Down, B);

        // The same perpendicular is taken at A for a tail bar 24 units long.
        Vector3 rightUp = Vector3.Cross((A - B).normalized, new Vector3((A - B).x, (A - B).y, (A - B).z + 8)).normalized;
        Vector3 downA = A + rightUp * width;
        Vector3 downB = A - rightUp * width;
        Gizmos.DrawLine(downA, downB);
    }


    public static void Text(Transform T, string text) => Text(T, text, false, ToolsColor.HexToColor_24bit("dddddd"));
    public static void Text(Transform T, string text, bool isBold, Color color) => Text(T.position, text, isBold, color);
    public static void Text(Vector3 pos, string text, bool isBold, Color color)
    {
        GUIStyle _style = new GUIStyle();
        _style.fontSize = 12;
        _style.fontStyle = isBold ? FontStyle.Bold : FontStyle.Normal;
        _style.normal.textColor = color;
    }
}
