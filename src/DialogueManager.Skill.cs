using Gameplay.Unit;

/// <summary>The fight's spoken lines: the line a unit says when it uses its skill.</summary>
public partial class DialogueManager : Singlenton<DialogueManager>
{
    public string lastFightLine { get; private set; }

    public void OnFightUseSkill(GameUnit unit)
    {
        lastFightLine = $"{unit.commonData.name}: skill ready!";
        DebugUtil.Log(lastFightLine);
    }
}
