/*
 * Draws a line that grows by one point per frame. Each Update moves PRectTran one unit right and
 * one unit up or down, then converts its local position through ParentPos into a world point. That
 * point is appended to the LineRenderer.
 */
using UnityEngine;
using System.Collections.Generic;
using RaldeNix.Extensions;

public class CmpLineDraw : MonoBehaviour
{
    public LineRenderer lineRenderer;
    public RectTransform ParentPos;
    public RectTransform PRectTran;

    List<Vector3> dataPoints = new List<Vector3>()
    {
        new Vector3(-3.5f, -1.5f, 0),
        new Vector3(-0.5f, 0, 0),
        new Vector3(0, 2.5f, 0),
    };

    float x = -400;
    float y = -600;
    float direction = 1;
    int index = 0;

    void Start()
    {
        // 设置线的宽度
        lineRenderer.startWidth = 0.05f;
        lineRenderer.endWidth = 0.05f;
    }

    void Update()
    {
        OnTestKeyCode();

        DrewPreFrame();
    }

    // 逐帧绘制
    void DrewPreFrame()
    {
        // x starts at -400 and rises by 1 per frame, so points are added for x = -399 through 400
        // (800 in all). After that the method returns early every frame.
        x += 1;
        if (x > 400)
        {
            return;
        }

        // direction is 1 or -1; the right bracket key flips whether the line climbs or falls.
        y += 1 * direction;
        PRectTran.SetLocalPosition(x, y);
        // TransformPoint treats the child's local x and y as coordinates in ParentPos's space,
        // which yields a world-space point.
        var worldPos = ParentPos.TransformPoint(PRectTran.localPosition.x, PRectTran.localPosition.y, 0);
        Debug.Log($"Local:({PRectTran.localPosition.x}, {PRectTran.localPosition.y}); World: ({worldPos.x}, {worldPos.y})");

        // index counts the points added so far, so growing positionCount to index + 1 makes the
        // new point the last one.
        lineRenderer.positionCount = index + 1;
        lineRenderer.SetPosition(index, worldPos);
        index++;
    }

    void UpdateLineChartData()
    {

    }

    void UpdateLineRenderer()
    {

    }

    // 测试绘制
    public void OnTestDraw()
    {
        // 设置线的点
        lineRenderer.positionCount = dataPoints.Count;
        // Replaces the line's points with the three fixed dataPoints; the next DrewPreFrame call
        // resets positionCount from index.
        lineRenderer.SetPositions(dataPoints.ToArray());
    }

    void OnTestKeyCode()
    {
        if (Input.GetKeyDown(KeyCode.RightBracket))
        {
            direction *= -1;
        }
    }
}
