/*
 * Builds a UI line chart inside graphContainer from a list of values. Each value becomes a small
 * Image dot, and each pair of neighbouring dots is joined by a thin rotated Image that acts as a
 * segment. Values are spread evenly across the container's width and scaled between its bottom and
 * top by their minimum and maximum. Each DrawChart call first destroys the dots and lines from the
 * previous call, so calls replace the chart rather than add to it. Start draws a fixed sample
 * series.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LineChartVisual : MonoBehaviour
{
    public RectTransform graphContainer;
    public Sprite dotSprite;
    public Color dotColor = Color.white;
    public Color lineColor = Color.white;

    /// <summary>
    /// The points of the chart last drawn; DrawChart clears the list first, so these two starting
    /// points are never drawn.
    /// </summary>
    private List<Vector2> dataPoints = new List<Vector2>() { 
        new Vector2(-400, -600),
        new Vector2(400, 600),
    };
    private List<GameObject> dotObjects = new List<GameObject>();
    private List<GameObject> lineObjects = new List<GameObject>();

    void Start()
    {
        var values = new List<float>() { 0, 1, 2, 3, 4, 500 };
        DrawChart(values);
    }

    public LineChartVisual(RectTransform graphContainer, Sprite dotSprite, Color dotColor, Color lineColor)
    {
        this.graphContainer = graphContainer;
        this.dotSprite = dotSprite;
        this.dotColor = dotColor;
        this.lineColor = lineColor;
    }

    public void DrawChart(List<float> values)
    {
        // Destroy takes effect at the end of the frame, while the lists are cleared right away, so
        // the new chart is tracked on its own.
        foreach (var obj in dotObjects)
        {
            GameObject.Destroy(obj);
        }

        foreach (var obj in lineObjects)
        {
            GameObject.Destroy(obj);
        }

        dotObjects.Clear();
        lineObjects.Clear();
        dataPoints.Clear();

        // The container's current rect size is read on every draw, so a resized container is
        // picked up by the next call.
        float width = graphContainer.rect.width;
        float height = graphContainer.rect.height;
        // Equal values (maxValue - minValue is zero) sit at the bottom, a single value at the left.
        float maxValue = Mathf.Max(values.ToArray());
        float minValue = Mathf.Min(values.ToArray());

        // 将数据转换为点坐标
        for (int i = 0; i < values.Count; i++)
        {
            // With 6 values in a 500-wide container, i = 2 gives x = 2 / 5 × 500 = 200.
            float xPosition = values.Count > 1 ? ((float)i / (values.Count - 1)) * width : 0;
            // In the Start series, values 0 to 4 sit within 0.8% of the height above the bottom (4
            // / 500), and 500 sits at the top.
            float yPosition = maxValue > minValue ? ((values[i] - minValue) / (maxValue - minValue)) * height : 0;

            dataPoints.Add(new Vector2(xPosition, yPosition));
        }

        // 显示X轴的每个点
        foreach (Vector2 dataPoint in dataPoints)
        {
            GameObject dot = new GameObject("dot", typeof(Image));
            // Passing false keeps the local transform, so the anchoredPosition set below is
            // measured in container space.
            dot.transform.SetParent(graphContainer, false);
            dot.GetComponent<Image>().sprite = dotSprite;
            dot.GetComponent<Image>().color = dotColor;

            RectTransform dotRectTransform = dot.GetComponent<RectTransform>();
            dotRectTransform.anchoredPosition = dataPoint;
            // Every dot is a fixed 10 × 10 square centred on its data point.
            dotRectTransform.sizeDelta = new Vector2(10, 10);
            // Positions are measured from the container's bottom-left corner, where the computed x
            // and y start at 0.
            dotRectTransform.anchorMin = new Vector2(0, 0);
            dotRectTransform.anchorMax = new Vector2(0, 0);

            // Kept so the next DrawChart can destroy it.
            dotObjects.Add(dot);
        }

        // 将点与点之间连接呈线条
        for (int i = 0; i < dataPoints.Count - 1; i++)
        {
            GameObject line = new GameObject("line", typeof(Image));
            line.transform.SetParent(graphContainer, false);
            line.GetComponent<Image>().color = lineColor;

            RectTransform lineRectTransform = line.GetComponent<RectTransform>();
            // Each segment is an Image as long as the gap, 2 units thick, centred halfway between
            // the points and rotated to their direction. From (0,0) to (100,100): length about
            // 141.4, centre (50,50), angle 45°.
            Vector2 dir = (dataPoints[i + 1] - dataPoints[i]).normalized;
            float distance = Vector2.Distance(dataPoints[i], dataPoints[i + 1]);
            lineRectTransform.sizeDelta = new Vector2(distance, 2f);
            lineRectTransform.anchoredPosition = dataPoints[i] + dir * distance * .5f;
            lineRectTransform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
            lineRectTransform.anchorMin = new Vector2(0, 0);
            lineRectTransform.anchorMax = new Vector2(0, 0);

            lineObjects.Add(line);
        }
    }
}
