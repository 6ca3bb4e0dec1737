using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts' small handlers, touched on the host's test scene as a person would.
public class HandlerTests : GameTest
{
    public HandlerTests() : base("test") { }

    [Fact]
    public void J38_MyButton_test_and_UIController_handlers_on_the_test_scene()
    {
        Click("Press");
        Assert.Equal("Нажата", Find<Text>("Label").text);
        Click("Release");
        Assert.Equal("Не Нажата", Find<Text>("Label").text);
        float x = Find("Mover").transform.position.x;
        Click("Move");
        Wait(0.5f);
        Assert.Equal(x + 1, Find("Mover").transform.position.x, 3);

        // The hero walks onto the mine, and the bar shows his health when touched.
        Click("Forward");
        Wait(8.6f);
        Assert.Equal(1f, Find<Image>("TestHealth").fillAmount);
        Click("UpdateHealth");
        Assert.Equal(0.75f, Find<Image>("TestHealth").fillAmount, 3);
    }
}
