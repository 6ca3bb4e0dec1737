/*
 * Holds plain data that marks a UI element as a button or as text and names which one. ButtonType
 * and TextType both end in None, which is the default for the kind that does not apply.
 */
using UnityEngine;

public class UIInfo : MonoBehaviour
{

    public enum ButtonType
    {
        NewGame, ContinueInMainMenu, Levels, Exit, Pause, ContinueInScene, Help, Level, 
        StartGame, Replay, Music, SwitchLanguages, Easy, Medium, Hard, ChangeLevelDifficult, None
    };

    public enum TextType
    {
        Loading, StoryText, EndText, HelpForward, HelpBack, HelpMenu,
        HelpAttack1, HelpAttack2, HelpJump, WinText, LooseText, Yes, No, 
        AreYouSure, QuestionAboutnewGame, RequestToAssess, DifficultLevelText,
        CurrentDifficultLevelText, HelpWeapon,  None
    };

    public enum UItype
    {
        button, text
    };
    public UItype uitype;
    public ButtonType buttonType = ButtonType.None;
    public TextType textType = TextType.None;

}
