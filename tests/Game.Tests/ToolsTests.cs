using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Rules of the game's own UI tools that no screen of the scene table holds.</summary>
public class ToolsTests
{
    [Fact]
    public void ALineChartDrawnAgainShowsOnlyTheNewValuesInsideItsContainer()
    {
        EngineLoop.Reset();
        var container = (RectTransform)new GameObject("Chart").transform;
        container.sizeDelta = new Vector2(500, 300);
        var chart = new LineChartVisual(container, null, Color.white, Color.white);
        Image[] Parts(string name) => container.GetComponentsInChildren<Image>().Where(i => i.name == name).ToArray();
        void Inside(Image part)
        {
            Vector3 p = part.transform.localPosition;
            Assert.InRange(p.x, -250f, 250f);   // NaN fails too
            Assert.InRange(p.y, -150f, 150f);
        }

        chart.DrawChart(new List<float> { 0, 1, 2, 3, 4, 500 });
        EngineLoop.Step();
        Assert.Equal(6, Parts("dot").Length);
        chart.DrawChart(new List<float> { 7, 7 });                    // all equal
        EngineLoop.Step();                                            // the old dots and lines go at the frame's end
        Assert.Equal(2, Parts("dot").Length);
        Assert.Single(Parts("line"));
        foreach (var part in Parts("dot").Concat(Parts("line"))) Inside(part);
        Assert.Equal(new Vector3(-250, -150, 0), Parts("dot")[0].transform.localPosition);   // bottom-left corner

        chart.DrawChart(new List<float> { 3 });                       // a single value
        EngineLoop.Step();
        Inside(Assert.Single(Parts("dot")));
        Assert.Empty(Parts("line"));
    }
}
