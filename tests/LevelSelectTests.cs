using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelSelectTests : PlayTest
{
    [Fact]
    public void LevelSelectShowsTheFirstPage()
    {
        var log = Run("scene Level", "frames 5", "dump");
        Assert.Contains("PageNum \"1 / 38\"", log);
        Assert.Equal("1", GameObject.Find("Level_0").transform.Find("LevelText").GetComponent<Text>().text);
    }
}
