/*
 * Keeps one chapter's player stages in a dictionary keyed by each stage's StageId, so each id is
 * stored at most once.
 */
using System.Collections.Generic;

public class PlayerChapter
{
    /** 自增id **/
    private int id;
    /** 当前玩家关卡 **/
    Dictionary<int, PlayerStage> playerStages = new Dictionary<int, PlayerStage>();

    public PlayerChapter()
    {
    }

    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    /// <summary>
    /// A stage whose StageId is already present replaces the stored one.
    /// </summary>
    public void AddPlayerStage(PlayerStage playerStage)
    {
        if (!playerStages.ContainsKey(playerStage.StageId))
        {
            playerStages.Add(playerStage.StageId, playerStage);
        }
        else
        {
            playerStages[playerStage.StageId] = playerStage;
        }
    }

    /// <summary>
    /// Returns null when no stage with that id has been added.
    /// </summary>
    public PlayerStage GetPlayerStage(int stageId)
    {
        if (playerStages.ContainsKey(stageId))
        {
            return playerStages[stageId];
        }
        return null;
    }

    public Dictionary<int, PlayerStage>.ValueCollection GetAllPlayerStages()
    {
        return playerStages.Values;
    }

}
