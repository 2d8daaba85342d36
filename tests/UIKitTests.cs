/*
 * Builds a canvas with a slider and a toggle through UIKit. Checks that the starting values do not
 * fire their callbacks and that later changes report the new values, and also checks the names and
 * handle width of the generated parts.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UIKitTests : Play
{
    [Fact]
    public void SliderAndToggleStartWithoutCallingOnChangeThenReportChanges()
    {
        var canvas = UIKit.Canvas(new GameObject("Root").transform, "Lienzo", 5);
        var calls = new List<object>();

        var slider = UIKit.Slider(canvas, Vector2.zero, new Vector2(200f, 20f), 0f, 10f, 4f, v => calls.Add(v));
        var toggle = UIKit.Toggle(canvas, Vector2.zero, 30f, false, v => calls.Add(v));
        Assert.Equal((4f, 0f, 10f), (slider.value, slider.minValue, slider.maxValue));
        Assert.False(toggle.isOn);
        Assert.Empty(calls);

        slider.value = 7f;
        toggle.isOn = true;
        // Both callbacks append to one list, so its order shows the slider reported before the
        // toggle.
        Assert.Equal(new object[] { 7f, true }, calls);

        Assert.Equal("Relleno", slider.fillRect.name);
        Assert.Equal("Manija", slider.handleRect.name);
        // The handle width is compared to 3 decimal places.
        Assert.Equal(14f, slider.handleRect.sizeDelta.x, 3);
        Assert.Equal("Palomita", toggle.graphic.name);
    }
}
