/*
 * Holds the state of the skin change screen, filled by Init from a request and the screen it was
 * opened from. In Wardrobe mode the selected and in-use skin come from the character data, and the
 * list holds every configured skin of the character. In any other mode both IDs are the preview
 * skin, and the list holds that one skin from the skin table, or is empty if none is found.
 * RefreshCharacterInfo re-reads the character data and changes state only in Wardrobe mode.
 */
using System.Collections.Generic;
using cfg;
using PhxhSDK;
using Framework;
using Gameplay;

/// <summary>
/// 皮肤更换界面的数据模型
/// 负责管理界面状态和数据
/// </summary>
public class SkinChangeModel
{
    public int characterID { get; set; }
    public CharacterDataInfo curCharacterInfo { get; private set; }
    public int curSelectSkinId { get; set; }
    public int curUsingSkinId { get; private set; }
    public List<CharacterCfg.DataCharacterSkin> characterSkinList { get; private set; }
    public SkinDisplayMode currentMode { get; private set; }
    public E_UIOriginator Originator { get; private set; }  // 这个界面从哪来的
    public void Init(SkinChangeRequest request, E_UIOriginator uiOriginator)
    {
        currentMode = request.Mode;
        curCharacterInfo = request.CharacterData;
        characterID = request.CharacterID;
        Originator = uiOriginator;
        
        if (currentMode == SkinDisplayMode.Wardrobe)
        {
            // A stored skin ID of 0 is replaced by 1. The in-use ID copies the corrected value, so
            // after Init both IDs start equal.
            curSelectSkinId = (int)curCharacterInfo.SkinID;
            
            if (curSelectSkinId == 0)
            {
                DebugUtil.LogError("当前角色数据内皮肤ID为0，已设置为默认皮肤ID");
                curSelectSkinId = 1;
            }
            
            curUsingSkinId = curSelectSkinId;
            characterSkinList = CommonUtils.GetCharacterSkinCfgList(characterID);
        }
        else
        {
            // Preview mode ignores the character's own skin. The in-use ID is set equal to the
            // preview ID, so the shown skin counts as the current one.
            curSelectSkinId = request.PreviewSkinId;
            curUsingSkinId = request.PreviewSkinId;

            // The table lookup is keyed by skin ID first, then character ID. A null result leaves
            // an empty list rather than a null one, so callers can still iterate it.
            var skinCfg = TableManager.Instance.Tables.SkinCfg.Get(curSelectSkinId, characterID);
            if (skinCfg != null)
            {
                characterSkinList = new List<CharacterCfg.DataCharacterSkin> { skinCfg };
            }
            else
            {
                characterSkinList = new List<CharacterCfg.DataCharacterSkin>();
                DebugUtil.LogError($"找不到皮肤配置，角色ID: {characterID}, 皮肤ID: {curSelectSkinId}");
            }
        }
    }

    /// <summary>
    /// 刷新角色信息
    /// </summary>
    public void RefreshCharacterInfo()
    {
        if (currentMode == SkinDisplayMode.Wardrobe)
        {
            // This takes fresh data from the manager instead of the request's copy. Unlike Init,
            // curUsingSkinId gets the raw SkinID here, so a stored 0 stays 0 while the selection
            // becomes 1.
            curCharacterInfo = CharacterDataInfoManager.Instance.GetCharacterInfo((uint)characterID);
            curSelectSkinId = (int)curCharacterInfo.SkinID;
            
            if (curSelectSkinId == 0)
            {
                DebugUtil.LogError("当前角色数据内皮肤ID为0，已设置为默认皮肤ID");
                curSelectSkinId = 1;
            }
            
            curUsingSkinId = (int)curCharacterInfo.SkinID;
        }
    }
}
