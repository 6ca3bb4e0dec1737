using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The small components that sit in no scene: each is made here and touched as a button would.
public class HandlerTests : LevelTest
{
    static Button Wire(string name, UnityEngine.Events.UnityAction handler)
    {
        Button button = new GameObject(name).AddComponent<Button>();
        button.onClick.AddListener(handler);
        return button;
    }

    [Fact]
    public void J38_MyButton_test_UIController_and_MenuSceneController_handlers()
    {
        GameObject go = new GameObject("Handlers");
        MyButton myButton = go.AddComponent<MyButton>();
        myButton.text = go.AddComponent<Text>();
        test mover = go.AddComponent<test>();
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        UIController ui = go.AddComponent<UIController>();
        ui.healthUI = go.AddComponent<Image>();
        MenuSceneController scenes = go.AddComponent<MenuSceneController>();
        Wait(0.02f);

        Wire("Press", myButton.Pressed);
        Wire("Release", myButton.isNotPressed);
        Wire("Move", mover.GOMove);
        Wire("UpdateHealth", ui.UpdateUI);
        Wire("Help", () => scenes.LoadScene("help"));
        Click("Press");
        Assert.Equal("Нажата", myButton.text.text);
        Click("Release");
        Assert.Equal("Не Нажата", myButton.text.text);
        Click("Move");
        Assert.Equal(new Vector2(2, 0), go.GetComponent<Rigidbody2D>().velocity);
        Hero.TakeDamage(60);
        Click("UpdateHealth");
        Assert.Equal(0.4f, ui.healthUI.fillAmount, 3);
        Click("Help");
        Wait(0.02f);
        Assert.Equal("help", Engine.SceneName);
    }
}
