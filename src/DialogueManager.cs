using System;
using cfg.DialogueCfg;
using RenterelSDK;

/// <summary>Lines the characters say: the Dialogue table's line of a character for an occasion, voiced and shown.</summary>
public partial class DialogueManager : Singlenton<DialogueManager>
{
    /// <summary>Plays the character's line of the type: onText gets its text and voice key; returns the voice's id, -1 when there is no line.</summary>
    public int PlayDialogue(int characterId, E_DialogueType type, Action onEnd = null, Action<string, string> onText = null)
    {
        var line = TableManager.Instance.Tables.Dialogue.DataList.Find(d => d.CharacterId == characterId && d.Type == type);
        if (line == null) return -1;
        onText?.Invoke(CommonUtils.GetLocalizeText(line.Text), line.AudioKey);
        int id = AudioManager.Instance.PlayAudio(line.AudioKey, EAudioType.Unscaled);
        onEnd?.Invoke();
        return id;
    }

    /// <summary>A line said during the fight.</summary>
    public int PlayFightDiaogue(int characterId, E_DialogueType type) => PlayDialogue(characterId, type);
}
